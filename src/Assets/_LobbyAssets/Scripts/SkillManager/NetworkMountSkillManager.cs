/*
 * Drives a mount's skills: network-triggered starts and stops run per-skill effects such as
 * animations, layer changes, spawned zones, buffs and sounds, while a fixed-step timer moves each
 * skill from active to cooling to ready. OnSkillStarted marks a skill active and applies
 * SkillLogic_OnStarted; SkillUpdate then counts effect time and cooldown, calling OnSkillCDStarted
 * and OnSkillCDFinished, and the latter raises OnSkillReady for the local player. Skill objects
 * taken from MountStats in Start are changed directly, so Start must run before any skill call.
 * Burrow and Pounce end through delayed calls that route back into OnSkillStopped.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using GA.Db;
using GA.Network;

namespace GA
{
	public class NetworkMountSkillManager : MonoBehaviour {
		// Delegate
		public delegate void SkillEvent(SkillType skillType);
		public event SkillEvent OnSkillReady;

		/// <summary>
		/// Removing before adding keeps a handler from being subscribed twice; removing one that is
		/// not subscribed does nothing.
		/// </summary>
		public void RegisterOnSkillReadyEvent(SkillEvent temp){
			OnSkillReady -= temp;
			OnSkillReady += temp;
		}

		public void UnRegisterOnSkillReadyEvent(SkillEvent temp){
			OnSkillReady -= temp;
		}

		[SerializeField]
		private Skill[] skills;

		private GameObject skillBtn;

		// mount component
		MountStats mountStats;
		MountAttack mountAttack;

		// particle manager
		ParticleManager particleManager;

		// notification
		ArenaNotification arenaNotification;

		// Test
		public void OnSkillPreStarted(int skillID)
		{
		}

		// Please trigger by Network Event
		public void OnSkillStarted(int skillID){
			Debug.LogWarning("--->skillname:" + (SkillType)skillID);

			// StatusBoost and GainDamageTaken return before any state is set, so they are never
			// marked active or timed by SkillUpdate.
			if(skillID == (int)SkillType.StatusBoost){
				return;
			}

			if(skillID == (int)SkillType.GainDamageTaken){
				return;
			}

			SkillType skillType = (SkillType)skillID;

			switch(skillType){
			// GainLifeSteal only adds a floating notification over the mount, then continues to
			// the common activation below.
			case SkillType.GainLifeSteal:
				string locStr = I2.Loc.ScriptLocalization.Get("arena/condition_lifesteal").ToUpper();
				arenaNotification.ShowWorldSpaceNotification(locStr, mountStats.transform, false);
				break;
			default:
				break;
			}

			Skill skill = mountStats.GetSkill((SkillType)skillID);

			// First: Set status activated
			skill.activate = true;

			// Deferred skills (BoltForm, Charge) stay active but are skipped by SkillUpdate's
			// duration phase, so the timer in this class never moves them to cooldown.
			if(IsDeferredSkill(skill)){
				skill.deferred = true;
			}

			// Second: Process effect logic
			SkillLogic_OnStarted(skill);
		}

		// It will be called on cd finished outside or inside the skillmanager
		public void OnSkillStopped(int skillID)
		{
			Skill skill = mountStats.GetSkill((SkillType)skillID);

			// Process effect stopped logic
			SkillLogic_OnStopped(skill);
		}

		public void OnSkillCDStarted(Skill skill)
		{
			SkillLogic_OnCDStarted(skill);
		}
		 
		public void OnSkillCDFinished(Skill skill)
		{
			// Only the local player raises OnSkillReady; the event is invoked without a null
			// check, so a handler must be registered before any local cooldown ends.
			if (mountStats.networkMountManager.IsLocalPlayer) {
				OnSkillReady (skill.skillType);
			}
		}

		public void SkillLogic_OnStarted(Skill skill)
		{
			Debug.LogWarning("--->SkillLogic_OnStarted:" + skill.skillType.ToString());

			// Sting skips the shared start sound and particle and has no case in the switch below.
			if(skill.skillType == SkillType.Sting){
				return;
			}

			string mountType = mountStats.MountType.ToString();
			MasterAudio.PlaySound3DFollowTransformAndForget("SFX_" + mountType + "_SkillStarted", transform);

			// Play particle depends on how long duration
			if(skill.effect_duration > 0){
				// A positive effect_duration stops the skill particle after that many seconds (4
				// gives a 4 s effect); otherwise -1 leaves it playing until StopParticle is
				// called, as the Burrow exit and Charge impact do.
				particleManager.PlayParticle(ParticleManager.Type.Skill_Started, skill.effect_duration);
			}else{
				particleManager.PlayParticle(ParticleManager.Type.Skill_Started, -1);
			}

			switch(skill.skillType)
			{
			case SkillType.Pounce:
				mountStats.mountAnimManager.PlayAnim(MountAnim.Skill);
				// The Invisible layer hides the wolf from TriggerRelay enter events and
				// ShadowInvisibleHelper; the delayed coroutine later calls OnSkillStopped to
				// return it to the Mount layer.
				gameObject.layer = LayerValues.Invisible;
				MasterAudio.PlaySound3DFollowTransformAndForget("SFX_Wolf_Invisible", transform);
				DelayWolfVisible(skill.effect_duration);
				break;
			case SkillType.Burrow:
				BurrowEnterSequence(0.3f, skill.speed_plus, skill.effect_duration);
				// Schedules an automatic exit after effect_duration in case no stop arrives;
				// OnSkillStopped cancels it when a stop comes first.
				Invoke("ForceStopBurrow", skill.effect_duration);
				break;
			case SkillType.BoltForm:
				mountStats.mountAnimManager.PlayAnim(MountAnim.Skill);
				ParticleGenerator.Instance.PlayAndRotate(ParticleType.BoltForm, this.transform, -1);
				GameObject go1 = Instantiate(Resources.Load("Zone/Zone_Thunder")) as GameObject;
				go1.GetComponent<ZoneObject>().ThunderSetup(this.gameObject, new Vector3(10, 100, skill.offset_distance));
				break;
			case SkillType.DiveForward:
				mountStats.mountAnimManager.PlayAnim(MountAnim.Skill);
				if(mountStats.mountMovement != null){
					mountStats.mountMovement.StopMoving(0.3f);
				}
				GameObject go = Instantiate(Resources.Load("Zone/Zone_Explosion")) as GameObject;
				go.GetComponent<ZoneObject>().BombSetup(this.gameObject, skill.damage_distance, skill.damage);
				break;
			case SkillType.Firewall:
				mountStats.mountAnimManager.PlayAnim(MountAnim.Skill);
				mountStats.mountBuffManager.AddBuff(MountBuff.Type.BonusSpeed, skill.speed_plus, skill.effect_duration);
				// Attacks stay disabled for the effect and are re-enabled in
				// SkillLogic_OnCDStarted when the cooldown begins.
				mountAttack.enabled = false;
				break;
			case SkillType.RainbowBeam:
				mountStats.mountAnimManager.PlayAnim(MountAnim.Skill);
				// Only the local mount is held still, for the full effect duration.
				if (mountStats.networkMountManager.IsLocalPlayer) {
					mountStats.mountMovement.StopMoving (skill.effect_duration);
				}
				break;
			default:
				break;
			}
		}

		public void SkillLogic_OnStopped(Skill skill)
		{
			switch(skill.skillType)
			{
			case SkillType.Burrow:
				// Cancelling the pending ForceStopBurrow keeps an early stop from running the exit
				// sequence a second time.
				if(IsInvoking("ForceStopBurrow")){
					CancelInvoke("ForceStopBurrow");
				}

				BurrowExitSequence(0.3f);

                // The local player first tells peers the burrow ended, then sends a buff packet
                // with client time, the BonusSpeed buff type and status 0 to end the speed bonus.
                if (mountStats.networkMountManager.IsLocalPlayer) {
                    // Notify other player the mount is unburrow but alive for using second buff
	                GAPacket skillStopPacket = new GAPacket (CustomEventCode.NETWORK_RPC, null, true);

	                int skillType = (int)SkillType.Burrow;
					skillStopPacket.SetInt (skillType);

						PhotonNetwork.Instance.Send (skillStopPacket);
	            }

                // Notify other player the speed plus is over
                if (mountStats.networkMountManager.IsLocalPlayer) {
					GAPacket speedBuffPacket = new GAPacket(CustomEventCode.NETWORK_BUFF, null, true);
					speedBuffPacket.SetLong(MatchEnvironmentVar.ClientTime);

					int buffType = (int)MountBuff.Type.BonusSpeed;
					speedBuffPacket.SetInt(buffType);

					byte buffStatus = 0; //0 = buff expired, 1 = addBuff
					speedBuffPacket.SetByte(buffStatus);

					PhotonNetwork.Instance.Send(speedBuffPacket);
				}

				break;
			case SkillType.Pounce:
				// Restores the normal layer so the wolf can be hit again, and replays the skill
				// particle with no timed stop.
				gameObject.layer = LayerValues.Mount;
				particleManager.PlayParticle(ParticleManager.Type.Skill_Started, -1);
				MasterAudio.PlaySound3DFollowTransformAndForget("SFX_Wolf_Visible", transform);
				break;
			case SkillType.Charge:
				// Charge's stop is its impact: the charge particle ends and an impact zone is
				// spawned.
				OnBearChargeImpact();
				break;
			}
		}

		public void SkillLogic_OnCDStarted(Skill skill)
		{
			switch(skill.skillType){
			case SkillType.Firewall:
				mountAttack.enabled = true;
				break;
			}
		}

		public void OnBearChargeImpact()
		{
			particleManager.StopParticle(ParticleManager.Type.Skill_Started);
			GameObject go = Instantiate(Resources.Load("Zone/Zone_Impact")) as GameObject;
			go.GetComponent<ZoneObject>().Setup(this.gameObject);
			MasterAudio.PlaySound3DFollowTransformAndForget("SFX_Bear_Impact", transform);

			// Camera shake applies only to the local player's own view.
			if(mountStats.networkMountManager.IsLocalPlayer){
				MountCamera.Shake("BearChargeImpact");
			}
		}

		void DelayWolfVisible(float delay)
		{
			StartCoroutine(_DelayWolfVisible(delay));
		}

		IEnumerator _DelayWolfVisible(float delay)
		{
			yield return new WaitForSeconds(delay);
			// Ends Pounce through the same path a network stop takes.
			OnSkillStopped((int)SkillType.Pounce);
		}

		void BurrowEnterSequence(float stopMovingDelay, float speedPlus, float speedBuffDuration)
		{
			StartCoroutine(_BurrowEnterSequence(stopMovingDelay, speedPlus, speedBuffDuration));
		}

		/// <summary>
		/// Runs in two phases: at once it freezes movement, plays the burrow animation and disables
		/// attacks and the trigger relay's sphere collider; after stopMovingDelay it goes invisible
		/// and adds the speed buff, so with a delay of 0.3 the buff is added 0.3 s after the skill
		/// starts.
		/// </summary>
		IEnumerator _BurrowEnterSequence(float stopMovingDelay, float speedPlus, float speedBuffDuration)
		{
			if(mountStats.mountMovement != null){
				mountStats.mountMovement.StopMoving(stopMovingDelay);
			}
			mountStats.mountAnimManager.PlayAnim(MountAnim.Burrow);
			this.GetComponent<MountAttack>().enabled = false;
			this.GetComponentInChildren<TriggerRelay>().gameObject.GetComponent<SphereCollider>().enabled = false;
			yield return new WaitForSeconds(stopMovingDelay);
			this.gameObject.layer = LayerValues.Invisible;
			ParticleGenerator.Instance.Play(ParticleType.BurrowEnter, this.transform.position, -1);
			MasterAudio.PlaySound3DFollowTransformAndForget("SFX_Scorpion_BurrowEnter", transform);

			// Buff
			mountStats.mountBuffManager.AddBuff(MountBuff.Type.BonusSpeed, speedPlus, speedBuffDuration);
		}

		void BurrowExitSequence(float stopMovingDelay)
		{
			StartCoroutine(_BurrowExitSequence(stopMovingDelay));
		}

		/// <summary>
		/// Undoes the enter sequence within one frame, since nothing is awaited before yield break,
		/// then forces Burrow into cooldown so SkillUpdate counts its cooldown instead of its
		/// effect time.
		/// </summary>
		IEnumerator _BurrowExitSequence(float stopMovingDelay)
		{
			if(mountStats.mountMovement != null){
				mountStats.mountMovement.StopMoving(stopMovingDelay);
			}
			this.gameObject.layer = LayerValues.Mount;
			this.GetComponent<MountAttack>().enabled = true;
			this.GetComponentInChildren<TriggerRelay>().gameObject.GetComponent<SphereCollider>().enabled = true;
			mountStats.mountAnimManager.PlayAnim(MountAnim.Unburrow);
			particleManager.StopParticle(ParticleManager.Type.Skill_Started);
			ParticleGenerator.Instance.Play(ParticleType.BurrowExit, this.transform.position, -1);
			MasterAudio.PlaySound3DFollowTransformAndForget("SFX_Scorpion_BurrowExit", transform);

			// Force cooldown
			ForceSkillCooldown(mountStats.GetSkill(SkillType.Burrow));
			yield break;
		}

		void ForceStopBurrow()
		{
			OnSkillStopped((int)SkillType.Burrow);
		}

		void Awake(){
			// Found in Awake so they exist before any Start; the notification lookup searches the
			// whole scene.
			particleManager = GetComponentInChildren<ParticleManager>();
			arenaNotification = GameObject.FindObjectOfType(typeof(ArenaNotification)) as ArenaNotification;
		}

		// Use this for initialization
		void Start () {
			// MountStats and MountAttack are read here, after Awake, and skill UI is built only
			// for the local player's mount.
			mountStats = GetComponent<MountStats>();
			mountAttack = GetComponent<MountAttack>();

            GetSkillReference();

			if(mountStats.networkMountManager.IsLocalPlayer){
				GenerateSkillBtns();
			}
		}
		
		void FixedUpdate () {
			SkillUpdate();
		}

		public void GetSkillReference(){
			skills = mountStats.Skill.skillList;
		}

        #region SkillLogic
        private void SkillUpdate() {
			// Each fixed step, a cooling skill is handled before an active one; a skill that is
			// neither is left untouched.
			if (skills.Length > 0) {
				foreach (Skill s in skills) {
					if (s.cooling) {
						//Skill Cooling state
						if (s.cooldown_counter < s.cooldown) {
							// Cooldown advances at the charging rate: cooldown 6 with rate 2 takes
							// about 3 s; the step that crosses the limit only adds, and the next
							// step resets the counter and raises ready.
							s.cooldown_counter += Time.fixedDeltaTime * s.cooldown_charging_rate;
						} else {
							s.cooldown_counter = 0;
							s.cooling = false;
							OnSkillCDFinished (s);
						}
					} else if(s.activate && !s.deferred) {
						//Skill activation state
						if (s.duration_counter < s.effect_duration) {
							// Effect time advances by plain fixed steps; once it reaches
							// effect_duration, the next step starts the cooldown.
							s.duration_counter += Time.fixedDeltaTime;
						} else {
							ForceSkillCooldown(s);
							OnSkillCDStarted(s);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// cooldown_counter is left as is; SkillUpdate resets it to 0 when cooling ends.
		/// </summary>
		void ForceSkillCooldown(Skill skill){
			skill.activate = false;
			skill.duration_counter = 0;
			skill.cooling = true;
		}

		bool IsDeferredSkill(Skill skill){
			if(skill.skillType == SkillType.BoltForm){
				return true;
			}

			if(skill.skillType == SkillType.Charge){
				return true;
			}

			return false;
		}
		#endregion

        #region SkillBtn
        void GenerateSkillBtns()
		{
			// The UI prefab is required on the local player; a missing asset throws instead of
			// continuing without buttons.
			skillBtn = Resources.Load("UIPrefab/root_NetworkSkillUI") as GameObject;

			if(skillBtn == null){
				throw new UnityException("need prefab : root_NetworkSkillUI");
			}

			GameObject skillBtnObj = GameObject.Instantiate(skillBtn);
			skillBtnObj.transform.SetParent(this.transform);
			skillBtnObj.transform.localPosition = new Vector3(0, 1000, 0);
		}
        #endregion
	}
}
