/*
 * Looks up localized names by appending the enum name to "ResourceTypes", for example
 * ResourceTypesSwat; any other type throws.
 */
using System;

public static class ResourceTypesExtension {
    public static string GetText(this ResourceTypes type)
    {
        switch (type) {
            case ResourceTypes.Officer:
            case ResourceTypes.Detective:
            case ResourceTypes.Swat:
            case ResourceTypes.PaddyWagon:
                return TextDatabase.GetLocalizedText("ResourceTypes" + type);
            default:
                throw new ApplicationException("Unsupported resource type: " + type);
        }
    }
}
