// A stand-in for the Unity engine, not Unity itself: GameObject with its components, activation
// and the lifecycle calls that activation makes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            PlayerLoop.components.Add(transform);
        }

        public Transform transform { get; }
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when code assigns a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;

        /// <summary>Active itself and under active parents; a prefab kept as an asset never is.</summary>
        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            Refresh(wasActive);
        }

        internal void Refresh(bool wasActive)
        {
            if (activeInHierarchy != wasActive) Propagate(!wasActive);
        }

        /// <summary>Runs the activation (Awake, OnEnable) or deactivation (OnDisable, coroutines stopped) down the tree.</summary>
        internal void Propagate(bool active)
        {
            foreach (Component component in components.ToArray())
            {
                if (component.destroyed || component.gameObject != this) continue;
                if (active) component.Activate();
                else component.Deactivate();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) child.gameObject.Propagate(active);
            }
        }

        internal Component Create(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            PlayerLoop.components.Add(component);
            return component;
        }

        /// <summary>Serialized fields are filled as the Inspector leaves them; on an active object Awake and OnEnable run at once.</summary>
        public Component AddComponent(Type type)
        {
            Component component = Create(type);
            Inspector.Fill(component, 0);
            if (activeInHierarchy) component.Activate();
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                T found = current.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// Components on inactive children are gathered too, unlike Unity, whose parameterless
        /// GetComponentsInChildren skips inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(components.OfType<T>());
            foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }
    }
}
