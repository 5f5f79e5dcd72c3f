/*
 * Drives an AI mount without player input. A state machine of Wander, Chase and Idle, started
 * according to botType, picks a goal on every physics step. Wander heads to a random point and
 * picks a new one on arrival or after 5 seconds. Chase steers at the nearest other mount and gives
 * up after 4 seconds or when the target's Hp reaches zero. UpdateMovement then turns the body
 * toward the goal and moves it along its own forward axis, using sphere casts against the Move
 * mask to slide along obstacles or stop short of them. botStateTimer, which ChangeBotState resets,
 * times each state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GA
{
    [RequireComponent(typeof(MountSettings))]
    public class MountMovementBot : MonoBehaviour
    {
        bool isCharging;
        private float currentSpeed = 0.0f;
        private float targetSpeed = 0.0f;
        private Transform myTransform;
        private Quaternion rotation;
        private InputInfo inputInfo;
        private Vector3 direction;
        private Vector3 inputDirection;

        private MountStats mountStats;

        private RaycastHit rayHit;

        private LayerMask curLayerValues;


        JoystickListener joystickListener;

        private Vector3 destination = new Vector3(0, 0, 100);
        Vector3 movementAxis = Vector3.zero;

        [SerializeField]
        public BotType botType = BotType.Wanderer;

        /// <summary>
        /// The bot starts Idle; Start or the first UpdateMovement moves it into the state that
        /// matches botType.
        /// </summary>
        private BotStates botState = BotStates.Idle;

        [SerializeField]
        public float movementSpeed = 1;
        [SerializeField]
        private float distanceDelta = 3f;

        public enum BotType
        {
            Smart,
            Wanderer,
            Idle,
            KillPlayer
        }

        public enum BotStates
        {
            Chase,
            Wander,
            Idle
        }

        private Db.MovementSettings moveSetting;

        MountSkillManager mountSkillManager;

        /// <summary>
        /// OnEnable runs before Start and again on every re-enable, so moveSetting is refreshed
        /// from MountStats each time the bot is switched on. A MountStats on the same object is
        /// required.
        /// </summary>
        void OnEnable()
        {
            InitComponents();
        }

        // Use this for initialization
        void Start()
        {
            InitComponents();
            joystickListener = JoystickListener.Instance;

            myTransform = transform;
            rotation = myTransform.rotation;

            direction = Vector3.forward;
            curLayerValues = (int)LayerValues.Masks.Move;

            // BotType.Idle enters no state here, so the bot stays Idle. KillPlayer goes into Chase
            // through ChasePlayer, which neither resets the timer nor starts the move animation.
            if (botType == BotType.Wanderer)
            {
                ChangeBotState(BotStates.Wander);
            }
            else if (botType == BotType.Smart)
            {
                ChangeBotState(BotStates.Chase);
            }
            else if (botType == BotType.KillPlayer)
            {
                ChasePlayer();
            }
        }

        void InitComponents()
        {
            mountStats = GetComponent<MountStats>();
            this.moveSetting = mountStats.Move;
            this.mountSkillManager = GetComponent<MountSkillManager>();
        }

        void FixedUpdate()
        {
            UpdateMovement();
            // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step, so the timer and
            // each movement step advance in physics time.
            botStateTimer += Time.deltaTime;
        }

        void UpdateInput()
        {
            inputDirection = new Vector3(inputInfo.inputX, 0, inputInfo.inputY);

            // With lockDirection, only the larger input axis is kept, and on a tie the z axis
            // wins: input (0.8, 0.3) becomes (0.8, 0). Without the lock the vector is normalized,
            // so inputScale alone sets targetSpeed.
            if (moveSetting.lockDirection)
            {
                float x = Mathf.Abs(inputDirection.x);
                float y = Mathf.Abs(inputDirection.z);
                inputDirection.z = ((x > y) ? 0.0f : inputDirection.z);
                inputDirection.x = ((y >= x) ? 0.0f : inputDirection.x);
            }
            else
            {
                inputDirection = Vector3.Normalize(inputDirection);
            }
            inputDirection *= inputInfo.inputScale;

            targetSpeed = inputDirection.magnitude;
            if (inputDirection != Vector3.zero)
            {
                direction = inputDirection;
            }
        }


        /// <summary>
        /// Restarts itself every 6 seconds, each time setting movementScale to 1 and choosing a new
        /// random destination.
        /// </summary>
        private IEnumerator DebugMove()
        {

            movementScale = 1;
            ChooseRandomPoint();

            yield return new WaitForSeconds(6);
            StartCoroutine(DebugMove());
        }


        Transform targetMount;
        MountStats targetMountScript;
        public void ChasePlayer()
        {
            // playerTransform is used as it is; if it is null, Chase falls back to
            // ChooseNearestEnemy on the next UpdateMovement.
            targetMount = playerTransform;
            if (targetMount != null)
            {
                this.targetMountScript = this.targetMount.GetComponent<MountStats>();
            }
            botState = BotStates.Chase;
        }

        public void ChooseRandomPoint()
        {
            // The destination is a random point on the ground plane, inside a 50 by 50 square
            // centred on the world origin.
            destination = new Vector3(Random.Range(-25f, 25f), 0f, Random.Range(-25f, 25f));
        }

        public void ChooseNearestEnemy()
        {


            GameObject[] mounts = GameObject.FindGameObjectsWithTag("MountRoot");

            // Mounts farther than 99999 units are never chosen, and because the comparison is
            // strict, the first of several equally near mounts wins. With no other MountRoot
            // object, targetMount and targetMountScript stay null.
            float minDistance = 99999;

            Transform nearestMount = null;
            targetMount = null;
            this.targetMountScript = null;

            foreach (GameObject go in mounts)
            {
                // Skipping this bot's own object keeps it from choosing itself as the target.
                if (gameObject == go)
                {
                    continue;
                }
                float curDistance = Vector3.Distance(transform.position, go.transform.position);
                if (curDistance < minDistance)
                {
                    nearestMount = go.transform;
                    minDistance = curDistance;
                }
            }

            targetMount = nearestMount;

            if (targetMount != null)
            {
                this.targetMountScript = this.targetMount.GetComponent<MountStats>();
            }

        }

        float botStateTimer = 0f;

        /// <summary>
        /// Entering a state picks its goal at once: Chase retargets the nearest mount, Wander picks
        /// a new random point, and Idle picks nothing. Re-entering the same state still picks again
        /// and resets botStateTimer.
        /// </summary>
        public void ChangeBotState(BotStates newState)
        {
            botState = newState;
            if (botState == BotStates.Chase)
            {
                this.ChooseNearestEnemy();
            }
            else if (botState == BotStates.Wander)
            {
                this.ChooseRandomPoint();
            }

            UpdateAnimation();

            botStateTimer = 0f;
        }

        public void ChangeBotType(BotType newBotType)
        {
            botType = newBotType;
        }

        public void ChangeSpeed(float newSpeed)
        {
            movementSpeed = newSpeed;
        }


        // based on the current state, update the animation
        public void UpdateAnimation()
        {
            // Only starts the move animation; any other state, or a movementSpeed of zero, plays
            // nothing here.
            if (botState == BotStates.Chase || botState == BotStates.Wander)
            {
                if (movementSpeed != 0)
                {
                    this.mountStats.mountAnimManager.PlayAnim(MountAnim.Move);
                }
            }
        }


        Transform playerTransform;

        /*
        * Update the movement based on the current state
        */
        protected virtual void UpdateMovement()
        {
            if (botState == BotStates.Wander)
            {
                // Wander steers toward destination. Coming within distanceDelta (3 by default), or
                // spending 5 seconds in the state, ends it: a Wanderer picks a new point, a Smart
                // bot switches to Chase, and other types keep the old point and timer.
                movementAxis = Vector3.Normalize(destination - myTransform.position);
                float curDistance = Vector3.Distance(myTransform.position, destination);

                if (curDistance < distanceDelta || botStateTimer >= 5.0f)
                {
                    if (botType == BotType.Wanderer)
                    {
                        ChangeBotState(BotStates.Wander);
                    }
                    else if (botType == BotType.Smart)
                    {
                        ChangeBotState(BotStates.Chase);
                    }
                }
            }
            else if (botState == BotStates.Chase)
            {
                // Without a target this step only retargets, and movementAxis keeps its previous
                // value.
                if (targetMount == null)
                {
                    ChooseNearestEnemy();
                }
                else
                {
                    // set the movement axis toward the current target
                    movementAxis = Vector3.Normalize(targetMount.position - myTransform.position);

                    // if the chase goes on for too long
                    // OR the target is dead, go back to wandering
                    if ((botStateTimer >= 4.0f) || (this.targetMountScript.Hp <= 0f))
                    {
                        // KillPlayer bots never leave Chase, even after the target's Hp reaches
                        // zero.
                        if (botType != BotType.KillPlayer)
                        {
                            ChangeBotState(BotStates.Wander);
                        }
                    }
                }
            }
            else if (botState == BotStates.Idle)
            {
                // Idle moves on only for Wanderer and Smart bots; a BotType.Idle bot stays here.
                if (botType == BotType.Wanderer)
                {
                    ChangeBotState(BotStates.Wander);
                }
                else if (botType == BotType.Smart)
                {
                    ChangeBotState(BotStates.Chase);
                }
            }

            currentSpeed = movementSpeed;

            // The step length is moveSpeed × movementSpeed × 3 × deltaTime along the body's
            // forward axis, not along movementAxis. With moveSpeed 2, movementSpeed 1 and a 0.02 s
            // step, the bot moves 0.12 units. movementAxis only steers through direction and the
            // rotation below, so a bot with a nonzero movementSpeed keeps moving forward even
            // while Idle.
            float speedBuffMultiply = 3;

            float speedMult = currentSpeed * speedBuffMultiply;
            Vector3 feetDirection = myTransform.forward;

            direction = Vector3.Lerp(direction, movementAxis, moveSetting.rotationSpeed * Time.deltaTime);

            Vector3 movement = moveSetting.moveSpeed * speedMult * feetDirection * Time.deltaTime;
            float bodyWidth = moveSetting.bodyWidth;

            // The casts start one step behind the body and reach two steps, covering from one step
            // behind it to one step ahead.
            Vector3 pivotPoint = myTransform.position - movement;
            float radius = 2f * Vector3.Magnitude(movement);

            if (Physics.SphereCast(pivotPoint, bodyWidth, feetDirection, out rayHit, radius, curLayerValues))
            {
                // On a forward hit, the double cross product with the flattened unit hit normal n
                // gives m − n(n·m). This removes the part of the step that pushes into the
                // surface, so the bot slides along it.
                Vector3 cross = Vector3.Normalize(new Vector3(rayHit.normal.x, 0, rayHit.normal.z));

                movement = Vector3.Cross(movement, cross);
                movement = Vector3.Cross(cross, movement);
            }

            if (Physics.SphereCast(pivotPoint, bodyWidth, movement, out rayHit, radius, curLayerValues))
            {
                // A hit along the step, whether slid or not, shortens it: scale = (hit distance −
                // step length) / radius. With a step of 0.1, radius 0.2 and a hit at 0.15, the
                // step becomes 0.025. A hit nearer than one step length gives a negative scale and
                // moves the bot back.
                float scale = (rayHit.distance - Vector3.Magnitude(movement)) / radius;
                movement *= scale;
            }

            myTransform.position += movement;

            if (direction != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(direction, Vector3.up);
                // A positive rotationSpeed turns the body smoothly; zero or less snaps it straight
                // to direction.
                if (moveSetting.rotationSpeed > 0.0f)
                {
                    myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, moveSetting.rotationSpeed * Time.deltaTime);
                }
                else
                {
                    myTransform.rotation = rotation;
                }
            }
        }

        // bot movement
        float movementScale = 0;
    }
}
