// Stands in for the engine's Shader: a named blank placeholder, and the table of property ids.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, int> propertyIds = new Dictionary<string, int>();
		private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		private static readonly object gate = new object();

		public Shader()
		{
		}

		private Shader(string name)
		{
			this.name = name;
		}

		public int renderQueue { get; set; } = 2000;
		public bool isSupported { get { return true; } }

		/// <summary>A placeholder shader of that name; the same object for the same name.</summary>
		public static Shader Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			lock (gate)
			{
				Shader shader;
				if (!shaders.TryGetValue(name, out shader) || shader == null)
				{
					shader = new Shader(name);
					shaders[name] = shader;
				}
				return shader;
			}
		}

		/// <summary>A stable id per property name, numbered from 1 in the order names are first seen.</summary>
		public static int PropertyToID(string name)
		{
			if (name == null)
			{
				name = string.Empty;
			}
			lock (gate)
			{
				int id;
				if (!propertyIds.TryGetValue(name, out id))
				{
					id = propertyIds.Count + 1;
					propertyIds[name] = id;
				}
				return id;
			}
		}
	}
}
