// A stand-in for the Unity engine's UI and events: nothing is drawn; the host clicks a button through onClick.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;

        /// <summary>
        /// Unity's RemoveAllListeners keeps persistent listeners set in the Inspector; this stub
        /// has none.
        /// </summary>
        public void RemoveAllListeners() => listeners = null;

        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();

        // As in Unity, a clone keeps no listener that was added at run time.
        internal override Component Clone()
        {
            var copy = (Button)base.Clone();
            copy.onClick = new UnityEvent();
            return copy;
        }
    }

    public class GridLayoutGroup : Component { }
}
