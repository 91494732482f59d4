// Stand-in for Unity's engine (UnityEngine), not the real one: objects, components, the hierarchy and
// the lifecycle, with only the members this project calls and no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, Object has no overloaded == in this stub, so a destroyed object does not
    /// compare equal to null.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones a GameObject with its children and components; fields that point into the original
        /// hierarchy point at the copies. The clone is a root, active when the original's activeSelf is.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            Dictionary<object, object> copies = new Dictionary<object, object>();
            GameObject copy = GameObject.Clone(source, copies);
            copy.name = source.name + "(Clone)";
            foreach (object value in copies.Values)
            {
                if (value is Component && !(value is Transform))
                {
                    Remap((Component)value, copies);
                }
            }
            copy.SetActive(source.activeSelf);
            return copy;
        }

        /// <summary>Takes a GameObject with its children out of the scene at once, where Unity waits for the
        /// frame's end.</summary>
        public static void Destroy(Object target)
        {
            GameObject gameObject = (GameObject)target;
            gameObject.SetActive(false);
            gameObject.transform.parent = null;
            Engine.objects.Remove(gameObject);
        }

        internal object MemberwiseCopy()
        {
            return MemberwiseClone();
        }

        private static void Remap(Component component, Dictionary<object, object> copies)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    object copy;
                    if (value != null && copies.TryGetValue(value, out copy))
                    {
                        field.SetValue(component, copy);
                    }
                    else if (value is IList && value.GetType().IsGenericType)
                    {
                        field.SetValue(component, Activator.CreateInstance(value.GetType(), value));
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>Self first, then the children, depth first.</summary>
        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            // Inactive children are searched too in this stub, whereas Unity's
            // GetComponentInChildren() skips objects that are not active.
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Behaviour : Component
    {
    }

    /// <summary>Awake, OnEnable, Start and Update are found by name, public or private.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        internal void Call(string method)
        {
            MethodInfo found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (found != null)
            {
                found.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            // Deactivating calls no OnDisable in this stub. Unity calls OnDisable on each enabled
            // behaviour when its object leaves the active hierarchy.
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                Activate();
            }
        }

        /// <summary>Runs Awake (the first time) and OnEnable on this object and its active children.</summary>
        internal void Activate()
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    ((MonoBehaviour)component).Activate();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Activate();
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour)
            {
                (component as MonoBehaviour).Activate();
            }
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return component as T;
                }
            }
            return null;
        }

        internal static GameObject Clone(GameObject source, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelf = false;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                // MemberwiseCopy copies every field, private ones included. Unity's Instantiate
                // copies only serialized fields and leaves the rest at their defaults.
                Component clone = (Component)component.MemberwiseCopy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour)
                {
                    ((MonoBehaviour)clone).awoken = ((MonoBehaviour)clone).started = false;
                }
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = Clone(child.gameObject, copies);
                childCopy.activeSelf = child.gameObject.activeSelf;
                childCopy.transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                bool wasActive = gameObject.activeInHierarchy;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                // Setting the parent keeps localPosition as it is in this stub. Unity's
                // Transform.parent setter keeps the world position and changes the local one.
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                if (!wasActive && gameObject.activeInHierarchy)
                {
                    gameObject.Activate();
                }
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Finds a descendant by child names, "a/b"; null when a name is missing.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.Find(child => child.gameObject.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }
    }

    /// <summary>The host's side, not Unity API: it runs the frames.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>Start on the active behaviours not yet started, then Update on every active one.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects.ToArray())
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour)
                    {
                        behaviours.Add((MonoBehaviour)component);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
        }
    }
}
