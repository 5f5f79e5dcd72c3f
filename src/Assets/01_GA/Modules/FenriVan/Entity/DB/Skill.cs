namespace GA.Db
{
    [System.Serializable]
    public class Skill 
    {
        public SkillType skillType; //will be use to look up next script that contains the logic  

        //common skill logic
        public bool charge;
        public bool deferred;
        public bool cooling;
        public bool activate;
        public float effect_duration;
        public float duration_counter;
        public float cooldown;
        public float cooldown_counter;
        public float cooldown_charging_rate; //multiplier to play the effect when charging
        public float param;
        public float damage;
        public float speed_plus;
        public float atkspeed_plus;

        public float offset_distance; //where is the effect appear
        public float damage_distance; //raidus for circle, forward vector magnitude for line, radio for cone 

        /// <summary>
        /// Runtime state (flags, duration_counter, cooldown_counter) is copied too. A clone
        /// therefore resumes the source's current state rather than starting as a fresh skill.
        /// </summary>
        public void Clone(Skill source)
        {
            skillType = source.skillType;
            charge = source.charge;
            deferred = source.deferred;
            cooling = source.cooling;
            activate = source.activate;
            effect_duration = source.effect_duration;
            duration_counter = source.duration_counter;
            cooldown = source.cooldown;
            cooldown_counter = source.cooldown_counter;
            cooldown_charging_rate = source.cooldown_charging_rate;
            param = source.param;
            damage = source.damage;
            speed_plus = source.speed_plus;
            atkspeed_plus = source.atkspeed_plus;

            offset_distance = source.offset_distance;
            damage_distance = source.damage_distance;
        }

        /// <summary>
        /// Ends a charge by going straight into cooldown. cooldown_counter and the other counters
        /// keep their current values.
        /// </summary>
        public void ForceStopCharge()
        {
            charge = false;
            cooling = true;
            activate = false;
        }
    }
}
