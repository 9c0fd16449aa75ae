// Stand-in for Unity's object cloning behind Object.Instantiate (Unity is not on this machine): new
// component instances, then every serialized field copied, references into the copied hierarchy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Fields =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Assembly StubAssembly = typeof(Object).Assembly;

        /// <summary>Copies a GameObject's hierarchy, or a component's with the copy of the component returned.</summary>
        internal static T Instantiate<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation)
            where T : Object
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Build(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Transform from)
                {
                    var to = (Transform)pair.Value;
                    to.localPositionValue = from.localPositionValue;
                    to.localRotationValue = from.localRotationValue;
                    to.localScaleValue = from.localScaleValue;
                }
                else if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }

            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            if (parent != null)
            {
                t.SetParent(parent, false);
            }
            else if (!place)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }

            if (place)
            {
                t.position = position;
                t.rotation = rotation;
            }

            Register(copy);
            Engine.Sync(copy);
            return (T)map[original];
        }

        private static GameObject Build(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType());
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            foreach (var c in source.components)
            {
                if (c is Transform)
                {
                    map[c] = copy.transform;
                    continue;
                }

                var component = (Component)New(c.GetType());
                copy.Attach(component);
                map[c] = component;
            }

            foreach (var child in source.transform.children)
            {
                GameObject childCopy = Build(child.gameObject, map);
                childCopy.transform.parentValue = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }

            return copy;
        }

        private static void Register(GameObject go)
        {
            Engine.Register(go);
            foreach (var child in go.transform.children) Register(child.gameObject);
        }

        private static object New(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>
        /// Copies the fields Unity would serialize: for the game's classes the public non-readonly fields
        /// without [NonSerialized] and the [SerializeField] ones of a serializable type; for the stand-ins'
        /// own classes every field without [NonSerialized]. The engine's bookkeeping is set apart.
        /// </summary>
        private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type type = from.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                if (type == typeof(Object) || type == typeof(Component) || type == typeof(MonoBehaviour)
                    || type == typeof(Transform) || type == typeof(GameObject)) continue;
                bool stub = type.Assembly == StubAssembly;
                foreach (var field in type.GetFields(Fields))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!stub && !(IsSerialized(field) && IsSerializable(field.FieldType, true))) continue;
                    field.SetValue(to, Copy(field.GetValue(from), map, depth));
                }
            }
        }

        private static bool IsSerialized(FieldInfo field) =>
            !field.IsInitOnly && !field.IsLiteral && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));

        private static bool IsSerializable(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
                return true;
            if (type.IsArray)
                return allowCollection && type.GetArrayRank() == 1 && IsSerializable(type.GetElementType(), false);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializable(type.GetGenericArguments()[0], false);
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract) return false;
            if (type.Assembly == StubAssembly && type.IsValueType) return true;
            return IsPlainSerializable(type);
        }

        private static bool IsPlainSerializable(Type type) =>
            type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type)
            && !(type.Namespace ?? "").StartsWith("System") && !(type.Namespace ?? "").StartsWith("Microsoft");

        private static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                // A null value stays null in the copy in this stub. Unity's serializer has no null
                // for a field of a plain [Serializable] class, an array or a List, so after
                // Unity's Instantiate such a field holds a new default instance or an empty
                // collection.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Delegate d:
                    return Remap(d, map);
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(Copy(array.GetValue(i), map, depth), i);
                    return arrayCopy;
            }

            Type type = value.GetType();
            if (type.IsValueType) return value;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(Copy(item, map, depth));
                return list;
            }

            if (depth < 10 && IsPlainSerializable(type))
            {
                object copy = New(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }

            return value;
        }

        /// <summary>A listener on an object of the copied hierarchy calls the copy's counterpart.</summary>
        private static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var single in d.GetInvocationList())
            {
                Delegate item = single.Target != null && map.TryGetValue(single.Target, out var target)
                    ? Delegate.CreateDelegate(single.GetType(), target, single.Method)
                    : single;
                result = Delegate.Combine(result, item);
            }

            return result;
        }
    }
}
