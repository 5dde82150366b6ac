/*
 * Runs a toggled grappling rope weapon. The first BeginFire fires through the base weapon and
 * starts a repeating 0.1 s length timer, and the next BeginFire tears everything down. When a
 * fired projectile hits something, a rope is spawned from the hit point to the player character
 * and the character's rigidbody is attached to it. Update records the vertical input each frame,
 * and the timer applies it as one length step. Ropes are dropped on a second fire, death, teleport
 * or a jump input, which is subscribed in Start and unsubscribed in OnDestroy.
 */
using System.Collections.Generic;
using CharacterLogic.Interface.Args;
using Communication.Implementation;
using ItemLogic.Implementation.Items.Weapons.Base;
using ItemLogic.Implementation.Items.Weapons.Physics;
using ItemLogic.Interface.EventArguments;
using Inventory.Args;
using ProjectileLogic.Implementation.Projectiles.Base;
using UnityEngine;
using ZeroTypes.EventArguments;

namespace ItemLogic.Implementation.Items.Weapons
{
    public class GrapplingHook : RaycastBasedWeapon
    {
        /// <summary>
        /// Ropes created by projectile impacts, emptied only by DestroyRopes.
        /// </summary>
        private readonly List<Rope> _activeRopes = new List<Rope> ();

        /// <summary>
        /// Used as both the first delay and the repeat period of the length timer, so steps happen
        /// at most 10 times per second.
        /// </summary>
        private const float RopeLengthUpdateIntervall = 0.1f;
        [SerializeField]
        protected Rope CfgRopePrefab;
        /// <summary>
        /// Toggle flipped by BeginFire; while true, another BeginFire destroys ropes instead of
        /// firing.
        /// </summary>
        private bool _ropeActive;
        /// <summary>
        /// Set by Update on a nearly full Vertical deflection and consumed at most once per 0.1 s
        /// tick by UpdateRopeLength, then reset.
        /// </summary>
        private RopeStatus _wantedRopeUpdateStatus = RopeStatus.DoNothing;

        /// <summary>
        /// Applies one step to every rope; with no ropes it does nothing.
        /// </summary>
        public void ElongateRope()
        {
            foreach (var activeRope in _activeRopes)
                activeRope.ElongateRope();
        }

        public void ShortenRope()
        {
            foreach (var activeRope in _activeRopes)
                activeRope.ShortenRope();
        }

        /// <summary>
        /// Only BeginFire acts, and EndFire is ignored, so each press alternates between firing and
        /// releasing.
        /// </summary>
        public override void UseItem(IItemUsageArgs args)
        {
            if ((args as IWeaponUsageArgs).State == FireingState.BeginFire)
            {
                if (!_ropeActive)
                {
                    _ropeActive = true;
                    base.UseItem (args);
                    // The timer finds its target by method name string, so renaming
                    // UpdateRopeLength would silently stop all length changes.
                    InvokeRepeating ("UpdateRopeLength", RopeLengthUpdateIntervall, RopeLengthUpdateIntervall);
                }
                else
                {
                    CancelInvoke ("UpdateRopeLength");
                    DestroyRopes();
                }
            }
        }

        protected override void FireProjectile()
        {
            base.FireProjectile();
            // Subscribes to every active projectile once: an older one already subscribed is
            // unsubscribed first. Each handler unsubscribes itself on impact or death.
            foreach (var active in ActiveProjectiles)
            {
                active.Impact -= ProjectileOnImpact;
                active.Impact += ProjectileOnImpact;
            }
        }

        protected override void OnCharacterKilled(CharacterKilledEventArgs args)
        {
            base.OnCharacterKilled(args);
            DestroyRopes();
        }

        protected override void OnPlayerTeleport(TeleportObjectEventArgs args)
        {
            base.OnPlayerTeleport(args);
            DestroyRopes();
        }

        /// <summary>
        /// Also drops the impact handler, so a projectile that dies without hitting leaves no
        /// subscription behind.
        /// </summary>
        protected override void ProjectileOnDeath(object sender, Projectile.OnDeathEventArgs args)
        {
            base.ProjectileOnDeath(sender, args);
            (sender as Projectile).Impact -= ProjectileOnImpact;
        }

        /// <summary>
        /// Safe to call with no ropes; it also resets the toggle and stops the length timer, so the
        /// next BeginFire fires again and starts a single timer.
        /// </summary>
        private void DestroyRopes()
        {
            _ropeActive = false;
            CancelInvoke ("UpdateRopeLength");
            foreach (var rope in _activeRopes)
                rope.DestroyRope();
            _activeRopes.Clear();
        } 

        private void OnDestroy()
        {
            // Must match the event name and handler used in Start to remove the jump subscription.
            ItemLogicUseCase.CommunicationComponent.UnSubscribeFromEvent<CharacterLogic.Interface.JumpArgs>("JumpInput", OnJumpInput);
        }

        private void OnJumpInput(CharacterLogic.Interface.JumpArgs args)
        {
            DestroyRopes();
        }

        private void ProjectileOnImpact(object sender, Projectile.OnImpactEventArgs args)
        {
            (sender as Projectile).Impact -= ProjectileOnImpact;
            Rope rope = PrefabCache.PrefabCache.Instance.Instantiate(CfgRopePrefab) as Rope;
            Vector3 hitPosition = args.HitPosition;
            // Forces the anchor onto the character's depth so the rope stays in the character's
            // plane.
            hitPosition.z = ItemLogicUseCase.PlayerCharacterInstance.CharacterTransform.position.z;
            // With a hit rigidbody the rope is given that body as well, otherwise it is anchored
            // only at the hit position.
            if (args.RigidbodyHit)
            {
                rope.Initialize (hitPosition, ItemLogicUseCase.PlayerCharacterInstance.CharacterTransform.position, args.RigidbodyHit);
            }
            else
            {
                rope.Initialize (hitPosition, ItemLogicUseCase.PlayerCharacterInstance.CharacterTransform.position);
            }
            rope.AttachRigidbody (ItemLogicUseCase.PlayerCharacterInstance.CharacterRigidbody);
            _activeRopes.Add (rope);
        }

        private void Start()
        {
            base.Start();
            ItemLogicUseCase.CommunicationComponent.SubscribeToEvent<CharacterLogic.Interface.JumpArgs>("JumpInput", OnJumpInput);
        }

        /// <summary>
        /// Axis values between the thresholds leave the status unchanged, so a request from any
        /// frame in the 0.1 s window survives until the next tick.
        /// </summary>
        private void Update()
        {
            // Pushing up fully, for example an axis of 1.0, shortens; 0.5 requests nothing.
            if (Input.GetAxis("Vertical") > 0.999f)
            {
                _wantedRopeUpdateStatus = RopeStatus.Shorten;
            }
            else if (Input.GetAxis("Vertical") < -0.999f)
            {
                _wantedRopeUpdateStatus = RopeStatus.Elongate;
            }
           
        }

        private void UpdateRopeLength()
        {
            switch (_wantedRopeUpdateStatus)
            {
                case RopeStatus.Shorten:
                    ShortenRope();
                    break;
                case RopeStatus.Elongate:
                    ElongateRope();
                    break;
                case RopeStatus.DoNothing:
                    break;
            }
            // The reset makes one request produce one step, and holding the axis sets it again
            // every frame, giving one step per tick.
            _wantedRopeUpdateStatus = RopeStatus.DoNothing;
        }
        private enum RopeStatus
        {
            Shorten,
            Elongate,
            DoNothing
        }
    }
}
