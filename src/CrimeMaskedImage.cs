/*
 * Writes a mask offset between -1 and 1 into the Image's material every frame, in edit mode too,
 * so changes in the inspector show at once.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CrimeMaskedImage : MonoBehaviour
{
    [SerializeField, Range(-1.0f, 1.0f)]
    float MaskOffset;

    static int MaskOffsetParam;
    Material material;

    /// <summary>
    /// OnValidate can run before OnEnable, so it initializes first and then applies the value.
    /// </summary>
    void OnValidate()
    {
        Initialize();
        SetMaskOffset();
    }

    void OnEnable()
    {
        Initialize();
    }

    void Initialize()
    {
        MaskOffsetParam = Shader.PropertyToID("_MaskOffset");
        // This is the Image's material, so every image that uses the same material sees the
        // offset.
        material = GetComponent<Image>().material;
    }

    void LateUpdate()
    {
        SetMaskOffset();
    }

    void SetMaskOffset()
    {
        material.SetFloat(MaskOffsetParam, MaskOffset);
    }
}
