// Unity engine stand-in (plain stand-in): Animator and Animation as state holders (the state played last, parameters, speed).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public float length { get { return 1f; } }
        public bool IsName(string name) { return stateName == name || (stateName != null && stateName.EndsWith("." + name)); }
    }


    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        float stateStart;

        /// <summary>The name of the state played last (stand-in only).</summary>
        public string CurrentState { get; private set; } = "";
        public float speed { get; set; } = 1f;

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; stateStart = Time.time; }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { stateName = CurrentState, normalizedTime = Time.time - stateStart }; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public string CurrentClip { get; private set; }
        public bool Play() { isPlaying = true; CurrentClip = clip != null ? clip.name : null; return true; }
        public bool Play(string animation) { isPlaying = true; CurrentClip = animation; return true; }
        public void Stop() { isPlaying = false; }
    }
}
