// Unity engine stand-in (plain stand-in): ParticleSystem as a state holder (playing, emitting, duration, start values), its children played with it.
using System.Linq;

namespace UnityEngine
{
    public struct ParticleSystemMinMaxCurve
    {
        public float constant { get; set; }
        public ParticleSystemMinMaxCurve(float constant) { this.constant = constant; }
        public static implicit operator ParticleSystemMinMaxCurve(float constant) { return new ParticleSystemMinMaxCurve(constant); }
    }

    public struct ParticleSystemMinMaxGradient
    {
        public Color color { get; set; }
        public ParticleSystemMinMaxGradient(Color color) { this.color = color; }
        public static implicit operator ParticleSystemMinMaxGradient(Color color) { return new ParticleSystemMinMaxGradient(color); }
    }

    public class ParticleSystem : Component
    {
        internal float playStart = -1f;
        bool emitting;

        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get { return system.durationValue; } set { system.durationValue = value; } }
            public bool loop { get { return system.loopValue; } set { system.loopValue = value; } }
            public ParticleSystemMinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value.constant; } }
            public ParticleSystemMinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value.color; } }
        }

        internal float durationValue = 1f;
        internal bool loopValue;

        public MainModule main { get { return new MainModule { system = this }; } }
        public float duration { get { return durationValue; } }
        public bool loop { get { return loopValue; } set { loopValue = value; } }
        public float startLifetime { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get { return playStart >= 0f && (loopValue || Time.time - playStart < durationValue + startLifetime); } }
        public bool isEmitting { get { return emitting && (loopValue || Time.time - playStart < durationValue); } }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return isPlaying; }

        ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (var p in Systems(withChildren)) { p.playStart = Time.time; p.emitting = true; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) { p.emitting = false; p.playStart = -1f; } }
        public void Pause() { }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }
    }
}
