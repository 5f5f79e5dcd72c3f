// The online arena's world: the buff crystals that BuffPickupsManager shows and hides, the radar with its arrow prefab (UIPrefab/ArrowObject), and the rejoin manager.
using GA;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

namespace Player
{
    public static partial class Scenes
    {
        static readonly Vector3[] CrystalPoints = { new Vector3(0, 0, 10), new Vector3(10, 0, 0), new Vector3(0, 0, -10), new Vector3(-10, 0, 0) };

        /// <summary>The radar's arrow: the canvas arrow (main display) with its image and canvas group, and the 3D arrow (alternate display).</summary>
        public static void RegisterNetplayWorld()
        {
            Engine.RegisterResource("UIPrefab/ArrowObject", () => Engine.Prefab(() =>
            {
                var arrow = new GameObject("ArrowObject", typeof(ArrowObject));
                var canvas = Ui("Canvas_Arrow", arrow.transform, typeof(CanvasGroup), typeof(Image));
                var model = new GameObject("ArrowModelOffset", typeof(MeshRenderer));
                model.transform.SetParent(arrow.transform, false);
                var component = arrow.GetComponent<ArrowObject>();
                Set(component, "mainDisplay", canvas);
                Set(component, "alternateDisplay", model);
                return arrow;
            }));
        }

        /// <summary>The crystals (hidden until the room spawns them), the radar and the rejoin manager.</summary>
        public static void NetplayWorld()
        {
            var pickups = new GameObject("BuffPickupsManager", typeof(BuffPickupsManager)).GetComponent<BuffPickupsManager>();
            pickups.pickups = new BuffPickupController[CrystalPoints.Length];
            for (var i = 0; i < CrystalPoints.Length; i++)
            {
                var crystal = new GameObject("BuffCrystal" + i, typeof(BuffPickupController));
                crystal.transform.SetParent(pickups.transform, false);
                crystal.transform.position = CrystalPoints[i];
                pickups.pickups[i] = crystal.GetComponent<BuffPickupController>();
            }
            new GameObject("Radar", typeof(RadarManager));
            new GameObject("ReJoinManager", typeof(ReJoinManager));
        }
    }
}
