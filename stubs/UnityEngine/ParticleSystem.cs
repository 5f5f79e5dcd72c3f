// Unity engine stand-in (plain stand-in): a particle system holds whether it is playing and emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true) { isPlaying = true; }

        public void Stop(bool withChildren = true) { isPlaying = false; }
    }
}
