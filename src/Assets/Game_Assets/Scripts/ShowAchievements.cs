/*
 * Opens the platform achievements screen. If no social connection exists, it logs the player in
 * first through SocialPlayerHelper.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GA.Social;

public class ShowAchievements : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    public void ShowNativeAchievements()
    {
        if (!SocialPlayerHelper.IsConnected())
        {
            SocialPlayerHelper.SimpleLogin(Show);
        }
        else
        {
            Show(SocialPlayerHelper.IsConnected());
        }
    }

    void Show(bool connected)
    {
        // The connected argument is not read, so the UI call is the same whatever value is passed.
        UnityEngine.Social.ShowAchievementsUI();
    }
}
