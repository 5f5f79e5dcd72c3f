using DoozyUI;

namespace GA.UI
{
    public class DoozyHelper : MonoSingleton<DoozyHelper>
    {
        public void ShowModalWindow(string name, object data = null)
        {
            UIManager.ShowNotification(name);
        }
    }
}
