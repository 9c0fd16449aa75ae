/*
 * Asset that lists named sounds; Init loads the first SoundsList found in Resources and builds a
 * name lookup, and Current calls Init on first use.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Singletone that hold list of a music and sounds with their names. 
/// </summary>

[CreateAssetMenu(fileName = "Assets/Resources/SoundsListAsset", menuName = "GameConfigs/Base/SoundsListAsset", order = 1)]
public class SoundsList : ScriptableObject 
{
	public List<SoundItem> All;

	private static Dictionary<string, SoundItem> dictionaryAll;

	private static SoundsList current = null;
	private static SoundsList Current { get { return current ?? Init(); } }

	
	public static SoundsList Init()
	{
		current = Resources.LoadAll<SoundsList>("")[0];

        dictionaryAll = new Dictionary<string, SoundItem>();
		for (int i = 0; i < current.All.Count; i++)
		{
			SoundItem x = current.All[i];
			// With duplicate names the first entry wins and later ones are not preloaded, though
			// they stay in All and still count for Get(int) and AllNames.
			if (!dictionaryAll.ContainsKey(x.Name))
			{
				x.Audio.LoadAudioData();
                dictionaryAll.Add(x.Name, x);
            }
		}
		return current;
	}
	
	public static SoundItem Get(int id)
	{
        return Current.All[id];
    }

    public static SoundItem Get(string name)
    {
        // Skips Current, so Init must run first, as SoundController.Awake does; otherwise
        // dictionaryAll is null.
        return dictionaryAll[name];
    }

	public static int GetId(string name)
	{
		// Returns -1 when no entry has the name.
		return Current.All.FindIndex(x => x.Name == name);
	}

	public static List<string> AllNames 
	{
		get { return Current.All.Select(x => x.Name).ToList(); }
	}
}
