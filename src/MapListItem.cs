using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes a list item whose layout height eases toward a target fraction of itemHeight and grows to
/// full height while selected.
/// </summary>
public class MapListItem : ListUIItem
{
    public const float itemHeight = 90f;

    LayoutElement layout;
    float size = 1f;
    float targetSize = 1f;
    float selectionFactor;
    float time;

    public bool HasMiHeight { get; protected set; }
    
    /// <summary>
    /// Targets below 1 are capped at 0.8 (0.9 becomes 0.8), while targets of 1 or more are kept.
    /// </summary>
    public void SetListElementSize(float size)
    {
        targetSize = size;
        if (targetSize < 1f)
        {
            targetSize = Mathf.Clamp(targetSize, 0f, 0.8f);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        layout = GetComponent<LayoutElement>();
    }

    void LateUpdate()
    {
        time += Time.deltaTime;
        // Moves 10% of the remaining gap per frame, so the speed depends on frame rate.
        size = Mathf.Lerp(size, targetSize, 0.1f);
        if (IsSelected)
        {
            // Selection ramps over about 1/3 s in each direction.
            selectionFactor += Time.deltaTime * 3f;
        }
        else
        {
            selectionFactor -= Time.deltaTime * 3f;
        }
        selectionFactor = Mathf.Clamp(selectionFactor, 0f, 1f);
        // For example, size 0.5 with selectionFactor 1 clamps to 1, giving a minHeight of 90.
        // Unselected, it settles at 45.
        var desiredSize = Mathf.Clamp(size + selectionFactor, 0f, 1f);        
        layout.minHeight = desiredSize * itemHeight;

        if (HasMiHeight && layout.minHeight < desiredSize * itemHeight && time > 1f)
        {
            layout.minHeight = desiredSize * itemHeight;
        }
    }    
}
