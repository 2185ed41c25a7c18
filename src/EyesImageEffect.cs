/*
 * Camera post-effect, also run in the editor, that renders the frame through the
 * Hidden/EyesImageEffect shader while EyeOpenAmount is below 1 and copies it unchanged otherwise.
 * The material is created on first use.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class EyesImageEffect : MonoBehaviour
{
    private bool effectEnabled;
    private Material material;

    [SerializeField]
    [Range(0, 1)]
    private float eyeOpenAmount = 1;

    public float EyeOpenAmount
    {
        get
        {
            return eyeOpenAmount;
        }
        set
        {
            eyeOpenAmount = value;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (EyeOpenAmount >= 1)
        {
            Graphics.Blit(source, destination);
            return;
        }

        if (material == null)
        {
            material = new Material(Shader.Find("Hidden/EyesImageEffect"));
        }

        // The shader gets the reciprocal and the square: at 0.5, _EyeOpenAmount is 2 and _Fade is
        // 0.25.
        material.SetFloat("_EyeOpenAmount", 1 / eyeOpenAmount);
        material.SetFloat("_Fade", eyeOpenAmount * eyeOpenAmount);
        Graphics.Blit(source, destination, material);
    }
}
