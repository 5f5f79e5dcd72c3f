/*
 * Loads every AudioClip under the Resources path Audio/SFX/Match into a dictionary at Awake, keyed
 * by name with its prefix cut off. Effects then play at world positions by matching clip names
 * against a mount plus effect type, or against an effect type alone. Background music goes through
 * one AudioSource added in Awake, and an on-screen debug button starts it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using GA;

namespace GA
{
    public class SoundManager : MonoBehaviour
    {

        public static SoundManager Instance;
        AudioSource audioSource;
        public AudioClip BG_Music;

        FileInfo[] fileInfo;
        Dictionary<string, AudioClip> sfxDict;
        AudioClip[] resourceAudioClips;
        string matchSfxPath = "Audio/SFX/Match";

        #region START
        void Awake()
        {
            Instance = this;

            audioSource = gameObject.AddComponent<AudioSource>();
            populateMatchSFXDict();
        }

        void populateMatchSFXDict()
        {
            sfxDict = new Dictionary<string, AudioClip>();
            resourceAudioClips = Resources.LoadAll<AudioClip>(matchSfxPath);
            foreach (AudioClip clip in resourceAudioClips)
            {
                // Only clips whose name starts with SFX, in any case, are kept, and the key drops
                // the first four characters, so SFX_Bomb becomes Bomb. A name under three
                // characters, or exactly SFX, makes Substring throw, and a repeated key makes Add
                // throw.
                if (clip.name.Substring(0, 3).ToUpper() == "SFX")
                {
                    string key = clip.name.Substring(4, clip.name.Length - 4);
                    sfxDict.Add(key, clip);
                }
            }
        }

        void Start()
        {
            audioSource.minDistance = 1000;
            audioSource.playOnAwake = false;

        }

        void OnGUI()
        {
            if (GUI.Button(new Rect(Screen.width - 300, 60, 100, 30), "BGM"))
            {
                PlayBGM();
            }

        }

        #endregion

        #region  YOUR FUNCTION
        public void PlayMountSFX(string mount, SFXMountType type, Vector3 pos, float volume = 1f)
        {
            string key = mount + "_" + type.ToString();

            // Matching is by substring of the full clip name, so every clip containing the key
            // plays at once, and nothing plays when no name matches.
            foreach (KeyValuePair<string, AudioClip> kvp in sfxDict)
            {
                if (kvp.Value.name.Contains(key))
                {
                    AudioSource.PlayClipAtPoint(kvp.Value, pos, volume);
                }
            }
        }

        public void PlaySFX(SFXType type, Vector3 pos, float volume = 1f)
        {
            string key = type.ToString();
            foreach (KeyValuePair<string, AudioClip> kvp in sfxDict)
            {
                if (kvp.Value.name.Contains(key))
                {
                    AudioSource.PlayClipAtPoint(kvp.Value, pos, volume);
                }
            }
        }


        public void PlayBGM()
        {
            audioSource.clip = BG_Music;
            audioSource.Play();
        }

        public void StopBGM()
        {
            audioSource.Stop();
        }
        #endregion
    }
}
