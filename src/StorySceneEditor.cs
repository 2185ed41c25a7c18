/*
 * Provides inspector-button helpers that rework the StoryFrame objects under CurrentScene. Convert
 * To Vector swaps each frame's RectMask2D for a stencil Mask. It also replaces the Images under
 * the frame's first child with SVGImage components when a matching SVGAsset loads from Resources.
 * Fix Vector Fade gives each frame the vector animator controller and adds a full-size transparent
 * overlay Image on top.
 */
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;

public class StorySceneEditor : MonoBehaviour
{
    [SerializeField, InspectorButton("Convert To Vector", "ConvertToVector", false, 50f)]
    StoryScene CurrentScene;
    
    [SerializeField, InspectorButton("FixFrameBorders", "FixFrameBorders", false, 50f)]
    Sprite BorderSprite;
    
    [SerializeField, InspectorButton("Fix Vector Fade", "FixVectorFade", false, 50f)]
    Sprite OverlayImage;

    [SerializeField] RuntimeAnimatorController VectorFaceAnimationController;
    
    void ConvertToVector()
    {
        // The true argument includes inactive frames, which StoryScene keeps hidden until they are
        // shown.
        var frames = CurrentScene.GetComponentsInChildren<StoryFrame>(true); 
        foreach (var frame in frames)
        {
            ConvertToVectorItem(frame);
        }
    }

    void ConvertToVectorItem(StoryFrame frame)
    {
        // The face images are taken to be the direct children of the frame's first child; deeper
        // objects are not converted.
        var faceRoot = frame.transform.GetChild(0);
        ReplaceRectMask(frame.gameObject);
        foreach (Transform child in faceRoot)
        {
            var im = child.GetComponent<Image>();
            if (im == null)
                continue;

            var sprite = im.sprite;
            if (sprite == null)
                continue;

            var path = GetAssetPath(sprite);
            var svg = Resources.Load<SVGAsset>(path);
            if (svg == null)
            {
                Debug.LogWarning("Vector asset not found for " + frame.name);
                continue;
            }
            
            // The Image goes before SVGImage is added, because a GameObject can hold only one
            // Graphic.
            DestroyImmediate(im);
            var svgImage = child.gameObject.AddComponent<SVGImage>();
            svgImage.vectorGraphics = svg;
        }
    }

    void FixFrameBorders()
    {
    }

    void FixVectorFade()
    {
        var frames = CurrentScene.GetComponentsInChildren<StoryFrame>(true); 
        foreach (var frame in frames)
        {
            FixVectorFadeItem(frame);
        }
    }
    
    void FixVectorFadeItem(StoryFrame frame)
    {
        var anim = frame.GetComponent<Animator>();
        // Frames already using the controller are skipped, so running the helper again does not
        // add a second overlay.
        if (anim.runtimeAnimatorController == VectorFaceAnimationController)
            return;

        anim.runtimeAnimatorController = VectorFaceAnimationController;

        var overlay = new GameObject("Overlay");
        overlay.transform.SetParent(frame.transform);
        overlay.transform.localPosition = Vector3.zero;
        overlay.transform.localScale = Vector3.one;
        // As the last sibling, the overlay renders above the frame's other children.
        overlay.transform.SetAsLastSibling();

        var rt = overlay.GetComponent<RectTransform>();
        if (rt == null)
        {
            rt = overlay.AddComponent<RectTransform>();
        }
        
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
        var im = overlay.AddComponent<Image>();
        im.sprite = OverlayImage;
        // Starts fully transparent and ignores raycasts, so it neither shows nor blocks input
        // until its color changes.
        im.color = new Color(0, 0, 0, 0);
        im.raycastTarget = false;
    }

    void ReplaceRectMask(GameObject frameObject)
    {
        var rectMask = frameObject.GetComponent<RectMask2D>();
        if (rectMask != null)
            DestroyImmediate(rectMask);

        var image = frameObject.GetComponent<Image>();
        if (image == null)
        {
            image = frameObject.AddComponent<Image>();
        }

        // The Image serves only as the Mask's shape: it has no sprite, is not drawn and takes no
        // raycasts.
        image.sprite = null;
        image.raycastTarget = false;
        
        var mask = frameObject.GetComponent<Mask>();
        if (mask == null)
        {
            mask = frameObject.AddComponent<Mask>();
        }

        mask.showMaskGraphic = false;
    }
    
    private static string GetAssetPath(Object asset)
    {
        return string.Empty;
    }
}
