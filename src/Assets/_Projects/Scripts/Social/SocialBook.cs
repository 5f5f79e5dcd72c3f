using Prirofen.Gamesparks.Modules.Bulletin;
using Prirofen.Social.Platform;

/// <summary>
/// Social book.
/// Two tabs, Offers/Messages and Friends.
/// Auto enables based on available content.
/// </summary>
public class SocialBook : UnityEngine.MonoBehaviour {

    const string tabIconString = "generic_tab";

    public UnityEngine.GameObject friendsContainer;
    public UnityEngine.GameObject notificationsContainer;
    public IconImage friendsTabIcon;
    public IconImage notificationsTabIcon;

    private void OnEnable()
    {
        // Runs on every enable, so the tab is picked again each time the book opens.
        CheckAutoEnable();
    }

    // Use this for initialization
    private void Start()
    {
        //turn everything on and then start
        friendsContainer.SetActive(true);
        notificationsContainer.SetActive(true);

        CheckAutoEnable();
    }

    //determines if the popup panel should auto select the friends screen
    //currently defaults to notification screen, then friend screen if no notifications
    void CheckAutoEnable()
    {
        bool friendsMode = false;

        // Any post counts, whatever its type or hide flag, and keeps the notifications tab
        // selected.
        if (BulletinModule.Posts.Count == 0)
        {
            friendsMode = true;
        }

        SetState(friendsMode);
    }

    void SetState(bool friendsMode)
    {
        friendsContainer.SetActive(friendsMode);
        notificationsContainer.SetActive(!friendsMode);
        // Both tabs share one icon name. The bool marks the selected tab.
        friendsTabIcon.Init(tabIconString, friendsMode);
        notificationsTabIcon.Init(tabIconString, !friendsMode);
    }

    public void OnClickFriendsTab()
    {
        SetState(true);
    }

    public void OnClickNotificationsTab()
    {
        SetState(false);
    }
}
