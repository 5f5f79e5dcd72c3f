// The match's video recording and the debug tools that show random shoutouts.
using CALVONOR;
using CALVONOR.Systems.Video;
using GA;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The match recorder on the GameManager object (it hears the login): it records from the configured match event to the match's end and tags the video (a kill streak of 3 or more from the shoutouts).</summary>
        public static void MatchRecording(GameManager manager)
        {
            var listener = new GameObject("MatchRecording", typeof(GAEveryplayEventListener)).GetComponent<GAEveryplayEventListener>();
            listener.transform.SetParent(manager.transform);
            listener.manager = MonoSingleton<GA.Systems.Video.EveryplayManager>.Get;
            listener.hashTagRegisterList.Add(new GAEveryplayEventListener.TagEventInfo { id = (int)GAEveryplayEventListener.TagEventType.Shoutout, eventType = GAEveryplayEventListener.TagEventType.Shoutout, text = "Killstreak ", valueCheck = 3 });
        }

        /// <summary>The shoutout tester: fills the scene's shoutout line with a random shoutout every half second.</summary>
        public static void ShoutoutDebug(Transform canvas)
        {
            Ui("ShoutoutDebug", canvas, typeof(ShoutoutUnitTest));
        }

        /// <summary>The shoutout debug scene: a shoutout line and its tester.</summary>
        public static void ShoutoutDebug()
        {
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            var canvas = Ui("Canvas", null, typeof(Canvas)).transform;
            var shoutout = Ui("Shoutout", canvas, typeof(ShoutoutManager)).GetComponent<ShoutoutManager>();
            shoutout.shoutoutText = Label("Text", shoutout.transform, "");
            ShoutoutDebug(canvas);
        }

        /// <summary>The animation debug scene: a bear as its network prefab lies before a battle switches it on, with the animation debugger's buttons (Idle, Move, Attack, Die, Skill).</summary>
        public static void AnimDebug()
        {
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            var bear = Object.Instantiate(Resources.Load<GameObject>("Mounts/Bear"));
            bear.name = "Bear";
            bear.GetComponent<NetworkMountManager>().enabled = false;
            bear.AddComponent<AnimDebugger>();
        }
    }
}
