// Host-only (no Unity counterpart): what the Unity player does around the scripts. The example program
// and the tests run frames, quit, reset the engine, register scenes, resources and prefabs with it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// One frame of 0.02 s: pending Destroys, Start for new scripts, FixedUpdate, coroutines waiting
        /// for it, Update, the DOTween and MoPub stand-ins, coroutines (null, WaitForSeconds), LateUpdate,
        /// Destroys; then Time.time advances.
        /// </summary>
        public static void Frame()
        {
            Engine.RunFrame();
        }

        /// <summary>As many frames as that much game time takes (rounded up).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Engine.FrameTime - 1e-3);
            for (int i = 0; i < frames; i++) Engine.RunFrame();
        }

        /// <summary>OnApplicationQuit on every script of an active object.</summary>
        public static void Quit()
        {
            Engine.Quit();
        }

        /// <summary>
        /// A fresh engine: every object destroyed (OnDestroy runs), scenes, resources and the
        /// PlayerPrefs read into memory cleared (the DOTween and MoPub stand-ins stay), frame count and
        /// time back to 0.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
        }

        public static void RegisterScene(string name, Action build)
        {
            Engine.Scenes[name] = build;
        }

        /// <summary>An asset that Resources.Load/LoadAll find under that path.</summary>
        public static void AddResource(string path, Object asset)
        {
            Engine.Assets.Add(new KeyValuePair<string, Object>(path, asset));
        }

        /// <summary>
        /// Makes the object a prefab asset: out of the scene (no messages, not in Roots, Find or
        /// FindObjectOfType, kept by LoadScene) and active itself, so Instantiate makes active copies.
        /// Parent its children to it before adding their components.
        /// </summary>
        public static void MakePrefab(GameObject root)
        {
            root.prefab = true;
            root.activeSelfValue = true;
            Engine.Sync(root);
        }

        /// <summary>Live root objects of the scene, in creation order.</summary>
        public static IEnumerable<GameObject> Roots =>
            Engine.Objects.Where(go => !go.destroyed && go.transform.parent == null && !go.prefab).ToList();
    }
}
