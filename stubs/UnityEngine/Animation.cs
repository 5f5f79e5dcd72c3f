// Unity engine stand-in (plain stand-in): the Animator holds the name of the state it was told to play.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string playing { get; private set; }

        public void Play(string stateName, int layer, float normalizedTime) { playing = stateName; }
    }
}
