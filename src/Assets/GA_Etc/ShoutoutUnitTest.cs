/*
 * Drives ShoutoutManager with random test shoutouts. Start finds the scene's ShoutoutManager and
 * creates a TimeKeeper. Each time the timer reports ShouldExecute, Update calls GenerateData and
 * resets the timer.
 */
using UnityEngine;

using GA;

namespace CALVONOR
{
    public class ShoutoutUnitTest : MonoBehaviour
    {
        ShoutoutManager shoutout;

        TimeKeeper timer;

        // Use this for initialization
        void Start()
        {
            shoutout = FindObjectOfType(typeof(ShoutoutManager)) as ShoutoutManager;

            if(shoutout == null)
            {
                Debug.Log("Can't Find MatchShoutoutManager");
            }
            timer = new TimeKeeper(500);

            
        }

        void Update()
        {
            

            if (timer.ShouldExecute)
            {
                GenerateData();
                timer.Reset();
            }
        }

        void GenerateData()
        {
            ShoutoutData data = new ShoutoutData();

            // The integer Random.Range overload excludes its maximum, so index is 1–5,
            // earnedFanpoint is 3–10, attackerName is usr1 to usr4 and countInRow is 1–7.
            data.index = (byte)Random.Range(1, 6);
            data.earnedFanpoint = Random.Range(3, 11);
            data.attackerName = "usr" + Random.Range(1,5);
            data.countInRow = (byte)Random.Range(1,8);

            shoutout.ShowShoutout(data);
        }
    }

}
