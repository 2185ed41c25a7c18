/*
 * Each frame tints Target by multiplying DayLight's color with a base color, which Awake takes
 * from Target's starting color and SetColor replaces.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayLightColor : MonoBehaviour
{
    [SerializeField]
    private Graphic DayLight;

    [SerializeField]
    private Graphic Target;

    private Color color;

    public void SetColor(Color color)
    {
        this.color = color;
    }

    public void SetSource(Graphic source)
    {
        this.DayLight = source;
    }

    /// <summary>
    /// Editor default: Target is this object's own Graphic.
    /// </summary>
    private void Reset()
    {
        Target = GetComponent<Graphic>();
    }

    private void Awake()
    {
        color = Target.color;
    }

    private void Update()
    {
        Target.color = DayLight.color * color;
    }
}
