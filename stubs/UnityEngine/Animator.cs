// Unity engine stand-in (plain stand-in): an Animator holds the name of the state it was last told to play; clips hold their name.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string playing { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { playing = stateName; }
    }

    public class AnimationClip : Object { }
}
