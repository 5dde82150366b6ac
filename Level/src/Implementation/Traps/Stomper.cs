/*
 * Crushing trap driven by iTween: when fired, it moves to CfgStomperEndPosition, and on arrival
 * iTween calls ResetStomper. ResetStomper spawns an optional effect, shakes the camera around the
 * stomper and moves it back to CfgStomperStartPosition. Both move settings are built once in
 * Start, and the base cooldown runs from the trigger, not from the end of the return.
 */
using System.Collections;
using DamageSystem.Args;
using Level.Implementation.Traps.Base;
using PrefabCache;
using ProjectileLogic.Implementation.Projectiles.Utility;
using UnityEngine;

namespace Level.Implementation.Traps
{
    public class Stomper : Trap
    {
        [SerializeField]
        protected float CfgCameraShakeAmount = 6;

        [SerializeField]
        protected float CfgCameraShakeRadius = 10;

        [SerializeField]
        protected iTween.EaseType CfgResetAnimationEaseType;

        [SerializeField]
        protected Vector3 CfgStomperEndPosition;

        [SerializeField]
        protected iTween.EaseType CfgStompAnimationEaseType;

        [SerializeField]
        protected Transform CfgStompEffectPosition;

        [SerializeField]
        protected ReusablePrefab CfgStompEffectPrefab;

        [SerializeField]
        protected float CfgStomperResetVelocity;

        [SerializeField]
        protected Vector3 CfgStomperStartPosition;

        [SerializeField]
        protected float CfgStomperStompVelocity;

        private Hashtable _ht_iTweenStomperReset;

        private Hashtable _ht_iTweenStomperStart;

        protected override void TriggerTrapEffects(GameObject objectEntered)
        {
            Stomp();
        }

        private void ResetStomper()
        {
            // Without a prefab only the effect is skipped; the shake and the return still run.
            if (CfgStompEffectPrefab)
            {
                PrefabCache.PrefabCache.Instance.Instantiate(CfgStompEffectPrefab, CfgStompEffectPosition.position,
                    CfgStompEffectPosition.rotation);
            }

            ExplosionEffects.ShakeCameraEvent(transform.position, CfgCameraShakeRadius, CfgCameraShakeAmount);

            iTween.MoveTo(gameObject, _ht_iTweenStomperReset);
        }

        private void Start()
        {
            // Targets become world points here, against the stomper's resting transform, because
            // the object moves later and would shift them. The speed values are in units per
            // second.
            _ht_iTweenStomperStart = iTween.Hash(
                "position", transform.TransformPoint(CfgStomperEndPosition),
                "speed", CfgStomperStompVelocity,
                "easetype", CfgStompAnimationEaseType,
                "oncomplete", "ResetStomper"
                );



            _ht_iTweenStomperReset = iTween.Hash(
                "position", transform.TransformPoint(CfgStomperStartPosition),
                "speed", CfgStomperResetVelocity,
                "easetype", CfgResetAnimationEaseType
                );
        }

        private void Stomp()
        {
            iTween.MoveTo(gameObject, _ht_iTweenStomperStart);
        }
    }
}
