// Stand-in for the engine's UI module (UnityEngine.UI): written from what the game's scripts call.
// Nothing is drawn; each element keeps what its callers set and read back.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;

        /// <summary>Nothing is drawn, so there is no mesh to rebuild.</summary>
        public void SetVerticesDirty() { }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment;

        public string text { get => m_Text; set => m_Text = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
    }

    public class Image : Graphic { }

    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Button : Behaviour
    {
        [SerializeField] bool m_Interactable = true;

        public UnityEvent onClick { get; } = new UnityEvent();
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Toggle : Behaviour
    {
        [SerializeField] bool m_IsOn;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        /// <summary>A change raises onValueChanged; setting the same value does not.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    /// <summary>A mesh held as a stream of triangle vertices, three a triangle.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> m_Stream = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(m_Stream);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts) => m_Stream.AddRange(verts);

        public void Clear() => m_Stream.Clear();
    }

    public abstract class BaseMeshEffect : Behaviour
    {
        protected Graphic graphic => GetComponent<Graphic>();

        public virtual bool IsActive() => isActiveAndEnabled;

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
