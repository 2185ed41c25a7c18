/*
 * Attribute carrying an inspector button's label, the name of the method it targets, whether it
 * sits beside the property, and its width, defaulting to 50.
 */
using UnityEngine;

public class InspectorButtonAttribute : PropertyAttribute
{
  public string ButtonName { get; private set; }
  public string MethodName { get; private set; }
  public bool NextToProperty { get; private set; }
  public float Width { get; private set; }
  public InspectorButtonAttribute (string buttonName, string methodName, bool nextToProperty = false, float width = 50)
  {
    ButtonName = buttonName;
    MethodName = methodName;
    NextToProperty = nextToProperty;
    Width = width;
  }
}
