/*
 * Base for trigger-volume traps: a collider on one of AffectedLayers fires the subclass's
 * TriggerTrapEffects, either at once or after CfgTrapTriggerDelay seconds. A ready flag blocks
 * further hits until a cooldown coroutine calls ResetTrap, and that coroutine is never started
 * when CfgActivateOnlyOnce is set.
 */
using System.Collections;
using UnityEngine;

namespace Level.Implementation.Traps.Base
{
    public abstract class Trap : MonoBehaviour
    {
        [SerializeField]
        protected LayerMask AffectedLayers;

        [SerializeField]
        protected bool CfgActivateOnlyOnce; //If true, will never disable or reset.

        [SerializeField]
        protected float CfgCooldown;

        [SerializeField]
        protected float CfgTrapTriggerDelay;

        private bool _trapReady = true;

        protected void OnTriggerEnter(Collider col)
        {
            if(_trapReady)
            if (AffectedLayers == (AffectedLayers | (1 << col.gameObject.layer)))
            {
                _trapReady = false;
                if (CfgTrapTriggerDelay <= 0)
                {
                    TriggerTrapEffects(col.gameObject);
                }
                else
                {
                    StartCoroutine(InvokeTriggerTrapEffects(col.gameObject, CfgTrapTriggerDelay));
                }
                if (!CfgActivateOnlyOnce)
                {
                    // The cooldown counts from entry, alongside any delay, so with a 2 s delay and
                    // a 1 s cooldown the trap re-arms before its effect fires.
                    StartCoroutine(InvokeResetTrapHelper(CfgCooldown));
                }
            }
        }


        IEnumerator InvokeTriggerTrapEffects(GameObject objectEntered, float delay)
        {
            yield return new WaitForSeconds(delay);
            TriggerTrapEffects(objectEntered);
            
        }

        IEnumerator InvokeResetTrapHelper(float delay)
        {
            yield return new WaitForSeconds(delay);
            ResetTrap();
        }

        protected abstract void TriggerTrapEffects(GameObject objectEntered);

        protected virtual void ResetTrap()
        {
            // Overrides must call this base method, or the trap stays disarmed.
            _trapReady = true;
        }

        private void Start()
        {
            GetComponent<Collider>().isTrigger = true;
        }
    }
}
