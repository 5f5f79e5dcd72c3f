using GA;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class PickerTests : GameTest
    {
        [Fact]
        public void ThePlayersDeadMountCoolsDownInThePickerThenATapAndSpawnBringItBack()
        {
            Player.Scenes.Arrive("Tutorial");
            GameObject.Find("Tut_Bot_Bear").SetActive(false);
            var player = GameObject.Find("Tut_Player_Boar0");
            var stats = player.GetComponent<MountStats>();
            stats.ApplyDamage(stats.Hp);

            Engine.Run(3f);
            Assert.False(player.activeSelf);
            var panel = GameObject.Find("Canvas/MountSelection");
            Assert.True(panel.transform.Find("Slot_Boar").gameObject.activeInHierarchy);
            var slot = panel.transform.Find("Slot_Boar").GetComponent<MountSelectSlot>();
            Assert.False(slot.mountButton.interactable);
            Assert.True(slot.mountCooldownImage.gameObject.activeSelf);
            Engine.Tap(slot.mountButton.gameObject);
            Assert.False(panel.transform.Find("Spawn").gameObject.activeSelf);

            Engine.Run(15f);
            Assert.True(slot.mountButton.interactable);
            Assert.False(slot.mountCooldownImage.gameObject.activeSelf);
            Engine.Tap(slot.mountButton.gameObject);
            Engine.Step();
            Assert.True(panel.transform.Find("Selected").gameObject.activeSelf);
            Assert.NotEqual("", panel.transform.Find("Tip").GetComponent<Text>().text);
            Engine.Tap("Canvas/MountSelection/Spawn");
            Engine.Step();

            Assert.True(player.activeSelf);
            Assert.Equal(stats.MaxHp, stats.Hp);
            Assert.False(panel.transform.Find("Slot_Boar").gameObject.activeInHierarchy);
            Assert.Contains("SFX_Mount_Spawn", DarkTonic.MasterAudio.MasterAudio.SoundsPlaying);
        }
    }
}
