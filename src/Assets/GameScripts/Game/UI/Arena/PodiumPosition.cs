/*
 * Fills one podium slot from a PlayerResult: name, score, colors keyed by battleId, and a
 * background tint that marks the local player. Outside the Tutorial scene it also sets a division
 * icon from the player's prestige. It then spawns the 3D mount model chosen by that player's
 * current mount index in the Photon room. In the Tutorial scene the model comes from a fixed table
 * keyed by tutorial battle number, local-or-opponent and battleId, and the spawned model is handed
 * to TutorialManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using I2.Loc;

using GA.Network;

namespace GA
{
	public class PodiumPosition : MonoBehaviour
	{
		public Text playerNameText;
		public IconImage DivisionImage;
		public Text cheersText;
		public Image colorBackground;
		public Image darkenBackground;
		public Transform modelContainer;
		public ModelResource modelResource;
		
		public Color localColor;
		public Color opponentColor;

		public void SetLocalUserFlair(bool active) {
			if (active) {
				darkenBackground.color = localColor;
			} else {
				darkenBackground.color = opponentColor;
			}
		}

		public void SetStats(PlayerResult result)
		{
	        this.SetLocalUserFlair(result.isPlayer);
			playerNameText.text = result.playerName;
			cheersText.text = result.score.ToString();
			
			PlayerColor playerColor = PlayerColor.FindScene();
			// The same battleId color is used for both the score text and the colored background,
			// so one player reads as one color across the slot.
			cheersText.color = playerColor.GetColor(result.battleId);
			colorBackground.color = playerColor.GetColor(result.battleId);

			//setup model and shout
			if (SceneManager.GetActiveScene().name != "Tutorial")
			{
				int rank = MetaCloud.GetPrestigeRank( "free_for_all", result.prestige );
				if (DivisionImage != null)
				{
					// Division icons are numbered from one, so a prestige rank of 0 loads
					// division_1 and rank 2 loads division_3.
					DivisionImage.Init( "division_" + (rank + 1), false );
				}

				// If the peer is missing from the room or is not a GAPlayer, player is null and no
				// model is spawned.
				GAPlayer player = PhotonNetwork.Instance.LocalRoom.GetPlayer(result.peerId) as GAPlayer;

				ModelResource.Item modelToSpawn = null;
				if (player != null)
				{
					modelToSpawn = modelResource.GetByMountIndex(player.currMountIndex);
				}
				
				if (modelToSpawn != null)
				{
					GameObject spawnedModel = GameObject.Instantiate(modelToSpawn.prefab);
					RectTransform model = spawnedModel.GetComponent<RectTransform>();
					// Parenting comes first so the rotation, position and uniform scale set next
					// are relative to modelContainer; an adjustmentScale of 1.5 gives a local
					// scale of (1.5, 1.5, 1.5).
					model.SetParent(modelContainer);
					model.localEulerAngles = Vector3.zero;
					model.localPosition = modelToSpawn.adjustmentPosition;
					model.localScale = modelToSpawn.adjustmentScale * Vector3.one;
				}
			}
			else
			{
				ModelResource.Item modelToSpawn = null;
				if (TutorialManager.Instance.battleNumber == 1)
				{
					if (result.isPlayer)
					{
						modelToSpawn = modelResource.Get("Dragon");
					}
					else
					{
						modelToSpawn = modelResource.Get("Horse");
					}
				}
				else if (TutorialManager.Instance.battleNumber == 2)
				{
					if (result.isPlayer)
					{
						modelToSpawn = modelResource.Get("Boar");
					}
					else
					{
						// A battleId outside 1 to 3, or a battleNumber other than 1 to 3, leaves
						// modelToSpawn null and nothing is spawned; here battleId 3 gives a Bear.
						if (result.battleId == 1)
						{
							modelToSpawn = modelResource.Get("Boar");
						}
						else if (result.battleId == 2)
						{
							modelToSpawn = modelResource.Get("Dragon");
						}
						else if (result.battleId == 3)
						{
							modelToSpawn = modelResource.Get("Bear");
						}
					}
				}
				else if (TutorialManager.Instance.battleNumber == 3)
				{
					if (result.isPlayer)
					{
						if(TutorialManager.Instance.ThirdBattle_BearIsActive())
						{
							modelToSpawn = modelResource.Get("Bear");
						}
						else
						{
							modelToSpawn = modelResource.Get("Boar");
						}
					}
					else
					{
						if (result.battleId == 1)
						{
							modelToSpawn = modelResource.Get("Bear");
						}
						else if (result.battleId == 2)
						{
							modelToSpawn = modelResource.Get("Wolf");
						}
						else if (result.battleId == 3)
						{
							modelToSpawn = modelResource.Get("Horse");
						}
					}
				}

				if (modelToSpawn != null)
				{
					GameObject spawnedModel = GameObject.Instantiate(modelToSpawn.prefab);
					RectTransform model = spawnedModel.GetComponent<RectTransform>();
					model.SetParent(modelContainer);
					model.localEulerAngles = Vector3.zero;
					model.localPosition = modelToSpawn.adjustmentPosition;
					model.localScale = modelToSpawn.adjustmentScale * Vector3.one;

					TutorialManager.Instance.AddTo3DMountPodium(spawnedModel);
				}

				
			}
		}
	}
}
