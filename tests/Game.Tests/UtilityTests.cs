/*
 * Checks small utility components one at a time on bare GameObjects, without building a level.
 * Each test adds the component under test, runs frames only where timing matters and asserts on
 * that component's single effect.
 */
using System.Collections.Generic;
using ItemLogic.Implementation.Items.Base;
using UnityEngine;
using Utilities.Implementation;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class UtilityTests : GameTest
    {
        /// <summary>
        /// Deactivated so components can be added and configured before the object goes live; the
        /// bullet and the lying item are set up this way.
        /// </summary>
        private static GameObject Inactive(string name, params System.Type[] components)
        {
            var go = new GameObject(name, components);
            go.SetActive(false);
            return go;
        }

        [Fact]
        public void TargetFramerateAndStopRigidbodyMovementAtStart_DoTheirOneJob()
        {
            new GameObject("Framerate").AddComponent<TargetFramerate>();
            Assert.Equal(50, Application.targetFrameRate);

            var body = new GameObject("Body", typeof(Rigidbody)).GetComponent<Rigidbody>();
            // Gravity is off so only the component under test can change the velocity.
            body.useGravity = false;
            body.velocity = Vector3.right;
            body.gameObject.AddComponent<StopRigidbodyMovementAtStart>();
            // The velocity survives three frames and is zeroed within the next 0.1 s, so the stop
            // does not happen on the first frame.
            Player.RunFrames(3);
            Assert.Equal(Vector3.right, body.velocity);
            Player.RunSeconds(0.1f);
            Assert.Equal(Vector3.zero, body.velocity);
        }

        [Fact]
        public void LegacyParticleCollision_TurnsTheMessageIntoItsEvent()
        {
            var go = new GameObject("Particles");
            var collisions = 0;
            go.AddComponent<LegacyParticleCollision>().ParticleCollided += () => collisions++;
            // The message goes by name, so the component must answer to OnParticleCollision; one
            // message gives one event.
            go.SendMessage("OnParticleCollision");
            Assert.Equal(1, collisions);
        }

        [Fact]
        public void UpdateLightProbePositions_PutsElevenProbesPerStaticLight_ThenTheManualOnes()
        {
            var light = new GameObject("Static Light").AddComponent<Light>();
            light.range = 10;
            light.gameObject.isStatic = true;
            // Not static, so it adds no probes.
            new GameObject("Moving Light").AddComponent<Light>();
            var editor = new GameObject("Probes", typeof(LightProbeGroup)).AddComponent<LightprobeEditor>();
            editor.AdditionalManualProbePositions = new[] { new Vector3(7, 7, 7) };

            editor.UpdateLightProbePositions();

            var probes = editor.GetComponent<LightProbeGroup>().probePositions;
            // Eleven probes for the static light plus one manual. With range 10 at the origin, one
            // sits at (0, 0, -11), one past the range, and one at (-5, 0, 0), half of it; the
            // manual one comes last.
            Assert.Equal(12, probes.Length);
            Assert.Contains(new Vector3(0, 0, -11), probes);
            Assert.Contains(new Vector3(-5, 0, 0), probes);
            Assert.Equal(new Vector3(7, 7, 7), probes[11]);
        }

        [Fact]
        public void PrefabReference_FindsTheRegisteredItemPrefabOfTheSameName()
        {
            var prefab = Player.CreatePrefab("ThompsonPrefab").AddComponent<Thompson>();
            Scenes.Set(prefab, "CfgItemName", "Thompson");
            var key = Player.CreatePrefab("KeyPrefab").AddComponent<Key>();
            Scenes.Set(key, "CfgItemName", "Key");
            // Lookup goes by CfgItemName among the registered items, so the key prefab must not
            // match.
            Resources.Register("Prefabs/Items", prefab.gameObject, key.gameObject);

            var item = Inactive("Lying Thompson").AddComponent<Thompson>();
            Scenes.Set(item, "CfgItemName", "Thompson");

            Assert.Same(prefab, item.PrefabReference);
            Scenes.Set(item, "CfgItemName", "Unknown");
            // An unregistered name throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => item.PrefabReference);
        }

        [Fact]
        public void DontGoThroughThings_StopsAFastBodyAtAThinWall()
        {
            Scenes.Block("Thin Wall", new Vector3(5, 0, 0), new Vector3(0.1f, 4, 4));
            var go = Inactive("Bullet", typeof(SphereCollider), typeof(Rigidbody));
            go.GetComponent<SphereCollider>().radius = 0.05f;
            go.AddComponent<DontGoThroughThings>();
            go.SetActive(true);
            var body = go.GetComponent<Rigidbody>();
            body.useGravity = false;
            // At 1000 units per second one frame moves far beyond the 0.1-thick wall and 0.05
            // radius, so only the component can stop the body short of x = 5.
            body.velocity = new Vector3(1000, 0, 0);

            Player.RunFrames(3);

            Assert.True(body.position.x < 5);
        }
    }
}
