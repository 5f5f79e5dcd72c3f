/*
 * Serializable attack tuning values. Clone overwrites this instance's fields with those of another
 * instance.
 */
using UnityEngine;

namespace GA.Db
{
    [System.Serializable]
    public class AttackSettings
    {
        /// <summary>
        /// Limits the inspector slider to 0 through 360.
        /// </summary>
        [Range(0.0f, 360.0f)]
        public float attackAngle;
        public float attackRange;
        public float attackRate; //atk per sec
        public float attackDamage;

        public void Clone(AttackSettings source)
        {
            attackAngle = source.attackAngle;
            attackRange = source.attackRange;
            attackRate = source.attackRate;
            attackDamage = source.attackDamage;
        }
    }
}
