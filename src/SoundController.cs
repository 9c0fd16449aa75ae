/*
 * Keeps one persistent controller that plays named sounds from SoundsList through two fixed pools:
 * plain 2D AudioSources and 3D items built from a prefab. Static calls go through Current, which
 * finds and sets up the scene instance on first use, and Awake destroys any later copy. A 2D
 * request takes the first idle source or overwrites a random one. A 3D request borrows an idle
 * item, moves it under the given transform and returns it under the 3D parent when playback stops.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Singleton for control all game audio.
/// </summary>
public class SoundController : MonoBehaviour
{
	[SerializeField] private int sources2DCount = 5;
	[SerializeField] private int sources3DCount = 5;

    [SerializeField] private GameObject prefab3DSound;
    private AudioSource[] sources2D;
    private Sound3DItem[] sources3D;

    private Transform parent2D;
    private Transform parent3D;

	private static SoundController current = null;
    private static SoundController Current
    {
        get { return current ?? Init(); }
    }


    public static SoundController Init()
    {
        // With no controller in the scene, ctrl is null and the next line throws a
        // NullReferenceException.
        var ctrl = FindObjectOfType<SoundController>();
        // Called by hand because this can run before Unity calls Awake; current is still null
        // here, so Awake registers this instance, loads SoundsList and builds the pools. When
        // Unity's own Awake follows, current already equals this and nothing happens.
        ctrl.Awake();
        current = ctrl;
        return ctrl;
    }

    void Awake()
    {
        var thisScript = GetComponent<SoundController>();
        if (current != null)
        {
            if (thisScript != current)
            {
                Destroy(gameObject); 
            }
        }
        else
        {
            current = thisScript;
            SoundsList.Init();
            Refresh();
            DontDestroyOnLoad(current); 
        }
    }

    void Start()
    {
	    // Start builds both pools a second time, so anything played between Awake and Start is cut
	    // off.
	    Refresh();
    }

    /// <summary>
    /// Destroys every child, and the 3D sources playing under other objects, and recreates both
    /// pools, so any sound playing is dropped. DestroyImmediate lets the editor context menu run
    /// outside play mode.
    /// </summary>
    [ContextMenu("Refresh")]
    public void Refresh()
    {
        // clear all
        if (sources3D != null)
        {
            foreach (var item in sources3D)
            {
                if (item) DestroyImmediate(item.gameObject);
            }
        }

        // Walks backwards because DestroyImmediate removes each child at once, which would shift
        // the later indices during a forward walk.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }

	    parent2D = new GameObject("Parent 2D").transform;
        parent2D.SetParent(transform);

	    parent3D = new GameObject("Parent 3D").transform;
	    parent3D.SetParent(transform);

        sources2D = new AudioSource[sources2DCount];
        sources3D = new Sound3DItem[sources3DCount];

	    for (int i = 0; i < sources2DCount; i++)
        {
            GameObject go = new GameObject("Source2D-" + (i + 1));
		    go.transform.SetParent(parent2D);
		    sources2D[i] = go.AddComponent<AudioSource>();
            sources2D[i].playOnAwake = false;
            sources2D[i].loop = false;
        }

	    for (int i = 0; i < sources3DCount; i++)
	    {
		    var go = Instantiate(prefab3DSound);
		    go.name = "Source3D-" + (i+1);
		    go.transform.SetParent(parent3D);
		    sources3D[i] = go.AddComponent<Sound3DItem>();
		    sources3D[i].Init();
	    }
    }


    #region Public Methods



    #region 2D

    public static void Play2D(string name, float volume = -1)
    {
        Current._Play2D(name, volume);
    }

    private void _Play2D(string name, float volume = -1)
    {
        // получаем данные для воспроизведения
        var soundItem = SoundsList.Get(name);

        // ищем свободную ячейку для воспроизведения
        for (int i = 0; i < sources2D.Length; i++)
	    {
            var source = sources2D[i];
            if (source.isPlaying) continue;

            source.clip = soundItem.Audio;
            source.loop = soundItem.IsLoop;
            source.Play();
            // Volume is set on every play: a negative argument means the sound setting, so a value
            // given through the Volume setter lasts only until the next default-volume play.
            source.volume = volume < 0 ? Tools.MusicAndSoundSettings.SoundVolume : volume;
            return;
	    }

        // свободные ячейки не найдены - воспроизводим случайный звук
        var randomSource = sources2D[UnityEngine.Random.Range(0, sources2DCount)];
        randomSource.clip = soundItem.Audio;
        randomSource.loop = soundItem.IsLoop;
        randomSource.Play();
        randomSource.volume = volume < 0 ? Tools.MusicAndSoundSettings.SoundVolume : volume;
    }
    #endregion


    #region 3D

    public static void Play3D(string name, float time, Transform newParent, Vector3 localPoint)
    {
        Current._Play3D(name, time, newParent, localPoint);
    }

    /// <param name="name">Имя звука</param>
    /// <param name="newParent">В каком объекте должен проиграться звук</param>
    private void _Play3D(string name, float time, Transform newParent, Vector3 localPoint)
    {
        // получаем данные для воспроизведения
        var soundItem = SoundsList.Get(name);

        // ищем свободную ячейку для воспроизведения
        for (int i = 0; i < sources3D.Length; i++)
        {
            // A source destroyed with the object it played in is made again under parent3D.
            if (!sources3D[i])
            {
                sources3D[i] = Instantiate(prefab3DSound, parent3D).AddComponent<Sound3DItem>();
                sources3D[i].Init();
            }

            // If every item is playing, the loop ends and the request is dropped without any
            // sound.
            if (sources3D[i].IsPlaying) continue;
            sources3D[i].transform.SetParent(newParent);
            sources3D[i].transform.localPosition = localPoint;
            // The handler moves the item back under parent3D when it stops, so it is not left
            // inside newParent after playback.
            sources3D[i].PlaySoundIsStoppedEvent +=
                (trans) => { trans.SetParent(parent3D); };

            sources3D[i].Play(soundItem.Audio, time);
            return;
        }
    }
    #endregion

    public static float Volume
    {
        set
        {
            for(int i = 0; i < Current.sources2D.Length; ++i)
            {
                Current.sources2D[i].volume = value;
            }

            for (int i = 0; i < Current.sources3D.Length; ++i)
            {
                if (Current.sources3D[i]) Current.sources3D[i].Volume = value;
            }
        }
    }

    public static void Stop()
    {
        Current.StopAll();
    }


    #endregion

    #region Utilites
    public bool IsPlaying(string name)
    {
        var audioData = SoundsList.Get(name);
        // Only the clip assigned to each 2D source is compared, not isPlaying, and 3D items are
        // ignored; a name missing from SoundsList throws from the dictionary lookup.
        return sources2D.Any(t => t.clip == audioData.Audio);
    }
    #endregion

    public void StopAll()
    {
        for (int i = 0; i < current.sources2D.Length; i++)
        {
            Current.sources2D[i].Stop();
        }

        for (int i = 0; i < current.sources3D.Length; i++)
        {
            if (Current.sources3D[i]) Current.sources3D[i].HardStop();
        }
    }

}
