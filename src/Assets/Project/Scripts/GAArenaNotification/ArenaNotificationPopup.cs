/*
 * Text popup controlled by ArenaNotification. It hides itself in Start. Open shows it with the
 * message uppercased and plays the sound tag through MasterAudio when one is given. Close hides it
 * and then raises ArenaNotificationEventHandler with isClosed set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GA
{
    public class NotificationEvnetArgs : System.EventArgs
    {
        public bool isClosed;
    }

    public class ArenaNotificationPopup : GameComponentBase
    {
        public System.EventHandler ArenaNotificationEventHandler;

        public Text MsgText;

        // Use this for initialization
        void Start()
        {
            gameObject.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Open(ArenaNotificationData data)
        {
            Open();
            SetText(data.Msg);
            PlaySound(data.SoundTag);
        }

        public void OnOpen()
        {
        }

        void SetText(string msg)
        {
            // msg must not be null, since ToUpper is called on it directly.
            MsgText.text = msg.ToUpper();
        }

        void PlaySound(string soundTag)
        {
            if(!string.IsNullOrEmpty(soundTag))
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget(soundTag);
        }

        public void Close()
        {
            // Hiding before raising the event matters: the listener checks activeInHierarchy to
            // decide whether the next message can open right away.
            gameObject.SetActive(false);
            RaisedClosedEvent();
        }

        public void RaisedClosedEvent()
        {
            var args = new NotificationEvnetArgs();
            args.isClosed = true;

            // The delegate is invoked without a null check, so Close needs a subscriber;
            // ArenaNotification adds one in its Start.
            ArenaNotificationEventHandler(this, args);
        }

        public void OnClose()
        {
            Close();
        }
    }
}
