using System;
using UnityEngine;

namespace GA {
    public class ButtonGroup : MonoBase {

        public string groupId;

        public Action OnDoEnableDelegate;
        public Action OnDoDisableDelegate;

        protected override void Start() {
            base.Start();
            AddListener(NotificationEvents.BUTTON_GROUP_ENABLE, OnGroupEnable);
            AddListener(NotificationEvents.BUTTON_GROUP_DISABLE, OnGroupDisable);
        }

        private void OnGroupEnable(EventInfo info) {
            if (IsMyGroup(info) && OnDoEnableDelegate != null) {
                OnDoEnableDelegate();
            }
        }

        private void OnGroupDisable(EventInfo info) {
            if (IsMyGroup(info) && OnDoDisableDelegate != null) {
                OnDoDisableDelegate();
            }
        }

        private bool IsMyGroup(EventInfo info) {
            return info.Count > 0 && info.Get<string>(0) == groupId;
        }
    }
}
