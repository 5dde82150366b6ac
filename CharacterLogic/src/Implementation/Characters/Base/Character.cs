/*
 * Drives a physics-based Unity character from intent set by callers: the move methods store a
 * wanted horizontal direction and Jump stores a jump state that a timer later clears. Each physics
 * step FixedUpdate turns that state into velocity, probing ground with a downward sphere cast and
 * walls with sideways capsule casts. On the ground it pushes toward the wanted direction or brakes
 * to rest (or to the velocity of the rigidbody underneath), then clamps horizontal speed; in the
 * air it applies limited air control and clamps total speed. The required HealthProperty ties in
 * life and death: depleting it deactivates the object and raises CharacterKilled, while Respawn
 * restores health, reactivates the object and raises CharacterRespawned. Start must run first,
 * since it caches the rigidbody, collider and health property that every later step reads, and it
 * ends by calling the subclass's Initialize.
 */
using System;
using CharacterLogic.Interface;
using CharacterLogic.Interface.Args;
using DamageSystem.Base;
using UnityEngine;

namespace CharacterLogic.Implementation.Characters.Base
{
    /// <summary>
    /// Base for movable characters: physics movement, ground and air control, jump variants, sounds
    /// and impact effects.
    /// </summary>
    [RequireComponent(typeof (Rigidbody))]
    [RequireComponent(typeof (AudioSource))]
    [RequireComponent(typeof (CapsuleCollider))]
	[RequireComponent(typeof(HealthProperty))]
    public abstract class Character : MonoBehaviour, ICharacter
    {
        /// <summary>
        /// Jump request that FixedUpdate applies each physics step until the jump timer or button
        /// release resets it.
        /// </summary>
        protected enum JumpStatus
        {
            /// <summary>
            /// FixedUpdate runs GroundedCheck only in this state; each of the other three forces
            /// Grounded to false for that step.
            /// </summary>
            NotJumping,
            NormalJump,
            DoubleJump,
            Walljump
        }

        /// <summary>
        /// Layers hit by the sideways capsule casts in HasAdjacentObject and IsMovingAgainstObject.
        /// </summary>
        [SerializeField]
        private LayerMask AdjecantObjectDetectionLayerMask;

        /// <summary>
        /// Read only by HasAdjacentObject; IsMovingAgainstObject always casts a fixed distance of
        /// 1.
        /// </summary>
        [SerializeField]
        private float AdjacentObjectsRaycastDistance = 0.1f;
        
        /// <summary>
        /// Multiplier on the airborne impulse; at 0, steering in the air adds no force.
        /// </summary>
        [SerializeField]
        private float AirControl;
        
        /// <summary>
        /// Length of the downward sphere cast in GroundedCheck.
        /// </summary>
        [SerializeField]
        private float CfgGroundCheckDistance;

        /// <summary>
        /// Written by both HasAdjacentObject and IsMovingAgainstObject, so it holds the hit from
        /// whichever cast ran last; the wall-jump case reads its normal.
        /// </summary>
        protected RaycastHit AdjacentObjectHitInfo;

        /// <summary>
        /// Seconds until the Invoke started by StartJumpTimer returns the state to NotJumping.
        /// </summary>
        [SerializeField]
        private float CfgJumpTime = 0.2f;

        /// <summary>
        /// Set as vertical speed on every step of a normal or double jump, and used as the scale of
        /// the wall-jump vector.
        /// </summary>
        [SerializeField]
        private float CfgJumpVelocity = 10f;

        [SerializeField]
        private LayerMask CfgGroundCheckLayers;
        
        [SerializeField]
        protected Transform CollisionEffect;

        [SerializeField]
        protected AudioClip CollisionSound;

        /// <summary>
        /// Only an x of about ±1 counts as a movement request in FixedUpdate; its x also scales the
        /// force that is applied.
        /// </summary>
        protected Vector3 CurrentWantedMovementDirection;

        [SerializeField]
        protected bool DoubleJumpEnabled;

        private float _distanceToGround;

        /// <summary>
        /// Cleared by a double jump and set again only while grounded, so one double jump per
        /// airtime.
        /// </summary>
        protected bool DoubleJumpReady = true;
        
        /// <summary>
        /// Velocity change per physics step on the ground, and the base for the air-control
        /// impulse.
        /// </summary>
        [SerializeField]
        private float HorizontalSpeed;
        
        [SerializeField]
        private AudioClip JumpSound;
        
        /// <summary>
        /// Cap on the whole airborne velocity, vertical part included.
        /// </summary>
        [SerializeField]
        private float MaxAirSpeed;
        
        /// <summary>
        /// Air control adds force only while |velocity.x| is below this value, unless the input
        /// reverses the current motion.
        /// </summary>
        [SerializeField]
        private float MaxAirSpeedThroughAirControl;
        
        [SerializeField]
        private float MaxGroundSpeed;

        /// <summary>
        /// Filled by GroundedCheck; its rigidbody decides whether ground braking targets zero or
        /// the velocity of the surface below.
        /// </summary>
        protected RaycastHit GroundHitInfo;

        /// <summary>
        /// Set only by GroundedCheck and cleared by each jump state; it picks the ground or air
        /// branch of FixedUpdate.
        /// </summary>
        protected bool Grounded;
        
        protected Vector3 TempVelocity;

        protected Collider ThisCollider;

        protected Rigidbody ThisRigidbody;

        protected Transform ThisTransform;

        [SerializeField]
        protected float VelocityThreshholdForCollisionEffect = 3f;
        
        [SerializeField]
        protected AudioClip WalkSound;

        /// <summary>
        /// Set by Jump and returned to NotJumping either by the timer or by an End call.
        /// </summary>
        protected JumpStatus WantedJumpBehaviour;

        #region ICharacter Members

        public event DestroyedEventHandler CharacterInstanceDestroyed;
        public event KilledEventHandler CharacterKilled;
        public event RespawnedEventHandler CharacterRespawned;

        /// <summary>
        /// Returns Unity's own reference, so after the object is destroyed it tests false even
        /// though this instance still exists.
        /// </summary>
        public GameObject CharacterGameObject
        {
            get { return gameObject; }
        }

        public IHealthProperty CharacterHealthProperty { get; protected set; }

        /// <summary>
        /// Looks up the component on every call, unlike the ThisRigidbody field cached in Start.
        /// </summary>
        public Rigidbody CharacterRigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public Transform CharacterTransform
        {
            get { return transform; }
        }

        /// <summary>
        /// Begin picks, in order: ground jump, wall jump if something is adjacent, else double jump
        /// if enabled and ready. End cancels an active jump early.
        /// </summary>
        public void Jump(JumpArgs args)
        {
            if (args.Status == JumpArgs.JumpControlStatus.Begin)
            {
                // Requiring NotJumping means a second Begin during a ground jump falls through to
                // the wall-jump or double-jump checks.
                if (Grounded == true && WantedJumpBehaviour == JumpStatus.NotJumping)
                {
                    if (args.Status == JumpArgs.JumpControlStatus.Begin)
                    {
                        PlayJumpSound();
                        WantedJumpBehaviour = JumpStatus.NormalJump;
                        StartJumpTimer();
                    }
                }
                else
                {
                    // Checked before the double jump, so a wall contact in the air never uses up
                    // DoubleJumpReady.
                    if (HasAdjacentObject())
                    {
                        if (args.Status == JumpArgs.JumpControlStatus.Begin)
                        {
                            PlayJumpSound();
                            WantedJumpBehaviour = JumpStatus.Walljump;
                            StartJumpTimer();
                        }
                    }
                    else
                    {
                        if (DoubleJumpEnabled == true && DoubleJumpReady == true)
                        {
                            if (args.Status == JumpArgs.JumpControlStatus.Begin)
                            {
                                DoubleJumpReady = false;
                                PlayJumpSound();
                                WantedJumpBehaviour = JumpStatus.DoubleJump;
                                StartJumpTimer();
                            }
                        }
                    }
                }
            }
            else
            {
                // End with no active jump does nothing.
                if (args.Status == JumpArgs.JumpControlStatus.End &&
                    WantedJumpBehaviour != JumpStatus.NotJumping)
                {
                    ResetWantedJumpBehaviour();
                    // Cancelling the pending reset matters: otherwise this jump's timer could fire
                    // during a later jump and cut it short.
                    StopJumpTimer();
                }
            }
        }

        public void Kill()
        {
            // Depleting health raises LifepointsDepleted, which deactivates the object and raises
            // CharacterKilled.
            CharacterHealthProperty.Health = 0;
        }

        /// <summary>
        /// Clears motion so fall speed from the death does not carry over, then restores full
        /// health before reactivating.
        /// </summary>
        public void Respawn(Vector3 position)
        {
            transform.position = position;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            CharacterHealthProperty.Health = CharacterHealthProperty.MaxHealth;
            // The object was deactivated when health ran out, so it is reactivated only after
            // health and motion are reset.
            gameObject.SetActive(true);
            if (CharacterRespawned != null)
            {
                CharacterRespawned(this, new CharacterRespawnedEventArgs(this));
            }
        }
        
        public void StartMoveLeft()
        {
            CurrentWantedMovementDirection = -Vector3.right;
        }

        /// <summary>
        /// The stored x is -speed, so for example speed 2 gives x = -2, which
        /// GetCurrentWantedMovementDirectionX maps to 0, and on the ground the character brakes
        /// instead of moving.
        /// </summary>
        public void StartMoveLeft(float speed)
        {
            CurrentWantedMovementDirection = -Vector3.right*speed;
        }

        public void StartMoveRight()
        {
            CurrentWantedMovementDirection = Vector3.right;
        }

        public void StartMoveRight(float speed)
        {
            CurrentWantedMovementDirection = Vector3.right*speed;
        }

        /// <summary>
        /// Zero intent makes FixedUpdate brake on the ground and stop adding air control.
        /// </summary>
        public void StopMoving()
        {
            CurrentWantedMovementDirection = Vector3.zero;
        }
        #endregion

        /// <summary>
        /// Called at the end of Start, after the base fields are cached and the health events are
        /// hooked.
        /// </summary>
        protected abstract void Initialize();

        /// <summary>
        /// Clamps to 0.1 below the limit, e.g. MaxGroundSpeed 5 and x = -7 gives x = -4.9; y is
        /// untouched.
        /// </summary>
        protected void EnforceHorizontalSpeedLimit()
        {
            // Positive only when |x| exceeds the limit; with MaxGroundSpeed 5, x = 5.3 gives 0.3
            // and a clamp to 4.9.
            var overshootSpeed = Mathf.Abs(ThisRigidbody.velocity.x) - MaxGroundSpeed;

            if (overshootSpeed > 0)
            {
                TempVelocity = ThisRigidbody.velocity;

                if (TempVelocity.x > 0)
                {
                    TempVelocity.x = MaxGroundSpeed - 0.1f;
                }
                else
                {
                    TempVelocity.x = -MaxGroundSpeed + 0.1f;
                }

                ThisRigidbody.velocity = TempVelocity;
            }
        }

        /// <summary>
        /// Clamps the whole velocity vector, vertical included, to 0.1 below MaxAirSpeed.
        /// </summary>
        protected void EnforceInAirSpeedLimit()
        {
            if (ThisRigidbody.velocity.magnitude > MaxAirSpeed)
            {
                // ClampMagnitude keeps the direction and shortens the vector, e.g. MaxAirSpeed 10
                // and speed 12 gives speed 9.9.
                ThisRigidbody.velocity = Vector3.ClampMagnitude(ThisRigidbody.velocity, MaxAirSpeed - 0.1f);
            }
        }

        /// <summary>
        /// Only unit-length intents map to ±1; StartMoveLeft/Right with speed other than 1 yields 0
        /// here.
        /// </summary>
        protected int GetCurrentWantedMovementDirectionX()
        {
            // A tolerance of 0.01 accepts float noise, e.g. 0.995 still maps to 1.
            if (Math.Abs(CurrentWantedMovementDirection.x - 1.0f) < 0.01)
            {
                return 1;
            }

            if (Math.Abs(CurrentWantedMovementDirection.x - (-1.0f)) < 0.01)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// The sign of the actual x velocity; exactly zero gives 0.
        /// </summary>
        protected int GetMovementDirectionX()
        {
            var directionX = 0;

            if (ThisRigidbody.velocity.x > 0)
            {
                directionX = 1;
            }
            else
            {
                if (ThisRigidbody.velocity.x < 0)
                {
                    directionX = -1;
                }
            }

            return directionX;
        }

        /// <summary>
        /// Casts the collider's capsule a short way left, then right; on a hit
        /// AdjacentObjectHitInfo keeps the surface normal used by the wall jump.
        /// </summary>
        protected bool HasAdjacentObject()
        {
            // The capsule runs from the object's origin up by the collider's height, with a radius
            // 0.1 below its half-width; a hit on the left skips the right cast.
            if (Physics.CapsuleCast(
                        transform.TransformPoint(Vector3.zero),
                        transform.TransformPoint(new Vector3(0,ThisCollider.bounds.size.y,0)),
                        ThisCollider.bounds.extents.x-0.1f,
                        -Vector3.right,
                        out AdjacentObjectHitInfo,
                        AdjacentObjectsRaycastDistance,
                        AdjecantObjectDetectionLayerMask) == false)
            {
                // Reached only when the left cast missed, so a hit here overwrites
                // AdjacentObjectHitInfo with the right-side hit.
                if (Physics.CapsuleCast(
                            transform.TransformPoint(Vector3.zero),
                            transform.TransformPoint(new Vector3(0, ThisCollider.bounds.size.y, 0)),
                            ThisCollider.bounds.extents.x - 0.1f,
                            Vector3.right,
                            out AdjacentObjectHitInfo,
                            AdjacentObjectsRaycastDistance,
                            AdjecantObjectDetectionLayerMask) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Casts one unit along the actual motion, then along the wanted direction; with zero
        /// direction the cast vector is zero.
        /// </summary>
        protected bool IsMovingAgainstObject()
        {
            var directionX = GetMovementDirectionX();
            var wantedDirectionX = GetCurrentWantedMovementDirectionX();
            // Starts as true and ends false only if both casts miss.
            var result = true;
            var directionVector = new Vector3(directionX, 0, 0);
            var wantedDirectionVector = new Vector3(wantedDirectionX, 0, 0);

            // Direction from the actual velocity sign; a hit here skips the cast along the wanted
            // direction.
            if (Physics.CapsuleCast(
                        transform.TransformPoint(Vector3.zero),
                        transform.TransformPoint(new Vector3(0, ThisCollider.bounds.size.y, 0)),
                        ThisCollider.bounds.extents.x - 0.1f,
                        directionVector,
                        out AdjacentObjectHitInfo,
                        1,
                        AdjecantObjectDetectionLayerMask) == false)
            {
                if (Physics.CapsuleCast(
                            transform.TransformPoint(Vector3.zero),
                            transform.TransformPoint(new Vector3(0, ThisCollider.bounds.size.y, 0)),
                            ThisCollider.bounds.extents.x - 0.1f,
                            wantedDirectionVector,
                            out AdjacentObjectHitInfo,
                            1,
                            AdjecantObjectDetectionLayerMask) == false)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// A sound on every contact; the effect only above the speed threshold, oriented along the
        /// first contact normal.
        /// </summary>
        protected virtual void OnCollisionEnter(Collision col)
        {
            // The sound is attempted on every contact, whatever the impact speed.
            PlayCollisionSound();
            if (col.relativeVelocity.magnitude > VelocityThreshholdForCollisionEffect)
            {
                // Only the first contact point is used, even when the collision reports several.
                var contact = col.contacts[0];
                var rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
                var pos = contact.point;
                SpawnCollisionEffect(pos, rot);
            }
        }

        protected void PlayCollisionSound()
        {
            // Keeps a dead character, whose health is 0 or less, silent on contact.
            if (CollisionSound && CharacterHealthProperty.Health > 0)
            {
                GetComponent<AudioSource>().PlayOneShot(CollisionSound);
            }
        }

        /// <summary>
        /// Interrupts any looping walk sound; StopWalkSound leaves the jump clip playing.
        /// </summary>
        protected void PlayJumpSound()
        {
            if (!JumpSound)
            {
                return;
            }
            // Stopping first replaces a looping walk clip, and clearing loop keeps the jump clip
            // from repeating.
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().clip = JumpSound;
            GetComponent<AudioSource>().Play();
        }

        protected void PlayWalkSound()
        {
            // Starts the walk loop only when the source is idle, so a jump clip finishes before
            // walking sound resumes.
            if (GetComponent<AudioSource>().isPlaying == false)
            {
                GetComponent<AudioSource>().clip = WalkSound;
                GetComponent<AudioSource>().loop = true;
                GetComponent<AudioSource>().Play();
            }
        }

        /// <summary>
        /// This overload takes the character's own rotation instead of a contact-based one.
        /// </summary>
        protected void SpawnCollisionEffect(Vector3 pos)
        {
            if (CollisionEffect)
            {
                Instantiate(CollisionEffect, pos, ThisTransform.rotation);
            }
        }

        protected void SpawnCollisionEffect(Vector3 pos, Quaternion rot)
        {
            if (CollisionEffect)
            {
                Instantiate(CollisionEffect, pos, rot);
            }
        }

        protected void StopWalkSound()
        {
            if (GetComponent<AudioSource>().isPlaying && 
                (GetComponent<AudioSource>().clip!=JumpSound))
            {
                GetComponent<AudioSource>().Stop();                
            }
        }

        /// <summary>
        /// Dead characters get no movement; jump cases overwrite vertical velocity every step while
        /// the jump timer runs.
        /// </summary>
        private void FixedUpdate()
        {
            if (CharacterHealthProperty.Health <= 0)
            {
                return;
            }

            // A copy of the velocity; the jump cases change only its y before writing it back.
            var velocity = ThisRigidbody.velocity;

            switch (WantedJumpBehaviour)
            {
                case JumpStatus.NotJumping:
                    GroundedCheck();
                    break;

                case JumpStatus.NormalJump:
                    Grounded = false;
                    velocity.y = CfgJumpVelocity;
                    ThisRigidbody.velocity = velocity;
                    break;

                case JumpStatus.DoubleJump:
                    Grounded = false;
                    velocity.y = CfgJumpVelocity;
                    ThisRigidbody.velocity = velocity;
                    break;

                case JumpStatus.Walljump:
                    Grounded = false;
                    // Pushes up and away from the wall: normal (1,0,0) with velocity 10 gives
                    // (10,10,0).
                    ThisRigidbody.velocity = (Vector3.up + AdjacentObjectHitInfo.normal)*CfgJumpVelocity;
                    break;
            }

            if (Grounded)
            {
                // Touching ground is the only thing that re-arms the double jump.
                DoubleJumpReady = true;

                if (GetCurrentWantedMovementDirectionX() != 0)
                {
                    PlayWalkSound();

                    // VelocityChange ignores mass; with HorizontalSpeed 1 and MaxGroundSpeed 5 the
                    // x speed rises by 1 per step, and at 5.5 the clamp below sets it to 4.9.
                    ThisRigidbody.AddForce(Vector3.right*CurrentWantedMovementDirection.x*HorizontalSpeed,
                                           ForceMode.VelocityChange);
                }
                else
                {
                    StopWalkSound();

                    // Unity's implicit bool turns a missing ground rigidbody into false, so the
                    // standstill braking is absolute there.
                    if (GroundHitInfo.rigidbody == false)
                    {
                        // Adds minus the full velocity, so in one step the character stops
                        // completely, vertical motion included.
                        ThisRigidbody.AddForce(-ThisRigidbody.velocity, ForceMode.VelocityChange);
                    }
                    else
                    {
                        // On a moving rigidbody the character brakes to the platform's velocity so
                        // it rides along.
                        ThisRigidbody.AddForce(-(ThisRigidbody.velocity-GroundHitInfo.rigidbody.velocity),ForceMode.VelocityChange);
                    }                    
                }
                // Runs after both the moving and the braking branch.
                EnforceHorizontalSpeedLimit();
            }
            else
            {
                StopWalkSound();

                var moveDirectionX = GetMovementDirectionX();
                var wantedMoveDirection = GetCurrentWantedMovementDirectionX();
                // When a wall lies along the actual or wanted direction, no air control is added,
                // so the character does not push into the wall.
                var movingAgainstObject = IsMovingAgainstObject();

                if (!movingAgainstObject)
                {
                    // Air control adds speed below the cap, or when steering against the current
                    // motion.
                    if ((Mathf.Abs(ThisRigidbody.velocity.x) < MaxAirSpeedThroughAirControl) ||
                        ((wantedMoveDirection != 0) && (wantedMoveDirection != moveDirectionX)))
                    {
                        // Impulse mode divides by mass, so unlike ground movement the air push
                        // depends on the rigidbody's mass.
                        ThisRigidbody.AddForce(Vector3.right*CurrentWantedMovementDirection.x*HorizontalSpeed*AirControl,
                                               ForceMode.Impulse);
                    }
                }

                EnforceInAirSpeedLimit();
            }
        }

        /// <summary>
        /// Grounded only for a hit whose normal points mostly up; a steep hit leaves Grounded
        /// unchanged.
        /// </summary>
        private void GroundedCheck()
        {
            // A sphere as wide as the collider's half-width is cast down from the pivot, so ground
            // under the edges also counts.
            if (Physics.SphereCast(
                    transform.position,
                    GetComponent<Collider>().bounds.extents.x, 
                    -Vector3.up,
                    out GroundHitInfo,
                    CfgGroundCheckDistance,
                    CfgGroundCheckLayers))
            {
                // A normal.y above 0.5 means the surface is tilted less than 60 degrees from
                // horizontal.
                if (GroundHitInfo.normal.y > 0.5f)
                {
                    Grounded = true;
                    return;
                }
            }
            else
            {
                // Only a miss clears Grounded; a steep hit returns without changing it.
                Grounded = false;
            }
            
        }

        private void HealthPropertyOnDamaged(HealthProperty.ApplyDamageExtendedEventArgs applyDamageExtendedEventArgs)
        {
            
        }

        private void HealthPropertyOnHealed(HealthProperty.RestoreLifepointsExtendedEventArgs restoreLifepointsExtendedEventArgs)
        {
            
        }

        /// <summary>
        /// Raised by HealthProperty when health runs out; deactivating the object also stops
        /// FixedUpdate until Respawn turns it back on.
        /// </summary>
        private void HealthPropertyOnLifepointsDepleted(object sender, DamageSystem.Args.LifepointsDepletedEventArgs args)
        {
            gameObject.SetActive(false);
            if (CharacterKilled != null)
            {
                CharacterKilled(this, new CharacterKilledEventArgs(this));
            }
        }

        /// <summary>
        /// Unity calls this when the object is destroyed; listeners such as the use case's handler
        /// then mark the player as not alive.
        /// </summary>
        private void OnDestroy()
        {
            if (CharacterInstanceDestroyed != null)
            {
                CharacterInstanceDestroyed(this, new CharacterInstanceDestroyedEventHandlerArgs());
            }
        }

        /// <summary>
        /// Called by name through Invoke, so renaming it would silently stop the jump timer.
        /// </summary>
        private void ResetWantedJumpBehaviour()
        {
            WantedJumpBehaviour = JumpStatus.NotJumping;
        }

        /// <summary>
        /// Caches components and hooks health events before the subclass's Initialize runs.
        /// </summary>
        private void Start()
        {
            Grounded = false;
            ThisTransform = transform;
            ThisRigidbody = GetComponent<Rigidbody>();
            ThisCollider = GetComponent<Collider>();
            // Half the collider's height plus 0.1.
            _distanceToGround = GetComponent<Collider>().bounds.extents.y + 0.1f;
            CharacterHealthProperty = GetComponent<HealthProperty>();
            // Subscribed here, so health depletion has an effect only after Start has run.
            CharacterHealthProperty.LifepointsDepleted += HealthPropertyOnLifepointsDepleted;
            CharacterHealthProperty.Damaged += HealthPropertyOnDamaged;
            CharacterHealthProperty.Healed += HealthPropertyOnHealed;

            // Runs last so subclasses can rely on ThisRigidbody, ThisCollider and
            // CharacterHealthProperty.
            Initialize();
        }

        /// <summary>
        /// Jump thrust lasts CfgJumpTime seconds unless End cancels it first.
        /// </summary>
        private void StartJumpTimer()
        {
            // A second Begin while a timer is pending starts another Invoke; CancelInvoke in
            // StopJumpTimer clears all of them.
            Invoke("ResetWantedJumpBehaviour", CfgJumpTime);
        }

        private void StopJumpTimer()
        {
            CancelInvoke("ResetWantedJumpBehaviour");
        }
    }
}
