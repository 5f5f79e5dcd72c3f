/*
 * Serializable list of Skill entries, with a deep copy into this instance.
 */
using UnityEngine;

namespace GA.Db
{
    [System.Serializable]
    public class SkillSettings
    {
        public Skill[] skillList;       

        public void Clone(SkillSettings source)
        {
            // There is no null check here, so a source with a null skillList throws a
            // NullReferenceException.
            skillList = new Skill[source.skillList.Length];

            for (int i = 0; i < source.skillList.Length; i++)
            {
                skillList[i] = new Skill();
                skillList[i].Clone(source.skillList[i]);  
            }
        }
    }
}
