/*
 * Drives trap types through a built level and asserts on the player's health, nearby bodies, the
 * camera and the trap's transform. Each test calls Level() first and most then place a trap
 * through Piece or Zone as name/value settings. The tests then move the character and advance time
 * with Player.RunFrames or RunSeconds before checking. Health counts down from 100, so each
 * expected value is 100 minus the hits in that test.
 */
using Level.Implementation.Traps;
using UnityEngine;
using ZeroTypes.EventArguments;
using Object = UnityEngine.Object;
using static Game.Tests.LevelTests;

namespace Game.Tests
{
    public class TrapTests : GameTest
    {
        /// <summary>
        /// Mask with only the player's layer bit set, so other bodies act as controls that must
        /// stay unhurt.
        /// </summary>
        private static readonly LayerMask PlayerOnly = 1 << Scenes.PlayerLayer;

        /// <summary>
        /// A player-only zone at x = -5 that takes 10 lifepoints, with the given rules.
        /// </summary>
        private static void Zone(params object[] rules)
        {
            var zone = Piece<ConfigurableDamageZone>(new Vector3(-5, 1, 0), new Vector3(1, 2, 1), "AffectedLayers", PlayerOnly,
                "CfgDamage", 10);
            // The rules are further name/value pairs in the form Piece takes, applied over the
            // base settings so a test can add a delay, cooldown or blast.
            With(zone, rules);
        }

        [Fact]
        public void DamageZone_HitsOnEntry_ThenAgainAfterEachCooldownWhileInside()
        {
            Level();
            // 5 damage with a 0.5 s cooldown: entry costs 5 (95), nothing more at 0.45 s, a second
            // hit by 0.55 s (90), and none once outside.
            Piece<DamageZone>(new Vector3(-5, 1.5f, 0), Vector3.one, "AffectedLayers", PlayerOnly, "CfgDamage", 5,
                "CfgCooldown", 0.5f);

            Character.CharacterTransform.position = new Vector3(-5, 1, 0);
            Player.RunFrames(1);
            Assert.Equal(95, Health);
            Player.RunSeconds(0.45f);
            Assert.Equal(95, Health);
            Player.RunSeconds(0.1f);
            Assert.Equal(90, Health);
            MoveTo(0);
            Player.RunSeconds(1);
            Assert.Equal(90, Health);
        }

        [Fact]
        public void ConfigurableDamageZone_DamagesTheEntrant_AndExplodesAroundItself()
        {
            Level();
            // Bit 0 plus the player bit lets the zone reach the crate too. The player takes the
            // zone's 10 and the full blast of 20: 100 - 10 - 20 = 70.
            Zone("CfgAffectedLayers", (LayerMask)(1 | PlayerOnly), "CfgExplosionDamage", 20, "CfgExplosionRadius", 4f,
                "CfgExplosionForce", 100f);
            var crate = Body(new Vector3(-7, 1, 0));

            MoveTo(-5);
            Assert.Equal(100 - 10 - 20, Health);
            // The crate is 2 units from the zone, half the 4-unit radius, so linear falloff leaves
            // about 10 of 20 points; the range allows for rounding.
            Assert.InRange(crate.GetComponent<HealthProperty>().Health, 90, 91);
            Assert.True(crate.velocity.x < -0.5f);
        }

        [Fact]
        public void FallingPlatform_FallsWhenThePlayerStepsOnIt()
        {
            Level();
            var platform = Scenes.Block("Platform", new Vector3(-8, 4, 0), new Vector3(2, 0.5f, 1));
            platform.GetComponent<BoxCollider>().isTrigger = true;
            platform.AddComponent<Rigidbody>().useGravity = false;
            platform.AddComponent<ConfigurableJoint>();
            With(platform.AddComponent<FallingPlatform>(), "AffectedLayers", PlayerOnly);
            Player.RunSeconds(0.5f);
            Assert.Equal(4, platform.transform.position.y);

            // Stepping on the platform removes its joint and turns gravity on; half a second later
            // it is more than a unit lower.
            MoveTo(-8, 5);
            Assert.Null(platform.GetComponent<ConfigurableJoint>());
            Assert.True(platform.GetComponent<Rigidbody>().useGravity);
            Player.RunSeconds(0.5f);
            Assert.True(platform.transform.position.y < 3);
        }

        [Fact]
        public void ObjectSpawner_DropsAnIndieSphere_ThatShakesTheCameraNearThePlayer_UntilItsLifetimeEnds()
        {
            Level();
            var prefab = With(Scenes.Prefab("Sphere").AddComponent<IndieSphere>(), "CfgLifetime", 1f);
            // The spawn position is local to the trap: (-5, 1, 0) + (0, 3, 0) = (-5, 4, 0).
            Piece<ObjectSpawner>(new Vector3(-5, 1, 0), new Vector3(1, 2, 1), "AffectedLayers", PlayerOnly,
                "CfgInstantiatedObjectLocalSpawnPosition", new Vector3(0, 3, 0), "CfgObjectToSpawnOnTrapActivation", prefab);

            MoveTo(-5);
            var sphere = Assert.Single(Object.FindObjectsOfType<IndieSphere>());
            Assert.True(sphere.transform.position == new Vector3(-5, 4, 0));
            var camera = Object.FindObjectOfType<ControlsLogic.Implementation.Controls.Camera.CameraFollow>();
            Assert.Equal(2 / Mathf.Pow(1.5f, 3), Get<Vector3>(camera, "_shakeAmount").x, 3);

            Player.RunSeconds(1);
            Assert.False(sphere.gameObject.activeSelf);
            // After its 1 s lifetime the sphere is deactivated and the cache hands the same
            // instance out again.
            Assert.Same(sphere, PrefabCache.PrefabCache.Instance.Instantiate(prefab));
        }

        [Fact]
        public void Stomper_StompsToItsEndPosition_ShakesTheCamera_ThenGoesBack()
        {
            Level();
            var stomper = Piece<StompstoneTrap>(new Vector3(-10, 5, 0), new Vector3(2, 1, 1), "AffectedLayers", PlayerOnly,
                "CfgStomperEndPosition", new Vector3(0, -3, 0), "CfgStomperStompVelocity", 10f, "CfgStomperResetVelocity", 2f, "CfgCooldown", 3f);
            var shakes = 0;
            Game.SubscribeToEvent<ShakeCameraEventArgs>("ShakeCamera", e => shakes++);

            MoveTo(-10, 4);
            Player.RunSeconds(0.3f);
            Assert.Equal(2, stomper.transform.position.y, 2);
            Assert.Equal(1, shakes);
            Player.RunSeconds(1.5f);
            Assert.Equal(5, stomper.transform.position.y, 3);
        }

        [Fact]
        public void Trap_WithADelay_StrikesOnlyOnceItHasPassed()
        {
            Level();
            Zone("CfgTrapTriggerDelay", 0.5f);

            MoveTo(-5);
            // With a 0.5 s delay the hit must not land in the 23 frames after entry but on the
            // 24th, pinning the boundary to one frame.
            Player.RunFrames(23);
            Assert.Equal(100, Health);
            Player.RunFrames(1);
            Assert.Equal(90, Health);
        }

        [Theory]
        [InlineData(false, 80)]
        [InlineData(true, 90)]
        public void Trap_RearmsAfterItsCooldown_UnlessActivatedOnlyOnce(bool once, int health)
        {
            Level();
            // Enter (90), leave and re-enter inside the 1 s cooldown (no hit), then wait it out
            // and re-enter: a rearming zone hits again (80), a once-only zone stays at 90.
            Zone("CfgCooldown", 1f, "CfgActivateOnlyOnce", once);

            MoveTo(-5);
            MoveTo(0);
            MoveTo(-5);
            Assert.Equal(90, Health);
            Player.RunSeconds(1);
            MoveTo(0);
            MoveTo(-5);
            Assert.Equal(health, Health);
        }

        [Fact]
        public void Trap_IgnoresObjectsOutsideItsAffectedLayers()
        {
            Level();
            Zone();
            // The body starts above the zone, outside the mask, and must keep all 100 points while
            // the player still gets hit.
            var body = Body(new Vector3(-5, 3, 0));

            Player.RunSeconds(0.5f);
            Assert.Equal(100, body.GetComponent<HealthProperty>().Health);
            MoveTo(-5);
            Assert.Equal(90, Health);
        }
    }
}
