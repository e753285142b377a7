// Stands in for Unity's renderers, Animator, Input and UI: plain state, nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // a blank placeholder for the art
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class TrailRenderer : Component
    {
        public bool emitting;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        // the length of the one placeholder clip that the controller plays, as the scene sets it
        public float clipLength = 0.5f;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

        /// <summary>
        /// This stub always returns one clip lasting clipLength seconds, whatever the layer. Unity
        /// reports the clips of the controller's current state.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new[] { new AnimatorClipInfo { clip = new AnimationClip { length = clipLength } } };
    }

    public enum KeyCode { None, Return, Escape, Space, Alpha1, Alpha2, Alpha3, A, D, E, Q, S, W, KeypadEnter, LeftArrow, RightArrow, Mouse0, Mouse1 }

    // a keyboard and mouse that the host feeds, frame by frame
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName)
        {
            float right = GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0;
            float left = GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0;
            // Values are raw -1, 0 or 1 with no smoothing, and any other axis name gives 0. Unity
            // smooths Horizontal and throws for an unknown axis.
            return axisName == "Horizontal" ? right - left : 0;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToList())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
