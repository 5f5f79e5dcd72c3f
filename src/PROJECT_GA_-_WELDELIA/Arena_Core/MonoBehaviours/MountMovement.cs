/*
 * Moves a mount every frame, either from keyboard or on-screen joystick input, or forward at a
 * boosted speed during a bear charge. Update first turns deferred blink skills into instant
 * sphere-cast-limited jumps and switches to the flying collision mask if needed. It then runs
 * either the charge step or the input chain ReadInput → UpdateInput → UpdateMovement. That chain
 * passes its data through inputInfo, inputDirection and targetSpeedScale. Movement always advances
 * along the current facing; input sets the speed scale and steers the rotation. StopMoving pauses
 * all of this for a given delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CnControls;
using GA.Core;
using GA.Db;
using GA.Network;

namespace GA
{
    /// <summary>
    /// MountSettings is required on the object, though this class reads its settings through
    /// mountStats.
    /// </summary>
    [RequireComponent(typeof(MountSettings))]
    public class MountMovement : MonoBehaviour
    {
        #region Data

        /// <summary>
        /// This gates the whole of Update. InitComponents sets it back to true, so OnEnable
        /// re-enables movement even during a pending StopMoving delay.
        /// </summary>
        private bool isMovable;
        private bool isMoving;

        public Vector3 Velocity { get; private set; }

        private bool isCharging = false;
        /// <summary>
        /// curSpeedScale eases toward targetSpeedScale at a rate of 3 × deltaTime per frame.
        /// </summary>
        private float curSpeedScale, targetSpeedScale;
        /// <summary>
        /// Outside the Tutorial scene this is speed_plus / 100, so 50 gives 0.5. In the Tutorial
        /// scene only Tutorial_SetCharging sets it, to 1.
        /// </summary>
        private float chargingSpeedFactor;

        private Transform myTransform;
        private Quaternion rotation;
        private InputInfo inputInfo;

        /// <summary>
        /// The smoothed facing goal that rotation follows. Start points it at the world origin.
        /// </summary>
        private Vector3 mountTargetDirection;
        private Vector3 inputDirection;
        
        private MountStats mountStats;
        
        [SerializeField]
        private MovementSettings mountMovementSettings;
        [SerializeField]
        private MountSkillManager mountSkillManager;
        [SerializeField]
        private NetworkMountSkillManager networkMountSkillManager;

        private RaycastHit rayHit;

        /// <summary>
        /// Starts as the Move mask and becomes the Fly mask once a Flying skill exists. Nothing
        /// here switches it back.
        /// </summary>
        private LayerMask curLayerValues;

        public bool IsMoving
        {
            get { return isMoving; }
        }

        #endregion

        #region Monobehaviour Event Functions

        private void OnEnable()
        {
            InitComponents();
        }

        /// <summary>
        /// myTransform is assigned only here, and Update and Blink depend on it. This relies on
        /// Unity calling Start before the first Update. Start also registers this component on
        /// mountStats.
        /// </summary>
        private void Start()
        {
            isMoving = false;

            InitComponents();
            InitCamera();

            myTransform = transform;
            rotation = myTransform.rotation;
            curLayerValues = LayerValues.Masks.Move;
            mountTargetDirection = Vector3.Normalize(-transform.position);

            mountStats.mountMovement = this;
        }

        #endregion

        private void InitComponents()
        {
            isMovable = true;

            mountStats = GetComponent<MountStats>();
            mountMovementSettings = mountStats.Move;
            mountSkillManager = GetComponent<MountSkillManager>();
            networkMountSkillManager = GetComponent<NetworkMountSkillManager>();
        }

        /// <summary>
        /// The camera follows only the local networked player or an offline player mount.
        /// </summary>
        private void InitCamera()
        {
            if (mountStats.networkMountManager != null && mountStats.networkMountManager.IsLocalPlayer)
                Camera.main.GetComponent<MountCamera>().SetFollowTarget(transform);
            else if (mountStats.mountManager != null && mountStats.mountManager.isPlayer)
                Camera.main.GetComponent<MountCamera>().SetFollowTarget(transform);
        }

        /// <summary>
        /// Blink and fly checks run before the charge check. BearChargeCheck then decides this
        /// frame's branch, so a charge that ended last frame hands control back to input here.
        /// </summary>
        private void Update()
        {
            if (isMovable)
            {
                // NOTE:
                // Input flags for some skills

                // Non-hold type skills

                Blink(SkillType.BoltForm);
                Blink(SkillType.ITM_BlinkBackward);

                FlySkillCheck();

                // Hold type skills 
                BearChargeCheck();

                if (isCharging)
                {
                    UpdateChargingMovement();
                }
                else
                {
                    ReadInput();
                    UpdateInput();
                    UpdateMovement();
                }
            }
        }

        /// <summary>
        /// The skill's deferred flag is the hold signal. When ChargeImpactLogic clears it, the next
        /// frame sets isCharging to false.
        /// </summary>
        private void BearChargeCheck()
        {
            var charge = mountStats.GetSkill(SkillType.Charge);
            if (charge != null)
            {
                if (charge.deferred)
                {
                    isMoving = true;
                    isCharging = true;

                    MountCamera.Shake("BearChargeRun");

                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Tutorial")
                        chargingSpeedFactor = charge.speed_plus / 100.0f;
                }
                else
                {
                    isCharging = false;
                }
            }
        }

        /// <summary>
        /// Ends the charge: it clears the deferred flag and notifies whichever skill managers
        /// exist. The local networked player also sends UpdateConfirmActiveSkill with a fixed skill
        /// index.
        /// </summary>
        private void ChargeImpactLogic()
        {
            isMoving = false;

            if (mountStats.GetSkill(SkillType.Charge) != null)
                mountStats.GetSkill(SkillType.Charge).deferred = false;

            if (mountStats.networkMountManager != null && mountStats.networkMountManager.IsLocalPlayer)
            {
                networkMountSkillManager.OnBearChargeImpact();

                var packet = new GAPacket(CustomEventCode.UpdateConfirmActiveSkill);
                int skillIndex = 17;
                packet.SetInt(skillIndex);
                PhotonNetwork.Instance.Send(packet);
            }

            if (mountSkillManager != null)
            {
                mountSkillManager.OnBearChargeImpact();
            }
        }

        private void FlySkillCheck()
        {
            var fly = mountStats.GetSkill(SkillType.Flying);
            if (fly != null) curLayerValues = LayerValues.Masks.Fly;
        }

        /// <summary>
        /// Fires once per deferred activation. In the networked case the flag is cleared here; in
        /// the offline case the skill manager is asked to trigger it.
        /// </summary>
        private void Blink(SkillType skillType)
        {
            var skill = skillType;
            if (mountStats.GetSkill(skill) != null && mountStats.GetSkill(skill).deferred)
            {
                if (mountSkillManager != null)
                    mountSkillManager.TriggerDeferredSkill(skillType);
                else if (networkMountSkillManager != null)
                    mountStats.GetSkill(skill).deferred = false;

                Vector3 blinkDirection = myTransform.forward;
                if (skillType == SkillType.ITM_BlinkBackward)
                    blinkDirection = -blinkDirection;

                RaycastHit hit;

                Vector3 blinkDisplacement = Vector3.zero;
                float offset = mountMovementSettings.bodyWidth;
                float range = mountStats.GetSkill(skill).offset_distance;
                // The sphere has the body's width as its radius, so the body stops short of an
                // obstacle. Example: range 5, obstacle hit 3 away, width 0.5 gives a 2.5 jump.
                if (Physics.SphereCast(myTransform.position, offset, blinkDirection, out hit, range, LayerValues.Masks.Move))
                {
                    float displacementMag = Vector3.Magnitude(hit.point - myTransform.position) - offset;
                    blinkDisplacement = displacementMag * blinkDirection;
                }
                else
                {
                    blinkDisplacement = mountStats.GetSkill(skill).offset_distance * blinkDirection;
                }

                myTransform.position += blinkDisplacement;
            }
        }

        /// <summary>
        /// Keys override the joystick. S beats W and D beats A. W+D normalises to (0.707, 0.707)
        /// with scale 1. If no key is held and the axis reads non-zero while no finger is on the
        /// joystick, the input is zeroed and the mount stops.
        /// </summary>
        private void ReadInput()
        {
            Vector3 inputZone = new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"));
            Vector3 inputDir = Vector3.zero;

            if (Input.GetKey(KeyCode.W))
                inputDir.y = 1.0f;
            if (Input.GetKey(KeyCode.S))
                inputDir.y = -1.0f;
            if (Input.GetKey(KeyCode.A))
                inputDir.x = -1.0f;
            if (Input.GetKey(KeyCode.D))
                inputDir.x = 1.0f;

            if(Vector3.Magnitude(inputDir) <= Mathf.Epsilon)
            {
                if (Vector3.Magnitude(inputZone) > 0 && !CnControls.SimpleJoystick.Instance.isFingerOnJoystick)
                {
                    // Reset normalized inputs for Top-down orientation
                    inputInfo.inputX = 0.0f;
                    inputInfo.inputY = 0.0f;

                    inputInfo.inputScale = 0.0f; // Resets scale of movement speed, causing Mount to stop
                    return;
                }
            }
            else
            {
                inputZone = inputDir.normalized;
            }

            // The Vector3 is converted to a Vector2 here, which drops z; z is 0 anyway.
            float d = Vector2.Distance(inputZone, Vector2.zero);

            // Normalize our direction
            float normalizedTargetScale = Mathf.Clamp01(d);

            // Our current input is inconsistent because of the original CnInputManager's joystick mechanics

            inputInfo.inputX = inputZone.x;
            inputInfo.inputY = inputZone.y;

            inputInfo.inputScale = normalizedTargetScale;
        }

        /// <summary>
        /// lockDirection keeps only the dominant axis, and a tie zeroes x. Example: (0.6, 0, 0.8)
        /// becomes (0, 0, 0.8). Otherwise the direction is normalised, and Vector3.Normalize
        /// returns zero for zero input.
        /// </summary>
        private void UpdateInput()
        {
            inputDirection = new Vector3(inputInfo.inputX, 0, inputInfo.inputY);

            if (mountMovementSettings.lockDirection)
            {
                float x = Mathf.Abs(inputDirection.x);
                float z = Mathf.Abs(inputDirection.z);
                inputDirection.z = x > z ? 0 : inputDirection.z;
                inputDirection.x = z >= x ? 0 : inputDirection.x;
            }
            else
            {
                inputDirection = Vector3.Normalize(inputDirection);
            }

            inputDirection *= inputInfo.inputScale;

            // A length of 0–1 that sets the speed target UpdateMovement eases toward.
            targetSpeedScale = inputDirection.magnitude;

            // Keeps the last facing goal while there is no input.
            if (inputDirection != Vector3.zero)
                mountTargetDirection = inputDirection;
        }

        public void Tutorial_SetCharging()
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Tutorial")
            {
                isCharging = true;
                chargingSpeedFactor = 1.0f;
            }
        }

        /// <summary>
        /// Example: moveSpeed 5 with bonusMoveSpeed 1 gives 6, and a negative sum clamps to 0. At
        /// 60 fps curSpeedScale covers about 5% of the remaining gap each frame. Velocity follows
        /// myTransform.forward, not the input.
        /// </summary>
        protected virtual void UpdateMovement()
        {
            var moveSpeed = mountMovementSettings.moveSpeed + mountMovementSettings.bonusMoveSpeed;
            if(moveSpeed < 0)
            {
                moveSpeed = 0;
            }
            Vector3 mountForwardDir = myTransform.forward;
            curSpeedScale = Mathf.Lerp(curSpeedScale, targetSpeedScale, Time.deltaTime * 3.0f);

            Velocity = mountForwardDir * moveSpeed * curSpeedScale;

            Vector3 displacement = Velocity * Time.deltaTime;

            // Velocity can stay non-zero while curSpeedScale decays, but the mount does not move
            // without input.
            if (Vector3.Magnitude(inputDirection) < 0.01f)
                displacement = Vector3.zero;

            //map and fly
            float posRadius = mountMovementSettings.bodyWidth;
            Vector3 originPosition = myTransform.position - displacement;
            float castDist = 2 * Vector3.Magnitude(displacement);
            // Two or more Fly-mask hits ahead cancel the step entirely.
            RaycastHit[] hits = Physics.SphereCastAll(myTransform.position, posRadius, mountForwardDir, castDist, LayerValues.Masks.Fly);
            if (hits.Length >= 2)
            {
                displacement = Vector3.zero;
            }
            // For a unit dir, dir × (d × dir) equals d − (d·dir)·dir. The double cross removes the
            // part pushing into the surface, so the mount slides along walls.
            if (Physics.SphereCast(originPosition, posRadius, mountForwardDir, out rayHit, castDist, curLayerValues))
            {
                Vector3 dir = Vector3.Normalize(new Vector3(rayHit.normal.x, 0, rayHit.normal.z));
                displacement = Vector3.Cross(displacement, dir);
                displacement = Vector3.Cross(dir, displacement);
            }

            if (Physics.SphereCast(originPosition, posRadius, displacement, out rayHit, castDist, curLayerValues))
            {
                // Example: a step of 0.1 gives castDist 0.2. A hit at 0.15 gives (0.15 − 0.1) /
                // 0.2 = 0.25, so the step shrinks to 0.025.
                float disturb = (rayHit.distance - Vector3.Magnitude(displacement)) / castDist;
                displacement *= disturb;
            }

            myTransform.position += displacement;

            // A rotationSpeed of 0 or less snaps straight to the goal instead of slerping.
            mountTargetDirection = Vector3.Lerp(mountTargetDirection, inputDirection, mountMovementSettings.rotationSpeed * Time.deltaTime);
            if (mountTargetDirection != Vector3.zero)
            { 
                rotation = Quaternion.LookRotation(mountTargetDirection, Vector3.up);
                if (mountMovementSettings.rotationSpeed > 0)
                {
                    myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, mountMovementSettings.rotationSpeed * Time.deltaTime);
                }
                else
                {
                    myTransform.rotation = rotation;
                }
            }

            // isMoving follows the input magnitude, not the actual displacement.
            if (Vector3.Magnitude(inputDirection) > 0.01f)
                isMoving = true;
            else
                isMoving = false;
        }

        /// <summary>
        /// Ignores input and easing, and always moves forward. Example: moveSpeed 6 with a factor
        /// of 0.5 on a base of 6 gives 6 + 3 = 9 units per second.
        /// </summary>
        private void UpdateChargingMovement()
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Tutorial")
            {
                if (mountStats.GetSkill(SkillType.Charge) != null)
                    chargingSpeedFactor = mountStats.GetSkill(SkillType.Charge).speed_plus / 100.0f;
            }

            var moveSpeed = mountMovementSettings.moveSpeed + mountMovementSettings.bonusMoveSpeed;
            var currMoveSpeed = mountStats.MountSettings.MovementSettings.moveSpeed * chargingSpeedFactor;

            if (moveSpeed < 0)
            {
                moveSpeed = 0;
            }
            Vector3 mountForwardDir = myTransform.forward;
            Velocity = mountForwardDir * (moveSpeed + currMoveSpeed);
            Vector3 displacement = Velocity * Time.deltaTime;

            //map and fly
            float posRadius = mountMovementSettings.bodyWidth;
            Vector3 originPosition = myTransform.position - displacement;
            float castDist = 2 * Vector3.Magnitude(displacement);
            RaycastHit[] hits = Physics.SphereCastAll(myTransform.position, posRadius, mountForwardDir, castDist, LayerValues.Masks.Fly);
            if (hits.Length >= 2)
            {
                displacement = Vector3.zero;
            }
            if (Physics.SphereCast(originPosition, posRadius, mountForwardDir, out rayHit, castDist, curLayerValues))
            {
                Vector3 dir = Vector3.Normalize(new Vector3(rayHit.normal.x, 0, rayHit.normal.z));
                displacement = Vector3.Cross(displacement, dir);
                displacement = Vector3.Cross(dir, displacement);

                // Any collider other than the mount's own ends the charge on impact.
                if (!rayHit.collider.transform.Equals(this.transform))
                {
                    ChargeImpactLogic();

                }
            }


            myTransform.position += displacement;
        }

        /// <summary>
        /// A second call does not extend the first. Whichever coroutine finishes first turns
        /// movement back on.
        /// </summary>
        public void StopMoving(float delay)
        {
            StartCoroutine(_StopMoving(delay));
        }

        private IEnumerator _StopMoving(float delay)
        {
            isMovable = false;
            yield return new WaitForSeconds(delay);
            isMovable = true;
        }
    }
}
