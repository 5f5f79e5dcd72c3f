// Unity engine stand-in (plain stand-in): an Animator holds the state it was last asked to play; animation clips are named placeholders.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The state last played (stand-in state).</summary>
        public string playing { get; private set; }

        public void Play(string stateName) { playing = stateName; }
    }

    public class AnimationClip : Object { }
}
