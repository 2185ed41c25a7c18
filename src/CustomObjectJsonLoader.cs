/*
 * Copies values from JSON entries, each holding a "key" and a "value", into public fields of the
 * same name by reflection, and sends chosen fields to a cloud sheet. Load returns the names of
 * public fields that no entry supplied.
 */
using System.Reflection;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class CustomObjectJsonLoader
{
    public static List<string> Load<T>(T result, JsonData[] data) where T : new()
    {
        var objectType = typeof(T);
        string keyName;
        JsonData jdKeyVal;
        var fields = new List<string>();

        foreach (var fieldInfo in objectType.GetFields())
        {
            fields.Add(fieldInfo.Name);
        }

        foreach (JsonData jd in data)
        {
            // Entries missing a key or a value are skipped silently, while an unknown key only
            // logs a warning.
            if (!jd.TryGetValue("key", out keyName)) continue;
            var fieldInfo = objectType.GetField(keyName);


            if (!jd.TryGetValue("value", out jdKeyVal)) continue;

            if (fieldInfo == null)
            {
                Debug.LogWarning("Field with name '" + keyName + "' not found in the object.");
                continue;
            }

            // Removed before the type checks, so a field whose type is not float, string, int or
            // bool counts as loaded yet keeps its value.
            fields.Remove(keyName);

            // Whole JSON numbers arrive as long, so a value of 3 takes the long cast to 3f, while
            // 2.5 takes the double cast to 2.5f.
            if (fieldInfo.FieldType == typeof(float)) fieldInfo.SetValue(result, jdKeyVal.IsDouble ? (float)(double)jdKeyVal : (float)(long)jdKeyVal);
            if (fieldInfo.FieldType == typeof(string)) fieldInfo.SetValue(result, (string)jdKeyVal);
            if (fieldInfo.FieldType == typeof(int)) fieldInfo.SetValue(result, (int)jdKeyVal);
            if (fieldInfo.FieldType == typeof(bool)) fieldInfo.SetValue(result, (bool)jdKeyVal);
        }

        foreach (var element in fields)
        {
            Debug.LogWarning("Field with name '" + element + "' not found in the JSON data.");
        }

        return fields;
    }


    //Deberia poder usarse para CUALQUIER tipo de struct
    public static void SendParameters<T>(T obj, List<string> fields, string sheetName)
    {
        // Each listed field is sent as its ToString text under its own name, and names without a
        // matching public field are skipped.
        var objectType = typeof(T);

        foreach (var field in fields)
        {
            var fieldInfo = objectType.GetField(field);
            if (fieldInfo == null) continue;

            GoogleDataConnector.Instance.SaveDataOnTheCloud(sheetName, field, fieldInfo.GetValue(obj).ToString());
        }
    }
}
