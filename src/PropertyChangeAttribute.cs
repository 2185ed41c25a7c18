/*
 * Attribute carrying a method name for an inspector property drawer.
 */
using UnityEngine;

public class PropertyChangeAttribute : PropertyAttribute
{
  public PropertyChangeAttribute (string methodName)
  {
    MethodName = methodName;
  }

  public string MethodName { get; private set; }
}
