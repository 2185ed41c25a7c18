// Stands in for the engine's VertexHelper: the mesh a Graphic fills; only emptied here, since nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        private int m_VertexCount;

        public VertexHelper()
        {
        }

        public int currentVertCount
        {
            get { return m_VertexCount; }
        }

        public void Clear()
        {
            m_VertexCount = 0;
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
