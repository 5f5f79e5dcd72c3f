/*
 * Drives an active-skill button on a mount's HUD. After a short delay it binds button 1 to the
 * mount's first skill, or for button 2 builds an extra DiveForward skill and appends it to the
 * mount's skill list. Pressing the button, or holding Space, sends a use-skill request when the
 * skill is neither cooling nor active. Each frame the icon fill follows the skill's duration or
 * cooldown, and skill-ready and buff-pickup events trigger the ready and cooldown particle
 * effects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GA.Db;
using GA.Network;
using DarkTonic.MasterAudio;

namespace GA
{
	public class NetworkSkillBtnLogic : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
	{
		[SerializeField]
		private int BtnID = 0;

		[SerializeField]
		private Image image = null;

		[SerializeField]
		private Text text = null;
		
		[SerializeField]
		private Transform root = null;

		[SerializeField]
		private Skill skill = null;

		[SerializeField]
		private Sprite[] iconArray = null;

		[SerializeField]
		private MountStats mountStats = null;

		[SerializeField]
		private NetworkMountSkillManager networkMountSkillManager = null;

		[SerializeField]
		private ParticleSystem psBtnReady = null;
		
		[SerializeField]
		private ParticleSystem psBtnNotReady = null;

		[SerializeField]
		private ParticleSystem psBtnActivated = null;

		[SerializeField]
		private ParticleSystem psBtnCooldown = null;

		/// <summary>
		/// Read-only access to the bound skill, which stays null until InitComponent has run.
		/// </summary>
		public Skill BtnSkill
		{
			get{ return skill; }
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			//In Cooldown
			if (!skill.activate && !skill.cooling)
			{
				this.OnClick_Activated();
			}
			else
			{
				this.OnClick_NotReady();
			}

			this.UseSkill ();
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

		public void OnSkillReady(SkillType skillType)
		{
			if (skillType == skill.skillType)
			{
				if (image != null)
				{
					image.fillAmount = 1;
				}

				this.psBtnReady.Play (true);
				MasterAudio.PlaySound("SFX_Button_Ready");
			}
		}
		
		public void OnCoolDownEffect(int buffID, float duration)
		{
			// Only SkillCooldown buff pickups show the cooldown effect; it plays for the given
			// duration and is then stopped by the coroutine.
			if (buffID == (int)MountBuff.Type.SkillCooldown)
			{
				PlayCooldownEffect(duration);
			}
		}
		
		private void PlayCooldownEffect(float duration)
		{
			StartCoroutine(_PlayCooldownEffect(duration));
		}
		
		private IEnumerator _PlayCooldownEffect(float duration)
		{
			psBtnCooldown.Play(true);

			print("-->Play(): " + psBtnCooldown.isPlaying);
			yield return new WaitForSeconds(duration);
			
			psBtnCooldown.Stop();
			print("-->Stop():" + psBtnCooldown.isPlaying);
		}

		private void Awake()
		{
			this.SetupBtnID ();
			this.ParticlesRefCheck ();
		}
		
		private void Start()
		{
			this.StartCoroutine (this.InitComponent(0.1f));
		}
		
		private void SetupBtnID()
		{
			//set ID for all btns
			for (int i = 1; i < 10; i++)
			{
				// The last digit from 1 to 9 found in the object's name wins; with none, the ID
				// stays 0 and neither skill branch in InitComponent binds a skill.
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
				throw new UnityException ("Missing particle reference, find the prefab then drag n drop in editor");
			}
		}
		
		IEnumerator InitComponent(float delay)
		{
			yield return new WaitForSeconds(delay);
			

			FindRoot.GetRootByTag("MountRoot", this.transform, out root);

			text = this.GetComponentInChildren<Text>();
			image = this.GetComponent<Image>();
			mountStats = root.GetComponent<MountStats> ();
			networkMountSkillManager = root.GetComponent<NetworkMountSkillManager>();

			//Static Btn
			if (BtnID == 1)
			{
				this.skill = mountStats.Skill.skillList[0];
	
				foreach(Sprite sprite in iconArray)
				{

					if(sprite.name.Contains(mountStats.MountType.ToString()))
					{
						image.sprite = sprite;
					}
				}
			}
			else if (BtnID == 2)//Extra Btn: Phoenix
			{
				Skill extraSkill = new Skill();
				extraSkill.skillType = SkillType.DiveForward;
				extraSkill.cooldown = 12f;
				extraSkill.cooldown_charging_rate = 1f;
				extraSkill.damage = 467f;
				extraSkill.damage_distance = 10f;
				
				this.skill = extraSkill;
				
				// The mount's skill array is copied into one a slot longer with the new skill
				// last, e.g. three skills become four with DiveForward at index 3;
				// GetSkillReference is called only after the swap.
				Skill[] newSkills = new Skill[mountStats.Skill.skillList.Length + 1];
				
				for (int i = 0; i < mountStats.Skill.skillList.Length; i++)
				{
					newSkills[i] = mountStats.Skill.skillList[i];
				}
				
				newSkills[mountStats.Skill.skillList.Length] = extraSkill;
				
				mountStats.Skill.skillList = newSkills;
				networkMountSkillManager.GetSkillReference();
				
				foreach(Sprite sprite in iconArray)
				{
					if(sprite.name.Contains(MountType.Phoenix.ToString()))
					{
						image.sprite = sprite;
					}
				}
			}

			image.enabled = true;

			// Both event registrations run for every bound button, not only the local player's,
			// unlike the item button.
			networkMountSkillManager.RegisterOnSkillReadyEvent(new NetworkMountSkillManager.SkillEvent(this.OnSkillReady));

            mountStats.networkMountManager.RegisterOnBuffPickupEvent(new NetworkMountManager.BuffPickupEvent(this.OnCoolDownEffect));
			
		}
		
		void Update()
		{
            if (skill.activate)
            {
                RefreshIconByDuration();
            }
            else if (skill.cooling)
            {
                RefreshIconByCooldown ();
            }

			// While Space is held, UseSkill runs every frame; the cooling and active check inside
			// it decides whether a packet goes out.
			if (Input.GetKey(KeyCode.Space))
			{
				UseSkill();
			}
		}

		private void UseSkill()
		{
			if (networkMountSkillManager != null && networkMountSkillManager.enabled)
            {
				if (!skill.cooling && !skill.activate)
				{
					//Send "ReqUseSkill" packet to server
					GA.Network.GAPacket packet = new GAPacket(GA.Network.CustomEventCode.RequestUseSkill);
					// Packet body: the client time as a long, the skill type's integer value, then
					// a 0 byte; the local player's skill-start handler is called right after
					// sending, without waiting for a reply.
					packet.SetLong(MatchEnvironmentVar.ClientTime);
					int t = (int)skill.skillType;
					packet.SetInt(t);
					packet.SetByte(0);//don't pre-test
					PhotonNetwork.Instance.Send(packet);
					PhotonNetwork.Instance.LocalPlayer.Attacker_OnSkillStarted(t);
				}
			}
		}

        //Cooldown
        private void RefreshIconByCooldown()
        {
            float fillRate = skill.cooldown_counter / skill.cooldown;
            // Fill grows with cooldown progress, e.g. a counter of 6 with a cooldown of 12 gives
            // 0.5.
            image.fillAmount = fillRate;
        }

        //Duration
        private void RefreshIconByDuration()
        {
            float fillRate = skill.duration_counter / skill.effect_duration;
            // Fill empties as the effect runs, e.g. a counter of 1 with a duration of 4 leaves
            // 0.75.
            image.fillAmount = 1 - fillRate;
        }
	}
}
