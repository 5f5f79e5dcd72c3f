// MasterAudio's PersistentAudioSettings (plain stand-in: device-like): the music and mixer mute flags, kept in PlayerPrefs as MasterAudio does.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class PersistentAudioSettings
    {
        public const string MusicMuteKey = "MA_MusicMute";
        public const string MixerMuteKey = "MA_MixerMute";

        public static bool? MusicMuted
        {
            get { return PlayerPrefs.HasKey(MusicMuteKey) ? PlayerPrefs.GetInt(MusicMuteKey) != 0 : (bool?)null; }
            set { if (value.HasValue) PlayerPrefs.SetInt(MusicMuteKey, value.Value ? 1 : 0); else PlayerPrefs.DeleteKey(MusicMuteKey); }
        }

        public static bool? MixerMuted
        {
            get { return PlayerPrefs.HasKey(MixerMuteKey) ? PlayerPrefs.GetInt(MixerMuteKey) != 0 : (bool?)null; }
            set { if (value.HasValue) PlayerPrefs.SetInt(MixerMuteKey, value.Value ? 1 : 0); else PlayerPrefs.DeleteKey(MixerMuteKey); }
        }
    }
}
