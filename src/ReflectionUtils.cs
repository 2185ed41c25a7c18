using System.Reflection;

public static class ReflectionUtils
{
    /// <summary>
    /// Copies every instance field of source's type and its base types, public or not, into
    /// target, which must be of that type. Reference fields end up shared, not cloned.
    /// </summary>
    public static void ShallowCopy(object source, object target)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        for (var type = source.GetType(); type != null; type = type.BaseType)
        {
            foreach (var field in type.GetFields(flags))
            {
                field.SetValue(target, field.GetValue(source));
            }
        }
    }
}
