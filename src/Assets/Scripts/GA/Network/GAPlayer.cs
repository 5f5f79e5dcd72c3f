namespace GA.Network
{
    public class GAPlayer
    {
        public int currMountIndex;

        public void Attacker_OnSkillStarted(int skillCode)
        {
        }
    }
}
