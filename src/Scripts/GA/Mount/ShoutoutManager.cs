using UnityEngine;
using UnityEngine.UI;

namespace GA
{
    public class ShoutoutManager : MonoBehaviour
    {
        public Text shoutoutText;

        public void ShowShoutout(ShoutoutData data)
        {
            string msg = data.attackerName + " " + (data.earnedFanpoint >= 0 ? "+" : "") + data.earnedFanpoint;
            if (shoutoutText != null)
                shoutoutText.text = msg;
            Debug.Log("[Shoutout] " + data.index + " " + msg + " x" + data.countInRow);
        }
    }
}
