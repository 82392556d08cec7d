// Stand-in for Unity's UI (UnityEngine.UI) and Canvas: plain holders of what the game sets, written from the calls in src/.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        [SerializeField] private float m_PlaneDistance = 100f;
        [SerializeField] private Camera m_Camera;

        public float planeDistance { get { return m_PlaneDistance; } set { m_PlaneDistance = value; } }
        public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private bool m_RaycastTarget = true;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = System.Math.Clamp(value, 0f, 1f); } }

        public bool IsActive() { return isActiveAndEnabled; }

        public void SetNativeSize()
        {
            RectTransform rt = transform as RectTransform;
            if (m_Sprite != null && rt != null)
            {
                rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
            }
        }
    }

    public class RawImage : MaskableGraphic { }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        /// <summary>
        /// Unity's Selectable.image returns only its target graphic cast to Image, with no lookup
        /// on the GameObject, so there it gives null until a target graphic is set.
        /// </summary>
        [SerializeField] private Image m_Image;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        // The Image set on it, else the one on the same GameObject.
        public Image image { get { return m_Image != null ? m_Image : GetComponent<Image>(); } set { m_Image = value; } }
    }

    public class Button : Selectable
    {
        // Not serialized: a clone starts with no listeners.
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();
    }

    public class ScrollRect : UIBehaviour { }

    public class GridLayoutGroup : UIBehaviour
    {
        [SerializeField] private Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Spacing;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }
}
