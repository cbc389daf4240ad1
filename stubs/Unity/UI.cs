// Stand-in for Unity, not the engine itself: the UI, text, camera, input and rendering types that
// the scripts name, as plain state; the screen printout reads it.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        private float current;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        /// <summary>A change, kept within 0..1, calls the listeners.</summary>
        public float value
        {
            get => current;
            set
            {
                float next = Mathf.Clamp01(value);
                if (next == current) return;
                current = next;
                onValueChanged.Invoke(next);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray()) listener(arg0);
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}

namespace Unity.Cinemachine
{
    public class CinemachineCamera : UnityEngine.MonoBehaviour { }
}

namespace UnityEngine.Rendering
{
    /// <summary>Named only so that the scripts' "using UnityEngine.Rendering" compiles.</summary>
    public class Volume : Behaviour { }
}

namespace UnityEngine.InputSystem
{
    public class KeyControl
    {
        private int pressedFrame = -1;
        public bool isPressed { get; private set; }

        /// <summary>True during the one frame after the press.</summary>
        public bool wasPressedThisFrame => pressedFrame == Engine.frameCount;

        public void Press()
        {
            isPressed = true;
            pressedFrame = Engine.frameCount + 1;
        }

        public void Release() => isPressed = false;
    }

    public class Keyboard
    {
        /// <summary>
        /// This is never null here, while in the Input System current is null when no keyboard is
        /// present.
        /// </summary>
        public static Keyboard current { get; internal set; } = new Keyboard();
        public KeyControl eKey { get; } = new KeyControl();
        public KeyControl spaceKey { get; } = new KeyControl();
    }

    public enum InputActionPhase { Started, Performed, Canceled }

    public class InputAction
    {
        public readonly struct CallbackContext
        {
            private readonly object value;
            public InputActionPhase phase { get; }

            public CallbackContext(InputActionPhase phase, object value = null)
            {
                this.phase = phase;
                this.value = value;
            }

            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            /// <summary>
            /// A value of another type gives default here, while the Input System throws
            /// InvalidOperationException when the requested type does not match the control.
            /// </summary>
            public TValue ReadValue<TValue>() where TValue : struct => value is TValue v ? v : default;
        }
    }
}
