// The offline arena's mount picker: the battle UI manager, the mount icons, the MountSelection panel with the trainer boar's slot, and the tutorial FSM's states that open it after the player's mount dies and respawn the picked mount.
using System;
using DoozyUI;
using GA;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The mount picker of the Tutorial arena (Doozy element "MountSelection"): a slot per mount the player holds, the slot of the player's first mount cools down when it dies, and the spawn button brings the picked mount back.</summary>
        public static void MountPicker(MountSelectSlot[] slots)
        {
            var tutorial = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
            var canvas = GameObject.Find("Canvas").transform;
            new GameObject("BattleSceneUIManager", typeof(BattleSceneUIManager));
            tutorial.inputModule = new GameObject("EventSystem", typeof(EventSystem));
            var icons = new GameObject("MountIcons", typeof(MountIconImages)).GetComponent<MountIconImages>();
            icons.mountIcons = Array.ConvertAll(Enum.GetNames(typeof(GA.Db.MountType)), n => Placeholder("Icon_" + n));

            var panel = Ui("MountSelection", canvas, typeof(Image));
            var ui = panel.AddComponent<MountSelectUI>();
            ui.slots = slots;
            foreach (var s in slots) s.transform.SetParent(panel.transform, false);
            var element = panel.AddComponent<UIElement>();
            element.elementName = "MountSelection";
            element.startHidden = true;
            Set(ui, "UiElement", element);
            ui.TipText = Label("Tip", panel.transform, "");
            tutorial.tipText = ui.TipText;
            ui.chosenMountImage = Ui("ChosenMount", panel.transform, typeof(Image)).GetComponent<Image>();
            ui.SelectedIndicator = Ui("Selected", panel.transform, typeof(Image));
            ui.SelectedIndicator.SetActive(false);
            var spawn = Button("Spawn", panel.transform, null);
            Label("Text", spawn.transform, "Spawn");
            Engine.Wire(spawn.onClick, ui, "SpawnButtonPressed");
            spawn.gameObject.SetActive(false);
            ui.spawnButton = spawn.gameObject;

            var slot = MountSlot("Slot_Boar", panel.transform, 1, icons.mountIcons[(int)GA.Db.MountType.Boar]);
            tutorial.playerFirstMount = GameObject.Find("Tut_Player_Boar0").GetComponent<MountManager>();
            var others = GameObject.Find("Mounts").transform;
            tutorial.playerMountRound2 = others.Find("Tut_Player_Dragon").GetComponent<MountManager>();
            tutorial.playerMountRound3_A = others.Find("Tut_Player_Horse").GetComponent<MountManager>();
            tutorial.playerMountRound3_B = others.Find("Tut_Player_Bear").GetComponent<MountManager>();
            tutorial.mountCooldownTrainer = slot;

            var f = GameObject.Find("Tutorial FSM").GetComponent<PlayMakerFSM>().Fsm;
            f.GetState("TutorialPlayerKilled").Transitions["OpenMountPanel"] = "OpenMountPanel";
            f.AddState("OpenMountPanel",
                new CallMethod { behaviour = element, methodName = "Show", parameters = new object[] { false } }
            ).Transitions["MountChosen"] = "MountChosen";
            f.GetState("OpenMountPanel").Transitions["BattleOver"] = "BattleOver";
            f.AddState("MountChosen",
                new CallMethod { behaviour = tutorial, methodName = "RespawnLastDeadMount" }
            ).Transitions["FINISHED"] = "Battle";
        }

        /// <summary>The picker's slots, one per mount the player holds, made before the scene's canvas so that they wake before the picker hides them.</summary>
        public static MountSelectSlot[] PickerSlots()
        {
            var mounts = PlayerCloud.GetMountsDictionary();
            var slots = new MountSelectSlot[mounts == null ? 0 : mounts.Count];
            for (var i = 0; i < slots.Length; i++) slots[i] = MountSlot("Slot" + i, null, -1, null);
            return slots;
        }

        /// <summary>A tutorial slot of the picker: the mount's icon, level, cooldown fill and button.</summary>
        static MountSelectSlot MountSlot(string name, Transform parent, int mountId, Sprite icon)
        {
            var go = Ui(name, parent);
            var slot = go.AddComponent<MountSelectSlot>();
            slot.isTutorialSlot = true;
            slot.mountId = mountId;
            slot.mountButton = Button("Button", go.transform, null);
            slot.mountImage = Ui("Icon", go.transform, typeof(Image)).GetComponent<Image>();
            slot.mountImage.sprite = icon;
            slot.mountLevelText = Label("Level", go.transform, "1");
            slot.mountCooldownImage = Ui("Cooldown", go.transform, typeof(Image)).GetComponent<Image>();
            slot.mountCooldownImage.gameObject.SetActive(false);
            return slot;
        }
    }
}
