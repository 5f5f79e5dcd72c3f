using UnityEngine.UI;
using UnityEngine;

namespace GA
{
    /// <summary>
    /// HP bar that follows a DestructibleObject along the ground. SetOwner must run before Update,
    /// because arenaNotification is only looked up there.
    /// </summary>
    public class DestructibleObjBar : MonoBehaviour
    {
        float previousHP;

        ArenaNotification arenaNotification = null;

        [SerializeField]
        GameObject container;
        [SerializeField]
        Image hpBarFront;
        [SerializeField]
        Image hpBarBack;
        [SerializeField]
        Text hpText;
        [SerializeField]
        GameObject target;
        [SerializeField]
        DestructibleObject destructibleObject;
        [SerializeField]
        Vector3 targetPosition;

        // Front bar changes instantly to previous HP on damage.
        // After certain delay, Back bar changes slowly to match front bar.
        float barChangeTimer = 0.0f;
        float barChangeDelta = 0.0f;    // Delta HP used for Back Bar
        [SerializeField]
        float barChangeDelay = 0.5f;    // Delay before Back Bar starts to move
        [SerializeField]
        float barChangeDuration = 0.5f; // Duration for Back Bar to move
 
        // Front bar changes gradually on damage
        // SyncTimer is reset every damage event
        // SyncDelta is prevoiusHP
        // SyncDuration defines how much time to be taken to reach the goal.
        float barSyncTimer = 0.0f;
        float barSyncDelta = 0.0f;
        [SerializeField]
        float barSyncDuration = 0.15f;


        /// <summary>
        /// HPChangeCheck runs after BarCheck, so a hit changes the bars from the next frame on.
        /// </summary>
        void Update()
        {
            VisibleCheck();
            BarCheck();
            TextCheck();
            FollowTarget();
            HPChangeCheck();
        }

        void VisibleCheck()
        {
            if(destructibleObject.HP <= 0)
            {
                container.SetActive(false);
            }
            else
            {
                container.SetActive(true);
            }
        }

        void HPChangeCheck()
        {
            // Example: previousHP 80 and HP 65 give deltaHP -15, and that negative value is what
            // ShowDamageNumber gets. Healing shows no number.
            float deltaHP = destructibleObject.HP - previousHP;
            if (deltaHP < 0) // HP Decrease => Damaged.
            {
                barSyncDelta = previousHP;
                barSyncTimer = 0;

                // The back bar snaps to the pre-hit HP only when its delay has already run out;
                // during quick repeated hits it keeps its older, higher starting point.
                if (barChangeTimer >= barChangeDelay) // Back Bar has been settled to the goal.
                {
                    barChangeDelta = previousHP;
                    hpBarBack.fillAmount = barChangeDelta / destructibleObject.MAXHP;
                }
                barChangeTimer = 0f;


                arenaNotification.ShowDamageNumber((int)deltaHP, 0, this.transform.position, DamageNumberNotification.DigitColors.HeavyAttack);
            }
            previousHP = destructibleObject.HP;
        }

        void BarCheck()
        {
            barChangeTimer += Time.deltaTime;

            // Check Back Bar
            if (barChangeTimer >= barChangeDelay && destructibleObject.HP < barChangeDelta)
            {
                // With delay 0.5 and duration 0.5, a timer of 0.75 gives t = 0.5, so the back bar
                // sits halfway between barChangeDelta and current HP.
                float t = Mathf.Clamp01((barChangeTimer - barChangeDelay) / barChangeDuration);
                float changedValue = Mathf.Lerp(barChangeDelta, destructibleObject.HP, t);
                hpBarBack.fillAmount = changedValue / destructibleObject.MAXHP;
            }

            // Check Front Bar
            barSyncTimer += Time.deltaTime;

            // Example: 0.075 s after a hit with duration 0.15, p = 0.5 and the front bar shows the
            // midpoint of pre-hit and current HP. Before any hit barSyncDelta is 0, so the bar
            // fills up from empty.
            float p = Mathf.Clamp01(barSyncTimer / barSyncDuration);
            float newValue = Mathf.Lerp(barSyncDelta, destructibleObject.HP, p);
            hpBarFront.fillAmount = newValue / destructibleObject.MAXHP;
        }

        void TextCheck()
        {
            hpText.text = (int)destructibleObject.HP + "/" + destructibleObject.MAXHP;
        }

        void SetPosition()
        {
            this.transform.position = new Vector3(target.transform.position.x, 0f, target.transform.position.z);
        }

        void FollowTarget()
        {
            // Y is forced to 0 so the bar stays on the floor at any target height.
            targetPosition = new Vector3(target.transform.position.x, 0f, target.transform.position.z);
            this.transform.position = targetPosition;
        }

        public void SetOwner(GameObject owner)
        {
            target = owner;
            destructibleObject = target.GetComponent<DestructibleObject>();
            if(arenaNotification == null)
                arenaNotification = FindObjectOfType(typeof(ArenaNotification)) as ArenaNotification;

            SetPosition();
        }
    }
}
