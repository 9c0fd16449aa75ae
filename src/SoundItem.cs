using System;
using UnityEngine;

/// <summary>
/// One entry of SoundsList.
/// </summary>
[Serializable]
public class SoundItem
{
    public string Name;
    public AudioClip Audio;
    public bool IsLoop;
}
