using UnityEngine;

namespace Utilities.Implementation
{
    /// <summary>
    /// A pooled audio source that plays one clip and then gives itself back to the prefab cache.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class ReusableAudioSource : PrefabCache.ReusablePrefab
    {
        /// <summary>
        /// Plays clip once at a pitch in [basePitch - randomPitch, basePitch + randomPitch] and frees
        /// this source once the clip has played at that pitch.
        /// </summary>
        public void PlayAudioClip(AudioClip clip, float basePitch, float randomPitch)
        {
            AudioSource source = GetComponent<AudioSource>();
            source.pitch = basePitch + Random.Range(-randomPitch, randomPitch);
            source.loop = false;
            source.clip = clip;
            source.Play();

            CancelInvoke("DeactivatePrefab");
            Invoke("DeactivatePrefab", clip.length / Mathf.Abs(source.pitch));
        }
    }
}
