// Stand-in for UnityEngine's asset types (Unity is not on this machine): ScriptableObject, AudioClip
// (a length the host sets), Sprite (a blank placeholder with a name), TextAsset, MaterialPropertyBlock.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public sealed class AudioClip : Object
    {
        /// <summary>Seconds; set by the host.</summary>
        public float length { get; set; }

        public bool LoadAudioData() => true;
    }

    public sealed class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public sealed class MaterialPropertyBlock
    {
    }
}
