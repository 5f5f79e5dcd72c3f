// PlayMaker (working replacement): the base of the actions a state runs: Reset, OnEnter, OnUpdate, OnExit, Finish.
namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }
        public FsmState State { get; internal set; }
        public bool Finished { get; internal set; }


        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }

        public void Finish()
        {
            Finished = true;
        }
    }
}
