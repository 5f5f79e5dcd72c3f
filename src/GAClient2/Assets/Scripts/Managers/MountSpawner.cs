using UnityEngine;

namespace GA
{
    public class MountSpawner : MonoBehaviour
    {
        public Transform[] spawnPoints = new Transform[0];

        private int nextBattleId;

        public static MountSpawner FindInScene()
        {
            return FindObjectOfType(typeof(MountSpawner)) as MountSpawner;
        }

        public int AssignBattleId()
        {
            return nextBattleId++;
        }

        public Vector3 GetMountSpawnPosition(int battleId)
        {
            if (battleId >= 0 && battleId < spawnPoints.Length)
                return spawnPoints[battleId].position;
            return Vector3.zero;
        }
    }
}
