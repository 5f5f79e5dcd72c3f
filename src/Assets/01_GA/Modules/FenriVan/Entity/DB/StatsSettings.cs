/*
 * Serializable maximum HP, armor and rage values. Clone copies all three fields from another
 * instance.
 */
namespace GA.Db
{
    [System.Serializable]
    public class StatsSettings
    {
        public float maxHp;
        public float maxArmor;
        public float maxRage;

        public void Clone(StatsSettings source)
        {
            maxHp = source.maxHp;
            maxArmor = source.maxArmor;
            maxRage = source.maxRage;
        }
    }
}
