// Stand-in for Unity's events (UnityEngine.Events) and event system (UnityEngine.EventSystems): listener lists and a UI raycast over screen rectangles, written from the calls in src/.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Not [Serializable]: a clone gets a fresh, empty event.
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        // Listeners run in the order added; a copy is walked so they may add others.
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) { call(); }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) { call(arg0); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; private set; }

        void OnEnable() { current = this; }

        void OnDisable()
        {
            if (current == this) { current = null; }
        }

        // Every active and enabled Graphic that takes raycasts and whose screen rectangle holds the
        // position, topmost (latest in hierarchy order) first. World-space canvases are left out.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<Graphic> found = new List<Graphic>();
            foreach (GameObject root in Engine.RootObjects)
            {
                Collect(root.transform, found);
            }
            for (int i = found.Count - 1; i >= 0; i--)
            {
                RectTransform rt = found[i].transform as RectTransform;
                if (rt != null && rt.ScreenRect.Contains(eventData.position))
                {
                    raycastResults.Add(new RaycastResult { gameObject = found[i].gameObject });
                }
            }
        }

        // Depth-first walk of active objects; a disabled canvas or one with a camera hides its subtree.
        private static void Collect(Transform t, List<Graphic> found)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelf) { return; }
            Canvas canvas = go.GetComponent<Canvas>();
            if (canvas != null && (!canvas.enabled || canvas.worldCamera != null)) { return; }
            Graphic graphic = go.GetComponent<Graphic>();
            if (graphic != null && graphic.isActiveAndEnabled && graphic.raycastTarget) { found.Add(graphic); }
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), found);
            }
        }
    }
}
