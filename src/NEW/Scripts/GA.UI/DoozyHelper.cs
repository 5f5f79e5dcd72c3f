using DoozyUI;
using UnityEngine;

namespace GA.UI
{
    public class DoozyHelper : MonoSingleton<DoozyHelper>
    {
        public void ShowModalWindow(string name, object data = null)
        {
            GameObject notification = UIManager.ShowNotification(name, -1, false);
            if (notification == null)
            {
                return;
            }

            PopupObserver observer = notification.GetComponentInChildren<PopupObserver>();
            if (observer != null)
            {
                observer.SetOpenData(data);
            }
        }

        public void ShowNotification(string name, int lifeTime)
        {
            UIManager.ShowNotification(name, lifeTime, false);
        }
    }
}
