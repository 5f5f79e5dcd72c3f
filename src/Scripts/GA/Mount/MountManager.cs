/*
 * Drives one mount's life cycle in an offline or tutorial battle. Each frame, Update reads HP and
 * the movement components and passes state changes through SwitchState, which runs the Idle, Move
 * or Die handling only when the state actually changes. A death runs OnDead and then the
 * DieSequence coroutine, which disables movement and attack, applies the score penalty, hides or
 * destroys the object, and may schedule Respawn. Crystal buffs share a 15-second timer coroutine
 * and the crystalBuffObject field, and EndSpecialBuffs clears them together. Kill streaks feed
 * ShowKillShoutout, which works out fan points and a shoutout index for the offline player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using GreatArcStudios;
using GA;

namespace GA {
	[RequireComponent (typeof(MountSkillManager))]
	[RequireComponent (typeof(MountBuffManager))]
	[RequireComponent (typeof(MountStats))]
	public class MountManager : MonoBehaviour {
		/// <summary>
		/// Joined to "SFX_" and the mount type name to form the attack sound key, e.g. a Dragon
		/// plays "SFX_Dragon_Attack".
		/// </summary>
		private const string postFix = "_Attack";

		[SerializeField]
		private bool destroyOnDeath = true;
		[SerializeField]
		public bool canScorePoints = true;
		[SerializeField]
		public int battlerId = -2;

		[SerializeField]
		public GA.Db.MountState mountState;
		[SerializeField]
		private MountStats mountStats;
		[SerializeField]
		private ParticleManager particleManager;
		[SerializeField]
		private FlashEffectHandler flashEffect;

		//Tutorial Stuff
		[SerializeField, Header("Tutorial Stuff")]
		public bool isOfflineMount; 
		[SerializeField]
		public bool isTrainerMount;
		[SerializeField]
		public bool isPlayer;
		[SerializeField]
		public bool isImmortal;
		[SerializeField]
		public bool isRespawnable;
		[SerializeField]
		public bool dummyBoar;
		bool isDead;

		StatsBar mountStatBar;
		MountMovement mountMovement;
		MountMovementBot mountMovementBot;
		MountAttack mountAttack;
		MountSkillManager mountSkill;
		/// <summary>
		/// Set by the first kill shoutout of a battle and never reset in this class; it selects the
		/// 60-point first-kill reward.
		/// </summary>
		bool firstKilled;

		[HideInInspector]
		public int killStreak;
		public TutorialManager tutorial;
		public ShootRange[] shootRange;

		StatsBar statsUI;

		[HideInInspector]
		public bool hasDoubleDamageBuff;
		[HideInInspector]
		public bool hasHealthRegenBuff;
		[HideInInspector]
		public bool hasCooldownReductionBuff;

		ShoutoutManager shoutout;
		GameObject crystalBuffObject;

		public void IncreaseKillStreak(bool isKing = false) {
			// Incremented before the shoutout, so ShowKillShoutout sees a streak of at least 1.
			killStreak++;
			ShowKillShoutout(true, "TEST", isKing);
		}

		public void ResetKillStreak() {
			killStreak = 0;
		}

		// Buffs
		public void ActivateDoubleDamage(GameObject buff) {
			// Each activation starts its own DeactivateSpecialBuff timer and replaces
			// crystalBuffObject; whichever timer ends first clears every buff flag and hides only
			// the latest stored object.
			hasDoubleDamageBuff = true;
			StartCoroutine("DeactivateSpecialBuff");
			crystalBuffObject = buff;
		}

		public void ActivateHealthRegen(GameObject buff) {
			hasHealthRegenBuff = true;
			StartCoroutine("DeactivateSpecialBuff");
			crystalBuffObject = buff;
			// The first regen tick comes one second after activation.
			Invoke("ProcessRegen", 1f);
		}

		/// <summary>
		/// Heals 50 HP and reschedules itself each second; the chain stops once HP is 0 or below or
		/// the regen flag has been cleared.
		/// </summary>
		void ProcessRegen() {
			if (mountStats.Hp > 0 && hasHealthRegenBuff) {
				mountStats.AddHp(50f);
				Invoke("ProcessRegen", 1f);
			}
		}

		/// <summary>
		/// Non-player mounts only store the buff object and get no flag or timer, so the object
		/// stays active until EndSpecialBuffs runs from a later buff, a death or a respawn.
		/// </summary>
		public void ActivateCooldownReduction(GameObject buff) {
			crystalBuffObject = buff;
			if (isPlayer) {
				hasCooldownReductionBuff = true;
				StartCoroutine("DeactivateSpecialBuff");
			}
		}

		/// <summary>
		/// Started by name so that StopCoroutine("DeactivateSpecialBuff") in OnDead can cancel the
		/// pending timers.
		/// </summary>
		IEnumerator DeactivateSpecialBuff() {
			yield return new WaitForSeconds(15f);
			print("Special Buff Over");
			EndSpecialBuffs();
			yield return null;
		}

		/// <summary>
		/// Clears all three buff flags at once; ProcessRegen sees the cleared flag on its next tick
		/// and stops rescheduling.
		/// </summary>
		void EndSpecialBuffs() {
			hasDoubleDamageBuff = false;
			hasHealthRegenBuff = false;
			hasCooldownReductionBuff = false;
			if (crystalBuffObject != null) {
				crystalBuffObject.SetActive(false);
				crystalBuffObject = null;
			}
		}

		// Shoutout
		public void ShowKillShoutout(bool killedAnother, string otherName = "TEST", bool isKing = false) {
			// Only the offline player mount gets shoutouts; for every other mount the call does
			// nothing.
			if (isOfflineMount && isPlayer) {
				ShoutoutData shoutoutData = new ShoutoutData();
				if (killedAnother) {
					if (!firstKilled) {
						shoutoutData.earnedFanpoint = 60;
					} else {
						// After the first kill, fan points grow by 10 per streak step, e.g. a
						// streak of 3 earns 50 + 2 * 10 = 70.
						shoutoutData.earnedFanpoint = 50 + (killStreak - 1) * 10;
					}

					// Branch order matters: a first kill outranks a king kill, and a king kill
					// outranks a single kill or a streak.
					if (killStreak == 1 && !firstKilled) { // If you kill someone for first time in battle
						shoutoutData.index = 2;
						firstKilled = true;
					} else if (isKing) { // If you killed The King
						shoutoutData.index = 3;
					} else if (killStreak == 1 && firstKilled) {
						shoutoutData.index = 4; // Kill under streak
					} else {
						shoutoutData.index = 1; // On streak
					}
				} else { 
					if (isImmortal) { // Did not die
						return;
					}

					shoutoutData.index = 5;
					// Battle 1, or any battle where canScorePoints is false, gives the larger -50
					// penalty.
					if (canScorePoints && TutorialManager.Instance.battleNumber != 1) { // Killed : Normal Battle : Negative score
						shoutoutData.earnedFanpoint = -25;
					} else { // Killed : Tutorial Battle : Negative score
						shoutoutData.earnedFanpoint = -50;
					}
				}

				if (isTrainerMount) {
					shoutoutData.attackerName = "Proxitus";
				} else {
					shoutoutData.attackerName = otherName;
				}

				shoutoutData.countInRow = (byte)killStreak;
				// Crowd feedback and the shoutout both need a ShoutoutManager found in Start.
				if (shoutout != null) {
					Tutorial_PlayCrowdFeedback(killedAnother);
					shoutout.ShowShoutout(shoutoutData);
				} else {
					print("ERROR! Shoutout Manager not found!");
				}
			}
		}

		public void Tutorial_PlayCrowdFeedback(bool kill) {
			if (kill) {
				TutorialManager.Instance.PlayCrowdCheer_Kill();
			} else {
				TutorialManager.Instance.PlayCrowdCheer_Killed();
			}
		}

		void Awake () {
			// OnAttack, OnIdle and the death path use MountStats and the child ParticleManager
			// without null checks; the movement, bot movement and attack components are optional.
			mountStats = GetComponent<MountStats>();
			particleManager = GetComponentInChildren<ParticleManager>();
			mountMovement = this.GetComponent<MountMovement>();
			mountMovementBot = this.GetComponent<MountMovementBot>();
			flashEffect = GetComponent<FlashEffectHandler>();
			mountAttack = this.GetComponent<MountAttack>();
		}

		void Start() {
			// A stat bar is created for each mount here; ShowMountStatBar and DieSequence use it
			// without a null check, so Start must have run.
			mountStatBar = InstantiateManager.Instance.Inst_MountStatsUI(gameObject);
			tutorial = TutorialManager.FindInScene();
			shootRange = GetComponentsInChildren<ShootRange>(true);
			mountSkill = GetComponent<MountSkillManager>();
			shoutout = (ShoutoutManager) FindObjectOfType(typeof(ShoutoutManager));

			if (shoutout == null) {
				Debug.Log("Can't Find ShoutoutManager");
			}

			// Shoot range indicators, including inactive children, take the battler's colour.
			Color newColor = PlayerColor.FindScene().GetColor(battlerId);
			foreach (ShootRange range in shootRange) {
				range.SetColor(newColor);
			}
		}

		// Animation (Run, Attack, DIe)
		public void OnMoveAnimEnter() {
			SwitchState(GA.Db.MountState.Move);
		}

		public void OnAttack() {
			mountStats.mountAnimManager.PlayAnim (MountAnim.Attack);
			particleManager.PlayParticle(ParticleManager.Type.Attack, -1);

			string mountName = gameObject.GetComponent<MountSettings>().MountType.ToString();
			MasterAudio.PlaySound3DAtVector3AndForget("SFX_" + mountName + postFix, transform.position);

			if (isOfflineMount && isPlayer) {
				MountCamera.Shake("AttackLight");
			}

			// Players earn score at half the rate of other mounts, e.g. 80 attack damage adds 4
			// for a player and 2 otherwise.
			if (tutorial != null && canScorePoints) {
				if (isPlayer) {
					tutorial.AddTutorialScore(battlerId, (mountStats.Attack.attackDamage / 20)); // Batlle_Tut
				} else {
					tutorial.AddTutorialScore(battlerId, (mountStats.Attack.attackDamage / 40)); // Batlle_Tut
				}
			}
		}

		public void OnIdle() {
			mountStats.mountAnimManager.PlayAnim (MountAnim.Idle);

			// Dragons also play a move sound when they enter Idle.
			if (mountStats.MountType == GA.Db.MountType.Dragon) {
				MasterAudio.PlaySound("SFX_Dragon_Move");
			}
		}

		public void OnMove() {
			mountStats.mountAnimManager.PlayAnim (MountAnim.Move);
		}

		public void OnDamage(bool fromBack = false) {
			ParticleGenerator.Instance.Play (GA.Db.ParticleType.Hit_Generic, this.transform.position, -1);

			if (isOfflineMount && isPlayer) {
				PlayMakerFSM.BroadcastEvent("GotHitByEnemy");
			}
		}

		public void OnDead() {
			mountStats.mountAnimManager.PlayAnim(MountAnim.Die);

			// Cancels pending buff timers and clears the buffs at once, so a buff cannot outlive
			// the mount.
			StopCoroutine("DeactivateSpecialBuff");
			EndSpecialBuffs();

			if (isOfflineMount && !isPlayer) {
				PlayMakerFSM.BroadcastEvent("TutorialBotKilled");
				if (dummyBoar) {
					TutorialManager.Instance.ShowStreakShoutout_DragonRoasting();
				}
			} else if (isOfflineMount && isPlayer) {
				if (!isImmortal) {
					killStreak = 0;
					// Only the player object with exactly this name shows the killed-by shoutout.
					if (gameObject.name == "Tut_Player_Boar0") {
						TutorialManager.Instance.ShowKilledByShoutout();
					}
				}
			}
		}

		public void OnKill() {
			print(this.gameObject.name + " killed someone!");
		}

		public void OnSkillCharging() {

		}

		public void OnSkillActivate() {
		}

		public void OnDeferredSkillTrigger() {

		}

		// Run
		void Update () {
			// HP is checked before movement, so a dead mount never switches back to Move or Idle;
			// MountMovement takes precedence over MountMovementBot when both exist.
			if (mountStats.Hp <= 0 && !isImmortal) {
				SwitchState(GA.Db.MountState.Die);
			} else if (mountStats.Hp <= 0 && isImmortal) {
				// An immortal mount at or below 0 HP is given HP instead of dying; at exactly 0 it
				// receives 1.
				mountStats.AddHp(mountStats.Hp + 1);
			} else if (mountMovement != null && mountMovement.IsMoving){
				SwitchState(GA.Db.MountState.Move);
			} else if (mountMovement != null && !mountMovement.IsMoving){
				SwitchState(GA.Db.MountState.Idle);
			} else if (mountMovementBot != null && mountMovementBot.movementSpeed > 0) {
				SwitchState(GA.Db.MountState.Move);
			} else if (mountMovementBot != null && mountMovementBot.movementSpeed == 0) {
				SwitchState(GA.Db.MountState.Idle);
			}
		}

		void SwitchState(GA.Db.MountState newState) {
			// Update requests Die every frame while HP is 0, so this early return is what makes
			// OnDead and DieSequence start only once per death.
			if (mountState == newState) {
				return;
			}
		
			mountState = newState;

			if (newState == GA.Db.MountState.Idle) {
				OnIdle();
			} else if (newState == GA.Db.MountState.Move) {
				OnMove();
			} else if (newState == GA.Db.MountState.Die) {
				OnDead();
				// Phoenixes disappear after 1.3 seconds, other mounts after 1.5.
				if (mountStats.MountType == GA.Db.MountType.Phoenix) {
					StartCoroutine(DieSequence(1.3f)); // Die animation exception
				} else {
					StartCoroutine(DieSequence(1.5f));
				}
			}
		}

		public void ShowMountStatBar() {
			mountStatBar.gameObject.SetActive(true);
		}

		// Tutorial Setup
		public void Respawn() {
			// From battle 2 on, once the battle time has run out, bots stay dead; the player still
			// respawns.
			if (TutorialManager.Instance.battleNumber >= 2 && 
				TutorialManager.Instance.battleTimeLeft <= 0 && 
				!isPlayer) {
				return;
			}

			SpawnAtEntrance();

			if (mountSkill != null && isPlayer) {
				mountSkill.ForceSkillRefresh();
			}

			EndSpecialBuffs();
			gameObject.SetActive(true);
			mountStats.AddHPByPercent(100);

			if (mountStatBar != null) {
				mountStatBar.gameObject.SetActive(true);
			}

			if (mountSkill != null && isPlayer) {
				mountSkill.ForceSkillRefresh();
			}

			// mountState is still Die at this point, so this switch does run OnIdle and lets
			// Update resume normal state changes.
			SwitchState(GA.Db.MountState.Idle);
			if (isPlayer) {
				MasterAudio.PlaySound("SFX_Mount_Spawn");
			}

			// Turns back on the components that DieSequence disabled.
			if (mountMovement != null) {
				mountMovement.enabled = true;
			}

			if (mountMovementBot != null) {
				mountMovementBot.enabled = true;
			}

			if (mountAttack != null) {
				mountAttack.enabled = true;
			}
		}

		/// <summary>
		/// The penalty and streak reset happen at once, while hiding, destruction and respawn wait
		/// for the delay so the die animation can play.
		/// </summary>
		IEnumerator DieSequence(float delay = 0) {
			if (mountMovement != null) {
				mountMovement.enabled = false;
			}

			if (mountMovementBot != null) {
				mountMovementBot.enabled = false;
			}

			if (mountAttack != null) {
				mountAttack.enabled = false;
			}

			mountStats.mountAnimManager.PlayAnim(MountAnim.Die); 
			particleManager.PlayParticle(ParticleManager.Type.Die, -1);

			if (isOfflineMount && isPlayer) {
				MountCamera.Shake("DeathInitial");
			}

			string mountName = this.gameObject.GetComponent<MountSettings>().MountType.ToString();
			MasterAudio.PlaySound3DAtVector3AndForget("SFX_" + mountName + "_Death", this.transform.position);
			// Same penalty rule as the death shoutout: -25 normally, -50 in battle 1.
			if (canScorePoints && TutorialManager.Instance.battleNumber != 1) { 
				TutorialManager.Instance.AddTutorialScore(battlerId, -25f);
			} else if (canScorePoints && TutorialManager.Instance.battleNumber == 1) { // Battle_Tut 
				TutorialManager.Instance.AddTutorialScore(battlerId, -50f); // Battle_Tut 
			}

			if (isOfflineMount) {
				ResetKillStreak();
			}

			yield return new WaitForSeconds(delay);
			mountStatBar.gameObject.SetActive(false);
			this.gameObject.SetActive(false);

			// destroyOnDeath takes precedence over isRespawnable; a respawn is scheduled only for
			// kept, respawnable bots, 2 to 4 seconds later.
			if (destroyOnDeath) {
				Destroy(this.gameObject);
			} else if (isRespawnable && !isPlayer) {
				Invoke("Respawn", Random.Range(2f, 4f));
			}

			// Still runs after Destroy, because Unity removes the object at the end of the frame.
			OnDeadFinish();
		}

		public void OnDeadFinish() {
			ParticleGenerator.Instance.Play (GA.Db.ParticleType.Mount_Disappear, this.transform.position, -1);

			// if player mount
			if (this.gameObject.name.StartsWith("Tut_Player")) {
				// Relies on the tutorial reference found in Start.
				tutorial.ProcessPlayerDeath(this);
				MountCamera.Shake("DeathDisappear");
			}
		}

		/// <summary>
		/// Like Respawn, but without the battle-time check, the spawn sound or the re-enabling of
		/// the movement and attack components.
		/// </summary>
		public void TutorialRespawnFromDeath() {
			SpawnAtEntrance();

			if (mountSkill != null && isPlayer) {
				mountSkill.ForceSkillRefresh();
			}

			EndSpecialBuffs();
			gameObject.SetActive(true);
			mountStats.AddHPByPercent(100);

			if (mountStatBar != null) {
				mountStatBar.gameObject.SetActive(true);
			}

			SwitchState(GA.Db.MountState.Idle);
		}

		public void SpawnAtEntrance() {
			// Ids 0 to 3 map to fixed positions; any other id, such as the default -2, leaves the
			// current position unchanged.
			if (battlerId == 0) {
				transform.position = new Vector3(-50, 0, 32);
			} else if (battlerId == 1) {
				transform.position = new Vector3(-55, 0, -42);
			} else if (battlerId == 2) {
				transform.position = new Vector3(55, 0, -42);
			} else if (battlerId == 3) {
				transform.position = new Vector3(50, 0, 32);
			}
		}

		public void SetStatsUI(StatsBar statsUI) {
			// Kept apart from the stat bar created in Start and assigned only through this method.
			this.statsUI = statsUI;
		}

		public void ActivateStatsUI(bool activate) {
			if (statsUI != null) {
				statsUI.gameObject.SetActive(activate);
			} else {
				print("NO STATS UI for " + this.gameObject.name);
			}
		}

		public void EnableMountSkill() {
			// Uses the MountSkillManager cached in Start.
			mountSkill.enabled = true;
		}
	}
}
