/*
 * Serializable movement tuning values. Clone copies all six fields, the lock flag and five floats,
 * from a source instance into this one.
 */
using UnityEngine;

namespace GA.Db
{
    [System.Serializable]
    public class MovementSettings
    {
        public bool lockDirection;
        public float moveSpeed;
        public float bonusMoveSpeed;
        public float rotationSpeed;
        public float bodyWidth;
        public float castHeightOffset;

        public void Clone(MovementSettings source)
        {
            lockDirection = source.lockDirection;
            moveSpeed = source.moveSpeed;
            bonusMoveSpeed = source.bonusMoveSpeed;
            rotationSpeed = source.rotationSpeed;
            bodyWidth = source.bodyWidth;
            castHeightOffset = source.castHeightOffset;
        }
    }
}
