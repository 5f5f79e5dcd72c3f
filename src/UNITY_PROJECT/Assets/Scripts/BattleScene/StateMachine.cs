/*
 * Runs the client side of a match while the battle is in progress, as one match state. Initialize
 * enables the local player, builds fan-point and podium records from every player in the room, and
 * tells the joystick the battle started. BindUIEvent stores scene UI components in fields.
 * RegisterNetworkEvent maps server event codes to handler methods; each handler reads its packet
 * fields and forwards them to players, the buff pickup manager, notifications or the podium
 * records. Update advances a client match clock that OnNotiStartBattle resets, and the
 * battle-result handler fills podium and reward data before switching to the podium scene.
 */
using UnityEngine;
using System;

using ExitGames.Client.Photon;

// exitgames photon
using ExitGames.Client.Photon.LoadBalancing;

using System.Collections.Generic;

using GA.Db;

// For packets
using GA.Network;
using CALVONOR;

namespace GA
{
public class InBattleState : IMatchState
{
    /// <summary>
    /// Used only in OnNotiActiveDropWeapon, where a random value in [0, 20] is multiplied by 0.005
    /// to give a z offset between 0 and 0.1. For example, a roll of 10 gives 0.05.
    /// </summary>
    private const float DROP_Y_OFFSET_SCALE = 0.005f;
    private const float DROP_Y_OFFSET_RANGE = 20.0f;

    /// <summary>
    /// Scene components cached by BindUIEvent. A component that is not found is only logged and its
    /// field stays null. The packet handlers call into these fields, so BindUIEvent has to run
    /// before those packets are handled.
    /// </summary>
    BattleTimerUI           timerUI;
    BuffPickupsManager      buffPickupManager;
    FanPointsLogic          fanpoints;
    FanPointsBoardUI        fanpointsUI;
    ArenaNotification       arenaNotification;
    ShoutoutManager         shoutout;
    CombinedRewardPopup     panel;

    public InBattleState()
    {
    }

    /// <summary>
    /// The base setup runs first. The local player is enabled before the battle data is built from
    /// the room's players. The joystick is then found by type in the loaded scene.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        PhotonNetwork.Instance.LocalPlayer.EnablePlayer();

        //set all battle datas
        InitBattleDatas();
             
        //initialize joystick
        JoystickVisibility joystickVisibility = UnityEngine.Object.FindObjectOfType(typeof(JoystickVisibility)) as JoystickVisibility;
        joystickVisibility.OnBattleStarted(true);
    }

    /// <summary>
    /// Converts DateTime.Now ticks to milliseconds through TimeSpan and adds the time since the
    /// previous call to ClientTime. For example, if UpdatedTime is 1,000,000 and now is 1,000,016,
    /// ClientTime grows by 16.
    /// </summary>
    public override void Update()
    {
        TimeSpan dotNETTime = new TimeSpan(System.DateTime.Now.Ticks);
        long nowTime = (long)dotNETTime.TotalMilliseconds;
        long updateGap = nowTime - MatchEnvironmentVar.UpdatedTime;

        // A negative gap is clamped to zero so ClientTime never moves backwards. This covers the
        // first Update after OnNotiStartBattle, when UpdatedTime holds the value from the packet
        // rather than a local reading.
        if (updateGap < 0)
            updateGap = 0;

        // ClientTime is the value OnResUseItem writes into the ReqActiveSkillStart request.
        MatchEnvironmentVar.ClientTime += updateGap;
        MatchEnvironmentVar.UpdatedTime = nowTime;
    }

    // Find and set CS script that handles UI.
    public override void BindUIEvent()
    {
        // The pickup manager comes from BattleSceneManager instead of a scene search. The pickup
        // and buff handlers depend on it.
        buffPickupManager = BattleSceneManager.Instance.buffPickupsManager;

        // FindObjectOfType returns the first active object of that type, or null when there is
        // none.
        timerUI = (UnityEngine.Object.FindObjectOfType(typeof(BattleTimerUI)) as BattleTimerUI);
        if (timerUI == null)
        {
            Debug.Log("Can't Find BattleTimerUI");
        }

        fanpoints = (UnityEngine.Object.FindObjectOfType(typeof(FanPointsLogic)) as FanPointsLogic);
        if (fanpoints == null)
        {
            Debug.Log("Can't Find FanPointsLogic");
        }

        fanpointsUI = (UnityEngine.Object.FindObjectOfType(typeof(FanPointsBoardUI)) as FanPointsBoardUI);
        if (fanpointsUI == null)
        {
            Debug.Log("Can't Find FanPointsBoardUI");
        }

        arenaNotification = (UnityEngine.Object.FindObjectOfType(typeof(ArenaNotification)) as ArenaNotification);
        if (arenaNotification == null)
        {
            Debug.Log("Can't Find ArenaNotification");
        }

        shoutout = (UnityEngine.Object.FindObjectOfType(typeof(ShoutoutManager)) as ShoutoutManager);
        if (shoutout == null)
        {
            Debug.Log("Can't Find ShoutoutManager");
        }

		panel = (UnityEngine.Object.FindObjectOfType(typeof(CombinedRewardPopup)) as CombinedRewardPopup);
        if (panel == null)
        {
            Debug.Log("Can't Find RewardPanel");
        }
    }

    /// <summary>
    /// Reverses the EnablePlayer call made in Initialize.
    /// </summary>
    public override void Terminate()
    {
        PhotonNetwork.Instance.LocalPlayer.DisablePlayer();
    }

    /// <summary>
    /// Each handler reads its fields in a fixed order with the packet getters. The read sequence in
    /// a handler therefore has to match the layout the server writes for that code.
    /// </summary>
    public override void RegisterNetworkEvent()
    {
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiStartBattle, OnNotiStartBattle);
        

        PacketHandler.Instance.RegisterHandler(CustomEventCode.ResMyMovementInfo, OnResMyMovementInfo);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiMovementSync, OnNotiMovementSync);

        PacketHandler.Instance.RegisterHandler(CustomEventCode.ResAttackStart, OnResAttackStart);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiAttackStart, OnNotiAttackStart);

        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiEndBattle, OnNotiEndBattle);


        PacketHandler.Instance.RegisterHandler(CustomEventCode.ResPickupAttack, OnResPickupAttack);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiPickupAttack, OnNotiPickupAttack);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiPickupAttack, OnNotiPickupAttack);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.ResPickUpBuff, OnPickupBuff);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiPickUpBuff, OnNotiPickUpBuff);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiBuffSpawn, OnNotiBuff);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiBuffChange, OnNotiBuffChange);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiBuffRespawnAlert, OnNotiBuffRespawnAlert);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiApplyBuff, OnNotiBuffApply);

        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiFanPointSync, OnNotiFanpointSync);

        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiShoutOut, OnNotiShoutOut);

        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiMountDie, OnNotiMountDie);

		PacketHandler.Instance.RegisterHandler(CustomEventCode.ResPreActiveSkill, OnResPreActiveSkill);
		PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiPreActiveSkill, OnNotiPreActiveSkill);
		PacketHandler.Instance.RegisterHandler(CustomEventCode.ResActiveSkillStart, OnResActiveSkillStart);
		PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiActiveSkillStart, OnNotiActiveSkillStart);
		PacketHandler.Instance.RegisterHandler(CustomEventCode.ResActiveSkillStop, OnResActiveSkillStop);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiActiveSkillStop, OnNotiActiveSkillStop);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiSkillEffect, OnNotiSkillEffect);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiActiveDropWeapon, OnNotiActiveDropWeapon);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiBattleResult, OnNotiBattleResult);

        PacketHandler.Instance.RegisterHandler(CustomEventCode.ResUseItem, OnResUseItem);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.ResRetreatMount, OnResRetreatMount);
        PacketHandler.Instance.RegisterHandler(CustomEventCode.NotiRetreatMount, OnNotiRetreatMount);
    }

    /// <summary>
    /// Reached in two ways: from the timer's delegate, which OnNotiStartBattle installs, and from
    /// OnNotiEndBattle.
    /// </summary>
    public void OnMatchTimeOut()
    {
        timerUI.StopTimer();
    }

    /// <summary>
    /// Both steps iterate over the room's player list as it stands when Initialize runs.
    /// </summary>
    void InitBattleDatas()
    {
        //init all of battle datas
        InitFanPointsData();
        InitPodiumData();
    }

    /// <summary>
    /// Creates one FanPointData per room player with mountId fixed at 0. Each record goes to the
    /// FanPointsLogic returned by FindInScene, not to the field set in BindUIEvent. The fan-point
    /// UI is opened once all records are added.
    /// </summary>
    void InitFanPointsData()
    {
        foreach (KeyValuePair<int, Player> p in PhotonNetwork.Instance.LocalRoom.Players) {
            GAPlayer player = p.Value as GAPlayer;
            FanPointData data = new FanPointData();
            data.isLocal = player.IsLocal;
            data.peerId = player.ID;
            data.BattleId = player.BattleId;
            data.fanpoint = player.fanpoint;
			data.mountId = 0;
            data.playerName = player.NickName;
            FanPointsLogic.FindInScene().AddOrUpdateFanPointData(data);
        }

        // show fanpoints basically.
        BattleSceneUIManager.Instance.OpenUI(eUI.kFanPoints);
    }

    /// <summary>
    /// Adds one PlayerResult per room player to BattleSceneManager. The SetPodiumData overloads
    /// later fetch these records by peer id.
    /// </summary>
    void InitPodiumData()
    {
        //init all of battle datas
        PlayerResult pData;

        foreach (KeyValuePair<int, Player> p in PhotonNetwork.Instance.LocalRoom.Players)
        {
            GAPlayer player = p.Value as GAPlayer;
            pData = PlayerResult.Create(player);
            Debug.Log("InitPodiumData : PeerID " + player.ID);
            Debug.Log("InitPodiumData : BattleID " + player.BattleId);
            BattleSceneManager.Instance.AddPodiumResultData(pData);
        }
    }

    /// <summary>
    /// Copies score, prestige and prestige change into the stored record. It then passes the
    /// incoming object, not the stored record, to UpdatePodiumResultData.
    /// </summary>
    void SetPodiumData(PlayerResult data)
    {
        PlayerResult pData = BattleSceneManager.Instance.GetPlayerResultData(data.peerId);
        pData.score = data.score;
        pData.prestige = data.prestige;
        pData.prestigeChange = data.prestigeChange;

        BattleSceneManager.Instance.UpdatePodiumResultData(data);
    }

    /// <summary>
    /// Called by OnNotiBattleResult for each ranked entry. It updates the stored record in place
    /// and hands that same record back to BattleSceneManager.
    /// </summary>
    void SetPodiumData(int peerId, int fanpoints, int prestige, int prestigeChange)
    {
        //init all of battle datas
        PlayerResult pData = BattleSceneManager.Instance.GetPlayerResultData(peerId);
        pData.score = fanpoints;
        pData.prestige = prestige;
        pData.prestigeChange = prestigeChange;

        BattleSceneManager.Instance.UpdatePodiumResultData( pData );
    }

    public void OnResMyMovementInfo(GAPacket packet)
    {
    }

    /// <summary>
    /// Layout: a long server time, a byte player count, then for each player an int id, an int
    /// mount status and seven floats. Every field is read even when the player is not found, which
    /// keeps later entries aligned.
    /// </summary>
    public void OnNotiMovementSync(GAPacket packet)
    {
        long serverTime = packet.GetLong();
        byte playerCount = packet.GetByte();

        for (int i = 0; i < playerCount; i++)
        {
            int playerId = packet.GetInt();

            int mountStatus = packet.GetInt();
            
			float x = packet.GetFloat();
			float z = packet.GetFloat();
			float dirX = packet.GetFloat();
			float dirZ = packet.GetFloat();
			float headX = packet.GetFloat();
			float headZ = packet.GetFloat();
			float hp = packet.GetFloat();

            GAPlayer p = PhotonNetwork.Instance.LocalRoom.GetPlayer(playerId) as GAPlayer;

            if (p != null) {

                // Only players with a network mount manager whose mount is not dead get new
                // movement and HP. Positions and directions are placed on the ground plane with y
                // fixed at 0.
                if( p.networkMountManager ) {//for virtual players
                    if( p.networkMountManager.GetCurrMountState != MountState.Die ) {
						p.SetMovement(
							new MountTransformState(0, new Vector3(x,0,z), new Vector3(dirX,0,dirZ), new Vector3(headX,0,headZ)));
						p.SetHp (hp);
                    }
                }
            }
        }

        // The server time is stored only after every entry has been read.
        MatchEnvironmentVar.ServerTime = serverTime;
    }

    /// <summary>
    /// A zero count is logged as a failed attack. Each entry is an int weapon index followed by a
    /// float damage scale.
    /// </summary>
    public void OnResAttackStart(GAPacket packet)
    {
        byte count = packet.GetByte();
        if (count == 0)
        {
            Debug.Log("fail attack");
        }

        for (int i = 0; i < count; ++i)
        {
            int weaponIndex 	= packet.GetInt();
			float damageScale 	= packet.GetFloat();
        }
    }

    /// <summary>
    /// Layout: the attacker peer id, the attacker mount state byte, and a victim count byte. Then
    /// each victim has an int peer id, a float damage and a mount state byte. Only the victim's
    /// mount state is passed to Victim_OnDamage.
    /// </summary>
    public void OnNotiAttackStart(GAPacket packet)
    {
        Debug.LogWarning("======>OnNotiAttackStart");
        int peerId = packet.GetInt();
        byte attackerMountState = packet.GetByte();

        byte count = packet.GetByte();
        GAPlayer attacker = PhotonNetwork.Instance.LocalRoom.GetPlayer(peerId) as GAPlayer;
        for (int i = 0; i < count; ++i)
        {
            int victimPeerId = packet.GetInt();
			float damage = packet.GetFloat();
			byte victimMountState = packet.GetByte();

            GAPlayer p = PhotonNetwork.Instance.LocalRoom.GetPlayer(victimPeerId) as GAPlayer;

            if (p != null)
            {
				p.Victim_OnDamage(victimMountState);
            }
        }
    }

    /// <summary>
    /// Reads the weapon id, x and z position, and owner peer id. Duration and radius come from
    /// MetaCloud by weapon id. A Web drop creates the Zone_Web prefab and sets it up with the
    /// owner's mount. A Fire drop plays a fire-path particle for the duration. Any other id is only
    /// logged.
    /// </summary>
    public void OnNotiActiveDropWeapon(GAPacket packet)
    {
        int 	dropWeaponID 				= packet.GetInt ();
		float 	weaponPosX 					= packet.GetFloat();
		float	weaponPosZ 					= packet.GetFloat();
		int 	ownerPeerID					= packet.GetInt();

		float	dropWeaponDuration 			= MetaCloud.getDropWeaponDurationByID (dropWeaponID);
		float 	dropWeaponRadius 			= MetaCloud.getDropWeaponRadiusByID (dropWeaponID);

		float	randomOffsetY				= DROP_Y_OFFSET_SCALE * UnityEngine.Random.Range(0.0f, DROP_Y_OFFSET_RANGE);

		switch (dropWeaponID) {
		case (int)DropWeaponType.Web:
			GameObject webZone			= UnityEngine.Object.Instantiate(Resources.Load("Zone/Zone_Web")) as GameObject;
			webZone.transform.position	= new Vector3(weaponPosX, 0.0f, weaponPosZ + randomOffsetY);
			GAPlayer owner 				= PhotonNetwork.Instance.LocalRoom.GetPlayer(ownerPeerID) as GAPlayer;

			GameObject ownerMount 		= owner.mount;
			// WebSetup receives the diameter: a radius of 1.5 is passed as 3.0.
			webZone.GetComponent<ZoneObject>().WebSetup(ownerMount, dropWeaponRadius * 2.0f, dropWeaponDuration);

			break;
		case (int)DropWeaponType.Fire:
			ParticleGenerator.Instance.Play(ParticleType.FirePath, new Vector3(weaponPosX, 0.0f, weaponPosZ + randomOffsetY), dropWeaponDuration);
			break;
		default:
			Debug.LogWarning("Missing dropWeaponID!");
			break;
		}
	}

    /// <summary>
    /// Stops the battle timer. The result and scene change come separately, through
    /// OnNotiBattleResult.
    /// </summary>
    public void OnNotiEndBattle(GAPacket packet)
    {
        OnMatchTimeOut();

        Debug.Log ("OnNotiEndBattle OnNotiEndBattle OnNotiEndBattle OnNotiEndBattle");
    }

	public void OnResPreActiveSkill(GAPacket packet)
	{
	}

    /// <summary>
    /// Reads the peer id and skill id, and starts the pre-skill phase on that player if the player
    /// is in the room.
    /// </summary>
    public void OnNotiPreActiveSkill(GAPacket packet)
	{
		int peerId		= packet.GetInt();
		int skillId		= packet.GetInt();

        GAPlayer p = PhotonNetwork.Instance.LocalRoom.GetPlayer(peerId) as GAPlayer;

        if (p != null)
        {
            p.Attacker_OnPreSkillStarted(skillId);
        }
        else
        {
            Debug.LogWarning("Invalid Player ID : " + peerId);
        }
	}

    public void OnResActiveSkillStart(GAPacket packet)
	{
	}

	/// <summary>
	/// MountStats.IsItemSkill chooses the path: item skills go to Attacker_OnItemSkillStarted, all
	/// other skills to Attacker_OnSkillStarted.
	/// </summary>
	public void OnNotiActiveSkillStart(GAPacket packet)
	{
		int peerId		= packet.GetInt();
		int skillId		= packet.GetInt();

        GAPlayer p = PhotonNetwork.Instance.LocalRoom.GetPlayer(peerId) as GAPlayer;

        if (p != null)
        {
            if (MountStats.IsItemSkill((SkillType)skillId) == true)
            {
                p.Attacker_OnItemSkillStarted(skillId);
            }
            else
            {
                p.Attacker_OnSkillStarted(skillId);
            }
        }
        else
        {
            Debug.LogWarning("Invalid Player ID : " + peerId);
        }
	}

	/// <summary>
	/// A ret of 0 means success. Even then, only item skills are stopped on the local player; other
	/// skill ids cause no action here.
	/// </summary>
	public void OnResActiveSkillStop(GAPacket packet)
	{
        Debug.Log("Recv Packet -> OnRes Act Skill Stop");

		byte ret 		= packet.GetByte();
		int skillId		= packet.GetInt();

		if (ret == 0)
		{
            GAPlayer p = PhotonNetwork.Instance.LocalPlayer;
            if (p != null )
            {
                if (MountStats.IsItemSkill((SkillType)skillId) == true)
                {
                    p.Attacker_OnResItemSkillStopped(skillId);
                }
            }
		}
		else
		{
			Debug.LogWarning("failed : ret == 1");
		}
	}

	/// <summary>
	/// Uses the same item-or-normal split as OnNotiActiveSkillStart, applied to any player in the
	/// room.
	/// </summary>
	public void OnNotiActiveSkillStop(GAPacket packet)
	{
        Debug.Log("Recv Packet -> OnNoti Act Skill Stop");

		int peerId		= packet.GetInt();
		int skillId 		= packet.GetInt();

        Debug.Log("targetPeerID:" + peerId + "  skillID:" + skillId);

        GAPlayer p = PhotonNetwork.Instance.LocalRoom.GetPlayer(peerId) as GAPlayer;

		if( p != null )
		{
            if (MountStats.IsItemSkill((SkillType)skillId) == true )
            {
                p.Attacker_OnItemSkillStopped(skillId);
            }
            else
            {
                p.Attacker_OnSkillStopped(skillId);
            }
		}
		else
		{
			Debug.LogWarning("Invalid Player ID : " + peerId);
		}
	}

    /// <summary>
    /// Layout: the attacker peer id, the skill id, and a victim count byte. Then each victim has an
    /// int peer id and a float HP. Victims not found in the room are skipped, but their fields are
    /// still read.
    /// </summary>
    public void OnNotiSkillEffect(GAPacket packet)
	{
        Debug.Log("Recv Packet -> OnNoti Act Skill Effect");

		int attackerPeerId	= packet.GetInt();
		int skillId			= packet.GetInt();
		byte victimCount	= packet.GetByte();

		for(int i=0; i<victimCount; ++i)
		{
			int victimPeerId	= packet.GetInt();
			float receivedHP	= packet.GetFloat();

            GAPlayer p = PhotonNetwork.Instance.LocalRoom.GetPlayer(victimPeerId) as GAPlayer;
            if (p != null)
            {
                p.Victim_OnSkillEffect(attackerPeerId, skillId, receivedHP);
            }
		}
	}

	/// <summary>
	/// On ret 0, the item's skill id is read from SkillItemTable as a string and parsed with
	/// int.Parse, which throws on non-numeric text. The client then sends ReqActiveSkillStart with
	/// ClientTime, the skill id and a zero byte. It sets the item count to the server's total and
	/// starts the item skill locally.
	/// </summary>
	private void OnResUseItem(GAPacket packet)
	{
		byte ret 				= packet.GetByte();
		int itemIndex			= packet.GetInt();
		int useCount			= packet.GetInt();
		int totalAmount			= packet.GetInt();

		Debug.LogWarning("--->ret:"+ret);
		Debug.LogWarning("--->itemIndex:"+itemIndex);
		Debug.LogWarning("--->useCount:"+useCount);
		Debug.LogWarning("--->totalAmount:"+totalAmount);

		DebugRoot.console().Print("[Received \"ResUseItem\" packet] ret:" + ret);

		if(ret == 0)
		{
            int skillID = int.Parse(SkillItemTable.GetSkillItemData(itemIndex).skill_id);
			
			Debug.LogWarning("--->skillID:"+skillID);
			
			// Packet : ReqActiveSkillStart
			GAPacket packetSuccess = new GAPacket(CustomEventCode.ReqActiveSkillStart);
            packetSuccess.SetLong(MatchEnvironmentVar.ClientTime);
			packetSuccess.SetInt(skillID);
            packetSuccess.SetByte(0);

            PhotonNetwork.Instance.Send(packetSuccess);

			DebugRoot.console().Print("[Send \"ReqActiveSkillStart\" packet] skillID:"+skillID);

			// 아이템 수량 변경.
            PhotonNetwork.Instance.LocalPlayer.SetItemAmount(itemIndex, totalAmount);

			// Run local logic about ActSkillStart
			PhotonNetwork.Instance.LocalPlayer.Attacker_OnItemSkillStarted(skillID);

			DebugRoot.console().Print("[Trigger Local ItemSkill Logic] skillID:"+skillID);
		}
	}
	
	/// <summary>
	/// A ret of 0 makes the local player run its retreat logic. Any other value does nothing.
	/// </summary>
	private void OnResRetreatMount(GAPacket packet)
	{
		DebugRoot.console().Print(">> [Receive \"ResRetreatMount\" packet]");
		byte ret				= packet.GetByte();

		if(ret == 0)
		{
			GAPlayer player = PhotonNetwork.Instance.LocalPlayer;
			if(player != null)
			{
				DebugRoot.console().Print(">> [Local player runs \"OnRetreatLogic\" packet] ret:"+ret);
				player.OnRetreatMount();
			}
		}
	}

	/// <summary>
	/// Retreat runs only when the player's current mount index equals the mount id in the packet,
	/// so a notice about a different mount is ignored.
	/// </summary>
	private void OnNotiRetreatMount(GAPacket packet)
	{
		DebugRoot.console().Print(">> [Receive \"NotiRetreatMount\" packet]");
		int peerId				= packet.GetInt();
		int mountId				= packet.GetInt();

		GAPlayer player 		= PhotonNetwork.Instance.LocalRoom.GetPlayer(peerId) as GAPlayer;
		if(player != null)
		{
			if(player.currMountIndex == mountId)
			{
				DebugRoot.console().Print(">> [Dummy player runs \"OnRetreatLogic\" packet]");
				player.OnRetreatMount();
			}
		}

        Debug.Log("PeerId : " + peerId + " mountId : " + mountId);
	}

	/// <summary>
	/// Reads ret, the instance id, the owner HP and the pickup HP. The pickup's HP is set from the
	/// packet whatever ret holds.
	/// </summary>
	public void OnResPickupAttack(GAPacket packet)
	{
		byte ret 					= packet.GetByte();
		int instanceID				= packet.GetInt();
		float ownerHP				= packet.GetFloat();
		float pickedBuffHP			= packet.GetFloat();

		buffPickupManager.SetHpBuffPickup(instanceID, pickedBuffHP);
	}

	/// <summary>
	/// Same update as OnResPickupAttack, here for a pickup attack by any peer.
	/// </summary>
	public void OnNotiPickupAttack(GAPacket packet)
	{
		int peerId					= packet.GetInt();
		int instanceID				= packet.GetInt();
		float buffedHP				= packet.GetFloat();
		float pickedBuffHP			= packet.GetFloat();

		buffPickupManager.SetHpBuffPickup(instanceID, pickedBuffHP);
	}

	/// <summary>
	/// Applies the buff through BattleSceneManager. It is called for every NotiApplyBuff, whether
	/// or not a shout was shown.
	/// </summary>
	public void ApplyBuff(int peerId, int buffId)
	{
		BattleSceneManager.Instance.ApplyPickupBuff(peerId, buffId);
	}

	// display shout feed - should be in other place
	public void NotifyBuff(int peerId, int buffId)
	{
        // The buff's table id picks the localized text. Only ids 1, 5 and 6 set it; any other id
        // leaves the text empty. string.Format replaces {0} in the localized text with the
        // player's nickname, and the message is shown at the player's mount.
        BuffData buffData = BuffTable.GetBuffData(buffId);

		int zoneId 			    = buffData.id;
        GAPlayer p              = PhotonNetwork.Instance.LocalRoom.GetPlayer(peerId) as GAPlayer;
		string playerName 		= p.NickName;
		string context 			= string.Empty;
		
		switch (zoneId)
		{
        case 1:
			// "%player_name% shouts %buff_name%"
			context	= I2.Loc.ScriptLocalization.Get ("arena/shoutout_double_damage");
			break;
        case 5:
			// "%player_name% shouts %buff_name%"
			context = I2.Loc.ScriptLocalization.Get ("arena/shoutout_regeneration");
			break;
        case 6:
			// "%player_name% shouts %buff_name%"
			context	= I2.Loc.ScriptLocalization.Get ("arena/shoutout_cooldown_Reduction");
			break;
		}

        arenaNotification.ShowWorldSpaceNotification(string.Format(context, playerName), p.mount.transform, false);
    }

	/// <summary>
	/// Despawns the pickup. Used both for the local pickup reply and for another player's pickup
	/// notice.
	/// </summary>
	public void OnPickedBuff(int instId)
	{
		buffPickupManager.DeSpawnBuffPickup(instId);
	}

	/// <summary>
	/// Only a ret of 0 despawns the pickup.
	/// </summary>
	public void OnPickupBuff(GAPacket packet)
	{
		byte ret 					= packet.GetByte();
		int instanceId				= packet.GetInt();

		if(ret == 0)
			OnPickedBuff(instanceId);
	}

	public void OnNotiPickUpBuff(GAPacket packet)
	{
		int peerId					= packet.GetInt();
		int instanceId				= packet.GetInt();

        OnPickedBuff(instanceId);
    }

	/// <summary>
	/// The packet carries only the instance id of the pickup to spawn.
	/// </summary>
	public void OnNotiBuff(GAPacket packet)
	{
		int instanceId 				= packet.GetInt();

        // spawn crystal object.
        buffPickupManager.SpawnBuffPickup(instanceId);
    }

	/// <summary>
	/// Calls SetBuffChange on the instance with the value 0.
	/// </summary>
	public void OnNotiBuffChange(GAPacket packet)
	{
		int instanceId				= packet.GetInt();

        // hide crystal object.
        buffPickupManager.SetBuffChange(instanceId, 0);
    }

	/// <summary>
	/// The instance id is read to consume it; the shown message is the same for every instance.
	/// </summary>
	public void OnNotiBuffRespawnAlert(GAPacket packet)
	{
		int instanceId				= packet.GetInt();

        string notification = I2.Loc.ScriptLocalization.Get("arena/shoutout_crystal_spawn");
		arenaNotification.ShowNotification(notification);        
    }

	/// <summary>
	/// The shout is shown only when the byte is exactly 1. The buff is applied in every case.
	/// </summary>
	public void OnNotiBuffApply(GAPacket packet)
	{
		int peerID					= packet.GetInt();
		int buffId					= packet.GetInt();
		int showShout				= packet.GetByte();		//0:False, 1:True

		if(showShout == 1)
			NotifyBuff(peerID, buffId);

		ApplyBuff(peerID, buffId);
	}

	/// <summary>
	/// FanPointsLogic reads the packet itself, so its layout is defined there.
	/// </summary>
	private void OnNotiFanpointSync(GAPacket packet)
	{
			fanpoints.OnNotiFanPointsSync(packet);
	}

	/// <summary>
	/// Layout: the dying player's id, then the killer's id. The killer's battle color is stored on
	/// the victim before its HP is set to 0. A missing killer only skips the color.
	/// </summary>
	private void OnNotiMountDie(GAPacket packet)
	{
		int targetID = packet.GetInt();
        int peerID = packet.GetInt();

		GAPlayer p = PhotonNetwork.Instance.LocalRoom.GetPlayer(targetID) as GAPlayer;
        GAPlayer killer = PhotonNetwork.Instance.LocalRoom.GetPlayer(peerID) as GAPlayer;

        if (p != null)
		{
            //update killer color
            if (killer != null)
            {
                Color c = PlayerColor.FindScene().GetColor(killer.BattleId);
                p.killerColor = c;
            }

			p.SetHp(0.0f);
		}
	}

	private void OnNotiShoutOut(GAPacket packet)
	{
		// Field assignment without construction requires ShoutoutData to be a struct. The fields
		// are read as a byte index, an int fan point amount, a string name and a byte row count.
		ShoutoutData data;
		data.index = packet.GetByte();
		data.earnedFanpoint = packet.GetInt();
		data.attackerName = packet.GetString();
		data.countInRow = packet.GetByte();

        shoutout.ShowShoutout(data);
	}

	// Receive start battle packet.
    // Set certain settings and Active Timer UI.
	void OnNotiStartBattle(GAPacket packet)
    {
        // Reads the start time and the play time in seconds, and sets the client, server and
        // update clocks to that start time. The timer takes milliseconds: 180 seconds becomes
        // 180000. A MATCH_BEGIN notification is posted with the mode key, room name and arena data
        // for the current prestige rank.
        MonoSingleton<UnityAnalyticsJsonParser>.Get.StartTimerWhenBattleStarted(Time.time);
        long clientTime			= packet.GetLong();
		int playTime		    = packet.GetInt();

		Debug.LogFormat("InBattleState.OnNotiStartBattle: Play Time [{0}]", playTime.ToString());

		MatchEnvironmentVar.ClientTime = clientTime;
		MatchEnvironmentVar.ServerTime = clientTime;
		MatchEnvironmentVar.UpdatedTime = clientTime;

		string watchFlag = "OnStartBattle , ServerTime : " + MatchEnvironmentVar.ServerTime;
		string watchFlag2 = "OnStartBattle , ClientTime : " + MatchEnvironmentVar.UpdatedTime;

		timerUI.StartTimer((playTime*1000));
        timerUI.OnMatchTimeOut = new BattleTimerUI.MatchTimeOutDelegate(this.OnMatchTimeOut);
		BattleSceneUIManager.Instance.OpenUI(eUI.kBattleTimer);

		string modeKey = GameMode.GetGameModeKey(GameMode.CurrentGameMode);
		Notification.Post(NotificationEvents.MATCH_BEGIN, modeKey, PhotonNetwork.Instance.LocalRoom.Name, ArenaByDivision.GetData(PlayerCloud.GetPrestigeCurrentRank(modeKey)));

		Trace.Instance.Log(traceType.kInformation, "Battle", watchFlag);
    }

	/// <summary>
	/// Layout: a chest-full byte, a chest JSON string, an int gold amount, and a byte entry count.
	/// Each entry has an int peer id, fan points and prestige, and a trailing debug string follows
	/// the entries. Empty JSON gives no chest item, and a tier of "none" is treated as no chest.
	/// </summary>
	private void OnNotiBattleResult(GAPacket packet)
	{
	    Debug.Log("OnNotiBattleResult : " + packet.ToString());

        byte isChestFull            = packet.GetByte();

		string json                 = packet.GetString();
		BattleChestItem bci         = !string.IsNullOrEmpty(json) ? JsonUtility.FromJson<BattleChestItem>(json) : null;
        string chestName			= bci != null ? bci.chestTier : string.Empty;

		if(chestName.Equals("none") == true)
		{
			chestName		= string.Empty;
		}

		int earnedGold			= packet.GetInt();
		byte numRank			= packet.GetByte();

        Debug.Log(" checking through players to set right stuff");

		for(int i = 0; i < numRank; ++i)
		{
			int peerID		        = packet.GetInt();
			int fanpointResult      = packet.GetInt();
			int prestigeResult	    = packet.GetInt();

            // The current prestige is read once per entry from the free_for_all wallet, so every
            // entry is compared with the same value.
            int currPrestige        = GA.Modules.Prestige.PrestigeWalletModule.GetPrestigeItem("free_for_all").LastAmount;
			ResultLogData resultLog;
			resultLog.peerId			= peerID;
			resultLog.fanPoints			= fanpointResult;
			resultLog.curPrestige		= currPrestige;
			resultLog.resultPrestige	= prestigeResult;
			WriteBattleResultTraceLog (resultLog);

            GAPlayer p              = PhotonNetwork.Instance.LocalRoom.GetPlayer(peerID) as GAPlayer;
            if (p != null )
            {
                p.Prestige          = prestigeResult;
                p.fanpoint          = fanpointResult;

                // I am local player.
                if (p.IsLocal == true)
                {
					string modeKey = GameMode.GetGameModeKey(kGameMode.FreeForAll);

					Notification.Post("SOCIAL_SCORE_RESULT", prestigeResult);

					if (bci != null)
                    {
                        Debug.Log("setting chest " + json);
                        if (!bci.chestTier.Equals("none"))
                        {
                            PlayerCloud.SetChestFromJSON(bci.id, json);
                            Notification.Post("CHEST_EARNED", bci.chestTier, "locked");

                            Debug.Log("chest unlocked: " + bci.chestTier);
                            Notification.Post("chest_capture", "Earned", "battle_" + bci.chestTier);
                        }
                    }
                }
            }

			// The podium change is the result minus the wallet amount: a current 1200 and a result
			// 1230 give +30.
			SetPodiumData(peerID, fanpointResult, prestigeResult, (prestigeResult - currPrestige));
        }

        //////////////////// Set other things

		string resultDebugMessage       = packet.GetString();
		DebugRoot.console().Print(resultDebugMessage);

        // Send result to battle local dispatcher
        Notification.Post("MATCH_END", resultDebugMessage);

		RewardData rewardData;
        // Only a byte of exactly 1 counts as a full chest.
        rewardData.isChestFull	= (isChestFull == 1) ? true : false;
		rewardData.chestName	= chestName;
		rewardData.earnedGold	= earnedGold;
        
		// The popup is searched for again here rather than taken from the panel field.
		CombinedRewardPopup rewardPanel = UnityEngine.Object.FindObjectOfType(typeof (CombinedRewardPopup)) as CombinedRewardPopup;
        rewardPanel.SetData(rewardData);

		GAPlayer localPlayer	= PhotonNetwork.Instance.LocalPlayer;
		
		bool hasReward			= false;
		// A reward exists only when the chest name is non-empty and not "none". Because "none" was
		// already mapped to empty above, this amounts to a non-empty name.
		if(string.Empty.CompareTo(rewardData.chestName) != 0 && rewardData.chestName.Equals("none") == false)
		{
			hasReward			= true;
		}
		
		localPlayer.HasReward	= hasReward;
		
		// reward others
		if(rewardData.isChestFull == true)
		{
			// When the chest is full, the earned chest name is handed to OverflowChestManager.
			OverflowChestManager.ItemId			= rewardData.chestName;
		}

		RewardLogData rewardLog;
		rewardLog.hasReward			= hasReward;
		rewardLog.rewardData		= rewardData;
		WriteBattleRewardTraceLog (rewardLog);
        
		// The scene switch comes last, after all podium, reward and player data has been set.
		BattleSceneManager.Instance.SetScene(new PodiumScene());
    }
    
    /// <summary>
    /// Writes one Result trace line for each of the four fields.
    /// </summary>
    void WriteBattleResultTraceLog(ResultLogData logData)
	{
		// battle result.
		Trace.Instance.Log(traceType.kInformation, "Result", string.Format("PeerId: {0}", logData.peerId.ToString()));
	    Trace.Instance.Log(traceType.kInformation, "Result", string.Format("Fanpoint: {0}", logData.fanPoints.ToString()));
	    Trace.Instance.Log(traceType.kInformation, "Result", string.Format("curPrestige: {0}", logData.curPrestige.ToString()));
		Trace.Instance.Log(traceType.kInformation, "Result", string.Format("resultPrestige: {0}", logData.resultPrestige.ToString()));
	}
	
	/// <summary>
	/// Writes four REWARD trace lines: the reward flag, chest-full flag, chest name and gold.
	/// </summary>
	void WriteBattleRewardTraceLog(RewardLogData logData)
	{
		// battle reward.
		Trace.Instance.Log(traceType.kInformation, "REWARD", string.Format("HasReward: {0}", logData.hasReward));
		Trace.Instance.Log(traceType.kInformation, "REWARD", string.Format("ChestFull: {0}", logData.rewardData.isChestFull.ToString()));
		Trace.Instance.Log(traceType.kInformation, "REWARD", string.Format("ChestName: {0}", logData.rewardData.chestName));
		Trace.Instance.Log(traceType.kInformation, "REWARD", string.Format("EarnedGold: {0}", logData.rewardData.earnedGold));
    }
}
}
