/*
 * Attribute storing the name of another member and a bool to compare it with, defaulting to true.
 */
using UnityEngine;

public class HideInInspectorBasedOn : PropertyAttribute
{
  public HideInInspectorBasedOn (string name, bool value = true)
  {
    this.TargetName = name;
    this.TargetValue = value;
  } 
	
  public string TargetName { get; private set; }
  public bool TargetValue { get; private set; }
}
