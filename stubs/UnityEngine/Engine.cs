// Stand-in for Unity's player loop (Unity is not on this machine): the live objects and scripts, the
// script messages called by name, coroutines, destruction, and one frame of 0.02 s (driven by Host).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        /// <summary>
        /// Every frame here lasts exactly 0.02 s and runs FixedUpdate exactly once, unlike Unity,
        /// where frame length varies and FixedUpdate may run zero, one or several times in a frame.
        /// </summary>
        internal const double FrameTime = 0.02;

        /// <summary>
        /// These are the only messages this stub sends; it never calls OnEnable, OnDisable or the
        /// other messages that Unity sends to scripts.
        /// </summary>
        private enum Message
        {
            Awake, Start, FixedUpdate, Update, LateUpdate, OnDestroy, OnApplicationQuit
        }

        private static readonly Dictionary<Type, MethodInfo[]> MessageCache = new Dictionary<Type, MethodInfo[]>();
        private static readonly List<Object> PendingDestroys = new List<Object>();

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<KeyValuePair<string, Object>> Assets = new List<KeyValuePair<string, Object>>();

        /// <summary>Frames run so far; inside a frame, that frame's number.</summary>
        internal static long Frame;
        internal static double Now;
        private static bool beforeFixedCoroutines;

        /// <summary>The DOTween and MoPub stand-ins' work of each frame, run after every Update.</summary>
        internal static Action UpdateSubscribers;

        internal static void Register(GameObject go)
        {
            go.registered = true;
            Objects.Add(go);
            foreach (var c in go.components) Register(c);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) Behaviours.Add(mb);
        }

        /// <summary>Brings every script under go in line with its active state: Awake, coroutines stopped.</summary>
        internal static void Sync(GameObject go)
        {
            if (!go.registered || go.destroyed) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) Sync(go, mb);
            foreach (var child in go.transform.children.ToArray()) Sync(child.gameObject);
        }

        internal static void Sync(GameObject go, Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (go.activeInHierarchy && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, Message.Awake);
                if (mb.destroyed) return;
            }

            mb.active = go.activeInHierarchy;
            if (!mb.active) StopCoroutines(mb);
        }

        private static MethodInfo[] Messages(Type type)
        {
            if (MessageCache.TryGetValue(type, out var found)) return found;
            var names = Enum.GetNames(typeof(Message));
            found = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                for (Type t = type; t != typeof(MonoBehaviour) && found[i] == null; t = t.BaseType)
                {
                    found[i] = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                                                     | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
            }

            MessageCache[type] = found;
            return found;
        }

        private static void Call(MonoBehaviour mb, Message message)
        {
            MethodInfo method = Messages(mb.GetType())[(int)message];
            if (method == null) return;
            try
            {
                method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
        }

        /// <summary>Logged as Debug.LogError does, without the reflection frames of the engine's call.</summary>
        internal static void LogException(Exception e)
        {
            var lines = e.ToString().Split('\n').Where(line => !line.TrimStart().StartsWith("at System.Reflection."));
            Debug.LogError(string.Join("\n", lines));
        }

        internal static void DestroyLater(Object obj)
        {
            if (!PendingDestroys.Contains(obj)) PendingDestroys.Add(obj);
        }

        private static void FlushDestroys()
        {
            var pending = PendingDestroys.ToArray();
            PendingDestroys.Clear();
            foreach (var obj in pending) DestroyNow(obj);
        }

        /// <summary>A GameObject with its children; any other object is left as it is.</summary>
        internal static void DestroyNow(Object obj)
        {
            // Any object that is not a GameObject is ignored here, unlike Unity, where destroying
            // a component removes that component from its GameObject.
            if (!(obj is GameObject go) || go.destroyed) return;
            go.transform.parentValue?.children.Remove(go.transform);
            Teardown(go);
        }

        private static void Teardown(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Retire(c);
            foreach (var child in go.transform.children.ToArray()) Teardown(child.gameObject);
            foreach (var c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) Behaviours.Remove(mb);
            }

            go.destroyed = true;
            Objects.Remove(go);
        }

        private static void Retire(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            StopCoroutines(mb);
            mb.active = false;
            if (mb.awoken) Call(mb, Message.OnDestroy);
            StopCoroutines(mb);
        }

        private static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in mb.coroutines) c.done = true;
            mb.coroutines.Clear();
        }

        /// <summary>Runs a coroutine up to its next yield and records what it waits for.</summary>
        internal static void Step(Coroutine c)
        {
            if (c.done) return;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }

            if (c.done) return;
            if (!more)
            {
                c.done = true;
                c.owner.coroutines.Remove(c);
                return;
            }

            object yielded = c.routine.Current;
            c.waitsForFixedUpdate = yielded is WaitForFixedUpdate;
            c.resumeFrame = c.waitsForFixedUpdate && beforeFixedCoroutines ? Frame : Frame + 1;
            c.resumeTime = yielded is WaitForSeconds wait ? Now + wait.seconds : 0;
        }

        private static void RunCoroutines(bool fixedUpdate)
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (c.done || c.waitsForFixedUpdate != fixedUpdate || c.resumeFrame > Frame) continue;
                if (Now < c.resumeTime - 1e-6) continue;
                Step(c);
            }

            Coroutines.RemoveAll(c => c.done);
        }

        internal static void RunFrame()
        {
            Frame++;
            beforeFixedCoroutines = true;
            FlushDestroys();
            var snapshot = Behaviours.ToArray();
            foreach (var mb in snapshot)
            {
                if (mb.destroyed || !mb.active || mb.started) continue;
                mb.started = true;
                Call(mb, Message.Start);
            }

            Each(snapshot, Message.FixedUpdate);
            beforeFixedCoroutines = false;
            RunCoroutines(true);
            Each(snapshot, Message.Update);
            if (UpdateSubscribers != null)
            {
                foreach (Action subscriber in UpdateSubscribers.GetInvocationList())
                {
                    try
                    {
                        subscriber();
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }
            }

            RunCoroutines(false);
            Each(snapshot, Message.LateUpdate);
            FlushDestroys();
            Now = Frame * FrameTime;
        }

        private static void Each(MonoBehaviour[] snapshot, Message message)
        {
            foreach (var mb in snapshot)
                if (!mb.destroyed && mb.active && mb.started) Call(mb, message);
        }

        internal static void Quit()
        {
            foreach (var mb in Behaviours.ToArray())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, Message.OnApplicationQuit);
        }

        internal static void Reset()
        {
            foreach (var go in Objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            Objects.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            PendingDestroys.Clear();
            Scenes.Clear();
            Assets.Clear();
            PlayerPrefs.Forget();
            Frame = 0;
            Now = 0;
        }

        /// <summary>Destroys every root of the scene not kept by DontDestroyOnLoad, then builds the scene.</summary>
        internal static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out var build))
            {
                Debug.LogError($"No scene named '{name}' is registered with the host.");
                return;
            }

            foreach (var go in Objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.prefab && !go.dontDestroyOnLoad) DestroyNow(go);
            // The old roots are destroyed and the new scene is built within this call, whereas
            // Unity's SceneManager.LoadScene finishes loading in the next frame.
            build();
        }
    }
}
