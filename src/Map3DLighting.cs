/*
 * Copies serialized colors onto the sun light, the lamp light and the scene ambient light. It then
 * sets the projector material's minimum attenuation from how bright those colors are.
 * ExecuteInEditMode with OnValidate applies edits in the editor, and LateUpdate applies them every
 * frame. SetLightColors must run before UpdateProjectorParams, because the latter reads the color
 * SetLightColors has just assigned to the sun light.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Map3DLighting : MonoBehaviour
{
	[SerializeField]
	private Light SunLight;
	[SerializeField]
	private Light LampLight;
	[SerializeField]
	private Material ProjectorMaterial;

	[SerializeField]
	private Color SunLightColor = Color.white;
	[SerializeField]
	private Color LampLightColor = Color.yellow;
	[SerializeField]
	private Color AmbientColor = Color.gray;

	private static int ProjectionMinHash = 0;
	
	
	private void OnValidate()
	{
		SetLightColors();
		UpdateProjectorParams();
	}
	
	private void LateUpdate()
	{
		SetLightColors();
		UpdateProjectorParams();
	}
	
	private void SetLightColors()
	{
		if (SunLight != null)
		{
			SunLight.color = SunLightColor;
			// Pure black, ignoring alpha, disables the light rather than leaving it on with no
			// effect.
			if (SunLightColor.r == 0 && SunLightColor.g == 0 && SunLightColor.b == 0)
			{
				SunLight.enabled = false;
			}
			else
			{
				SunLight.enabled = true;
			}
		
			// Shadows are set only in play mode, where GameSettings.Current is read; FX quality 2
			// or higher gives hard shadows, anything lower gives none.
			if (Application.isPlaying)
			{
				SunLight.shadows = (GameSettings.Current.FXQuality >= 2 ? LightShadows.Hard : LightShadows.None);
			}
		}
		
		if (LampLight != null)
		{
			LampLight.color = LampLightColor;
			if (LampLightColor.r == 0 && LampLightColor.g == 0 && LampLightColor.b == 0)
			{
				LampLight.enabled = false;
			}
			else
			{
				LampLight.enabled = true;
			}
		}
		
		RenderSettings.ambientLight = AmbientColor;
	}

	private void UpdateProjectorParams()
	{
		if (ProjectorMaterial == null) return;

		var ambientBrightness = (AmbientColor.r + AmbientColor.g + AmbientColor.b) / 3f;
		var sunlightBrightness = (SunLight.color.r + SunLight.color.g + SunLight.color.b) / 3f;
		// if the background becomes brighter (from ambient and sun light), the minimum amount should
		// be bigger as well, in order to make the the contrast from the locations (= background lower-
		// bound) <-> nimbies (= projected stuff) still visible.
		var minimumProjectionAttenuation = Mathf.Clamp01(Mathf.Max(ambientBrightness, sunlightBrightness));
		
		// The shader property ID is cached in a static field, and 0 means it has not been looked
		// up yet.
		if (ProjectionMinHash == 0)
		{
			ProjectionMinHash = Shader.PropertyToID("_MinAttenuation");
		}

		ProjectorMaterial.SetFloat(ProjectionMinHash, minimumProjectionAttenuation);

	}
}
