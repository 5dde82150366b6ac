/*
 * Plays a pooled light flash: each restart turns the object on and tweens the light's intensity
 * from zero up to its configured value and back down to zero, then hands the object back to the
 * pool. iTween runs the two halves as a chain. It calls UpdateLight on every step, then calls
 * FadeLightOut by message name after the rise and Stop after the fall. The pool's deactivation
 * event then switches the light off. The peak intensity is read from the light once, on the first
 * restart, and both tween tables are built once and reused.
 */
using System.Collections;
using PrefabCache;
using UnityEngine;

namespace Level.Implementation.Effects
{
    public class LightFlash : ReusablePrefab // prefab
    {
        /// <summary>
        /// Total flash length in seconds, split evenly between rise and fall; for example 1 gives
        /// 0.5 s up and 0.5 s down.
        /// </summary>
        [SerializeField] protected float             CfgDuration;
        [SerializeField] protected UnityEngine.Light CfgLight;

        private Hashtable _ht_FadeLightIn;

        private Hashtable _ht_FadeLightOut;

        private float _lightMaxIntensity;

        public override void Restart()
        {
            gameObject.SetActive(true);
            FadeLightIn();
        }

        private void FadeLightIn()
        {
            if (_ht_FadeLightIn == null) // cache hashtable for better performance
            {
                // Read here, before the intensity is set to zero below, so that later restarts
                // still get the configured peak and not 0.
                _lightMaxIntensity = CfgLight.intensity;
                _ht_FadeLightIn    = new Hashtable();
                _ht_FadeLightIn["time"]          = CfgDuration / 2f;
                _ht_FadeLightIn["from"]          = 0f;
                _ht_FadeLightIn["to"]            = _lightMaxIntensity;
                _ht_FadeLightIn["easetype"]      = iTween.EaseType.easeInExpo;
                _ht_FadeLightIn["onupdatetarget"] = gameObject;
                _ht_FadeLightIn["onupdate"]      = "UpdateLight";
                _ht_FadeLightIn["oncompletetarget"] = gameObject;
                _ht_FadeLightIn["oncomplete"]    = "FadeLightOut";
            }
            CfgLight.intensity = 0;
            CfgLight.enabled   = true;

            iTween.ValueTo(gameObject, _ht_FadeLightIn);
        }

        private void FadeLightOut()
        {
            if (_ht_FadeLightOut == null) // cache hashtable for better performance
            {
                _ht_FadeLightOut = new Hashtable();
                _ht_FadeLightOut["time"]          = CfgDuration / 2f;
                _ht_FadeLightOut["from"]          = _lightMaxIntensity;
                _ht_FadeLightOut["to"]            = 0f;
                _ht_FadeLightOut["easetype"]      = iTween.EaseType.easeInExpo;
                _ht_FadeLightOut["onupdatetarget"] = gameObject;
                _ht_FadeLightOut["onupdate"]      = "UpdateLight";
                _ht_FadeLightOut["oncompletetarget"] = gameObject;
                _ht_FadeLightOut["oncomplete"]    = "Stop";
            }

            iTween.ValueTo(gameObject, _ht_FadeLightOut);
        }

        private void OnPrefabDeactivated(ReusablePrefab deactivatedPrefab)
        {
            CfgLight.enabled = false;
        }

        private void Start()
        {
            PrefabDeactivated += OnPrefabDeactivated;
        }

        private void Stop()
        {
            DeactivatePrefab();
        }

        private void UpdateLight(float value)
        {
            CfgLight.intensity = value;
        }
    }
}
