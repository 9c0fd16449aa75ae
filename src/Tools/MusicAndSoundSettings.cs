using UnityEngine;

namespace Tools
{
    /// <summary>
    /// The player's sound settings, kept in PlayerPrefs.
    /// </summary>
    public static class MusicAndSoundSettings
    {
        private const string SoundVolumeKey = "MusicAndSoundSettings.SoundVolume";

        public static float SoundVolume => PlayerPrefs.GetFloat(SoundVolumeKey, 1f);
    }
}
