/*
 * Base for manager scenes: Init optional, Exit and Update required.
 */
namespace GA
{
    public abstract class IScene
    {
        public string Name;

        public virtual void Init()
        {

        }

        public abstract void Exit();

        public abstract void Update();
    }
}
