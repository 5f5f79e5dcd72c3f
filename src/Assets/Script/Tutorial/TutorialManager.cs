/*
 * Runs the tutorial's scripted battles and menus through one scene singleton whose public methods
 * change scene state and often answer with PlayMaker broadcast events. Update polls shared flags
 * every frame: the camera's return to the player, the boar-roasting step, the battle clock with
 * its closing countdown, and the chest timer. Scores in playerScores are mirrored into
 * scoreDisplays and GA.UIFanPoints, and the highest positive score becomes
 * BattleSceneManager.kingID. Currency and upgrade data leave through Notification.Post, and audio
 * goes through MasterAudio. LoadCheckpoint restores progress from one saved PlayerPrefs integer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Crosstales.BWF;
using System.Collections.Generic;
using GA;
using Db = GA.Db;
using System.Linq;
using GameSparks.Api.Responses;
using DoozyUI;
using Prirofen.Nfc;

public class TutorialManager : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake. If a second manager wakes later, it overwrites this reference.
	/// </summary>
	public static TutorialManager 		Instance;

	[Range(0.0f, 1.0f)]
	public float musicVolume = 0.5f;
	[Space(10.0f)]
	public string menuMusic;

	[Space(20.0f)]
	public Sprite[] icons;
	public string[] iconNames;

	//Camera
	[Header("Camera")]
	public MountCamera 	mountCamera;
	/// <summary>
	/// Follow speed used while the camera shows a highlighted target. Update puts
	/// cameraOriginalSpeed back once the camera is on the player again.
	/// </summary>
	public float 		cameraHighlightTargetSpeed 	= 1.5f;
	/// <summary>
	/// True from RefocusPlayerMount until the first frame the camera is on target. On that frame
	/// Update restores the saved speed and clears this flag.
	/// </summary>
	private bool 		cameraRefocusingPlayer 		= false;

	/// <summary>
	/// Captured once in Start, before any highlight changes the speed, so it holds the normal
	/// follow speed.
	/// </summary>
	private float 		cameraOriginalSpeed;
	/// <summary>
	/// Seconds the camera stays on a highlighted mount before RefocusPlayerMount is invoked.
	/// </summary>
	private float 		mountFocusTime				= 3.0f;

	//Mount GameObjects
	public MountManager firstEnemyDummyMount;
	public MountStats strongEnemyStats1;
	public MountManager strongEnemyMount;
	public MountManager playerFirstMount;
	public MountManager playerMountRound2;
	public MountManager playerMountRound3_A;
	public MountManager playerMountRound3_B;
	public MountBoarAttack firstBoarAttack;
	
	//Currency 
	[Header("Currency")]
	public Text coinsText;
	public Text gemsText;

	/// <summary>
	/// Update counts battleTimeLeft down only while this is true. StartBattleTimer sets it and
	/// BattleOver clears it.
	/// </summary>
	private bool battleTimerActive = false;
	public float battleTimeLeft;
	public UnityEngine.UI.Text battleTimeText;
	/// <summary>
	/// Limits BeginBattleCountdown to one call per timed battle. StartBattleTimer clears it.
	/// </summary>
	private bool battleCountdownBegan = false;
	/// <summary>
	/// Mount last passed to ProcessPlayerDeath, which RespawnLastDeadMount respawns. It is null
	/// until the first death.
	/// </summary>
	private MountManager lastMountKilled;
	/// <summary>
	/// True after RespawnSkilledBoar and false after RespawnSkilledBear, so
	/// ThirdBattle_BearIsActive reports the most recent spawn.
	/// </summary>
	private bool lastMountBoar = true;

	[Header("Battle Stuff")]
	public int battleNumber = 1;
	/// <summary>
	/// Seconds that StartBattleTimer loads into battleTimeLeft, first shown by Update as "2:00".
	/// </summary>
	private float battleTime = 120.0f;
	private float respawnDuration = 8.0f;
	public GameObject[] battleBuffs;

	public MountManager dragonMountManager;
	public MountSkillManager dragonSkillManager;
	public MountStats dragonMountStats;
	public Text tipText;

	/// <summary>
	/// Kill streak used by ShowStreakShoutout_DragonRoasting. Each call raises it before use, and
	/// Update sets it back to 1 when roasting completes.
	/// </summary>
	private int dragonStreak = 1;

	public GameObject healthPackLeft;
	public GameObject healthPackRight;

	public BattleCountDown battleCountdown;
	public CombinedRewardPopup rewardPopup;
	public ScoreDisplay[] scoreDisplays;

	public GameObject playerTutorialMount2;
	public GameObject inputModule;
	public GameObject roastBoar1;
	public GameObject roastBoar2;
	public GameObject roastBoar3;
	/// <summary>
	/// Set by BeginRoasting. Update clears it on the first frame all three roast boars are
	/// inactive.
	/// </summary>
	[HideInInspector]
	public bool roastingBegin = false;

	public MountManager thirdRoundMount1;
	public MountManager thirdRoundMount2;
	public GameObject fakeSpawnButtonSkill;

	public Text chestTimerText;
	/// <summary>
	/// 1 means boar and 2 means bear, set by SkilledBoarChosen and SkilledBearChosen. -1 means no
	/// choice yet, and SpawnSkilledMount then returns at once.
	/// </summary>
	[HideInInspector]
	public int skilledMountIndexChosen = -1;
	/// <summary>
	/// One-time guards: the bear skill animation and the boar item hand appear only on the first
	/// spawn of each mount.
	/// </summary>
	private bool skilledHorseHelpSeen = false;
	private bool skilledBoarHelpSeen = false;
	/// <summary>
	/// Starts at 10800 seconds, shown by Update as "3:00:00". It counts down only while
	/// fakeChestTimerRunning is true.
	/// </summary>
	private float chestSecondsLeft = 10800.0f;
	[HideInInspector]
	public bool rewardScreenDialogueAppeared = true;
	private bool fakeChestTimerRunning = false;

	//----NAME ENTRY AND PLAYER DIALOGUE----
	[Header("Dialogue and Name Input")]
	public Text dialogueText;
	public UnityEngine.UI.InputField nameEntry;
	public Image nameEntryBG;
	public Text invalidNameText;
	public GameObject confirmNameButton;
	private string nameEntered = string.Empty;

	//----SCOREBOARD----
	[Header("Scoreboard")]
	public Image playerCurrentMount;
	public Image opponent1CurrentMount;
	public Image opponent2CurrentMount;
	public Image opponent3CurrentMount;

	public Sprite horseIcon;
    public Sprite boarIcon;
    public Sprite dragonIcon;
    public Sprite wolfIcon;
    public Sprite bearIcon;
    public Sprite phoenixIcon;

    //BATTLE 1 - MOUNT COOLDOWN SETTINGS
    //------------------------------------//

    //SCROLL RECT UI STUFF
    [Header("Mount Cooldown")]
    public MountSelectSlot mountCooldownTrainer; 
    public MountSelectSlot mountCooldownSlot0;
    public MountSelectSlot mountCooldownSlot1;
    public MountSelectSlot mountCooldownSlot2;

    //----FIRST ROUND MOUNT SELECT STUFF----
    [Header("Mount Select")]
    public Transform highlightImage;
    public Transform inventory1;
    public Transform inventory2;

    //------------------------------------//
    //SCROLL RECT UI STUFF
    public MountSelectSlot battle1Slot1;      //First slot of battle 1
    public MountSelectSlot battle1Slot2;  //Second slot of battle 1
    public MountSelectSlot battle2Slot1;    //Slot of battle 2 and battle 3
    public MountSelectSlot battle3Slot1;  //3rd round mount slot 1
    public MountSelectSlot battle3Slot2;  //3rd round mount slot 2

    //----OPENING CHEST SCREEN----
    [Header("Open Chest")]
    public GameObject openingChestScreen;
    public Image chestImage;
    public Image chestOpenImage;
    public Sprite chestSilverSprite;
    public Sprite chestSilverOpenSprite;
    public Text rarityText;
    public Text mountTotalText;
    public Slider mountTotalSlider;
	
	//----UPGRADE SCREEN----
	[Header("Upgrade Screen")]
    public Sprite hpIconSprite;             
    public Sprite damageIconSprite;
    public Sprite activeSkillIconSprite;

    //-----------MINI SPEECH BOXES---------------//
    [Header("Battle Mini Tips")]
    private bool tipCooldownSeen = false;
    private bool tipHealthSeen = false;

	//----PRESTIGE AND FROGRESSION -----
	[Header("Prestige and Progression")]
	public int playerFakePrestige = 0;
	public PrestigeBarMonitor prestigeBarMonitor;
	public Text fakePrestigeText;

	//---------------ANALYTICS STUFF---------------//
	private int retryCount = 0;
	/// <summary>
	/// Counts defeat dialogues shown. DisplayLoseDialogue takes it modulo 4 to cycle four tip keys.
	/// </summary>
	private int loseTipCurrentPage = 0;

	//---TUTORIAL HIGHLIGHTING
	[Header("Highlighting")]
	public TutorialOverlay tutorialOverlay;

	//---TUTORIAL STATE MACHINE---///
	[Header("Tutorial FSM")]
	public GameObject tutorialFSM1;
	public GameObject tutorialFSM2;
	public GameObject tutorialFSM3;

	//------------CRYSTAL ABILITIES-------------//
	[Header("Crystal Buff")]
	public DestructibleObject 		crystalStats;
	public CrystalBuffPickupTextures crystalTextureScript;

	public GameObject doubleDamagePickup;
	public GameObject cooldownReductionPickup;
	public GameObject healthRegenPickup;
	public BuffPickupsManager		buffPickupsManager;
	/// <summary>
	/// Buff the crystal currently shows, cycling 0, 1, 2. It is frozen when CrystalBuffShattered
	/// stops the rotation, so ProcessCrystalAbilityFeedback applies the same buff that was spawned.
	/// </summary>
	private int currCrystalId;
	public ArenaNotification arenaNotification;

	[Header("Enemies")]
	public MountManager[] battle3Enemies;

	//----ANIMATING POPUP
	[Header("Animating Popup")]
	public Image skillImage;
	public GameObject skillAnimationObject;
	public Sprite boarSkillSprite;
	public Sprite bearSkillSprite;

	//-------COLLECTIONS SCREEN - SKILLS AND ITEM
	[Header("Collections Screen - Skills and Item")]
	public GameObject boarItemObjectSquare;
	public GameObject boarItemObject;
	public GameObject boarSkills;
	public GameObject bearSkills;
	public GameObject boarLevelUpIcon;
	public PotionDetailsPanel itemDetailsPanel;

	//----COLLECTIONS SCREEN - MOUNT
	public Slider collectionXpSlider;
	public Text collectionLevelText;
	public Text collectionXpText;
	public Text collectionUpgradeCostText;
	public Button collectionUpgradeButton;
	public bool hogUpgraded;

	[Header("Uncategorized")]
	public Canvas gemsCanvas;
	public ShoutoutManager shoutout;
	public GameObject handSkillButton;
	public GameObject handItemButton;
	public GameObject mountUpgradePopup;

	//------------SCORES------------//
	public float[] playerScores = new float[4];

	[HideInInspector]
	public float tutorialTimeElapsed;

	/// <summary>
	/// 3D mounts registered by AddTo3DMountPodium and destroyed by Delete3DMountAtPodium. The list
	/// is created in Start, so those methods need Start to have run.
	/// </summary>
	private List<GameObject> podium3DMounts;

	/// <summary>
	/// Ensures FireFirstMovement schedules its event only on the first call.
	/// </summary>
	private bool joystickFlicked = false;
	private AudioSource menuMusicAudioSource;

	private WaitForSeconds checkMusicInterval = new WaitForSeconds(0.5f);

	[HideInInspector]
	public bool hasTwoBoars = false;

	private Dictionary<GA.MountInfoResource.Item, int> upgradeStats = new Dictionary <GA.MountInfoResource.Item, int>(); //iOS dictionary used in favor of List<Dictionary>

	/// <summary>
	/// Setting the singleton in Awake makes it available before the Start methods of objects loaded
	/// with the scene.
	/// </summary>
	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Resets per-run state and needs buffPickupsManager, scoreDisplays and GA.UIFanPoints.Instance
	/// to exist. ResetTutorialScores indexes the four-slot playerScores by scoreDisplays, so there
	/// must be no more than four displays.
	/// </summary>
	private void Start()
	{
		print ("TUTORIAL STARTED!");
		podium3DMounts = new List<GameObject> ();
		tutorialTimeElapsed = 0.0f;
		playerFakePrestige = 0;
		// The camera found in the scene replaces any camera assigned in the inspector.
		mountCamera = MountCamera.FindInScene ();
		// Saved before any highlight can run, so Update has a normal speed to return to.
		cameraOriginalSpeed = mountCamera.GetFollowSpeed ();
		buffPickupsManager.Init (0);
		ResetTutorialScores ();
	}

	void Update()
	{
		// Runs only after RefocusPlayerMount. Restoring the speed once the target is reached keeps
		// the return pan at highlight speed.
		if (cameraRefocusingPlayer && mountCamera.CameraOnTarget ()) 
		{
			mountCamera.SetFollowSpeed (cameraOriginalSpeed);
			cameraRefocusingPlayer = false;
		}

		if (roastingBegin) 
		{
			// The event fires on the first frame none of the boars is active. Clearing
			// roastingBegin stops it from firing again on later frames.
			if (!roastBoar1.activeInHierarchy && !roastBoar2.activeInHierarchy && !roastBoar3.activeInHierarchy) 
			{
				roastingBegin = false;
				PlayMakerFSM.BroadcastEvent ("RoastingComplete");
				dragonStreak = 1;
			}
		}

		if (battleTimerActive) 
		{
			// Clamped at zero so the text never shows a negative time.
			battleTimeLeft = Mathf.Max(0.0f, battleTimeLeft - Time.deltaTime);

			//Assume format is 00:00
			int minutes = Mathf.FloorToInt(battleTimeLeft / 60.0f);
			int seconds = Mathf.FloorToInt(battleTimeLeft % 60.0f);
			battleTimeText.text = minutes + ":" + seconds.ToString("00");

			// BattleOver clears battleTimerActive, so the end fires on one frame only. The
			// countdown starts at 6 seconds or less, and battleCountdownBegan keeps it to one
			// call.
			if (battleTimeLeft <= 0) {
				BattleOver ();
			} else if (battleTimeLeft <= 6.0f && !battleCountdownBegan) {
				BeginBattleCountdown ();
				battleCountdownBegan = true;
			}
		}

		if (fakeChestTimerRunning) 
		{
			// If the chest label has been destroyed, the timer stops instead of writing to it.
			if (chestTimerText != null) {
				chestSecondsLeft -= Time.deltaTime;
			
				// Example: 3725.5 seconds gives 1 hour, 62 % 60 = 2 minutes and 5 seconds, shown
				// as "1:02:05".
				int hours = Mathf.FloorToInt (chestSecondsLeft / 3600.0f);
				int minutes = Mathf.FloorToInt (chestSecondsLeft / 60.0f % 60);
				int seconds = Mathf.FloorToInt (chestSecondsLeft % 60);
				chestTimerText.text = hours + ":" + minutes.ToString ("00") + ":" + seconds.ToString ("00");
			} else {
				fakeChestTimerRunning = false;
			}
		}

		// Accumulates every frame from Start, including outside battles.
		tutorialTimeElapsed += Time.deltaTime;

	}

	/// <summary>
	/// Looks the manager up by GameObject name instead of using Instance. Returns null when no
	/// active object has that name, or when the object lacks the component.
	/// </summary>
	public static TutorialManager FindInScene()
	{
		TutorialManager ts = null;
		GameObject obj = GameObject.Find("TutorialManager");
		if (obj == null)
			return null;

		ts = obj.GetComponent<TutorialManager>();

		return ts;
	}

    public void FocusAtRectTransform(RectTransform obj, bool show)
    {
        // True points the overlay at obj. False hides the overlay and ignores obj.
        if (show)
        {
			tutorialOverlay.SetFocusTarget (obj);
        }
        else
        {
			tutorialOverlay.Hide ();
        }
    }

    public void BeginRoasting()
    {
        // Update ends roasting once all three boars are inactive again, so they are shown before
        // the flag starts that poll.
        roastBoar1.SetActive(true);
        roastBoar2.SetActive(true);
        roastBoar3.SetActive(true);
        roastingBegin = true;
    }

	public void ForceRelayerGemCanvas(bool show)
	{
		// True moves the gem canvas to the Popup layer at order 3000 so it draws above popups.
		// False returns it to Default at order -1.
		if (show) {
			gemsCanvas.sortingLayerName = "Popup";
			gemsCanvas.sortingOrder = 3000;
		} else {
			gemsCanvas.sortingLayerName = "Default";
			gemsCanvas.sortingOrder = -1;
		}
	}

	public void DisplayEmptyTip()
	{
		// The tip methods replace tipText with one localized string each, and this one clears it.
		tipText.text = string.Empty;
	}

    public void DisplayBoarTip()
    {
		tipText.text = I2.Loc.ScriptLocalization.Get("tutorial_mount_tips/boar0_tip");
    }

    public void DisplayDragonTip()
    {
		tipText.text = I2.Loc.ScriptLocalization.Get("tutorial_mount_tips/dragon0_tip");
    }

    public void DisplayHorseTip()
    {
		tipText.text = I2.Loc.ScriptLocalization.Get("tutorial_mount_tips/horse0_tip");
    }

	public void DisplayBearTip()
	{
		tipText.text = I2.Loc.ScriptLocalization.Get("tutorial_mount_tips/bear0_tip");
	}

	public void CanGoToNextChestReward(bool can)
	{
		rewardScreenDialogueAppeared = can;
	}

    public void WeakenStrongEnemy()
    {
        // Passes minus half the current attack to AddDamage. For example, attackDamage 40 gives
        // AddDamage(-20).
        strongEnemyStats1.AddDamage(-strongEnemyStats1.Attack.attackDamage / 2.0f);
    }

    public void SetFirstMountKillable()
    {
        // Clearing isImmortal lets this mount die from here on.
        playerFirstMount.isImmortal = false;
    }

    public void SetFirstSuperStrongEnemyKillable()
    {
        strongEnemyMount.isImmortal = false;
    }

    public void StartBattleTimer()
    {
        // Always restarts from battleTime, so a call mid-battle resets the clock to 120 seconds
        // and allows the countdown again.
        battleTimeLeft = battleTime;
        battleTimerActive = true;
        battleCountdownBegan = false;
    }

    public void BattleOver()
    {
        // Also called by Update when the clock reaches zero. Clearing the flag first stops the
        // clock before the event goes out.
        battleTimerActive = false;
        PlayMakerFSM.BroadcastEvent("BattleOver");
    }

    public void GiveProxitusScore(int scoreAdd)
    {
        // Adds to display 1 and playerScores[1], pushes the totals of displays 0 and 1 into
        // UIFanPoints, then reassigns the crown.
        scoreDisplays[1].AddScore(scoreAdd);
        playerScores[1] += scoreAdd;
        GA.UIFanPoints.Instance.Tutorial_UpdatePoints(0, scoreDisplays[0].GetScore());
        GA.UIFanPoints.Instance.Tutorial_UpdatePoints(1, scoreDisplays[1].GetScore());
        float maxScore = 0.0f;
        int maxScoreIndex = -1;
        // maxScore starts at 0, so when every score is zero kingID becomes -1. The strict
        // comparison gives ties to the lower index, so scores {50, 50, 0, 0} give kingID 0.
        for(int i=0; i<playerScores.Length; i++) //Check if current player has more points than the last player with the crown
        {
            if(playerScores[i] > maxScore)
            {
                maxScoreIndex = i;
                maxScore = playerScores[i];
            }
        }
        GA.BattleSceneManager.Instance.kingID = maxScoreIndex;
    }

	public int GetHighestScorerByPeerId()
	{
		// Returns the index of the highest positive score among the first scoreDisplays.Length
		// slots. If no score is positive it returns 0, and ties go to the lower index.
		int highestPeerId = 0;
		float highestScore = -1.0f;

		for (int i = 0; i < scoreDisplays.Length; i++) {
			if (playerScores [i] > highestScore && playerScores[i] > 0.0f) {
				highestPeerId = i;
				highestScore = playerScores [i];
			}
		}

		return highestPeerId;
	}

    public void AddTutorialScore(int battlerId, float scoreAdd)
    {
        // Every display whose battler id matches is updated, so a battlerId can reach several
        // displays or none.
        for (int i=0; i<scoreDisplays.Length; i++) 
        {
            if(battlerId == scoreDisplays[i].GetBattlerId())
            {
                scoreDisplays[i].AddScore(scoreAdd);
            }
        }

        // battlerId is used directly as an index into the four-slot array, so it must be 0 to 3.
        playerScores[battlerId] += scoreAdd;
		// Scores never drop below zero: 30 plus -50 gives 0, and UIFanPoints receives the clamped
		// value.
		playerScores[battlerId] = Mathf.Max (0.0f, playerScores [battlerId]);

		GA.UIFanPoints.Instance.Tutorial_UpdatePoints(battlerId, playerScores [battlerId]);

		float maxScore = 0.0f;
		int maxScoreIndex = -1;
		for(int i=0; i<playerScores.Length; i++) //Check if current player has more points than the last player with the crown
		{
			if(playerScores[i] > maxScore)
			{
				maxScoreIndex = i;
				maxScore = playerScores[i];
			}
		}

		GA.BattleSceneManager.Instance.kingID = maxScoreIndex;
    }

	public void StartFakeChestTimer(bool start)
	{
		// True lets Update count the chest timer down. False pauses it at its current value.
		fakeChestTimerRunning = start;
	}
	public void Tutorial_InitializeRewards1()
	{
		// Shows the ChestWood unlock window with a single Boar MountXP entry in stealRewards.
		List<PopupChestUnlock.ChestRewardItem> stealRewards = PopupChestUnlock.CreateEmptyList ();
		stealRewards = new List<PopupChestUnlock.ChestRewardItem> ();
		PopupChestUnlock.ChestRewardItem reward1 = new PopupChestUnlock.ChestRewardItem ();
		reward1.category = "MountXP";
		reward1.itemId = Db.MountType.Boar.ToString();
		reward1.dropCount = 1;

		PopupChestUnlock.ChestRewardItem reward2 = new PopupChestUnlock.ChestRewardItem ();
		reward2.category = "Currency";
		reward2.itemId = CurrencyType.Gold.ToString();
		reward2.amount = 20;
		reward2.dropCount = 1;

		stealRewards.Add (reward1);

		MonoSingleton<GA.UI.DoozyHelper>.Get.ShowModalWindow ("PopupChestUnlock",
			new GA.PopupChestUnlock.UnlockBundle ("ChestWood", 
				stealRewards));

		NewTagger.SetTag ("tags_mounts", Db.MountType.Horse.ToString ()); //Unlock the horse!
	}

	public void Tutorial_InitializeRewards2()
	{
		// Set before the popup is opened, so it is already true while the window shows.
		hasTwoBoars = true;

		List<PopupChestUnlock.ChestRewardItem> stealRewards = PopupChestUnlock.CreateEmptyList ();
		stealRewards = new List<PopupChestUnlock.ChestRewardItem> ();
		PopupChestUnlock.ChestRewardItem reward1 = new PopupChestUnlock.ChestRewardItem ();
		reward1.category = "MountXP";
		reward1.itemId = Db.MountType.Boar.ToString();
		reward1.dropCount = 1;

		PopupChestUnlock.ChestRewardItem reward2 = new PopupChestUnlock.ChestRewardItem ();
		reward2.category = "MountXP";
		reward2.itemId = Db.MountType.Bear.ToString();
		reward2.dropCount = 1;

		PopupChestUnlock.ChestRewardItem reward3 = new PopupChestUnlock.ChestRewardItem ();
		reward3.category = "ConsumableBattleItem";
		reward3.itemId = "damage_potion";
		reward3.dropCount = 5;
		reward3.amount = 5;

		// Entries go in as potion, then Bear XP, then Boar XP, and the window receives them in
		// that order.
		stealRewards.Add (reward3);
		stealRewards.Add (reward2);
		stealRewards.Add (reward1);

		MonoSingleton<GA.UI.DoozyHelper>.Get.ShowModalWindow ("PopupChestUnlock",
			new GA.PopupChestUnlock.UnlockBundle ("ChestSilver", 
				stealRewards));

		NewTagger.SetTag ("tags_mounts", Db.MountType.Boar.ToString ());
	}

	public void SetCoins(int coins)
	{
		// Posts the given absolute amount as a CURRENCY_CHANGE notification.
		CurrencyItem item = new CurrencyItem ();
		item.type = CurrencyType.Gold;
		item.value = coins;

		Notification.Post ("CURRENCY_CHANGE", item);
	}

	public void SetGems(int gems)
	{
		CurrencyItem item = new CurrencyItem ();
		item.type = CurrencyType.Gems;
		item.value = gems;

		Notification.Post ("CURRENCY_CHANGE", item);
	}

	public void AddCoins(int coins)
	{
		CurrencyItem item = new CurrencyItem ();
		item.type = CurrencyType.Gold;
		// The new total is read back from coinsText, so the label must hold a plain integer.
		// int.Parse throws FormatException otherwise. Example: label "20" with coins 5 posts 25.
		item.value = coins + int.Parse(coinsText.text, System.Globalization.NumberStyles.Integer);

		Notification.Post ("CURRENCY_CHANGE", item);
	}

	public void AddGems(int gems)
	{
		CurrencyItem item = new CurrencyItem ();
		item.type = CurrencyType.Gems;
		// Same read-back as AddCoins, using gemsText.
		item.value = gems + int.Parse(gemsText.text, System.Globalization.NumberStyles.Integer);

		Notification.Post ("CURRENCY_CHANGE", item);
	}

	public void ResetTutorialScores()
	{
		// Resets only as many slots as there are displays, in the display, in playerScores and in
		// UIFanPoints.
		for (int i = 0; i < scoreDisplays.Length; i++) {
			scoreDisplays [i].ResetScore ();
			playerScores [i] = 0.0f;
			GA.UIFanPoints.Instance.Tutorial_UpdatePoints(i, 0.0f);
		}
	}

	public void SkilledBoarChosen()
	{
		// Records the choice and shows the spawn button. The mount appears only when
		// SpawnSkilledMount is called.
		skilledMountIndexChosen = 1;
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget ("SFX_Button_Generic");
		fakeSpawnButtonSkill.SetActive (true);
		tipText.text = I2.Loc.ScriptLocalization.Get("tutorial/boar_tip");
	}

	public void SkilledBearChosen()
	{
		skilledMountIndexChosen = 2;
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget ("SFX_Button_Generic");
		fakeSpawnButtonSkill.SetActive (true);
		tipText.text = I2.Loc.ScriptLocalization.Get("tutorial/bear_tip");
	}

	public void SpawnSkilledMount()
	{
		// -1 returns before the button sound plays. Both 0 and 2 spawn the bear.
		if (skilledMountIndexChosen == -1) {
			return;
		} else if (skilledMountIndexChosen == 0) {
			RespawnSkilledBear ();
		} else if (skilledMountIndexChosen == 1) {
			RespawnSkilledBoar ();
		} else if (skilledMountIndexChosen == 2) {
			RespawnSkilledBear ();
		}
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget ("SFX_Button_Generic");
	}

	/// <summary>
	/// Timeline: the bear skill image appears after 1 second and closes at 2 seconds. At 1.95
	/// seconds the note shows, the skill is enabled and the hand appears. The hands hide about 6
	/// seconds later.
	/// </summary>
	private IEnumerator AnimateBearSkill()
	{
		PlayBearSkillAnimation ();
		yield return new WaitForSeconds (1.95f);
		BattleNoteWindow.Instance.ShowNote (I2.Loc.ScriptLocalization.Get("tutorial/bear_active"));
		EnableBearSkill ();
		handSkillButton.SetActive (true);
		yield return new WaitForSeconds (6.0f);
		handSkillButton.SetActive (false);
		handItemButton.SetActive (false);
		yield return null;
	}

	public void RespawnSkilledBear()
	{
		// Only the first bear spawn starts the skill walkthrough.
		if (!skilledHorseHelpSeen) 
		{
			skilledHorseHelpSeen = true;
			StartCoroutine (AnimateBearSkill ());
		}
		// The camera is pointed at the bear before it respawns, and MountChosen is broadcast after
		// that.
		mountCamera.SetFollowTarget (thirdRoundMount2.transform);
		thirdRoundMount2.Respawn ();
		PlayMakerFSM.BroadcastEvent ("MountChosen");
		print ("RESPAWNING SKILLED BEAR!");
		SetPlayerScoreboardMount_Bear ();

		lastMountBoar = false;

		// Analytics value 2 matches the bear's skilledMountIndexChosen.
		Notification.Post ("TUTORIAL_STEP", "Tutorial_MountPicked", 2);
	}

	private IEnumerator SetCameraTarget_Bear()
	{
		// Moves the camera onto the bear after a 0.1 second delay.
		yield return new WaitForSeconds (0.1f);
		mountCamera.SetFollowTarget (thirdRoundMount2.transform);
		yield return null;
	}

	private IEnumerator DespawnSkillHand()
	{
		// Hides both hint hands after six seconds.
		yield return new WaitForSeconds (6.0f);
		handSkillButton.SetActive (false);
		handItemButton.SetActive (false);
		yield return null;
	}

	public void RespawnSkilledBoar()
	{
		// Only the first boar spawn shows the item hand, and DespawnSkillHand hides it six seconds
		// later.
		if (!skilledBoarHelpSeen) {
			print ("FORCE THE DUMB ITEM HAND TO SHOW");
			handItemButton.SetActive (true);		
			skilledBoarHelpSeen = true;
			StartCoroutine (DespawnSkillHand ());
		}
		mountCamera.SetFollowTarget (thirdRoundMount1.transform);
		thirdRoundMount1.Respawn ();
		PlayMakerFSM.BroadcastEvent ("MountChosen");
		print ("RESPAWNING SKILLED BOAR!");
		SetPlayerScoreboardMount_Boar ();

		lastMountBoar = true;

		// Analytics value 1 matches the boar's skilledMountIndexChosen.
		Notification.Post ("TUTORIAL_STEP", "Tutorial_MountPicked", 1);
	}

	private IEnumerator SetCameraTarget_Boar()
	{
		// Moves the camera onto the boar after a 0.1 second delay.
		yield return new WaitForSeconds (0.1f);
		mountCamera.SetFollowTarget (thirdRoundMount1.transform);
		yield return null;
	}

	public void DisplayTutorialScoresToPodium()
	{
		// Needs an active object named Podium. Otherwise GameObject.Find returns null and the call
		// throws.
		GameObject.Find ("Podium").SendMessage ("TutorialDisplayScore");
	}

    public void SetMountCooldown(string mountName)
    {
        // Mounts are matched by GameObject name and the first match wins. Cooldowns are 6, 10, 6
        // and 16 seconds. A name that matches none changes nothing.
        if (playerMountRound2.name == mountName)
        {
            //Slot 1 is the first mount
            mountCooldownSlot0.SetCoolingDown(true);
            mountCooldownSlot0.SetCooldownTime(6);
        }
        else if (playerMountRound3_A.name == mountName)
        {
            //Slot 2 is active mount of battle 1
            mountCooldownSlot1.SetCoolingDown(true);
            mountCooldownSlot1.SetCooldownTime(10);
        }
        else if (playerMountRound3_B.name == mountName)
        {
            //Slot 1 is the active mount of battle 2 cause it's new
            mountCooldownSlot2.SetCoolingDown(true);
            mountCooldownSlot2.SetCooldownTime(6);
        }
        else if (playerFirstMount.name == mountName)
        {
            //First mount (training)
            mountCooldownTrainer.SetCoolingDown(true);
            mountCooldownTrainer.SetCooldownTime(16);
        }
    }

    public void ProcessPlayerDeath(MountManager m)
    {
        // lastMountKilled must be stored here so RespawnLastDeadMount can respawn this mount
        // later.
        PlayMakerFSM.BroadcastEvent("TutorialPlayerKilled");
        lastMountKilled = m;
        SetMountCooldown(m.name);
        StartCoroutine(_ProcessPlayerDeath());
    }

    private IEnumerator _ProcessPlayerDeath()
    {
        // The mount panel opens one second after death, and only if inputModule is still active.
        yield return new WaitForSeconds(1.0f);   
        if(inputModule.activeInHierarchy)
            PlayMakerFSM.BroadcastEvent("OpenMountPanel"); 
        yield break;
    }

    public void CheckNameInputtedSoFar()
    {
        // Live check while typing: a bad word turns the background red, shows the warning and
        // hides confirm. Empty text counts as acceptable here, unlike in CheckValidName.
        nameEntered = nameEntry.text;
        bool containsBadword = BWFManager.Contains(nameEntered);
        if (containsBadword) 
        {
            nameEntry.textComponent.color = Color.black;
            nameEntryBG.color = Color.red;
            invalidNameText.gameObject.SetActive(true);
            confirmNameButton.SetActive(false);
        } 
        else 
        {
            nameEntry.textComponent.color = Color.black;
            nameEntryBG.color = Color.white;
            invalidNameText.gameObject.SetActive(false);
            confirmNameButton.SetActive(true);
        }
    }

    public void CheckValidName()
    {
        nameEntered = nameEntry.text;
        bool containsBadword = BWFManager.Contains(nameEntered);
        // Null or empty names are treated like a bad word, so BadName is broadcast.
        if (string.IsNullOrEmpty(nameEntered))
        {
            containsBadword = true;
        }
        if (containsBadword)
        {
            PlayMakerFSM.BroadcastEvent("BadName");
        }
        else
        {
            PlayMakerFSM.BroadcastEvent("GoodName");
        }
    }

    public void SetNameEnteredDialogue()
    {
        // Uses the name last read by CheckNameInputtedSoFar or CheckValidName, so one of them must
        // run first.
        string format = I2.Loc.ScriptLocalization.Get("tutorial/online_challenges");
		format = string.Format(format, nameEntered);

        DialogueMenuUI.Instance.ChangeDialogueText(format);
        GSAccount.SetDisplayName(nameEntered);
    }

    public void RespawnLastDeadMount()
    {
        // With no recorded death, this logs instead of throwing.
        if(lastMountKilled != null)
        {
            lastMountKilled.Respawn();
        }
        else
        {
            Debug.Log("ERROR: Last mount killed is NULL");
        }
    }

    public void SetPlayerScoreboardMount_Boar()
    {
        // The three scoreboard setters change only the player's icon.
        playerCurrentMount.sprite = boarIcon;
    }

    public void SetPlayerScoreboardMount_Horse()
    {
        playerCurrentMount.sprite = horseIcon;
    }

    public void SetPlayerScoreboardMount_Bear()
    {
        playerCurrentMount.sprite = bearIcon;
    }

    //DUMB HACK, SETTING HIGHLIGHT BACK TO BOAR
    public void HackMountHighlightImage(int transformIndex)
    {
        // Index 0 moves the highlight under inventory1 and 1 under inventory2. Other values leave
        // it where it is. SetParent keeps the world position.
        if(transformIndex == 0)
        {
            highlightImage.transform.SetParent(inventory1);
        }
        else if(transformIndex == 1)
        {
            highlightImage.transform.SetParent(inventory2);
        }
    }

    public void SetFakeLoading(float secs)
    {
        // Forwards the duration in seconds to the loading bar.
        TutorialFakeLoadingUI.Instance.BeginLoadingBar(secs);
    }

    public void SetScoreboardMountIcons(int battleNum)
    {
        //Battle 1
        //You: Boar, boss: horse
        if (battleNum == 0)
        {
            playerCurrentMount.sprite = boarIcon;
            opponent1CurrentMount.sprite = horseIcon;
        }
        //Battle 2
        //You: Dragon, boss: Horse
        else if (battleNum == 1)
        {
            playerCurrentMount.sprite = dragonIcon;
            opponent1CurrentMount.sprite = horseIcon;
        }
        //Battle 3
        //You: boar, boss: dragon, opp1: boar    
        else if (battleNum == 2)
        {
            playerCurrentMount.sprite = boarIcon;
            opponent1CurrentMount.sprite = boarIcon;
            opponent2CurrentMount.sprite = dragonIcon;
            opponent3CurrentMount.sprite = bearIcon;
        }

        else if (battleNum == 3)
        {
            opponent1CurrentMount.sprite = bearIcon;
            opponent2CurrentMount.sprite = wolfIcon;
            opponent3CurrentMount.sprite = horseIcon;
        }
    }

    public void ActiveBattleMountSlots(int battle)
    {
        // Enables only the chosen battle's slot components and disables the rest. Any value other
        // than 1 to 3 leaves every slot unchanged.
        if (battle == 1)
        {
            battle1Slot1.enabled = true;
            battle1Slot2.enabled = true;
            battle2Slot1.enabled = false;
            battle3Slot1.enabled = false;
            battle3Slot2.enabled = false;
        }
        else if (battle == 2)
        {
            battle1Slot1.enabled = false;
            battle1Slot2.enabled = false;
            battle2Slot1.enabled = true;
            battle3Slot1.enabled = false;
            battle3Slot2.enabled = false;
        }
        else if (battle == 3)
        {
            battle1Slot1.enabled = false;
            battle1Slot2.enabled = false;
            battle2Slot1.enabled = false;
            battle3Slot1.enabled = true;
            battle3Slot2.enabled = true;
        }
    }

    public void CloseAllDialogueBubbles()
    {
        SpeechBubblesWindow.Instance.CloseAllBubbles();
    }

    public void DisplayPopupMiniChestTimer()
    {
        UIManager.ShowNotification("PopupMiniChestTimerUnlock");
    }

    public void InitializePointsAndCrown()
    {
        // -1 means no crown, the same value the crown loops produce when all scores are zero.
        GA.BattleSceneManager.Instance.kingID = -1;
    }

    public void StopLoopingMountSounds()
    {
        // Stops the whole Mount bus at once. The methods below stop the move sound of one mount
        // each.
        DarkTonic.MasterAudio.MasterAudio.StopBus("Mount");
    }

    public void StopHorseSound()
    {
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("SFX_Horse_Move");
    }

    public void StopBearSound()
    {
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("SFX_Bear_Move");
    }

    public void StopDragonSound()
    {
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("SFX_Dragon_Move");
    }

    public void StopBoarSound()
    {
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("SFX_Boar_Move");
    }

	public void ChangeOpeningChestImage()
	{
		// An unassigned mountTotalSlider is taken as the sign that the chest window is absent, so
		// the method returns before touching the chest images.
		if (mountTotalSlider == null) {
			UnityEngine.Debug.Log("Info: Robin the this window doesn't exist in the scene anymore. sorry we can't have ref to it");
			return;
		}
        chestImage.sprite = chestSilverSprite;
        chestOpenImage.sprite = chestSilverOpenSprite;
    }

    public void EnableBattleBuffs(bool enable)
    {
        for(int i=0; i<battleBuffs.Length; i++)
        {
            battleBuffs[i].SetActive(enable);
        }
    }

    public void DisplayChestDetails(int reward)
    {
        // reward 1 leads to Tutorial_ScriptSlider(1,2), and any other value to (2,2), after 0.1
        // seconds. Invoke calls the methods by name, so renaming them breaks it without a compile
        // error.
        if (reward == 1)
        {
            Invoke("Invoke_DisplayChestDetails", 0.1f);
        }
        else
        {
            Invoke("Invoke_DisplayChestDetails2", 0.1f);
        }
    }

    public void Invoke_DisplayChestDetails()
	{
		// Same guard as ChangeOpeningChestImage.
		if (mountTotalSlider == null) {
			UnityEngine.Debug.Log("Info: Robin the this window doesn't exist in the scene anymore. sorry we can't have ref to it");
			return;
		}
        mountTotalSlider.GetComponent<GA.UI.MountXPSlider>().Tutorial_ScriptSlider(1,2);
    }

    public void Invoke_DisplayChestDetails2()
	{
		if (mountTotalSlider == null) {
			UnityEngine.Debug.Log("Info: Robin the this window doesn't exist in the scene anymore. sorry we can't have ref to it");
			return;
		}

        mountTotalSlider.GetComponent<GA.UI.MountXPSlider>().Tutorial_ScriptSlider(2,2);
    }

    public void ForceInitialPoints()
    {
        // Resets every display, then gives slot 0 fifty points and slot 1 zero. playerScores slots
        // 2 and 3 are left as they were.
        for (int i=0; i<scoreDisplays.Length; i++) 
        {
            scoreDisplays[i].ResetScore();
        }
        scoreDisplays[0].AddScore(50.0f);
        playerScores[0] = 50.0f;
        playerScores[1] = 0.0f;
        GA.UIFanPoints.Instance.Tutorial_UpdatePoints(0, 50.0f);
        GA.UIFanPoints.Instance.Tutorial_UpdatePoints(1, 0.0f);
    }

    public void ForceInitialPoints2()
    {
        // Shows 72 for slot 0 in UIFanPoints. Slot 1 is capped at 121 in both the UI and
        // playerScores.
        GA.UIFanPoints.Instance.Tutorial_UpdatePoints(0, 72.0f);
        if (playerScores[1] > 121.0f) //Proxitus cannot be higher than you for battle 3
        {
            GA.UIFanPoints.Instance.Tutorial_UpdatePoints(1, 121.0f);
            playerScores[1] = 121.0f;
        }
    }

    public void ForceScorePanelRearrange()
    {
		// Same crown rule as AddTutorialScore. Only slots 0 and 1 are pushed to UIFanPoints
		// afterwards.
		float maxScore = 0.0f;
		int maxScoreIndex = -1;
		for(int i=0; i<playerScores.Length; i++) //Check if current player has more points than the last player with the crown
		{
			if(playerScores[i] > maxScore)
			{
				maxScoreIndex = i;
				maxScore = playerScores[i];
			}
		}

        GA.UIFanPoints.Instance.Tutorial_UpdatePoints(0, playerScores[0]);
        GA.UIFanPoints.Instance.Tutorial_UpdatePoints(1, playerScores[1]);
        BattleSceneManager.Instance.kingID = maxScoreIndex;
    }

    public void AddFakePrestige(int added)
    {
        // The prestige label updates 0.2 seconds later through SetFakePrestigeOnMainMenu.
        playerFakePrestige += added;
        print(playerFakePrestige + " prestige updated");
        SetFakePrestigeOnMainMenu();
    }

    public void NerfPlayerDragon()
    {
        // Same halving as WeakenStrongEnemy, applied to the dragon.
        dragonMountStats.AddDamage(-dragonMountStats.Attack.attackDamage / 2.0f);
    }
    public void SetFakePrestigeOnMainMenu()
    {
        // Delayed by 0.2 seconds through Invoke, so the label is written on a later frame.
        Invoke("_SetFakePrestigeOnMainMenu", 0.2f);
    }

	public void _SetFakePrestigeOnMainMenu()
	{
		fakePrestigeText.text = playerFakePrestige.ToString();
	}

    public void EnableDragonFireSkill()
    {
        // Enabling or disabling the skill manager component turns the fire skill on or off.
        dragonSkillManager.enabled = true;
        print("ENABLE FIRE SKILL!");
    }

    public void DisableDragonFireSkill()
    {
        dragonSkillManager.enabled = false;
        print("DISABLED FIRE SKILL!");
    }

    public void DestroyAllMountUIs()
    {
        // GameObject.Find returns only active objects. Deactivating each match lets the next Find
        // reach another clone, and the loop ends when no active clone remains.
        for(GameObject g = GameObject.Find("root_mountUI(Clone)") ; g != null; g = null, g = GameObject.Find("root_mountUI(Clone)"))
        {
            g.SetActive(false);
        }
    }


    public void ShowUpgradeNotification()
    {
        mountUpgradePopup.SetActive(true);
        // Invoke never runs before this method returns, so the post carries both entries added
        // below: hp 675 and damage 108.
        Invoke("postUpgradeInfo", 0.01f);

        GA.MountInfoResource.Item item1 = new GA.MountInfoResource.Item();
        item1.name = "hp";
        item1.translateKey = "collections_stats/stats_health";
        item1.type = "mount";
        item1.upgrades = true;
        item1.image = hpIconSprite;
        item1.description = "TEST1";

        GA.MountInfoResource.Item item2 = new GA.MountInfoResource.Item();
        item2.name = "damage";
        item2.translateKey = "collections_stats/stats_attack_damage";
        item2.type = "mount";
        item2.upgrades = true;
        item2.image = damageIconSprite;
        item2.description = "TEST2";

        upgradeStats.Add(item1, 675);
        upgradeStats.Add(item2, 108);

    }

    //ANIMATING POPUPS
    public void postUpgradeInfo()
    {
        // Posts the shared upgradeStats dictionary under the Boar key.
        Notification.Post("UpgradePopUpInfo", "Boar", upgradeStats);     
    }

    public void FadeMusic(float vol)
    {
        // Fades the playlist to vol over two seconds.
        DarkTonic.MasterAudio.MasterAudio.FadePlaylistToVolume(vol, 2.0f);
    }

    public void WeakenPodiumMusic(bool weaken)
    {
        // Fades to 0.5 when weakening and back to 1.0 otherwise, over one second each.
        if(weaken)
        {
            DarkTonic.MasterAudio.MasterAudio.FadePlaylistToVolume(0.5f, 1.0f);
        }
        else
        {
            DarkTonic.MasterAudio.MasterAudio.FadePlaylistToVolume(1.0f, 1.0f);
        }
    }

    public void PlayMusicToBattle()
    {
		DarkTonic.MasterAudio.MasterAudio.ChangePlaylistByName ("MusicBattle",true);
    }

	IEnumerator PlayRealBattleBGM()
	{
		print ("PLAYED REAL BATTLE BGM!");
		// Yields until the sound finishes, so the coroutine ends with the track.
		yield return DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished ("mus_gameplay_v4");
		yield break;
	}

	public void PlayMusicToBattleWithPanic()
	{
		print ("STARTING BATTLE MUSIC WITH PANIC!");
		// The playlist is stopped first so it does not play over the gameplay track.
		DarkTonic.MasterAudio.MasterAudio.StopPlaylist ();
		StartCoroutine (PlayRealBattleBGM());
	}

    public void PlayMusicToMainMenu()
    {
		DarkTonic.MasterAudio.MasterAudio.ChangePlaylistByName ("MusicMainMenu", true);
    }

    public void PlayMusicToPodium()
    {
		// Started by name so ForceMainMenuMusic can stop it by name.
		StartCoroutine ("_PlayMusicToPodium");
    }

	IEnumerator _PlayMusicToPodium()
	{
		// Silences the playlist almost at once, waits three seconds, then switches to the podium
		// playlist, restarts it from the top and restores full volume.
		DarkTonic.MasterAudio.MasterAudio.FadePlaylistToVolume (0.0f, 0.01f);
		yield return new WaitForSeconds (3.0f);
		DarkTonic.MasterAudio.MasterAudio.ChangePlaylistByName ("MusicPodium", true);
		DarkTonic.MasterAudio.MasterAudio.RestartPlaylist ();
		DarkTonic.MasterAudio.MasterAudio.FadePlaylistToVolume (1.0f, 0.01f);
	}

	public void ForceMainMenuMusic()
	{
		StopCoroutine(PlayRealBattleBGM());
		// Stopping a pending podium switch keeps it from replacing the menu playlist later. Volume
		// returns to 1 because the podium switch may have left it at zero.
		StopCoroutine("_PlayMusicToPodium");
		DarkTonic.MasterAudio.MasterAudio.FadePlaylistToVolume (1.0f, 0.01f);
		PlayMusicToMainMenu ();
	}

    public void ShowKilledByShoutout()
    {
        ShoutoutData data = new ShoutoutData();
        // Fixed shoutout: index 5, minus 50 points, attacker name set in code. The death crowd
        // sound plays before the shoutout.
        data.index = 5;
        data.earnedFanpoint = -50;
        data.attackerName = "Proxitus";
        PlayCrowdCheer_Killed ();
		shoutout.ShowShoutout(data);
    }

    public void ShowKillShoutoutBoar()
    {
		ShoutoutData data = new ShoutoutData();
		// The boar and dragon kill shoutouts send identical data: index 4, 50 points, a row count
		// of one.
		data.index = 4;
		data.earnedFanpoint = 50;
		data.attackerName = I2.Loc.ScriptLocalization.Get("tutorial/podium_player");
		data.countInRow = 1;
		shoutout.ShowShoutout(data);
        PlayCrowdCheer_Kill ();
    }

    public void ShowKillShoutoutDragon()
    {
		ShoutoutData data = new ShoutoutData();
		data.index = 4;
		data.earnedFanpoint = 50;
		data.attackerName = I2.Loc.ScriptLocalization.Get("tutorial/podium_player");
		data.countInRow = 1;
		shoutout.ShowShoutout(data);
        PlayCrowdCheer_Kill ();
    }

    public void ShowStreakShoutout_DragonRoasting()
    {
		ShoutoutData data = new ShoutoutData();
        // Raised before use. The first call after a reset gives streak 2, 50 + 10 = 60 points and
        // countInRow 2.
        dragonStreak += 1;
		data.index = 1;
        data.earnedFanpoint = 50 + (dragonStreak-1) * 10;
        data.attackerName = I2.Loc.ScriptLocalization.Get("tutorial/podium_player");
		data.countInRow = (byte)dragonStreak;
        shoutout.ShowShoutout (data);
    }

    public void PlayCrowdCheer_Kill()
    {
        // The integer Random.Range excludes its upper bound, so 0, 1 and 2 are equally likely.
        int rand = Random.Range(0, 3);
        if (rand == 0)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget ("SFX_Crowd_Kill_01");
        }
        else if (rand == 1)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("SFX_Crowd_Kill_02");
        }
        else if (rand == 2)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("SFX_Crowd_Kill_03");
        }
    }

    public void PlayCrowdCheer_Killed()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound ("SFX_Crowd_Death");
    }

    public void ChangeHorseAI_Idle()
    {
        // Speed 0 keeps the horse bot in place.
        strongEnemyMount.gameObject.GetComponent<GA.MountMovementBot>().ChangeSpeed(0.0f);
    }

    public void ChangeHorseAI_ChasePlayer()
    {
        // Switches the bot to KillPlayer at half speed.
        strongEnemyMount.gameObject.GetComponent<GA.MountMovementBot>().ChangeBotType(GA.MountMovementBot.BotType.KillPlayer);
        strongEnemyMount.gameObject.GetComponent<GA.MountMovementBot>().ChangeSpeed(0.5f);
    }

    public void CameraFocusStrongEnemy()
    {
        // Switches to highlight speed and then, after mountFocusTime, RefocusPlayerMount. That
        // always returns to playerFirstMount.
        mountCamera.SetFollowSpeed(cameraHighlightTargetSpeed);
        mountCamera.SetFollowTarget(strongEnemyMount.transform);
        Invoke("RefocusPlayerMount", mountFocusTime);
    }

    public void CameraFocusFirstBear()
    {
        mountCamera.SetFollowSpeed(cameraHighlightTargetSpeed);
        mountCamera.SetFollowTarget(firstEnemyDummyMount.transform);
        Invoke("RefocusPlayerMount", mountFocusTime);
    }

    public void FocusHealthPackAnimation()
    {
        // Both packs are hidden first so they can appear one at a time while the camera visits
        // them.
        healthPackLeft.SetActive(false);
        healthPackRight.SetActive(false);
        StartCoroutine(_FocusHealthPackAnimation());
    }

    public IEnumerator _FocusHealthPackAnimation()
    {
        // Four-second sequence: the left pack appears after one second, the camera moves right,
        // the right pack appears after two more seconds, and a final second passes before the pan
        // back to playerMountRound2.
        mountCamera.SetFollowSpeed(cameraHighlightTargetSpeed);
        mountCamera.SetFollowTarget(healthPackLeft.transform);

        yield return new WaitForSeconds(1.0f);

        healthPackLeft.SetActive(true);
        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3AndForget ("SFX_Pickup_Health", healthPackLeft.transform.position);
        GA.ParticleGenerator.Instance.Play(GA.Db.ParticleType.Pickup_Heal,healthPackLeft.transform.position);
        yield return new WaitForSeconds(1.0f);
        mountCamera.SetFollowTarget(healthPackRight.transform);
        yield return new WaitForSeconds(1.0f);

        healthPackRight.SetActive(true);
        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtVector3AndForget("SFX_Pickup_Health", healthPackRight.transform.position);
        GA.ParticleGenerator.Instance.Play(GA.Db.ParticleType.Pickup_Heal, healthPackRight.transform.position);
        yield return new WaitForSeconds(1.0f);

        PanBackToPlayerDen();
    }

    public void RefocusPlayerMount()
    {
        // Setting the flag makes Update restore the normal speed once the player is reached.
        mountCamera.SetFollowTarget(playerFirstMount.transform);
        cameraRefocusingPlayer = true;
    }

    public void ShowHelp_WaitForCooldown()
    {
        // Only records that the cooldown tip was seen.
        tipCooldownSeen = true;
    }

    public void ShowHelp_GetHealth()
    {
        // The note appears only on the first call.
        if (!tipHealthSeen)
        {
            BattleNoteWindow.Instance.ShowNote(I2.Loc.ScriptLocalization.Get("tutorial/buffs_advice"));
        }
        tipHealthSeen = true;
    }

    //ANALYTICS STUFF
    public void RepeatBattle()
    {
        // Counts every repeat for the retry analytics.
        PlayMakerFSM.BroadcastEvent("RepeatBattle");
        retryCount += 1;
    }

    public void SendAnalytics_RetrySecondBattle()
    {
        // Posts the current retry count. ResetRetryCount must be called between battles for counts
        // to be per battle.
        Notification.Post("TUTORIAL_STEP", "Tutorial_SecondBattleRepeat", retryCount);
    }

    public void SendAnalytics_RetryThirdBattle()
    {
        Notification.Post("TUTORIAL_STEP", "Tutorial_ThirdBattleRepeat", retryCount);
    }

    public void ResetRetryCount()
    {
        retryCount = 0;
    }

    public void DisplayLoseDialogue()
    {
        UIManager.ShowUiElement("Dialogue");
        // Cycles four keys: pages 0, 1, 2, 3, then the fifth call shows defeat_advice0 again.
        DialogueMenuUI.Instance.ChangeDialogueTextLocalized("tutorial/defeat_advice" + (loseTipCurrentPage%4));
        loseTipCurrentPage += 1;
    }

    public bool AnalyticsRepeated(string id)
    {
        // True only for these two ids, and only after at least one retry.
        if (id == "24_FinishedThirdBattle" && retryCount > 0)
        {
            return true;
        }
        if (id == "14_FinishedSecondBattle" && retryCount > 0)
        {
            return true;
        }
        return false;
    }

    //------CHECKPOINT SAVE------------//
    public void LoadCheckpoint()
    {
        // GetInt returns 0 when the key is missing, so a first run takes the NoSave branch. Each
        // later checkpoint disables the earlier state machines, broadcasts SaveN, and restores
        // coins, gems and prestige.
        int savedCheckpoint = PlayerPrefs.GetInt("pref_tutorial_checkpoint");
        print("Load checkpoint : " + savedCheckpoint);
        if (savedCheckpoint == 0)
        {
            PlayMakerFSM.BroadcastEvent("NoSave");
        }
        //Save 1: Opened the main menu, begin tutorial
        else if (savedCheckpoint == 1)
        {
            PlayMakerFSM.BroadcastEvent("Save1");
        }
        //Save 2: Clicked battle button and picked B
        else if (savedCheckpoint == 2)
        {
            PlayMakerFSM.BroadcastEvent("Save2");
            StartCoroutine(TEST_CURRENCYUPDATE(10, 0));
			AddFakePrestige(33);
        }
        //Save 3: Clicked strong enemy
        else if (savedCheckpoint == 3)
        {
            tutorialFSM1.SetActive(false);
            PlayMakerFSM.BroadcastEvent("Save3");
            StartCoroutine(TEST_CURRENCYUPDATE(10, 0));
			AddFakePrestige(33);
        }
        //Save 4: Cleared first round
        else if (savedCheckpoint == 4)
        {
            tutorialFSM1.SetActive(false);
            PlayMakerFSM.BroadcastEvent("Save4");
            StartCoroutine(TEST_CURRENCYUPDATE(20, 0));
			AddFakePrestige(67);
        }
        else if (savedCheckpoint == 5)
        {
            tutorialFSM1.SetActive(false);
            tutorialFSM2.SetActive(false);
            PlayMakerFSM.BroadcastEvent("Save5");
            StartCoroutine(TEST_CURRENCYUPDATE(20, 200));
            AddFakePrestige(67);
        }

        else if (savedCheckpoint == 6)
        {
            tutorialFSM1.SetActive(false);
            tutorialFSM2.SetActive(false);
            PlayMakerFSM.BroadcastEvent("Save6");
            StartCoroutine(TEST_CURRENCYUPDATE(15, 200));
            AddFakePrestige(67);
        }

        else if(savedCheckpoint == 7)
        {
			tutorialFSM1.SetActive(false);
			tutorialFSM2.SetActive(false);
			PlayMakerFSM.BroadcastEvent("Save7");
            StartCoroutine(TEST_CURRENCYUPDATE(25, 200));
            AddFakePrestige(100);
        }
        else
        {
            PlayMakerFSM.BroadcastEvent("NoSave");
        }

        // Any value above 1, including unknown values above 7, hides the black tutorial screen and
        // posts analytics.
        if (savedCheckpoint > 1)
        {
			DoozyUI.UIManager.HideUiElement("Tut_Black");
            Notification.Post("TUTORIAL_STEP", "Tutorial_LoadCheckpoint", savedCheckpoint);
            print("Load checkpoint analytics saved! " + savedCheckpoint);
        }
        else
        {
            // Values 0, 1 and negatives instead show zero coins and gems.
            StartCoroutine(TEST_CURRENCYUPDATE(0, 0));
        }
    }

    IEnumerator TEST_CURRENCYUPDATE(int startCoin, int startGem)
    {
        // Posts both currency totals after one second.
        yield return new WaitForSeconds(1.0f);
        SetCoins(startCoin);
        SetGems(startGem);
        yield return null;
    }

    //------------------CRYSTAL SPIN--------------//

	public void BeginCrystalRotation()
	{
        crystalStats.gameObject.SetActive(true);
		// Started by name so CrystalBuffShattered can stop it by name.
		StartCoroutine("RotateCrystalBuff");
	}

	IEnumerator RotateCrystalBuff()
	{
		crystalTextureScript.RotateTexture_Local();
		// Each run advances the id and then starts a fresh run after 0.75 seconds. Starting at 0,
		// the id is 1 at once, 2 at 0.75 seconds and 0 at 1.5 seconds.
		currCrystalId = (currCrystalId + 1) % 3; //IDs: 0,1,2
		yield return new WaitForSeconds(0.75f);
		StartCoroutine("RotateCrystalBuff");
	}

	public void CrystalBuffShattered()
	{
		// Stopping first freezes currCrystalId, so the pickup spawned here and the buff applied
		// later agree. An id outside 0 to 2 leaves b null and spawns nothing.
		StopCoroutine("RotateCrystalBuff");

		BuffPickupController b = null;

		if (currCrystalId == 0) {
			b = PickupFactory.Create (1);
			print ("SPAWNED DOUBLE DAMAGE!");
		} else if (currCrystalId == 1) {
			b = PickupFactory.Create (5);
			print ("SPAWNED HEALTH REGEN!");
		} else if (currCrystalId == 2) {
			b = PickupFactory.Create (6);
			print ("SPAWNED CD REDUCTION!");
		}

		if (b != null) {
			b.gameObject.transform.position = crystalStats.transform.position;
		}
        // The crystal is hidden whether or not a pickup was created.
        crystalStats.gameObject.SetActive(false);
	}

	public void ProcessCrystalAbilityFeedback(int peerId)
	{
		//Get the mount manager that might have gotten picked up
		MountManager mountManager = null;
		if (peerId == 0) 
		{
            // Peer 0 is the player, whose mount is round 3 A while active and otherwise round 3 B.
            if (playerMountRound3_A.gameObject.activeInHierarchy)
            {
                mountManager = playerMountRound3_A;
            }
            else
            {
                mountManager = playerMountRound3_B;
            }
		} 
		else 
		{
			// Other peers are matched by battlerId. If several enemies share an id, the last one
			// wins.
			for (int i = 0; i < battle3Enemies.Length; ++ i) 
			{
				if (battle3Enemies [i].battlerId == peerId) 
				{
					mountManager = battle3Enemies [i];
				}
			}
		}
			

		if (mountManager != null) 
		{
			print("YEAH IT IS ! " + mountManager.name);
			//Set feedback, particle effects, on specific mounts

			string message = string.Empty;
			string playerName = I2.Loc.ScriptLocalization.Get("tutorial/podium_player");

			// Peer 0 keeps the player name key, and peers 1 to 3 use podium names 0 to 2.
			if (peerId == 1) {
				playerName = I2.Loc.ScriptLocalization.Get("tutorial/podium_name0");
			} else if (peerId == 2) {
				playerName = I2.Loc.ScriptLocalization.Get("tutorial/podium_name1");
			} else if (peerId == 3) {
				playerName = I2.Loc.ScriptLocalization.Get("tutorial/podium_name2");
			}


			switch (currCrystalId) 
			{
			case 0:
				// The particle spawns 0.25 units above the mount and is parented to it so it
				// follows. Only the damage buff also triggers the flash effect.
				GameObject particle = Instantiate(Resources.Load("ParticlePrefab/Buff/Buff_Damage_Active"),mountManager.transform.position + new Vector3(0.0f,0.25f,0.0f),Quaternion.identity) as GameObject;
				particle.transform.SetParent(mountManager.transform);
				mountManager.GetComponent<GA.FlashEffectHandler>().Activate("PickupDamage");
				mountManager.ActivateDoubleDamage(particle);
				message = string.Format(I2.Loc.ScriptLocalization.Get("arena/shoutout_double_damage"), playerName);
				print(" Crystal buff got: " + message);
				// Only the player's own pickups show the arena notification.
				if(peerId == 0)
					arenaNotification.ShowNotification(message);
				break;
			case 1:
				GameObject particle2 = Instantiate(Resources.Load("ParticlePrefab/Buff/Buff_HealRegen_Active"),mountManager.transform.position + new Vector3(0.0f,0.25f,0.0f),Quaternion.identity) as GameObject;
				particle2.transform.SetParent(mountManager.transform);
				mountManager.ActivateHealthRegen(particle2);
				message = string.Format(I2.Loc.ScriptLocalization.Get("arena/shoutout_regeneration"), playerName);
                print(" Crystal buff got: " + message);
				if(peerId == 0)
					arenaNotification.ShowNotification(message);
				break;
			case 2:
				GameObject particle3 = Instantiate(Resources.Load("ParticlePrefab/Buff/Buff_CoolDown_Active"),mountManager.transform.position + new Vector3(0.0f,0.25f,0.0f),Quaternion.identity) as GameObject;
				particle3.transform.SetParent(mountManager.transform);
				mountManager.ActivateCooldownReduction(particle3);
				message = string.Format(I2.Loc.ScriptLocalization.Get("arena/shoutout_cooldown_Reduction"), playerName);
                print(" Crystal buff got: " + message);
				if(peerId == 0)
					arenaNotification.ShowNotification(message);
				break;
			}
		}
		else
		{
			print("THERE IS NO MOUNT LIKE THAT! " + peerId);
		}
		// The respawn starts even when no mount matched peerId.
		StartCoroutine("RespawnCrystal");
	}

	private IEnumerator RespawnCrystal()
	{
		// After 17 seconds the crystal is forced back and spawned, and rotation starts again.
		yield return new WaitForSeconds (17.0f);
		crystalStats.Tutorial_ForceRespawn ();
		crystalStats.ForceSpawn ();
		BeginCrystalRotation ();
		print ("Respawn crystal buff at center!");
        yield return null;
	}

    //SKILL ANIMATION
    public void PlayBoarSkillAnimation()
    {
        // The image appears after one second and closes one second later through
        // CloseSkillAnimation.
        Invoke("_PlayBoarSkillAnimation", 1.0f);
    }

    void _PlayBoarSkillAnimation()
    {
        skillImage.sprite = boarSkillSprite;
        skillAnimationObject.SetActive(true);
        Invoke("CloseSkillAnimation", 1.0f);
    }

    public void PlayBearSkillAnimation()
    {
        // Same timing as the boar animation, using the bear sprite.
        Invoke("_PlayBearSkillAnimation", 1.0f);
    }

    public void _PlayBearSkillAnimation()
    {
        skillImage.sprite = bearSkillSprite;
        skillAnimationObject.SetActive(true);
        Invoke("CloseSkillAnimation", 1.0f);
    }

    //----THIRD ROUND MOUNT AND ITEMS---//
    public void PanBackToPlayerDen()
    {
        // Points the camera back at playerMountRound2 without changing the follow speed.
        mountCamera.SetFollowTarget (playerMountRound2.transform);
    }

    public void EnableBoarSkill()
    {
        // Enables the skill on the round 2 mount, and EnableBearSkill on round 3 B.
        playerMountRound2.EnableMountSkill();
    }

    public void EnableBearSkill()
    {
        playerMountRound3_B.EnableMountSkill();
    }

    public void SetBattleNumber(int battleNo)
    {
        battleNumber = battleNo;
    }

    public void CloseSkillAnimation()
    {
        skillAnimationObject.SetActive(false);
    }

    public bool ThirdBattle_BearIsActive()
    {
        // Reflects the last skilled spawn: true only when the bear was spawned more recently than
        // the boar.
        if(!lastMountBoar)
        {
            return true;
        }
        return false;
    }

    public void AddTo3DMountPodium(GameObject g)
    {
        podium3DMounts.Add(g);
    }

    public void Delete3DMountAtPodium()
    {
        foreach (GameObject g in podium3DMounts)
        {
            // Destroy takes effect at the end of the frame.
            Destroy(g);
        }
    }

    //COLLECTIONS SCREEN - SKILLS AND ITEM
    //-------------------------------------//
    //Collection screen, transition on pressing active
    public void CollectionActivePressed()
    {
        PlayMakerFSM.BroadcastEvent("ViewActiveAbility");
    }

    //Collection screen, transition on pressing passive
    public void CollectionPassivePressed()
    {
        PlayMakerFSM.BroadcastEvent("ViewPassiveAbility");
    }

    //Collection screen, transition on closing mount skill tooltip
    public void CloseMountSkillTooltip()
    {
        PlayMakerFSM.BroadcastEvent("ClosedMountSkillTooltip");
    }

    //Collection screen, transition on pressing upgrade button
    public void UpgradeButtonPressed()
    {
        PlayMakerFSM.BroadcastEvent("UpgradeMount");
    }

    //Collection screen, transition on pressing items tab
    public void ItemTabPressed()
    {
        PlayMakerFSM.BroadcastEvent("ItemTabPressed");
    }

    //Collection screen, transition on pressing potion
    public void PotionPressed()
    {
        PlayMakerFSM.BroadcastEvent("PotionPressed");
    }

    //Pressed go to battle and the player stats window appears
    public void GoToBattleButtonPressed()
    {
        PlayMakerFSM.BroadcastEvent("GoToBattle");
    }

    //COLLECTION SCREEN, POTION ITEM
    public PotionDetailsPanel GetPotionDetailsPanel()
    {
        // Returns the inspector-assigned panel.
        return itemDetailsPanel;
    }

    public void ForceNextStepEvent()
    {
        // Broadcasts NextStep to every PlayMaker machine to advance the tutorial one step.
        PlayMakerFSM.BroadcastEvent("NextStep");
    }

    public void ForceItemUsage()
    {
    }

    public void BeginBattleCountdown()
    {
        // Update calls this at six seconds or less, and the countdown opens with 5.
        battleCountdown.Open_Tutorial(5);
    }

    public void DisplayRewardScreen(int prestigeGain)
    {
        print("tiut = DISPLAYING REWARDS");
        // Caps the gain so prestige never passes 100. With 67 and a gain of 50 the gain becomes
        // 33, and the total ends at 100.
        if(playerFakePrestige + prestigeGain > 100)
        {
            prestigeGain = 100 - playerFakePrestige;
        }
        // Gains above 10 pass true to the popup. With 95 and a gain of 10, the capped gain of 5
        // passes false.
        if (prestigeGain > 10)
        {
            rewardPopup.Setup_Tutorial(true,prestigeGain, playerFakePrestige);
        }
        else
        {
            rewardPopup.Setup_Tutorial(false, prestigeGain, playerFakePrestige);
        }
        playerFakePrestige += prestigeGain;
		// Prestige is added only after the popup is set up, so the popup receives the value from
		// before the gain.
		fakePrestigeText.text = playerFakePrestige.ToString(); //Set Prestige on finish
       
    }

    public void SetPlayerFakePrestige()
    {
        // Sets prestige to exactly 67 and updates the label at once, with no Invoke delay.
        playerFakePrestige = 67;
        fakePrestigeText.text = playerFakePrestige.ToString();
    }

    public void ForceRefreshMainMenuPrestige()
    {
        fakePrestigeText.text = playerFakePrestige.ToString();
    }

    public void ForceUpgradedHogStats()
    {
        // Shows the level 2 state with an empty bar, "0/5", cost 20 and the upgrade disabled, then
        // broadcasts UpgradeMount.
        collectionXpSlider.value = 0.0f;
        collectionXpText.text = "0/5";
        collectionLevelText.text = "2";
        collectionUpgradeCostText.text = "20";
        collectionUpgradeButton.interactable = false;
        PlayMakerFSM.BroadcastEvent("UpgradeMount");
    }

    public void ForceUnUpgradedHogStats()
    {
        // Shows the level 1 state with a full bar, "2/2", cost 5 and the upgrade enabled.
        collectionXpSlider.value = 1.0f;
        collectionXpText.text = "2/2";
        collectionLevelText.text = "1";
        collectionUpgradeCostText.text = "5";
        collectionUpgradeButton.interactable = true;
    }

    public void FireFirstMovement()
    {
        // Only the first call schedules MovementDone, five seconds later.
        if (!joystickFlicked) {
            joystickFlicked = true;
            Invoke ("_FireFirstMovement", 5.0f);
        }
    }

    public void _FireFirstMovement()
    {
        PlayMakerFSM.BroadcastEvent("MovementDone");
    }

    public void EnableFirstHogAttack(bool enable)
    {
        // Enabling or disabling the MountBoarAttack component allows or blocks the first mount's
        // attack.
        firstBoarAttack.enabled = enable; //First mount is a hog
    }
}
