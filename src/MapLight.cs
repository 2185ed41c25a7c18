/*
 * Feeds the window image's material with ambient, window, lamp and curtain values every
 * LateUpdate, so animated or inspector-edited fields reach the shader. Because it runs in edit
 * mode, Reset and OnValidate refetch the material and property IDs, and OnValidate applies them at
 * once, which lets edits preview outside play mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class MapLight : MonoBehaviour {

	/// <summary>
	/// The setter swaps the sprite immediately, so it needs Image assigned when it is set.
	/// </summary>
	public bool IsSnowyDay {

		get {
			return isSnowyDay;
		}
		set {
			isSnowyDay = value;
			// Swap image according to season.
			if(isSnowyDay) {
				Image.sprite = SnowyWindowLight;
			}else{
				Image.sprite = NormalWindowLight;
			}
		}
	}

	[SerializeField]
	private Color AmbientColor = Color.white;
	[SerializeField]
	private Image Image;
	[SerializeField]
	private Sprite NormalWindowLight;
	[SerializeField]
	private Sprite SnowyWindowLight;
	[SerializeField,Range(0f,1f)]
	private float WindowLight = 1f;
	[SerializeField]
	private Color WindowLightColor = Color.white;
	[SerializeField,Range(0f,1f)]
	public float LampLight = 0.5f;
	[SerializeField]
	private Color LampLightColor = Color.white;
	[Range(0f,1f)][SerializeField]
	public float CurtainPosition = 0.5f;

	private bool isSnowyDay;
	private Material material;

	private int light0Color;
	private int light1Color;
	private int curtainPosition;

	private void Reset() {
		Image = GetComponent<UnityEngine.UI.Image>();
		if(Image != null) {
			material = Image.material;
			// The material is flagged not to be saved with the scene in the editor.
			material.hideFlags = HideFlags.DontSaveInEditor;
		}
	}

	private void Awake() {
		if(Image != null) {
			material = Image.material;
			material.hideFlags = HideFlags.DontSaveInEditor;
		}

		light0Color = Shader.PropertyToID("_MainLightColor");
		light1Color = Shader.PropertyToID("_LightColor1");
		curtainPosition = Shader.PropertyToID("_CurtainPos");
	}

	/// <summary>
	/// In the editor this can run before Awake, so it resolves the property IDs itself.
	/// </summary>
	private void OnValidate() {
		if(Image != null) {
			material = Image.material;
		}

		light0Color = Shader.PropertyToID("_MainLightColor");
		light1Color = Shader.PropertyToID("_LightColor1");
		curtainPosition = Shader.PropertyToID("_CurtainPos");

		SetProperties();
	}

	private void LateUpdate() {
		SetProperties();
	}

	private void SetProperties() {
		
		if(material == null) {
			return;
		}

		Image.color = AmbientColor;
		material.SetColor(light0Color,WindowLightColor * WindowLight);
		// Color times float scales all four channels, e.g. a white lamp at 0.5 becomes (0.5, 0.5,
		// 0.5, 0.5), and a LampLight of 0 gives black, which is how MapDayNightCycle keeps the
		// lamp off.
		material.SetColor(light1Color,LampLightColor * LampLight);
		material.SetFloat(curtainPosition,CurtainPosition);

	}
}
