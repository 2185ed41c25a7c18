// Stands in for the engine's Material: a blank placeholder that stores the property values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private static readonly int ColorId = Shader.PropertyToID("_Color");
		private static readonly int MainTexId = Shader.PropertyToID("_MainTex");

		/// <summary>The property values; a copy made by Instantiate gets its own on first use.</summary>
		private sealed class Values
		{
			public readonly Dictionary<int, float> Floats = new Dictionary<int, float>();
			public readonly Dictionary<int, int> Ints = new Dictionary<int, int>();
			public readonly Dictionary<int, Color> Colors = new Dictionary<int, Color>();
			public readonly Dictionary<int, Vector4> Vectors = new Dictionary<int, Vector4>();
			public readonly Dictionary<int, Texture> Textures = new Dictionary<int, Texture>();
			public readonly HashSet<string> Keywords = new HashSet<string>();
		}

		private Values values = new Values();
		private int valuesOwnerId;

		/// <summary>The renderer whose own copy this is (see Renderer.material).</summary>
		internal Renderer m_OwnerRenderer;

		private Dictionary<int, float> floats { get { return Own().Floats; } }
		private Dictionary<int, int> ints { get { return Own().Ints; } }
		private Dictionary<int, Color> colors { get { return Own().Colors; } }
		private Dictionary<int, Vector4> vectors { get { return Own().Vectors; } }
		private Dictionary<int, Texture> textures { get { return Own().Textures; } }
		private HashSet<string> keywords { get { return Own().Keywords; } }

		private Values Own()
		{
			if (valuesOwnerId != GetInstanceID())
			{
				// A memberwise copy still shares the original's values: take a copy of them.
				var source = values;
				values = new Values();
				valuesOwnerId = GetInstanceID();
				foreach (var p in source.Floats) values.Floats[p.Key] = p.Value;
				foreach (var p in source.Ints) values.Ints[p.Key] = p.Value;
				foreach (var p in source.Colors) values.Colors[p.Key] = p.Value;
				foreach (var p in source.Vectors) values.Vectors[p.Key] = p.Value;
				foreach (var p in source.Textures) values.Textures[p.Key] = p.Value;
				values.Keywords.UnionWith(source.Keywords);
				m_OwnerRenderer = null;
			}
			return values;
		}

		/// <summary>A blank placeholder material.</summary>
		public Material()
		{
			valuesOwnerId = GetInstanceID();
		}

		public Material(Shader shader)
			: this()
		{
			this.shader = shader;
		}

		/// <summary>A copy of the source material's shader and values.</summary>
		public Material(Material source)
			: this()
		{
			if (source == null)
			{
				return;
			}
			CopyPropertiesFromMaterial(source);
			shader = source.shader;
			name = source.name;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;
		public string[] shaderKeywords
		{
			get { return new List<string>(keywords).ToArray(); }
			set
			{
				keywords.Clear();
				if (value != null)
				{
					keywords.UnionWith(value);
				}
			}
		}

		public Color color
		{
			get { return GetColor(ColorId); }
			set { SetColor(ColorId, value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture(MainTexId); }
			set { SetTexture(MainTexId, value); }
		}

		public bool HasProperty(string name) { return HasProperty(Shader.PropertyToID(name)); }

		/// <summary>
		/// True only for a property already set on this material, unlike Unity, which asks whether
		/// the material's shader declares the property, set or not.
		/// </summary>
		public bool HasProperty(int nameID)
		{
			return floats.ContainsKey(nameID) || ints.ContainsKey(nameID) || colors.ContainsKey(nameID)
				|| vectors.ContainsKey(nameID) || textures.ContainsKey(nameID);
		}

		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public void SetFloat(int nameID, float value) { floats[nameID] = value; }
		public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }

		public float GetFloat(int nameID)
		{
			float value;
			return floats.TryGetValue(nameID, out value) ? value : 0f;
		}

		public void SetInt(string name, int value) { SetInt(Shader.PropertyToID(name), value); }
		public void SetInt(int nameID, int value) { ints[nameID] = value; }
		public int GetInt(string name) { return GetInt(Shader.PropertyToID(name)); }

		public int GetInt(int nameID)
		{
			int value;
			return ints.TryGetValue(nameID, out value) ? value : 0;
		}

		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		public void SetColor(int nameID, Color value) { colors[nameID] = value; }
		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }

		/// <summary>An unset colour reads as white for "_Color" and as clear black otherwise.</summary>
		public Color GetColor(int nameID)
		{
			Color value;
			if (colors.TryGetValue(nameID, out value))
			{
				return value;
			}
			return nameID == ColorId ? new Color(1f, 1f, 1f, 1f) : new Color(0f, 0f, 0f, 0f);
		}

		public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
		public void SetVector(int nameID, Vector4 value) { vectors[nameID] = value; }
		public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }

		public Vector4 GetVector(int nameID)
		{
			Vector4 value;
			return vectors.TryGetValue(nameID, out value) ? value : new Vector4(0f, 0f, 0f, 0f);
		}

		public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
		public void SetTexture(int nameID, Texture value) { textures[nameID] = value; }
		public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }

		public Texture GetTexture(int nameID)
		{
			Texture value;
			return textures.TryGetValue(nameID, out value) ? value : null;
		}

		public void EnableKeyword(string keyword)
		{
			if (keyword != null)
			{
				keywords.Add(keyword);
			}
		}

		public void DisableKeyword(string keyword)
		{
			if (keyword != null)
			{
				keywords.Remove(keyword);
			}
		}

		public bool IsKeywordEnabled(string keyword)
		{
			return keyword != null && keywords.Contains(keyword);
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			if (mat == null)
			{
				return;
			}
			foreach (var p in mat.floats) floats[p.Key] = p.Value;
			foreach (var p in mat.ints) ints[p.Key] = p.Value;
			foreach (var p in mat.colors) colors[p.Key] = p.Value;
			foreach (var p in mat.vectors) vectors[p.Key] = p.Value;
			foreach (var p in mat.textures) textures[p.Key] = p.Value;
			keywords.UnionWith(mat.keywords);
			renderQueue = mat.renderQueue;
		}
	}
}
