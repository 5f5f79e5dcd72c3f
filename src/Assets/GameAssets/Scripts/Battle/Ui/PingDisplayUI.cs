/*
 * Shows the current and average network ping, refreshed by a coroutine every checkInterval
 * seconds. It also colours a border and a row of status images by comparing the current ping with
 * a list of thresholds. The NetworkPing source is searched for at Start and again on each tick
 * until found. thresholds, statusImages and colors are parallel arrays: colors needs one entry
 * more than thresholds, and colors[0] is used when no threshold is met.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using System.Collections.Generic;

using GA.Network;

namespace GA
{
    public class PingDisplayUI : IBattleSceneUI
    {
        NetworkPing ping;
        public GameObject panel;
        public Text valueLabel;
        public Text valueLabelAvg;
        public Image borderImage;
        public Image[] statusImages;
        public float[] thresholds;
        public Color[] colors;
        public float checkInterval = 1.0f;
        private WaitForSeconds waitForInterval;

        void Start()
        {
            panel.SetActive(true);

            if (ping == null)
            {
                ping = FindObjectOfType(typeof(NetworkPing)) as NetworkPing;
            }

            // Cached once, so changing checkInterval later does not affect the running coroutine.
            waitForInterval = new WaitForSeconds(checkInterval);
            StartCoroutine (RefreshDisplay());
        }

        IEnumerator RefreshDisplay()
        {
            while (true)
            {
                yield return waitForInterval;

                if (ping == null)
                {
                    ping = FindObjectOfType(typeof(NetworkPing)) as NetworkPing;
                }


                if (ping != null)
                {
                    valueLabel.text = ((int)ping.Ping).ToString("D");
                    valueLabelAvg.text = ((int)ping.PingAvg).ToString("D");


                    float minPing = ping.Ping;

                    Color borderColor = colors [0];

                    // Every threshold the ping is at or under lights its image and overrides the
                    // colour, so the last match wins. Example: with thresholds {50,100,200} and a
                    // ping of 80, image 0 goes off, images 1 and 2 go on, and the border becomes
                    // colors[3].
                    for (int i = 0; i < thresholds.Length; i++)
                    {
                        if (minPing <= thresholds [i])
                        {
                            statusImages [i].enabled = true;
                                
                            borderColor = colors [i + 1];

                            // Posted once per matching threshold, so a low ping posts both
                            // notifications several times per tick, and none are posted when
                            // nothing matches.
                            Notification.Post("MATCH_PING_AVG", ping.PingAvg);

                            Notification.Post("MATCH_PING", minPing);
                        } else
                        {
                            statusImages [i].enabled = false;
                        }
                    }

                    borderImage.color = borderColor;

                    for (int i = 0; i < statusImages.Length; i++)
                    {
                        statusImages [i].color = borderColor;
                    }
                } 
            }
        }

       
        /// <summary>
        /// Start shows the panel again when the component starts, regardless of this call.
        /// </summary>
        public override void Init()
        {
            panel.SetActive(false);
        }
        public override void Open()
        {
            
        }
        public override void OnOpen()
        {

        }
        public override void Close()
        {
           
        }
        public override void OnClose()
        {

        }
	}
}
