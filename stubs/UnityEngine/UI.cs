// Stand-in for the Unity engine's UI and events: the controls hold their state and raise their
// events; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Calls only listeners added at run time, while Unity's UnityEvent also calls listeners set up
    /// in the Inspector.
    /// </summary>
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        /// <summary>
        /// Only a stored flag here: nothing checks it before onClick is invoked, whereas Unity's
        /// Button ignores clicks while it is false.
        /// </summary>
        public bool interactable = true;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color;
    }

    public class InputField : MonoBehaviour
    {
        string value = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        /// <summary>
        /// Raises onValueChanged only when the text changes.
        /// </summary>
        public string text
        {
            get { return value; }
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// Gives the field the keyboard; the host types into the active field.
        /// </summary>
        public void Select()
        {
        }
    }
}
