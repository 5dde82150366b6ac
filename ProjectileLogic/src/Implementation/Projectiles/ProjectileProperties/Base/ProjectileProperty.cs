/*
 * Base for add-on behaviours that sit next to a Projectile on the same GameObject and react to its
 * events by overriding OnBirth, OnDeath or OnImpact; the default handlers do nothing.
 */
using ProjectileLogic.Implementation.Projectiles.Base;
using UnityEngine;

namespace ProjectileLogic.Implementation.Projectiles.ProjectileProperties.Base
{
    [RequireComponent(typeof(Projectile))]
    public abstract class ProjectileProperty : MonoBehaviour,IProjectileProperty
    {
        protected Projectile ProjectileReference;
        protected virtual void OnBirth(object sender, Projectile.OnBirthEventArgs args) { }
        protected virtual void OnDeath(object sender, Projectile.OnDeathEventArgs args) { }
        protected virtual void OnImpact(object sender, Projectile.OnImpactEventArgs args) { }

        /// <summary>
        /// Subscription happens in Start, so this component does not receive events the projectile
        /// raises before its Start runs. A missing Projectile throws here.
        /// </summary>
        private void Start()
        {
            ProjectileReference = gameObject.GetComponent<Projectile>();
            if (ProjectileReference == null)
                throw new MissingComponentException("You will need to attach a Projectile script to the gameobject" +
                                                    " before projectile-properties can be used.");
            ProjectileReference.Birth += OnBirth;
            ProjectileReference.Death += OnDeath;
            ProjectileReference.Impact += OnImpact;
        }
    }
}
