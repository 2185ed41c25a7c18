/*
 * Post-processes the camera image by blitting it through a material built from a hidden shader on
 * first render.
 */
using UnityEngine;

public class InvertAlphaImageEffect : MonoBehaviour
{
  private Material material;

  private void OnRenderImage (RenderTexture source, RenderTexture destination)
  {
    if (material == null)
    {
      material = new Material(Shader.Find("Hidden/MapLightCoockie"));
    }
    Graphics.Blit(source, destination, material);
  }
}
