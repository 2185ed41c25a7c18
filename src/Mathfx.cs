public static class Mathfx
{
    /// <summary>
    /// Linear interpolation from start (value 0) to end (value 1); value is not clamped.
    /// </summary>
    public static float Lerp(float start, float end, float value)
    {
        return (1.0f - value) * start + value * end;
    }

    /// <summary>
    /// Eases in and out between start and end along 3v² - 2v³, for value from 0 to 1.
    /// </summary>
    public static float Hermite(float start, float end, float value)
    {
        return Lerp(start, end, value * value * (3.0f - 2.0f * value));
    }
}
