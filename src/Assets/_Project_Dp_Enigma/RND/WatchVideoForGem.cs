/*
 * Requests a rewarded video through the game's ads network, with AdListener as the callback. When
 * the video reports completion, it logs a server event for the reward and posts the returned
 * version strings, or on error posts the error response, through Notification.
 */
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GA.Network;
using Heyzap;

namespace GA.RnD
{
    public class WatchVideoForGem : MonoBehaviour
    {
        private void Start()
        {

        }

        public void WatchVideoAd()
        {
            Debug.Log("WatchVideoAd");

            GameManager.Get.adsNetwork.WatchVideoRewardAd(AdListener);
        }

        public void AdListener(string state, string tag)
        {
            Debug.LogFormat("HeyzapDebug for Video reward - state[{0}], tag[{1}]", state, tag);

            switch (state)
            {
                // Only this state leads to the reward request; every other state, including the
                // timer_fail state sent on timeout by AdsNetworkManager, is only logged.
                case "incentivized_result_complete":
                    Success();
                    break;
            }
        }

        public void Success()
        {
            Debug.LogFormat("HeyzapDebug, video success for reward");

            // The callback runs when the server responds; Fail is called for a server error only,
            // not for an unfinished video.
            new LogEventRequest().SetEventKey("watch_video_gem_reward_ad").SetEventAttribute("auth", string.Empty).Send((response) => {
                if (!response.HasErrors)
                {
                    Notification.Post("GAMESPARKS_VERSION_META", response.ScriptData.GetString("meta_version"));
                    Notification.Post("GAMESPARKS_VERSION_CLIENT", response.ScriptData.GetString("client_version"));
                    int tmp = (int)response.ScriptData.GetInt("gem_balance");
                }
                else
                {
                    Fail();
                    Notification.Post("GAMESPARKS_ERROR", response);

                }
            });
        }

        public void Fail()
        {
            Debug.LogFormat("HeyzapDebug, video fail for reward");
        }
    }
}
