/*
 * String extensions that parse enum names into T; TryParse gives false and default(T) for null,
 * empty or unparseable text instead of throwing.
 */
using System;

public static class EnumExtension
{
  public static T Parse<T> (this string text)
  {
    return (T)Enum.Parse(typeof(T), text);
  }

  public static bool TryParse<T> (this string text, out T output)
  {
    if (string.IsNullOrEmpty(text))
    {
      output = default(T);
      return false;
    }
    try
    {
      output = Parse<T>(text);
      return true;
    }
    catch
    {
      output = default(T);
      return false;
    }
  }
}
