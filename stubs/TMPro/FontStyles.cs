// Stands in for the text package's FontStyles: the style flags of a text.
using System;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1
    }
}
