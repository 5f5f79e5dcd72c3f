// The online battle's play: the mount prefabs GAPlayer spawns (Mounts/<MountType>), the arena objects the network mounts and the battle state bind, and a scene holding them for the player's own runs.
using System;
using GA;
using GA.Db;
using UnityEngine;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        static readonly Type[] NetplayAttacks =
        {
            null, typeof(MountBearAttack), typeof(MountBoarAttack), typeof(MountShotGunAttack), typeof(MountHorseAttack), typeof(MountPhoenixAttack),
            typeof(MountScorpionAttack), typeof(MountSpiderAttack), typeof(MountUnicornAttack), typeof(MountWolfAttack),
        };

        /// <summary>The network mount prefabs, the skill and item button roots and the zones.</summary>
        public static void RegisterNetplay()
        {
            foreach (MountType type in Enum.GetValues(typeof(MountType)))
            {
                if (type == MountType.None) continue;
                var t = type;
                Engine.RegisterResource("Mounts/" + t, () => Engine.Prefab(() => NetworkMount(t)));
            }
            Engine.RegisterResource("UIPrefab/root_NetworkSkillUI", () => Engine.Prefab(NetworkSkillUI));
            Engine.RegisterResource("UIPrefab/root_NetworkItemUI", () => Engine.Prefab(NetworkItemUI));
            RegisterZones();
            RegisterNetplayWorld();
        }

        /// <summary>A mount as its network prefab holds it: the shared body, the network managers and the mount's attack, switched on by MountInitializer.</summary>
        static GameObject NetworkMount(MountType type)
        {
            var root = MountBody(type.ToString(), type, false, Vector3.zero);
            root.AddComponent<MountBuffManager>();
            root.AddComponent<MountStunHelper>();
            var network = root.AddComponent<NetworkMountManager>();
            root.GetComponent<MountStats>().networkMountManager = network;
            root.AddComponent<NetworkMountSkillManager>();
            root.AddComponent<NetworkMountItemSkillManager>();
            root.AddComponent(NetplayAttacks[(int)type]);
            root.AddComponent<MountMovement>().enabled = false;
            root.AddComponent<MountInitializer>();
            if (type == MountType.Scorpion)
            {
                var sting = new GameObject("Sting", typeof(ParticleSystem));
                sting.transform.SetParent(root.transform, false);
                Set(root.GetComponent<MountScorpionAttack>(), "stingParticle", sting.GetComponent<ParticleSystem>());
            }
            return root;
        }

        /// <summary>The arena's play objects in BattleScene: the mounts' container, particles and stats bars, the walls around it.</summary>
        public static void NetplayArena()
        {
            new GameObject("PhotonMatchController", typeof(MountsContainer));
            Wall("WallNorth", new Vector3(0, 0, 40), new Vector3(80, 4, 2));
            Wall("WallSouth", new Vector3(0, 0, -40), new Vector3(80, 4, 2));
            Wall("WallEast", new Vector3(40, 0, 0), new Vector3(2, 4, 80));
            Wall("WallWest", new Vector3(-40, 0, 0), new Vector3(2, 4, 80));
            new GameObject("ParticleGenerator", typeof(ParticleGenerator));
            new GameObject("InstantiateManager", typeof(InstantiateManager));
            NetplayWorld();
        }

        /// <summary>A battle arena for the tests of the battle's play: its play objects, the camera, the canvas with its shoutout and joystick, and the battle UI manager.</summary>
        public static void Netplay()
        {
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            NetplayArena();
            new GameObject("ArenaNotification", typeof(ArenaNotification));
            new GameObject("PlayerColor", typeof(PlayerColor));
            new GameObject("FanPointsLogic", typeof(FanPointsLogic));
            var spawner = new GameObject("MountSpawner", typeof(MountSpawner)).GetComponent<MountSpawner>();
            var corners = new[] { new Vector3(-20, 0, -20), new Vector3(20, 0, -20), new Vector3(20, 0, 20), new Vector3(-20, 0, 20) };
            spawner.spawnPoints = new Transform[corners.Length];
            for (var i = 0; i < corners.Length; i++)
            {
                var point = new GameObject("SpawnPoint" + i).transform;
                point.position = corners[i];
                point.SetParent(spawner.transform, true);
                spawner.spawnPoints[i] = point;
            }
            var canvas = Ui("Canvas", null, typeof(Canvas));
            var shoutout = Ui("Shoutout", canvas.transform, typeof(ShoutoutManager)).GetComponent<ShoutoutManager>();
            shoutout.shoutoutText = Label("Text", shoutout.transform, "");
            Ui("Joystick", canvas.transform, typeof(UnityEngine.UI.Image), typeof(CnControls.SimpleJoystick));
            MountPicker(canvas.transform);
            new GameObject("BattleSceneUIManager", typeof(BattleSceneUIManager));
        }

        /// <summary>The mount picker (MountSelection): a slot per mount type, the chosen mount, the spawn button, the tip.</summary>
        static void MountPicker(Transform canvas)
        {
            new GameObject("MountIconImages", typeof(MountIconImages)).GetComponent<MountIconImages>().mountIcons = new Sprite[10];
            var picker = Element("MountSelection", canvas, typeof(MountSelectUI)).GetComponent<MountSelectUI>();
            Set(picker, "UiElement", picker.GetComponent<DoozyUI.UIElement>());
            picker.chosenMountImage = Ui("Chosen", picker.transform, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
            picker.SelectedIndicator = Ui("Selected", picker.transform, typeof(UnityEngine.UI.Image));
            picker.TipText = Label("Tip", picker.transform, "");
            var spawn = Button("Spawn", picker.transform, null);
            picker.spawnButton = spawn.gameObject;
            Engine.Wire(spawn.onClick, picker, "SpawnButtonPressed");
            picker.slots = new MountSelectSlot[9];
            for (var i = 0; i < picker.slots.Length; i++)
            {
                var slot = Ui("Slot" + i, picker.transform, typeof(MountSelectSlot)).GetComponent<MountSelectSlot>();
                slot.mountLevelText = Label("Level", slot.transform, "");
                slot.mountImage = Ui("Icon", slot.transform, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
                slot.mountCooldownImage = Ui("Cooldown", slot.transform, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
                slot.mountButton = Button("Button", slot.transform, null);
                picker.slots[i] = slot;
            }
        }
    }
}
