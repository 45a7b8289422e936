// Stand-in for the Unity engine (not Unity's code): the built-in components and assets this project
// uses. Nothing is rendered or played: they only keep the state that the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5;
        [SerializeField] private Color m_BackgroundColor;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this stub takes the first
        /// enabled camera whatever its tag.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }

        /// <summary>Orthographic: the screen centre maps to the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Unlike Unity, which reads z as the distance from the camera and applies the camera's
            // rotation and projection, this stub assumes an unrotated orthographic view and
            // returns the given z unchanged.
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                centre.y + (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private int m_SortingOrder;

        public Color color { get => m_Color; set => m_Color = value; }

        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    /// <summary>The host creates materials as assets.</summary>
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public static class Graphics
    {
        /// <summary>The renderer is not rebuilt: drawing does nothing.</summary>
        public static void Blit(Texture source, Material mat)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private float m_Volume = 1;
        [SerializeField] private float m_Pitch = 1;

        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }

        public float pitch { get => m_Pitch; set => m_Pitch = value; }

        /// <summary>Playing from Play (or PlayDelayed) until Stop: there are no clips to end.</summary>
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        /// <summary>
        /// The delay is ignored here, unlike Unity, which starts playback only after that many
        /// seconds.
        /// </summary>
        public void PlayDelayed(float delay) => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    /// <summary>Keeps the parameters; a trigger reads as a set bool. It runs no state machine.</summary>
    public class Animator : Behaviour
    {
        [SerializeField] private StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;

        public void SetTrigger(string name) => bools[name] = true;

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => behaviours.OfType<T>().ToArray();
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        internal virtual float Radius => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        internal override float Radius => m_Radius;
    }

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
