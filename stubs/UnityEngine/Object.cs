// Stand-in for UnityEngine.Object (Unity is not on this machine): name, destroyed-object null semantics,
// Instantiate copying the whole hierarchy of a GameObject or a component with its serialized fields
// (references inside the copy point at the copy), Destroy and DestroyImmediate of a GameObject,
// FindObjectOfType and DontDestroyOnLoad.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.owner != null ? c.owner.name : objectName; }
            set
            {
                if (this is Component c && c.owner != null) c.owner.name = value;
                else objectName = value;
            }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => (object)exists != null && !exists.destroyed;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, null, false, default, default);
        }

        /// <summary>The copy keeps the original's local position, rotation and scale under the parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent, false, default, default);
        }

        /// <summary>The copy is placed at the world position and rotation given.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent, true, position, rotation);
        }

        /// <summary>
        /// A GameObject is destroyed at the end of the current frame (before the next one when called between
        /// frames); a component or an asset is left as it is.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.DestroyLater(obj);
        }

        /// <summary>A GameObject at once; a component or an asset is left as it is.</summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj) Engine.DestroyNow(obj);
        }

        /// <summary>The first T on an active object of the scene, in creation order.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.Objects)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T found) return found;
                foreach (var c in go.components)
                    if (c is T t) return t;
            }

            return null;
        }

        /// <summary>The object (a GameObject or a component's GameObject) survives SceneManager.LoadScene.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.dontDestroyOnLoad = true;
        }
    }
}
