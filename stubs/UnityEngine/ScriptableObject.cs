// Stand-in for UnityEngine.ScriptableObject: a data object the engine creates, fills with serialized defaults and loads from assets.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            SerializedFields.FillDefaults(so, false, 0);
            Initialize(so);
            return so;
        }

        internal static void Initialize(ScriptableObject so)
        {
            EngineLoop.CallMessage(so, "Awake");
            EngineLoop.CallMessage(so, "OnEnable");
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = System.Text.Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }

        public byte[] bytes { get { return m_Bytes; } }
    }

    public sealed class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public Camera worldCamera;
        /// <summary>
        /// Always this canvas here, while Unity returns the topmost canvas above a nested one.
        /// </summary>
        public Canvas rootCanvas { get { return this; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public class Font : Object
    {
    }
}
