/*
 * Listens for ACHIEVEMENT_DATA events and parses the first argument as JSON into
 * RemoteAchievement. The result is reported through Google Play Games. An "increment" type adds
 * its step through IncrementAchievement, and any other non-empty type reports 100 percent progress
 * through Social.ReportProgress. Both paths look up the platform id under the key "and", so a
 * missing key throws KeyNotFoundException.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using GooglePlayGames;

namespace GA.Modules.Achievement
{
	public class AchievmentModule : MonoBase {

		[Serializable]
		public struct RemoteAchievement{
			public string name;
			public Dictionary<string, string> platformIds;
			public float step;
			public string type; //increment or reward only

		}

		public const string ACHIEVEMENT_DATA = "ACHIEVEMENT_EVENT";
        public const string ACHIEMENT_TYPE_INCREMENT = "increment";
        public const string ACHIEMENT_TYPE_REWARD = "reward";

        protected override void Start ()
        {
            base.Start ();
            AddListener (ACHIEVEMENT_DATA, AchievementReward);
		}


		void AchievementReward(EventInfo info){
			var remoteAch = info.Get<string>(0);

			RemoteAchievement achievment = JsonMapper.ToObject<RemoteAchievement> (remoteAch);

			// A null or empty type does nothing. Any value other than "increment" is treated as a
			// reward, so ACHIEMENT_TYPE_REWARD is never compared.
			if (!string.IsNullOrEmpty (achievment.type)) {
				if (achievment.type.Equals (ACHIEMENT_TYPE_INCREMENT)) {
					DoIncrement (achievment);
				} else {
					DoRewared (achievment);
				}
			}
		}

		void DoRewared(RemoteAchievement achievment){

			UnityEngine.Social.ReportProgress (achievment.platformIds ["and"], 100f, (bool success) => {
				Debug.LogFormat("Reward Achievment[{0}] key[{1}] was a [{2}]", achievment.name, achievment.platformIds["and"], success);
			});

		}

		void DoIncrement(RemoteAchievement achievment){
			
			// The cast truncates the step; for example, 2.9 becomes 2.
			PlayGamesPlatform.Instance.IncrementAchievement (achievment.platformIds ["and"], (int)achievment.step, (bool success) => {
				Debug.LogFormat("Increment Achievment[{0}] key[{1}] was a [{2}]", achievment.name, achievment.platformIds["and"], success);
			});
		}
	}
}
