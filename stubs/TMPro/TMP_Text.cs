// Stands in for the text package's TMP_Text: the base of UI and world text, holding the string, color and style; nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        private string m_text = string.Empty;

        [SerializeField]
        private FontStyles m_fontStyle = FontStyles.Normal;

        /// <summary>The text, stored exactly as set (markup included).</summary>
        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public FontStyles fontStyle
        {
            get { return m_fontStyle; }
            set { m_fontStyle = value; }
        }
    }
}
