// The offline arena's other mounts, zones, radar and joystick settings, built with the game's own components.
using GA;
using GA.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The rest of the Tutorial arena: the zone prefabs the skills load, the other mount types (inactive until picked), remote mounts, a fire generator, a heal zone, the radar and the joystick settings.</summary>
        public static void Arena()
        {
            RegisterZones();

            var mounts = new GameObject("Mounts").transform;
            var deferred = Engine.DeferAwake();
            foreach (var (type, attack) in new[] { (GA.Db.MountType.Horse, typeof(MountHorseAttack)), (GA.Db.MountType.Dragon, typeof(MountShotGunAttack)), (GA.Db.MountType.Wolf, typeof(MountWolfAttack)), (GA.Db.MountType.Bear, typeof(MountBearAttack)) })
            {
                var mount = Mount("Tut_Player_" + type, type, attack, true, 0, new Vector3(0, 0, -10));
                mount.transform.SetParent(mounts, true);
                mount.SetActive(false);
            }
            RemoteMount("Net_Spider", GA.Db.MountType.Spider, typeof(MountSpiderAttack), 2, new Vector3(-20, 0, 20)).transform.SetParent(mounts, true);
            var scorpion = RemoteMount("Net_Scorpion", GA.Db.MountType.Scorpion, typeof(MountScorpionAttack), 3, new Vector3(20, 0, 20));
            var sting = new GameObject("Sting", typeof(ParticleSystem));
            sting.transform.SetParent(scorpion.transform, false);
            Set(scorpion.GetComponent<MountScorpionAttack>(), "stingParticle", sting.GetComponent<ParticleSystem>());
            scorpion.transform.Find("TriggerRelay").GetComponent<SphereCollider>().radius = 3f;
            scorpion.transform.SetParent(mounts, true);
            deferred.Dispose();

            var fireGenerator = mounts.Find("Tut_Player_Dragon").gameObject.AddComponent<FireGenerator>();
            Set(fireGenerator, "fireZone", FireZone());
            Set(fireGenerator, "fireDistance", -2f);
            Set(fireGenerator, "stepDistance", 1f);

            var heal = new GameObject("HealZone", typeof(SphereCollider), typeof(Zone));
            heal.layer = 2;
            heal.transform.position = new Vector3(-30, 0, 30);
            heal.GetComponent<SphereCollider>().isTrigger = true;
            heal.GetComponent<SphereCollider>().radius = 3f;
            heal.GetComponent<Zone>().InitZone(Zone.ZoneType.Heal, 3f, 20f, false, 0f, 600f, 1f);

            var player = GameObject.Find("Tut_Player_Boar0");
            var radar = new GameObject("Radar", typeof(MountRadar));
            radar.transform.SetParent(player.transform, false);
            radar.GetComponent<MountRadar>().target = GameObject.Find("Tut_Bot_Bear").transform;
            var arrow = Ui("Canvas_Arrow", radar.transform, typeof(CanvasGroup));
            Ui("Arrow", arrow.transform, typeof(Image));
            new GameObject("ArrowModelOffset", typeof(MeshRenderer)).transform.SetParent(radar.transform, false);

            GameObject.Find("Canvas").transform.Find("Joystick").gameObject.AddComponent<JoystickAdjuster>();
        }

        /// <summary>A mount of another player seen in the arena: a bot-driven mount with its network components, not the local player's.</summary>
        static GameObject RemoteMount(string name, GA.Db.MountType type, System.Type attack, int battlerId, Vector3 position)
        {
            var mount = Mount(name, type, attack, false, battlerId, position);
            var network = mount.AddComponent<NetworkMountManager>();
            network.PeerID = battlerId;
            mount.GetComponent<MountStats>().networkMountManager = network;
            mount.AddComponent<NetworkMountSkillManager>();
            mount.AddComponent<MountStunHelper>();
            mount.SetActive(false);
            return mount;
        }

        /// <summary>The "Zone/…" prefabs the skills load: blank placeholders carrying ZoneObject and a trigger collider, with their inspector numbers.</summary>
        static void RegisterZones()
        {
            foreach (var (name, type, oneShot, delay) in new[] { ("Zone_Thunder", ZoneType.Thunder, true, 0.2f), ("Zone_Explosion", ZoneType.Bomb, true, 0.2f), ("Zone_Impact", ZoneType.Impact, true, 0.1f), ("Zone_Web", ZoneType.Web, false, 0f) })
            {
                Engine.RegisterResource("Zone/" + name, () => Engine.Prefab(() =>
                {
                    var zone = new GameObject(name, typeof(BoxCollider), typeof(ZoneObject));
                    zone.GetComponent<BoxCollider>().isTrigger = true;
                    zone.GetComponent<BoxCollider>().size = new Vector3(1f, 0.01f, 1f);
                    zone.GetComponent<BoxCollider>().center = new Vector3(0f, 0f, type == ZoneType.Thunder ? 0.5f : 0f);
                    var component = zone.GetComponent<ZoneObject>();
                    Set(component, "zoneType", type);
                    Set(component, "oneShotZone", oneShot);
                    Set(component, "oneShotParticle", true);
                    Set(component, "delay", delay);
                    Set(component, "interval", 0.5f);
                    return zone;
                }));
            }
        }

        /// <summary>The fire patch a FireGenerator leaves: a Zone burning the mounts in it.</summary>
        static GameObject FireZone()
        {
            return Engine.Prefab(() =>
            {
                var fire = new GameObject("FireZone", typeof(SphereCollider), typeof(ParticleSystem), typeof(Zone));
                fire.GetComponent<SphereCollider>().isTrigger = true;
                fire.GetComponent<SphereCollider>().radius = 1.5f;
                var zone = fire.GetComponent<Zone>();
                Set(zone, "myCollider", fire.GetComponent<SphereCollider>());
                Set(zone, "particleSystem", fire.GetComponent<ParticleSystem>());
                zone.InitZone(Zone.ZoneType.Firewall, 1.5f, 20f, false, 0f, 4f, 0.5f);
                return fire;
            });
        }
    }
}
