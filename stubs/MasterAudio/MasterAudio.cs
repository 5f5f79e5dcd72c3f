// MasterAudio (plain stand-in: device-like): holds the state asked of it (sounds playing, buses muted or stopped, the playlist and its volume) and plays nothing.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        public static readonly List<string> SoundsPlaying = new List<string>();
        public static readonly List<string> MutedBuses = new List<string>();
        public static string PlaylistName;
        public static float PlaylistVolume = 1f;

        static MasterAudio()
        {
            Engine.Resetting += () =>
            {
                SoundsPlaying.Clear();
                MutedBuses.Clear();
                PlaylistName = null;
                PlaylistVolume = 1f;
                PlaylistStopped = false;
            };
        }

        public static PlaySoundResult PlaySound(string sType)
        {
            SoundsPlaying.Add(sType);
            return new PlaySoundResult { SoundPlayed = true };
        }

        public static bool PlaySoundAndForget(string sType)
        {
            SoundsPlaying.Add(sType);
            return true;
        }

        public static PlaySoundResult PlaySound3DAtVector3(string sType, Vector3 sourcePosition) { return PlaySound(sType); }

        public static PlaySoundResult PlaySound3DAtVector3(string sType, Vector3 sourcePosition, float volumePercentage) { return PlaySound(sType); }

        public static bool PlaySound3DAtVector3AndForget(string sType, Vector3 sourcePosition) { return PlaySoundAndForget(sType); }

        public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform sourceTrans) { return PlaySound(sType); }

        public static bool PlaySound3DFollowTransformAndForget(string sType, Transform sourceTrans) { return PlaySoundAndForget(sType); }

        public static IEnumerator PlaySoundAndWaitUntilFinished(string sType)
        {
            SoundsPlaying.Add(sType);
            yield break;
        }

        public static float GetVariationLength(string sType, string variationName) { return 0f; }

        public static void StopAllOfSound(string sType) { SoundsPlaying.RemoveAll(s => s == sType); }

        public static void RemoveSoundGroup(string sType) { StopAllOfSound(sType); }

        public static void MuteBus(string busName) { if (!MutedBuses.Contains(busName)) MutedBuses.Add(busName); }

        public static void StopBus(string busName) { }

        public static void FadePlaylistToVolume(float targetVolume, float fadeTime) { PlaylistVolume = targetVolume; }

        public static void ChangePlaylistByName(string playlistName, bool playFirstClip = true) { PlaylistName = playlistName; }

        public static bool PlaylistStopped;

        public static void StopPlaylist() { PlaylistStopped = true; }

        public static void RestartPlaylist() { PlaylistStopped = false; }
    }

    public class PlaySoundResult
    {
        public bool SoundPlayed;
    }
}
