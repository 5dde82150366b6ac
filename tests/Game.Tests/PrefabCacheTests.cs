/*
 * Tests the prefab cache: instances that are given back are handed out again, reset in the way
 * each reusable kind defines. One test runs the scene-driven cache test and checks that some early
 * instances are present again later. The other asks the cache directly for plain, impulsed and
 * particle reusables, deactivating them between requests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class PrefabCacheTests : GameTest
    {
        private static T Prefab<T>(string name) where T : Component
        {
            return Player.CreatePrefab(name).AddComponent<T>();
        }

        [Fact]
        public void PrefabCacheTestScene_ReusesInstancesOnceTheyAreGivenBack()
        {
            Player.RegisterScene("PrefabCacheTest", () =>
            {
                var test = new GameObject("PrefabCacheTest").AddComponent<PrefabCacheTest>();
                test.TestPrefab1 = Scenes.Prefab("Test1", typeof(Rigidbody)).AddComponent<ReusablePrefabTest>();
                test.TestPrefab2 = Scenes.Prefab("Test2", typeof(Rigidbody)).AddComponent<ReusablePrefabTest>();
            });
            Application.LoadLevel("PrefabCacheTest");

            Player.RunSeconds(0.5f);
            var early = new HashSet<ReusablePrefabTest>(Object.FindObjectsOfType<ReusablePrefabTest>());
            Assert.NotEmpty(early);
            // Every early instance is moving, which shows it was launched.
            Assert.All(early, x => Assert.True(x.GetComponent<Rigidbody>().velocity.magnitude > 0));

            Player.RunSeconds(3.2f);
            var now = Object.FindObjectsOfType<ReusablePrefabTest>();
            // At least one of the early instances is present again, which shows it was reused
            // rather than replaced.
            Assert.Contains(now, early.Contains);
        }

        [Fact]
        public void Reusables_RestartAsTheirKindSays()
        {
            var still = Prefab<ReusableRigidbody>("Still");
            var pushed = Prefab<ReusableRigidbodyWithRandomImpulse>("Pushed");
            Scenes.Set(pushed, "CfgImpulse", 3f);
            var effect = Prefab<ReusableParticleSystem>("Effect");

            var body = PrefabCache.PrefabCache.Instance.Instantiate(still, Vector3.one);
            Assert.Equal(Vector3.one, body.transform.position);
            body.GetComponent<Rigidbody>().velocity = Vector3.up;
            // A delay of 0 runs the deactivation on the next frame, and that frame gives the
            // instance back.
            body.Invoke("DeactivatePrefab", 0);
            Player.RunFrames(1);
            Assert.False(body.gameObject.activeSelf);
            Assert.Same(body, PrefabCache.PrefabCache.Instance.Instantiate(still));
            // The reused body comes back with its velocity cleared.
            Assert.Equal(Vector3.zero, body.GetComponent<Rigidbody>().velocity);

            var randomBody = PrefabCache.PrefabCache.Instance.Instantiate(pushed).GetComponent<Rigidbody>();
            // The random impulse sets the speed to CfgImpulse, 3, whatever the direction.
            Assert.Equal(3f, randomBody.velocity.magnitude, 3);

            var particles = (ReusableParticleSystem)PrefabCache.PrefabCache.Instance.Instantiate(effect);
            Assert.True(particles.GetComponent<ParticleSystem>().isPlaying);
            particles.Stop();
            Assert.False(particles.GetComponent<ParticleSystem>().isPlaying);
            // After Stop, the next request returns this same instance.
            Assert.Same(particles, PrefabCache.PrefabCache.Instance.Instantiate(effect));
        }
    }
}
