/*
 * Serializable item entry. Clone copies index, skill index and amount from another Item into this
 * one.
 */
namespace GA.Db
{
    [System.Serializable]
    public class Item
    {
        public int itemIndex;
        public int itemSkillIndex;
        public int itemAmount;

        public void Clone(Item source)
        {
            itemIndex = source.itemIndex;
            itemSkillIndex = source.itemSkillIndex;
            itemAmount = source.itemAmount;
        }
    }
}
