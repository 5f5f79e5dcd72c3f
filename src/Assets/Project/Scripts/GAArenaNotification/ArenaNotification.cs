/*
 * Shows arena notifications in three ways: one popup fed by a FIFO queue, and fixed pools of
 * world-space labels and damage numbers loaded from Resources. Awake creates the queue; Start
 * creates the popup and both pools, so the Show methods depend on Start having run. While the
 * popup is visible, new messages wait in the queue. When the popup closes, its event dequeues the
 * next message and opens the popup again. The pooled Show methods reuse an inactive instance and
 * log a warning when every instance is busy.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GA
{
    public class ArenaNotification : MonoBehaviour
    {
        Queue<ArenaNotificationData> msgQueue;

        GameObject popupObject;
        ArenaNotificationPopup popupComponent;

        WorldSpaceNotification[] wsNotifications;
        DamageNumberNotification[] dmgNotifications;

        /// <summary>
        /// Start reads both pool sizes to size the arrays, and the Show loops reuse them as bounds,
        /// so they must still equal the array lengths after Start.
        /// </summary>
        public int worldSpaceNotificationPoolSize = 8;

        public int damageNumberNotificationPoolSize = 16;

        const string popupPrefabPath = "ArenaNotification/ArenaNotificationPopup";
        const string worldSpaceNotificationPrefabPath = "ArenaNotification/WorldSpaceNotification";
        const string damageNumberNotificationPrefabPath = "ArenaNotification/DamageNumberNotification";

        void Awake()
        {
            msgQueue = new Queue<ArenaNotificationData>();
        }

        void Start()
        {
            if (popupObject == null)
            {
                popupObject = InstantiatePopup();
            }

            popupComponent = popupObject.GetComponent<ArenaNotificationPopup>();
            // Subscribing here is what drains the queue; without it, closing the popup would never
            // show queued messages.
            popupComponent.ArenaNotificationEventHandler += OnPopupClose;

            wsNotifications = new WorldSpaceNotification[worldSpaceNotificationPoolSize];

            for (int i = 0; i < worldSpaceNotificationPoolSize; ++i)
            {
                GameObject notificationObj = Instantiate(Resources.Load(worldSpaceNotificationPrefabPath)) as GameObject;

                wsNotifications[i] = notificationObj.GetComponent<WorldSpaceNotification>();
                // Each pooled instance is deactivated right away so that the Show methods'
                // inactive scan treats it as free.
                wsNotifications[i].Deactivate();
            }

            dmgNotifications = new DamageNumberNotification[damageNumberNotificationPoolSize];

            for (int i = 0; i < damageNumberNotificationPoolSize; ++i)
            {
                GameObject notificationObj = Instantiate(Resources.Load(damageNumberNotificationPrefabPath)) as GameObject;

                dmgNotifications[i] = notificationObj.GetComponent<DamageNumberNotification>();
                dmgNotifications[i].Deactivate();
            }
        }

        GameObject InstantiatePopup()
        {
            popupObject = Instantiate(Resources.Load(popupPrefabPath)) as GameObject;
            popupObject.transform.parent = gameObject.transform;

            return popupObject;
        }

        public void ShowNotification(ArenaNotificationData data)
        {
            // An active popup means it is busy, so the message is queued; otherwise the popup
            // opens at once with this data.
            if (popupObject.activeInHierarchy) PushNotification(data);
            else popupComponent.Open(data);
        }

        public void ShowNotification(string msg)
        {
            var data = new ArenaNotificationData();
            data.Msg = msg;

            ShowNotification(data);
        }

        /// <summary>
        /// Scans the pool for a free slot: the last inactive one, or the first when force is set.
        /// Without force, active labels on the same target are checked. An identical message
        /// already showing on that target drops the call. Other labels on that target are counted
        /// and their offset indices tracked as min and max, so the new label gets a free offset
        /// slot. With force, the offset stays 0.
        /// </summary>
        public void ShowWorldSpaceNotification(ArenaNotificationData data, Transform target, bool force = false)
        {
            int inactiveIndex = -1;
            int offsetIndex = 0;
            int minOffsetIdx = int.MaxValue;
            int maxOffsetIdx = int.MinValue;
            int datumCommonTargetCount = 0;
            for (int i = 0; i < worldSpaceNotificationPoolSize; ++i)
            {
                if (!wsNotifications[i].IsActive)
                {
                    inactiveIndex = i;

                    if (force)
                        break;
                }
                else if (!force && wsNotifications[i].CurrentTarget == target)
                {
                    if (wsNotifications[i].CurrentMessage == data.Msg)
                        return;

                    datumCommonTargetCount++;
                    int tempOffsetIndex = wsNotifications[i].OffsetIndex;
                    if (tempOffsetIndex >= maxOffsetIdx)
                        maxOffsetIdx = tempOffsetIndex;
                    if (tempOffsetIndex <= minOffsetIdx)
                        minOffsetIdx = tempOffsetIndex;
                }
            }

            if (datumCommonTargetCount > 0)
            {
                // With offsets 0,1,2 (count 3), temp is 2+1-3=0, so the new offset is max+1=3.
                // With offsets 1,2 (count 2), temp is 1, so the offset is min-temp=0, filling the
                // gap below.
                int tempOffsetIndex = maxOffsetIdx + 1 - datumCommonTargetCount;
                offsetIndex = tempOffsetIndex > 0 ? minOffsetIdx - tempOffsetIndex : maxOffsetIdx + 1;
            }
            if (inactiveIndex != -1)
            {
                wsNotifications[inactiveIndex].Activate(data.Msg, target, offsetIndex);
            }
            else
            {
                Debug.LogWarning("ArenaNotification couldn't activate a WorldSpaceNotification. Consider increasing the pool size.");
            }
        }

        public void ShowWorldSpaceNotification(string msg, Transform target, bool force = false)
        {
            var data = new ArenaNotificationData();
            data.Msg = msg;

            ShowWorldSpaceNotification(data, target, force);
        }

        public void ShowDamageNumber(int value, int mountLevel, Vector3 position, DamageNumberNotification.DigitColors digitColor = DamageNumberNotification.DigitColors.Damage)
        {
            int inactiveIndex = -1;

            // The loop does not break, so the last inactive slot in the array is the one used.
            for (int i = 0; i < damageNumberNotificationPoolSize; ++i)
            {
                if (!dmgNotifications[i].IsActive)
                {
                    inactiveIndex = i;
                }
            }

            if (inactiveIndex != -1)
            {
                dmgNotifications[inactiveIndex].Activate(value, mountLevel, position, digitColor);
            }
            else
            {
                Debug.LogWarning("ArenaNotification couldn't activate a DamageNumberNotification. Consider increasing the pool size.");
            }
        }

        void SetText(string msg)
        {

        }

        /// <summary>
        /// The popup deactivates itself before raising this event, so the ShowNotification inside
        /// PopNotification sees it inactive and opens the next message directly.
        /// </summary>
        void OnPopupClose(object sender, System.EventArgs args)
        {
            PopNotification();
        }

        void PushNotification(ArenaNotificationData data)
        {
            msgQueue.Enqueue(data);
        }

        /// <summary>
        /// If this is called while the popup is still open, the dequeued item goes back through
        /// ShowNotification and is re-queued at the back.
        /// </summary>
        public void PopNotification()
        {
            if (msgQueue.Count > 0)
                ShowNotification(msgQueue.Dequeue());
        }
    }
}
