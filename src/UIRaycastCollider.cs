/*
 * Invisible UI graphic: it draws no vertices yet stays a raycast target, so it still catches
 * pointer events.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRaycastCollider : Graphic
{
    protected override void OnEnable()
    {
        base.OnEnable();
        raycastTarget = true;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
