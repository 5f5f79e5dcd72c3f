using System.Linq;
using GA;
using GA.Db;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class ArenaMountTests : GameTest
    {
        const string BotName = "Tut_Bot_Bear";

        public ArenaMountTests()
        {
            DarkTonic.MasterAudio.MasterAudio.SoundsPlaying.Clear();
            PlayerPrefs.DeleteAll();
        }

        static GameObject Find(string name) { return GameObject.Find(name); }

        /// <summary>Loads the arena and puts the mount of that name in play in the player's place, in place of the boar.</summary>
        static GameObject Play(string name)
        {
            var boar = ArenaTests.Arena();
            if (name == "Tut_Player_Boar0") return boar;
            var mount = Find("Mounts").transform.Find(name).gameObject;
            mount.transform.position = boar.transform.position;
            boar.SetActive(false);
            mount.SetActive(true);
            return mount;
        }

        /// <summary>Stands the bot still in front of the mount, facing the given way, and keeps it from hitting back.</summary>
        static MountStats Victim(GameObject mount, float distance, Vector3 facing)
        {
            var bot = Find(BotName);
            bot.GetComponent<MountMovementBot>().enabled = false;
            bot.GetComponent<MountAttack>().enabled = false;
            bot.transform.position = mount.transform.position + mount.transform.forward * distance;
            bot.transform.rotation = Quaternion.LookRotation(facing);
            return bot.GetComponent<MountStats>();
        }

        static void TapSkill(GameObject mount) { Engine.Run(0.3f); Engine.Tap(mount.GetComponentInChildren<SkillBtnLogic>().gameObject); }

        [Fact]
        public void ABotThatDiesRespawnsAfterAFewSecondsWhileItsObjectIsInactive()
        {
            ArenaTests.Arena();
            var bot = Find(BotName);
            var stats = bot.GetComponent<MountStats>();
            stats.ApplyDamage(stats.Hp);
            Assert.True(Engine.RunUntil(() => !bot.activeSelf, 3f));

            Assert.True(Engine.RunUntil(() => bot.activeSelf, 5f));
            Assert.Equal(stats.MaxHp, stats.Hp);
        }

        [Fact]
        public void WithLifestealOnTheBoarsHitsHealIt()
        {
            var boar = Play("Tut_Player_Boar0");
            var botObject = Find(BotName);
            botObject.SetActive(false);
            var stats = boar.GetComponent<MountStats>();
            stats.ApplyDamage(300);
            TapSkill(boar);
            botObject.SetActive(true);
            var bot = Victim(boar, 2.5f, Vector3.back);

            Assert.True(Engine.RunUntil(() => bot.Hp < bot.MaxHp, 2f));
            Engine.Step();
            Assert.True(stats.Hp > 300f);
            Assert.Contains(ParticleGenerator.Instance.Pools.First(p => p.poolName == "LifeSteal_Attacker").psList, ps => ps.isPlaying);
        }

        [Fact]
        public void TheShotgunHitsTwiceAsHardUpClose()
        {
            var dragon = Play("Tut_Player_Dragon");
            var bot = Victim(dragon, 2.5f, Vector3.back);

            Assert.True(Engine.RunUntil(() => bot.Hp < bot.MaxHp, 2f));
            Assert.Equal(bot.MaxHp - 100f, bot.Hp);
        }

        [Fact]
        public void TheWolfHitsHarderFromBehind()
        {
            var wolf = Play("Tut_Player_Wolf");
            var bot = Victim(wolf, 2.5f, wolf.transform.forward);

            Assert.True(Engine.RunUntil(() => bot.Hp < bot.MaxHp, 2f));
            Assert.Equal(bot.MaxHp - 75f, bot.Hp);
            Assert.Contains("SFX_Wolf_CriticalAttack", DarkTonic.MasterAudio.MasterAudio.SoundsPlaying);
        }

        [Fact]
        public void TheSpidersHitPoisonsItsTarget()
        {
            var spider = Play("Net_Spider");
            spider.GetComponent<MountMovementBot>().enabled = false;
            var bot = Victim(spider, 2.5f, Vector3.back);

            Assert.True(Engine.RunUntil(() => bot.Hp < bot.MaxHp, 2f));
            Assert.Contains(Object.FindObjectsOfType<WorldSpaceNotification>(), n => n.messageLabel.text == "POISONED");
            Assert.Contains("SFX_Effect_Poison", DarkTonic.MasterAudio.MasterAudio.SoundsPlaying);
        }

        [Fact]
        public void TheScorpionsThirdHitIsASting()
        {
            var scorpion = Play("Net_Scorpion");
            scorpion.GetComponent<MountMovementBot>().enabled = false;
            var bot = Victim(scorpion, 2.5f, Vector3.back);

            Assert.True(Engine.RunUntil(() => DarkTonic.MasterAudio.MasterAudio.SoundsPlaying.Contains("SFX_Scorpion_TailAttack"), 4f));
            Assert.Equal(bot.MaxHp - 100f, bot.Hp);
            Assert.Equal("Sting", scorpion.GetComponentInChildren<Animator>().CurrentState);
            Assert.True(scorpion.transform.Find("Sting").GetComponent<ParticleSystem>().isPlaying);
        }

        [Fact]
        public void BoltFormStrikesTheMountsOnItsPathAndBlinksTheHorseForward()
        {
            var horse = Play("Tut_Player_Horse");
            var bot = Victim(horse, 4f, Vector3.back);
            bot.transform.position += Vector3.right * 2.5f;
            Engine.Step();
            var start = horse.transform.position;

            TapSkill(horse);
            Engine.Run(0.5f);

            Assert.Equal(bot.MaxHp * 0.8f, bot.Hp);
            Assert.True(horse.transform.position.z - start.z > 6f);
        }

        [Fact]
        public void TheBearChargesToTheWallAndItsImpactHurtsTheMountsAround()
        {
            var bear = Play("Tut_Player_Bear");
            var bot = Victim(bear, 66f, Vector3.back);
            bot.transform.position += Vector3.right * 3f;
            Engine.Step();
            var button = bear.GetComponentInChildren<SkillBtnLogic>();

            TapSkill(bear);
            Engine.Step();
            Assert.True(button.transform.Find("BearChargeBlock").gameObject.activeSelf);
            Assert.True(Engine.RunUntil(() => DarkTonic.MasterAudio.MasterAudio.SoundsPlaying.Contains("SFX_Bear_Impact"), 10f));

            Assert.InRange(bear.transform.position.z, 55f, 59f);
            Assert.Equal(bot.MaxHp - 150f, bot.Hp);
            Assert.False(button.transform.Find("BearChargeBlock").gameObject.activeSelf);
        }

        [Fact]
        public void TheDragonsFirewallSpeedsItUpStopsItsBiteAndLeavesFire()
        {
            var dragon = Play("Tut_Player_Dragon");
            Engine.Step();
            var stats = dragon.GetComponent<MountStats>();
            var speed = stats.Move.moveSpeed + stats.Move.bonusMoveSpeed;

            TapSkill(dragon);
            Engine.Run(1f);

            Assert.Equal(speed + 1.5f, stats.Move.moveSpeed + stats.Move.bonusMoveSpeed);
            Assert.False(dragon.GetComponent<MountAttack>().enabled);
            Assert.Contains(ParticleGenerator.Instance.Pools.First(p => p.poolName == "FirePath_Tutorial").psList, ps => ps.isPlaying);
        }

        [Fact]
        public void TheDragonsFireGeneratorLaysFireAsItMovesAndTheFireBurnsTheMountInItUntilItsDotEnds()
        {
            var dragon = Play("Tut_Player_Dragon");
            dragon.GetComponent<MountAttack>().enabled = false;
            var bot = Find(BotName);
            bot.GetComponent<MountMovementBot>().enabled = false;
            bot.GetComponent<MountAttack>().enabled = false;
            bot.transform.position = dragon.transform.position + new Vector3(1.5f, 0, 2f);
            var stats = bot.GetComponent<MountStats>();
            Engine.Run(1f);
            Assert.Null(Find("FireZone(Clone)"));

            Engine.PressKey(KeyCode.W, Time.time, Time.time + 1f);
            Engine.Run(2f);
            Assert.NotNull(Find("FireZone(Clone)"));
            Assert.NotNull(bot.GetComponent<MountDot>());
            var burnt = stats.MaxHp - stats.Hp;
            Assert.True(burnt >= 20f);
            Assert.Equal(0f, burnt % 20f);

            Engine.Run(6f);
            Assert.Null(bot.GetComponent<MountDot>());
            var hp = stats.Hp;
            Engine.Run(1f);
            Assert.Equal(hp, stats.Hp);
        }

        [Fact]
        public void TheBoarWalksIntoTheHealZoneAndIsHealed()
        {
            var boar = Play("Tut_Player_Boar0");
            Find(BotName).SetActive(false);
            var stats = boar.GetComponent<MountStats>();
            stats.ApplyDamage(300);
            boar.transform.position = Find("HealZone").transform.position + new Vector3(0, 0, -6f);

            Engine.PressKey(KeyCode.W, Time.time, Time.time + 1f);
            Engine.Run(3.1f);
            Assert.InRange(boar.transform.position.z, Find("HealZone").transform.position.z - 3f, Find("HealZone").transform.position.z + 3f);
            Assert.True(stats.Hp >= 340f);
        }

        [Fact]
        public void AStunnedMountJumpsAndNeitherAttacksNorActsUntilTheStunEnds()
        {
            var spider = Play("Net_Spider");
            Engine.Run(1.1f);
            var attack = spider.GetComponent<MountAttack>();

            spider.GetComponent<MountStunHelper>().Stun(1f);
            Engine.Step();
            Assert.False(attack.enabled);
            Assert.False(spider.GetComponent<NetworkMountSkillManager>().enabled);
            Assert.True(spider.transform.position.y > 0f);
            Engine.Run(0.5f);
            Assert.True(spider.transform.Find("Particles/MountStunned").GetComponent<ParticleSystem>().isPlaying);

            Engine.Run(0.6f);
            Assert.True(attack.enabled);
            Assert.False(spider.transform.Find("Particles/MountStunned").GetComponent<ParticleSystem>().isPlaying);
        }

        [Fact]
        public void TheRadarArrowPointsAtAnEnemyOnlyWhenItIsFarAway()
        {
            var boar = Play("Tut_Player_Boar0");
            var bot = Victim(boar, 30f, Vector3.back);
            Engine.Run(0.5f);
            var radar = boar.transform.Find("Radar");
            var arrow = radar.Find("Canvas_Arrow").GetComponent<CanvasGroup>();

            Assert.Equal(1f, arrow.alpha);
            Assert.InRange(Vector3.Angle(radar.forward, bot.transform.position - radar.position), 0f, 1f);
            Assert.Equal(PlayerColor.FindScene().GetColor(1), radar.GetComponentInChildren<Image>().color);

            bot.transform.position = boar.transform.position + new Vector3(0, 0, 5f);
            Engine.Step();
            Assert.Equal(0f, arrow.alpha);
        }

        [Fact]
        public void TheJoystickSettingOfMainMenusSettingsPopupSwitchesTheArenasStickFromFloatingToFixed()
        {
            Player.Scenes.Arrive("Tutorial");
            Engine.Step();
            var stick = CnControls.SimpleJoystick.Instance;
            Assert.True(stick.SnapsToFinger);
            Assert.Equal(new Vector3(60, 60, 0), stick.GetComponent<RectTransform>().anchoredPosition3D);

            Player.Scenes.Arrive("MainMenu");
            Engine.Step();
            Engine.Tap("Canvas/Settings");
            Engine.Run(0.5f);
            Engine.Tap("PopupGeneralSettings(Clone)/PopupGeneralSettings/ToggleJoystick");
            Engine.Tap("PopupGeneralSettings(Clone)/PopupGeneralSettings/ToggleHand");
            Assert.Equal("fixed", PlayerPrefs.GetString("joystick"));
            Assert.Equal("Joystick: Fixed", Find("PopupGeneralSettings(Clone)/PopupGeneralSettings/ToggleJoystick/Text").GetComponent<Text>().text);
            Assert.Equal("left", PlayerPrefs.GetString("hand"));
            Assert.Equal("Controls: Left", Find("PopupGeneralSettings(Clone)/PopupGeneralSettings/ToggleHand/Text").GetComponent<Text>().text);

            Player.Scenes.Arrive("Tutorial");
            Engine.Step();
            stick = CnControls.SimpleJoystick.Instance;
            var inches = stick.GetComponent<JoystickAdjuster>().GetAdjustedDeviceInched();
            Assert.False(stick.SnapsToFinger);
            Assert.Equal(new Vector3(60 - (inches - 5) * 4, 60 - (inches - 5) * 6, 0), stick.GetComponent<RectTransform>().anchoredPosition3D);
        }
    }
}
