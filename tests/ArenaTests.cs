using System.Linq;
using GA;
using GA.Db;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class ArenaTests : GameTest
    {
        const string PlayerName = "Tut_Player_Boar0";
        const string BotName = "Tut_Bot_Bear";

        public ArenaTests()
        {
            DarkTonic.MasterAudio.MasterAudio.SoundsPlaying.Clear();
            PlayMakerFSM.Broadcasts.Clear();
        }

        static GameObject Find(string name) { return GameObject.Find(name); }
        static MountStats Stats(string name) { return Find(name).GetComponent<MountStats>(); }

        /// <summary>The arena with its riders awake: the tutorial resumed at its first battle ("Save 1").</summary>
        internal static GameObject Arena(bool withBot = true)
        {
            PlayerPrefs.SetInt("pref_tutorial_checkpoint", 1);
            Player.Scenes.Arrive("Tutorial");
            Engine.Step();
            if (!withBot) Find(BotName).SetActive(false);
            return Find(PlayerName);
        }

        /// <summary>Puts the bot in front of the player, standing still.</summary>
        static GameObject BotInFront(float distance = 2.5f)
        {
            var bot = Find(BotName);
            bot.GetComponent<MountMovementBot>().enabled = false;
            bot.transform.position = Find(PlayerName).transform.position + new Vector3(0, 0, distance);
            bot.transform.rotation = Quaternion.LookRotation(Vector3.back);
            return bot;
        }

        [Fact]
        public void KeysMoveThePlayersMountAtItsSpeedTowardItsHeadingAndTheCameraFollows()
        {
            var player = Arena(withBot: false);
            var camera = Camera.main.transform;
            Engine.Run(0.5f);
            var cameraStart = camera.position;

            Engine.PressKey(KeyCode.D, Time.time, Time.time + 2f);
            Engine.Run(2f);

            var moved = player.transform.position - new Vector3(0, 0, -10);
            Assert.InRange(moved.x, 6f, 12f);
            Assert.InRange(Vector3.Angle(player.transform.forward, Vector3.right), 0f, 5f);
            Assert.True(camera.position.x - cameraStart.x > 4f);
            Assert.Equal(MountState.Move, player.GetComponent<MountManager>().mountState);
            Assert.Equal("Move", player.GetComponentInChildren<Animator>().CurrentState);
        }

        [Fact]
        public void AnAttackShakesTheCameraAndTheHitFlashesTheTarget()
        {
            Arena();
            var bot = BotInFront();
            bot.GetComponent<MountAttack>().enabled = false;
            var material = bot.GetComponent<FlashEffectHandler>().targetRenderers[0].material;
            var camera = Camera.main.transform;
            Engine.Step();
            Assert.Equal(0f, material.color.a);

            Assert.True(Engine.RunUntil(() => camera.position.x != 0f, 3f));
            Assert.InRange(camera.position.x, -0.2f, 0.2f);
            Assert.True(Engine.RunUntil(() => material.color.a > 0f, 1f));
            Assert.Equal(new Color(1f, 1f, 1f, material.color.a), material.color);
            Engine.Run(0.25f);
            Assert.Equal(0f, material.color.a);
        }

        [Fact]
        public void TheMountStopsAtAWall()
        {
            var player = Arena(withBot: false);
            player.transform.position = new Vector3(0, 0, 54);
            Engine.PressKey(KeyCode.W, Time.time, Time.time + 3f);
            Engine.Run(3f);

            Assert.InRange(player.transform.position.z, 55f, 59f);
        }

        [Fact]
        public void AnEnemyInRangeIsAttackedForTheMountsDamageWithANumberAndAHitEffect()
        {
            Arena();
            BotInFront().GetComponent<MountAttack>().enabled = false;
            Engine.Run(2f);

            var botHp = Stats(BotName).Hp;
            Assert.True(botHp < 800f);
            Assert.Equal(0f, (800f - botHp) % 50f);
            var numbers = Object.FindObjectsOfType<DamageNumberNotification>().Where(n => n.IsActive).Select(n => n.messageLabel.text).ToList();
            Assert.Contains("50", numbers);
            Assert.Contains(ParticleGenerator.Instance.Pools.First(p => p.poolName == "Hit_Boar").psList, ps => ps.isPlaying);
        }

        [Fact]
        public void TheBearsHitCripplesItsTarget()
        {
            var player = Arena();
            BotInFront();
            var speed = player.GetComponent<MountStats>().Move.moveSpeed;
            Assert.True(Engine.RunUntil(() => player.GetComponent<MountStats>().Hp < 600f, 4f));
            Engine.Step();

            Assert.True(player.GetComponent<MountStats>().Move.moveSpeed < speed);
        }

        [Fact]
        public void TheBotChasesAndAttacksTheNearestEnemy()
        {
            var player = Arena();
            var bot = Find(BotName);
            var start = Vector3.Distance(bot.transform.position, player.transform.position);

            Engine.Run(1.5f);
            Assert.True(Vector3.Distance(bot.transform.position, player.transform.position) < start - 5f);
            Assert.True(Engine.RunUntil(() => Stats(PlayerName).Hp < 600f, 5f));
        }

        [Fact]
        public void DamageGoesThroughRageThenArmorThenHp()
        {
            Arena(withBot: false);
            var stats = Stats(PlayerName);
            stats.AddRage(30);
            stats.AddArmor(50);

            stats.ApplyDamage(100);

            Assert.Equal(0f, stats.Rage);
            Assert.Equal(0f, stats.Armor);
            Assert.Equal(580f, stats.Hp);
        }

        [Fact]
        public void AtZeroHpTheMountDiesShakesTheCameraAndDisappears()
        {
            var player = Arena();
            BotInFront().GetComponent<MountAttack>().enabled = false;
            var stats = player.GetComponent<MountStats>();
            stats.ApplyDamage(stats.Hp);
            Engine.Step();

            Assert.Equal(MountState.Die, player.GetComponent<MountManager>().mountState);
            Assert.Equal("Die", player.GetComponentInChildren<Animator>().CurrentState);
            Assert.Contains("SFX_Boar_Death", DarkTonic.MasterAudio.MasterAudio.SoundsPlaying);
            Engine.Run(2f);
            Assert.False(player.activeSelf);
            Assert.Contains("TutorialPlayerKilled", PlayMakerFSM.Broadcasts);
        }

        [Fact]
        public void TheSkillButtonStartsTheSkillThenShowsItsCooldownUntilItIsReady()
        {
            var player = Arena(withBot: false);
            Engine.Run(0.5f);
            var button = player.GetComponentInChildren<SkillBtnLogic>();
            var skill = player.GetComponent<MountStats>().GetSkill(SkillType.GainLifeSteal);

            Engine.Tap(button.gameObject);
            Engine.Step();
            Assert.True(skill.activate);

            Engine.Run(4.5f);
            Assert.True(skill.cooling);
            var fill = button.GetComponent<Image>().fillAmount;
            Assert.InRange(fill, 0.01f, 0.5f);
            Engine.Run(8f);
            Assert.False(skill.cooling);
            Assert.False(skill.activate);
        }
    
        [Fact]
        public void ABuffChangesTheStatsForItsTimeAndReverts()
        {
            var player = Arena(withBot: false);
            Engine.Step();
            var stats = player.GetComponent<MountStats>();
            var speed = stats.Move.moveSpeed;

            player.GetComponent<MountBuffManager>().AddBuff(MountBuff.Type.Speed, 3f, 1f);
            Engine.Step();
            Assert.Equal(speed + 3f, stats.Move.moveSpeed);

            Engine.Run(1.5f);
            Assert.Equal(speed, stats.Move.moveSpeed);
            Assert.Null(player.GetComponent<MountBuff>());
            Assert.Contains(Object.FindObjectsOfType<WorldSpaceNotification>(), n => n.CurrentMessage == "SPEED UP" || n.messageLabel.text == "SPEED UP");
        }

        [Fact]
        public void AttackingTheCrystalLowersItsHpBarAndAtZeroItBreaks()
        {
            var player = Arena(withBot: false);
            var crystal = Find("Crystal").GetComponent<DestructibleObject>();
            crystal.transform.position = player.transform.position + new Vector3(0, 0, 2.5f);
            Engine.Run(2f);

            Assert.True(crystal.HP < crystal.MAXHP);
            var bar = Object.FindObjectOfType<DestructibleObjBar>();
            Assert.Equal((int)crystal.HP + "/" + crystal.MAXHP, bar.transform.Find("Container/HP").GetComponent<Text>().text);
            Assert.True(bar.transform.Find("Container/Front").GetComponent<Image>().fillAmount < 1f);

            crystal.TakeDamage(crystal.HP);
            Engine.Step();
            Assert.Contains("SFX_Crystal_Break", DarkTonic.MasterAudio.MasterAudio.SoundsPlaying);
            Assert.False(bar.transform.Find("Container").gameObject.activeSelf);
        }
    
        [Fact]
        public void PooledParticlesReturnToTheirPoolAfterTheirDuration()
        {
            Arena(withBot: false);
            Engine.Step();
            var pool = ParticleGenerator.Instance.Pools.First(p => p.poolName == "Mount_Killed");

            var played = Enumerable.Range(0, 5).Select(i => ParticleGenerator.Instance.Play(ParticleType.Mount_Killed, Vector3.zero, 0.5f)).ToList();
            Assert.Equal(5, pool.psList.Count);
            Assert.All(played, ps => Assert.True(ps.isPlaying));

            Engine.Run(0.6f);
            Assert.All(played, ps => Assert.False(ps.IsAlive(true)));
            var again = ParticleGenerator.Instance.Play(ParticleType.Mount_Killed, Vector3.one, 0.5f);
            Assert.Contains(again, played);
            Assert.Equal(5, pool.psList.Count);
        }
    }
}
