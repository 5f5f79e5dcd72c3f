using UnityEngine;
using DoozyUI;
using GA;

using Prirofen.Social.Bulletin;
using Prirofen.Gamesparks.Modules.Bulletin;


namespace GA.UI.League
{
    public class PopupLeagueResult : MonoBehaviour
    {
        [System.Serializable]
        public class LeagueContentModel
        {            
            //no need for other attributes since currently, we're just re-using whatever result board format is being sent
        }

        public BulletinBox bulletinBox;

        public PopupObserver popupObserver;

        void Start()
        {
            // Assigning with = replaces any other onOpenEvent handlers.
            popupObserver.onOpenEvent = Init;
        }

        public void Init(object obj)
        {
            BulletinPost post = (BulletinPost)obj;
            // JsonUtility throws if post.content is not valid JSON.
            LeagueContentModel content = JsonUtility.FromJson<LeagueContentModel>(post.content);

            bulletinBox.Init(post);
        }
    }
}
