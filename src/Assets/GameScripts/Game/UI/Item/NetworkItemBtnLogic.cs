/*
 * Drives one consumable-item button on a mount's HUD. After a short delay it binds the button to
 * the item in the slot named by the digit in its object name, and to the item skill matching that
 * item. Clicks play feedback particles, then either send a use-item request to the server or, in
 * the Tutorial scene, apply a damage buff locally. Each frame the icon fill tracks the skill's
 * duration or cooldown, and the amount label goes once the item runs out.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

using GA.Db;
using GA.Network;

namespace GA
{
	public class NetworkItemBtnLogic : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
	{
		private bool inTutorial = false;

        [SerializeField]
		private int BtnID = 0;

		[SerializeField]
		private Item item = null;

		[SerializeField]
		private Image image = null;
		
		[SerializeField]
		private Text text = null;

		[SerializeField]
		private Transform root = null;

		[SerializeField]
		private Skill itemSkill = null;

		[SerializeField]
		private Sprite[] iconArray = null;

		[SerializeField]
		private MountStats mountStats = null;
		
		[SerializeField]
		private NetworkMountItemSkillManager networkMountItemSkillManager = null;

		[SerializeField]
		private ParticleSystem psBtnReady = null;

		[SerializeField]
		private ParticleSystem psBtnNotReady = null;

		[SerializeField]
		private ParticleSystem psBtnActivated = null;

		private Sprite defaultSprite;

		public void OnPointerClick(PointerEventData eventData)
		{
			//Not Enought Item
			if (itemSkill.skillType == SkillType.Default)
			{
				// A Default skill type marks a button with no usable item, including one whose
				// amount reached zero in Update, so it only plays the not-ready feedback.
				this.OnClick_NotReady();
				return;
			}

			//In Cooldown
			if (!itemSkill.activate && !itemSkill.cooling)
			{
				this.OnClick_Activated();
			}
			else
			{
				this.OnClick_NotReady();
			}
			

			// Feedback has already played by this point; with an empty item list nothing is
			// requested, and UseItem repeats the cooling and active checks itself.
			if (mountStats.ItemSettings.itemList.Length <= 0)
				return;

			DebugRoot.console ().Print (" ");
			DebugRoot.console ().Print ("[---Item Btn Clicked---]");

			this.UseItem ();
		}
		
		public void OnPointerDown(PointerEventData eventData)
		{
			
		}

		private void OnClick_Activated()
		{
			psBtnActivated.Play (true);
		}

		private void OnClick_NotReady()
		{
			psBtnNotReady.Play (true);
			MasterAudio.PlaySound("SFX_Button_NotReady");
		}

		public void OnItemSkillReady(SkillType skillType)
		{
			if (skillType == itemSkill.skillType)
			{
				if(image != null)
				{
					image.fillAmount = 1;
				}

				this.psBtnReady.Play (true);
				MasterAudio.PlaySound("SFX_Button_Ready");
			}
		}

		private void Awake()
		{
			this.SetupBtnID ();
			this.ParticlesRefCheck ();
		}

		private void Start()
		{
			if (SceneManager.GetActiveScene ().name == "Tutorial") {
				this.inTutorial = true;
				// In the tutorial only the mount object with this exact name keeps its item
				// button; for any other mount the button's parent object is destroyed and
				// initialization is skipped.
				FindRoot.GetRootByTag("MountRoot", this.transform, out root);
				mountStats = root.GetComponent<MountStats> ();

				//sorry that this us hard coded ... but we are runningl ate ... :)
				if (mountStats.gameObject.name != "Tut_Player_Boar_wSkill") {
					Destroy (this.transform.parent.gameObject);
					return;
				}
			}

			this.StartCoroutine (this.InitComponent(0.1f));
		}
		
		private void SetupBtnID()
		{
			//set ID for all btns
			for (int i = 1; i < 10; i++)
			{
				// Later digits overwrite earlier ones, so a name containing both 1 and 3 gets ID
				// 3; a name with no digit from 1 to 9 keeps 0.
				if (this.transform.name.Contains(i.ToString()))
				{
					this.BtnID = i;
				}
			}
			
			if (this.BtnID == 0)
			{
				Debug.LogWarning("This Btn has wrong ID:" + this.transform.name);
			}
		}

		private void ParticlesRefCheck()
		{
			if (this.psBtnReady == null || this.psBtnNotReady == null || this.psBtnActivated == null)
			{
				// Thrown from Awake, so a prefab missing any of the three particle systems fails
				// as soon as the button is created.
				throw new UnityException ("Skill Btn need particle reference, find the prefab then drag n drop in editor");
			}
		}

		IEnumerator InitComponent(float delay)
		{
			yield return new WaitForSeconds(delay);

			FindRoot.GetRootByTag("MountRoot", this.transform, out root);
			
			image = this.GetComponent<Image>();
			text = this.GetComponentInChildren<Text>();

			mountStats = root.GetComponent<MountStats> ();
			networkMountItemSkillManager = root.GetComponent<NetworkMountItemSkillManager>();
			defaultSprite = image.sprite;

			//Tutorial Version
			if (inTutorial)
			{
				// The tutorial binds to the first item and first item skill regardless of BtnID,
				// and skips the icon and event setup below.
				this.item = mountStats.ItemSettings.itemList [0];
				this.itemSkill = mountStats.ItemSkill.skillList [0];

				yield break;
			}

			//Not enough item
			if (mountStats.ItemSettings.itemList.Length < this.BtnID)
			{
				// BtnID is one-based: with two items, buttons 1 and 2 bind to indices 0 and 1,
				// while button 3 loses its amount label and stays unbound.
				Destroy (text);
				yield break;
			}
			
			this.item = mountStats.ItemSettings.itemList [this.BtnID - 1];

			//assign skill according to item's type
			if (networkMountItemSkillManager != null && networkMountItemSkillManager.skills.Length > 0)
			{
				foreach(Skill skill in mountStats.ItemSkill.skillList)
				{
					// Matching compares the skill type's integer value with the item's
					// itemSkillIndex; if several match, the last one in skillList wins.
					if((int)skill.skillType == mountStats.ItemSettings.itemList[this.BtnID - 1].itemSkillIndex)
					{
						this.itemSkill = skill;
					}
				}
			}
			
			image.enabled = true;
			
			foreach(Sprite sprite in iconArray)
			{
				if(sprite.name.Contains(itemSkill.skillType.ToString()))
				{
					image.sprite = sprite;
				}
			}
			//Register ItemSkillReady Event
			if (mountStats.networkMountManager.IsLocalPlayer)
			{
				// Only the local player's buttons get ready notifications, which refill the icon
				// and play the ready effect.
				networkMountItemSkillManager.RegisterOnSkillReadyEvent(new NetworkMountItemSkillManager.EventHandler(this.OnItemSkillReady));
			}
			
		}
		
		// Update is called once per frame
		void Update ()
		{
            //Update Btn 
			if (inTutorial)
			{
				Update_Tutorial();
			}
			if (itemSkill.activate)
            {
                RefreshByDuration();
            }
            else if (itemSkill.cooling)
            {
                RefreshByCooldown();
            }
			
			//Update ItemAmount
			if (text != null)
			{
				// At zero, the label is destroyed, the default sprite returns and the skill type
				// becomes Default; once Unity has destroyed the label, the null check stops this
				// branch from running again.
				if (item.itemAmount != 0)
				{
					text.text = item.itemAmount.ToString ();
				}
				else
				{
					Destroy (text);
					image.sprite = defaultSprite;
					itemSkill.skillType = SkillType.Default;
				}
			}
		}
		
		//Using Item
		void UseItem()
		{
			//Send Request if ResetCooldownBtn
			if (itemSkill.skillType == SkillType.ResetCooldown)
			{
				DebugRoot.console ().Print ("[ResetCooldown Checking]");
				// A cooldown reset is requested only when at least one of the mount's regular
				// skills is cooling; otherwise the activated effect is swapped for the not-ready
				// one.
				bool ResetCooldownAvailable = false;
				foreach (Skill skill in mountStats.Skill.skillList)
				{
					if (skill.cooling)
					{
						DebugRoot.console ().Print ("[Skill in CD] Skill:" + skill.skillType.ToString ());
						ResetCooldownAvailable = true;
					}
				}

				if (!ResetCooldownAvailable)
				{
					DebugRoot.console ().Print ("[No Skill in CD]");
					psBtnActivated.Stop(true);
					psBtnNotReady.Play(true);
					
					return;
				}
			}
			
			//Send request if skill is ready
			if (networkMountItemSkillManager != null && networkMountItemSkillManager.enabled)
			{
				DebugRoot.console ().Print ("[---Component Check Pass---]");

				if (!itemSkill.cooling && !itemSkill.activate)
				{
					DebugRoot.console ().Print ("[---ItemSkill Check Pass---]");

					//Send "ReqUseItem" packet to server
					GA.Network.GAPacket packet = new GAPacket(GA.Network.CustomEventCode.RequestUseItem);
					packet.SetInt(this.item.itemIndex);
					packet.SetInt(1);//send 1 for server script condition
					PhotonNetwork.Instance.Send(packet);

					DebugRoot.console ().Print("[Send \"ReqUseItem\" packet] itemIndex:" +  this.item.itemIndex);
					Debug.LogWarning ("--->Item Packet Send, this.item.itemIndex:" + this.item.itemIndex);
				}
			}
			else if (inTutorial) //use item in tutorial
			{
				if (!itemSkill.cooling && !itemSkill.activate)
				{
					MasterAudio.PlaySoundAndForget("SFX_Item_UsePotion");
					ParticleGenerator.Instance.PlayAndFollow (ParticleType.Item_Activate_BonusDamage, mountStats.transform, -1f);
					ParticleGenerator.Instance.PlayAndFollowAndRotate (ParticleType.Item_Effect_BonusDamage, mountStats.transform, 10);
					mountStats.mountBuffManager.AddBuff(MountBuff.Type.Damage, 10, 10f);
					// The tutorial applies the item without the server: it plays the effects, adds
					// a Damage buff, uses up one item and starts a cooldown from zero that
					// Update_Tutorial advances.
					item.itemAmount -= 1;
					itemSkill.cooling = true;
					itemSkill.cooldown_counter = 0;
					print("ACTIVATED SKILL TUT!");
				}
			}
		}
		
		//Cooldown
		private void RefreshByCooldown()
		{
			// Fill grows with the cooldown, e.g. a counter of 3 with a cooldown of 12 gives 0.25.
			float fillRate = itemSkill.cooldown_counter / itemSkill.cooldown;
			image.fillAmount = fillRate;
		}
		
		//Duration
		private void RefreshByDuration()
		{
			float fillRate = itemSkill.duration_counter / itemSkill.effect_duration;
			// Fill shrinks as the effect runs, e.g. a counter of 4 with a duration of 10 leaves
			// 0.6.
			image.fillAmount = 1 - fillRate;
		}
		
		//Tutorial
		public void Update_Tutorial()
		{
			if (itemSkill.cooling)
			{
				if (itemSkill.cooldown_counter < itemSkill.cooldown)
				{
					// Each frame adds fixedDeltaTime scaled by the charging rate; once the counter
					// reaches cooldown it resets to 0 and cooling ends.
					itemSkill.cooldown_counter += Time.fixedDeltaTime * itemSkill.cooldown_charging_rate;
					this.RefreshByCooldown();
				}
				else
				{
					itemSkill.cooldown_counter = 0;
					itemSkill.cooling = false;     //perform once, no need to cooldown ~ for now
				}
			}
			else if (itemSkill.activate)
			{
				print("UPDATING SKILL TUT!");
				if (itemSkill.duration_counter < itemSkill.effect_duration)
				{
					print("4");
					itemSkill.duration_counter += Time.fixedDeltaTime;
					this.RefreshByDuration();
				}
				else
				{
					print("5");
					itemSkill.cooling = true;
					itemSkill.cooldown_counter = 0;
				}
			}
		}
	}
}
