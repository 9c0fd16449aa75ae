using System;
using UnityEngine;

/// <summary>
/// The name of a sound in SoundsList, chosen in the inspector.
/// </summary>
[Serializable]
public struct SoundName
{
    [SerializeField] private string name;

    public static implicit operator string(SoundName soundName)
    {
        return soundName.name;
    }
}
