/*
 * Network-wait popup with an optional lifetime. When netWaitLifeTime in the global settings is
 * positive, a coroutine waits that long and counts one data-retrieval error. Once the count
 * reaches a positive maxDataErrorCount, it destroys the game manager and shows the restart-client
 * modal; otherwise it just hides the popup. Disabling the popup destroys its parent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GA.Network;


namespace GA.UI.Popups
{
    public class PopupNetWait : MonoBase
    {
        PopupObserver popupObserver;
        // Use this for initialization
        protected override void Start()
        {
            base.Start();
            popupObserver = GetComponent<PopupObserver>();
            if (MonoSingleton<GSGANet>.Get.globalSettings.netWaitLifeTime > 0)
            {
                StartCoroutine(RunLifeTime());
            }
        }

        IEnumerator RunLifeTime()
        {
            yield return new WaitForSeconds(MonoSingleton<GSGANet>.Get.globalSettings.netWaitLifeTime);
            GSGANet.DataRetreivalErrors++;
            // With maxDataErrorCount at 3, the third expired wait triggers the restart, and a
            // value of 0 turns this check off.
            if (GSGANet.DataRetreivalErrors >= MonoSingleton<GSGANet>.Get.globalSettings.maxDataErrorCount && MonoSingleton<GSGANet>.Get.globalSettings.maxDataErrorCount > 0)
            {
                Destroy(MonoSingleton<GameManager>.Get.gameObject);
                MonoSingleton<DoozyHelper>.Get.ShowModalWindow("PopupRestartClient", null);
            }
            else
            {
                popupObserver.element.Hide(false);
            }
        }

        void OnDisable()
        {
            Destroy(gameObject.transform.parent.gameObject);
        }

        public void DestroyMe()
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
    }
}
