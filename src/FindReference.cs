/*
 * Declares a static FindReferencesTo lookup whose body returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class FindReference
{
  public static List<Object> FindReferencesTo (Object to, bool includePrefabs = false)
  {
    return null;
  }
}
