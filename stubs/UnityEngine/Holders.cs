// Stand-in for Unity's rendering, audio and animation components: plain holders that keep the values set on them
// and nothing more (no picture, no sound). Also the attributes the scripts carry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];

        /// <summary>
        /// The renderer's own Material instances: assigning copies them.
        /// </summary>
        public Material[] materials
        {
            // Hands out the renderer's own array, so assigning an element changes the renderer
            // directly; Unity's getter returns a new array on each call.
            get { return m_Materials; }
            set
            {
                m_Materials = new Material[value.Length];
                for (int i = 0; i < value.Length; i++)
                {
                    m_Materials[i] = Copy(value[i]);
                }
            }
        }

        public Material material
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
        }

        private static Material Copy(Material m)
        {
            return new Material(m.name) { color = m.color };
        }

        internal override void OnCloned(Component source, Dictionary<Object, Object> map)
        {
            materials = ((Renderer)source).m_Materials;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
    }

    public class Texture2D : Object
    {
        private readonly Color[] pixels;
        private readonly int width;

        public Texture2D(int width, int height)
        {
            this.width = width;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = Color.white;
            }
        }

        /// <summary>
        /// Coordinates outside the texture index past the array here; Unity clamps or repeats them
        /// according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is dropped, unlike Unity, where the Sprite keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Mesh : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public static int StringToHash(string name)
        {
            int h = 0;
            foreach (char c in name)
            {
                h = h * 31 + c;
            }
            return h;
        }

        public void SetBool(int id, bool value) { parameters[id] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(int id) { return parameters.TryGetValue(id, out object v) ? (int)v : 0; }
        public void SetTrigger(int id) { parameters[id] = true; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }

        /// <summary>
        /// Plays nothing here; Unity starts playback of the source's clip.
        /// </summary>
        public void Play()
        {
        }
    }

    public class TextMesh : Component
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public class ParticleSystem : Component
    {
    }

    [Serializable]
    public class Gradient
    {
    }

    [Serializable]
    public class AnimationCurve
    {
    }

    public struct LayerMask
    {
        public int value;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class PropertyAttribute : Attribute
    {
    }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base of the UI components; adding one makes the GameObject's Transform a RectTransform.
    /// </summary>
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Named by a using in Game; there is one scene, built by the host.
    /// </summary>
    public static class SceneManager
    {
    }
}
