// Stand-in for UnityEngine.GameObject (Unity is not on this machine): components, a transform in the
// parent chain, SetActive with Awake, Find by name or path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool registered;
        internal bool prefab;
        internal bool dontDestroyOnLoad;
        private Transform transformValue;

        public GameObject(string name) : this(name, typeof(Transform))
        {
            Engine.Register(this);
        }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            Attach((Transform)Activator.CreateInstance(transformType, true));
        }

        public Transform transform => transformValue;

        public bool activeSelf => activeSelfValue;

        /// <summary>Active itself and all its parents, and in the scene (a prefab template is not).</summary>
        public bool activeInHierarchy => ActiveChain && !transform.root.gameObject.prefab;

        internal bool ActiveChain => activeSelfValue && (transform.parent == null || transform.parent.gameObject.ActiveChain);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            // Only Awake and coroutine stopping follow a change of active state here; Unity would
            // also send OnEnable or OnDisable to the scripts.
            Engine.Sync(this);
        }

        /// <summary>Adding a RectTransform replaces the Transform, as Unity does.</summary>
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(transformValue is RectTransform)) transformValue.ReplaceWith(new RectTransform());
                return transformValue;
            }

            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (registered)
            {
                Engine.Register(component);
                Engine.Sync(this, component);
            }

            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            if (component is Transform t)
            {
                if (transformValue == null) components.Add(t);
                else components[components.IndexOf(transformValue)] = t;
                transformValue = t;
            }
            else
            {
                components.Add(component);
            }
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        /// <summary>Depth first over this object and its children; inactive ones only when asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (includeInactive || ActiveChain)
            {
                T found = GetComponent<T>();
                if (found != null) return found;
            }

            foreach (var child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }

            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (includeInactive || ActiveChain) found.AddRange(GetComponents<T>());
            foreach (var child in transform.children) child.gameObject.CollectInChildren(found, includeInactive);
        }

        /// <summary>
        /// The first active object of the scene with that name, or whose path ends with "A/B" (a leading
        /// "/" starts at a root); null when none.
        /// </summary>
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (var go in Engine.Objects)
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.parent;
                if (i < 0 && (!fromRoot || t == null)) return go;
            }

            return null;
        }
    }
}
