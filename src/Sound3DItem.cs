using System;
using UnityEngine;

/// <summary>
/// A pooled sound source placed at a point in the scene. It plays a clip for a given time of play
/// and then reports that it stopped.
/// </summary>
public class Sound3DItem : MonoBehaviour
{
    private AudioSource source;
    private float timeLeft;

    public event Action<Transform> PlaySoundIsStoppedEvent;

    public bool IsPlaying { get; private set; }

    public float Volume
    {
        get => source.volume;
        set => source.volume = value;
    }

    /// <summary>
    /// Takes the AudioSource of its object (the 3D sound prefab carries one).
    /// </summary>
    public void Init()
    {
        source = GetComponent<AudioSource>();
        source.playOnAwake = false;
        source.loop = false;
    }

    public void Play(AudioClip clip, float time)
    {
        source.clip = clip;
        source.Play();
        timeLeft = time;
        IsPlaying = true;
    }

    public void HardStop()
    {
        if (IsPlaying)
        {
            Stop();
        }
    }

    private void Update()
    {
        if (!IsPlaying) return;
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            Stop();
        }
    }

    private void Stop()
    {
        source.Stop();
        IsPlaying = false;
        PlaySoundIsStoppedEvent?.Invoke(transform);
    }
}
