// MasterAudio (plain stand-in): the sound calls of the arena; each records the sound group asked for, nothing is heard.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static partial class MasterAudio
    {
        /// <summary>The sound groups asked for, in order (stand-in only).</summary>
        public static readonly List<string> Played = new List<string>();

        public static void PlaySound(string sType) { Played.Add(sType); }
        public static void PlaySoundAndForget(string sType) { Played.Add(sType); }
        public static void PlaySound3DAtVector3(string sType, Vector3 sourcePosition) { Played.Add(sType); }
        public static void PlaySound3DAtVector3(string sType, Vector3 sourcePosition, float volumePercentage) { Played.Add(sType); }
        public static void PlaySound3DAtVector3AndForget(string sType, Vector3 sourcePosition) { Played.Add(sType); }
        public static void PlaySound3DAtTransform(string sType, Transform sourceTrans) { Played.Add(sType); }
        public static void PlaySound3DFollowTransformAndForget(string sType, Transform sourceTrans) { Played.Add(sType); }
    }
}
