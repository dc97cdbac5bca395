// Stand-in for the Unity engine: objects, components and the hierarchy they form. It is not
// Unity; it has only what the game's files call, and does the engine's part of it for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies the original's objects and components under the parent; the copy wakes when the
        /// parent is in the loaded scene and active.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = original.Copy();
            copy.transform.SetParent(parent);
            if (copy.activeInHierarchy && Engine.IsLoaded(copy))
                Engine.Activate(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// OnEnable runs again (and Awake the first time) when a loaded object becomes active.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            if (value && activeInHierarchy && Engine.IsLoaded(this))
                Engine.Activate(this);
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            foreach (Component component in components.Skip(1))
            {
                Component c = component.Clone();
                c.gameObject = copy;
                copy.components.Add(c);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy().transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return null;
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// No layout is done: the position is the sum of the anchoredPositions up the tree.
        /// </summary>
        public Vector3 position
        {
            get { return (parent == null ? new Vector3() : parent.position) + (Vector3)((RectTransform)this).anchoredPosition; }
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return point - position;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    /// <summary>
    /// Awake, OnEnable and Start are found by name, public or not, as the engine does.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awake;
        internal bool started;
        Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float>();

        internal void Call(string method)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                info?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        /// <summary>
        /// Runs the routine up to its first yield at once, then on the frames it waits for.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            routines[routine] = Time.time;
            Resume(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            routines.Remove(routine);
        }

        internal void RunCoroutines()
        {
            foreach (IEnumerator routine in routines.Keys.ToList())
            {
                if (routines.TryGetValue(routine, out float wake) && wake <= Time.time)
                    Resume(routine);
            }
        }

        void Resume(IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext())
                    routines.Remove(routine);
                else if (routines.ContainsKey(routine))
                    routines[routine] = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            }
            catch (Exception e)
            {
                Debug.Log(e);
                routines.Remove(routine);
            }
        }
    }
}
