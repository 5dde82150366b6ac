/*
 * Tests level pieces by building each one in the loaded level, then stepping frames and checking
 * positions, state and health. Piece makes a trigger box and adds the component while the object
 * is inactive, so Awake already sees the Cfg fields that With sets from name, value pairs. MoveTo
 * and PickUp move the character directly and run frames so that trigger callbacks fire before the
 * asserts. Drones builds a coptor prefab plus a spawn; the coptor tests share it, and Coptors
 * counts only active coptors.
 */
using System;
using System.Collections.Generic;
using AILogic.Implementation.Flying;
using DamageSystem.Args;
using UnityEngine;
using ZeroTypes.EventArguments;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class LevelTests : GameTest
    {
        /// <summary>
        /// Sets serialized fields given as name, value pairs.
        /// </summary>
        internal static T With<T>(T target, params object[] fields)
        {
            // Fields are read two at a time, so ("A", 1, "B", 2) sets A and then B; an odd count
            // makes the last fields[i + 1] throw.
            for (int i = 0; i < fields.Length; i += 2)
            {
                Scenes.Set(target, (string)fields[i], fields[i + 1]);
            }
            // It returns the same target, so a call can wrap AddComponent directly, and a second
            // call can add fields later, as the portal test does.
            return target;
        }

        /// <summary>
        /// A level piece on a trigger box, configured before its Awake.
        /// </summary>
        internal static T Piece<T>(Vector3 position, Vector3 size, params object[] fields) where T : Component
        {
            var go = Scenes.Block(typeof(T).Name, position, size);
            // As a trigger the character passes through the piece, and the piece gets trigger
            // events rather than blocking movement.
            go.GetComponent<BoxCollider>().isTrigger = true;
            // While the object is inactive, AddComponent defers the new component's Awake until
            // SetActive(true), which runs after With has set the fields.
            go.SetActive(false);
            var piece = With(go.AddComponent<T>(), fields);
            go.SetActive(true);
            return piece;
        }

        /// <summary>
        /// y defaults to 1, the height the player spawns at in the menu test. The two frames give
        /// the move time to register before callers assert.
        /// </summary>
        internal static void MoveTo(float x, float y = 1)
        {
            Character.CharacterTransform.position = new Vector3(x, y, 0);
            Player.RunFrames(2);
        }

        /// <summary>
        /// A particle effect prefab used as the gravity zone's inside effect.
        /// </summary>
        private static ReusableParticleSystem Effect() =>
            Scenes.Prefab("Effect", typeof(ReusableParticleSystem)).GetComponent<ReusableParticleSystem>();

        internal static Rigidbody Body(Vector3 position)
        {
            // A half-unit block with a Rigidbody and a health component, for pieces that act on
            // physics bodies.
            var body = Scenes.Block("Body", position, Vector3.one * 0.5f).AddComponent<Rigidbody>();
            body.gameObject.AddComponent<HealthProperty>();
            return body;
        }

        /// <summary>
        /// The character starts at 100, which the drone tests use as their baseline.
        /// </summary>
        internal static int Health => Character.CharacterTransform.GetComponent<DamageSystem.Base.HealthProperty>().Health;

        [Fact]
        public void Door_OpensOnlyForThePlayerHoldingItsKey()
        {
            Level();
            // Plain objects stand in for the door's lock and its two wings, so their state can be
            // asserted directly.
            GameObject doorLock = new GameObject("Lock"), left = new GameObject("Left"), right = new GameObject("Right");
            var particles = new GameObject("Unlock").AddComponent<ParticleSystem>();
            Piece<Door>(new Vector3(-4, 1, 0), new Vector3(1, 2, 1), "CfgDoorLock", doorLock, "CfgDoubleDoorPart1", left,
                "CfgDoubleDoorPart2", right, "CfgNeededItemName", "RedKey", "CfgOpenDoorAnimationTime", 0.5f,
                "CfgUnlockParticles", particles);
            Piece<Key>(new Vector3(-8, 1, 0), Vector3.one, "CfgItemName", "RedKey");
            Piece<Key>(new Vector3(-12, 1, 0), Vector3.one, "CfgItemName", "BlueKey");

            // With no key, standing in the door leaves the lock shown.
            MoveTo(-4);
            Assert.True(doorLock.activeSelf);
            // The blue key is picked up but does not match, so after the 0.5 s open time the door
            // is still locked and shows no particles.
            MoveTo(-12);
            Assert.NotNull(Game.GetItem("BlueKey"));
            MoveTo(-4);
            Player.RunSeconds(0.5f);
            Assert.True(doorLock.activeSelf);
            Assert.False(particles.isPlaying);

            // With the red key the door unlocks: the lock is hidden, the particles play and the
            // wings turn -90 and 90 degrees about z.
            MoveTo(-8);
            MoveTo(-4);
            Player.RunSeconds(0.5f);
            Assert.False(doorLock.activeSelf);
            Assert.True(particles.isPlaying);
            Assert.True(left.transform.localRotation == Quaternion.Euler(0, 0, -90));
            Assert.True(right.transform.localRotation == Quaternion.Euler(0, 0, 90));
        }

        [Fact]
        public void Elevator_PingPongsThroughItsTargets_WaitingAtEach()
        {
            Level();
            var targets = new[] { new Vector3(-10, 2, 0), new Vector3(-10, 4, 0), new Vector3(-10, 8, 0) };
            var elevator = Piece<Elevator>(targets[0], Vector3.one, "CfgTargetPositions", targets, "CfgElevatorSpeed", 2f,
                "CfgWaitTimeAtEachTargetPosition", 0.5f);
            var reached = new List<int>();
            var times = new List<float>();

            // Over 500 frames it records each target the elevator sits exactly on, and only when
            // that target differs from the last one, so a wait at one target is logged once.
            for (int frame = 0; frame < 500; frame++)
            {
                Player.Frame();
                int index = Array.FindIndex(targets, t => t == elevator.transform.position);
                if (index >= 0 && (reached.Count == 0 || reached[^1] != index))
                {
                    reached.Add(index);
                    times.Add(Time.time);
                }
            }

            // 0, 1, 2, 1, 0, 1 shows it reverses at both ends instead of jumping back to the
            // start.
            Assert.Equal(new[] { 0, 1, 2, 1, 0, 1 }, reached);
            // Each leg takes the wait plus distance over speed: 0.5 + 2/2 = 1.5 s from y 2 to y 4,
            // and 0.5 + 4/2 = 2.5 s from y 4 to y 8.
            Assert.Equal(0.5f + 2 / 2f, times[1] - times[0], 3);
            Assert.Equal(0.5f + 4 / 2f, times[2] - times[1], 3);
        }

        [Fact]
        public void ExplosiveCrate_ShotToDepletion_ExplodesOnce()
        {
            Level();
            var effect = Scenes.Prefab("Blast", typeof(ReusablePrefab)).GetComponent<ReusablePrefab>();
            // Only the player layer is hit: 40 damage within radius 5.
            var crate = Piece<ExplosiveCrate>(new Vector3(8, 1, 0), new Vector3(1, 2, 1), "CfgExplosionDamage", 40,
                "CfgExplosionRadius", 5f, "CfgExplosionAffectedLayers", (LayerMask)(1 << Scenes.PlayerLayer),
                "CfgExplosionEffect", effect);
            var crateHealth = crate.GetComponent<DamageSystem.Base.HealthProperty>();
            // Health is set to 10 so that a few shots from the picked-up gun deplete it.
            crateHealth.Health = 10;
            PickUp<Thompson>();

            Input.SetButton("Fire1", true);
            // Fire is held for at most 5 frames and stops early once health reaches 0.
            for (int frame = 0; frame < 5 && crateHealth.Health > 0; frame++)
            {
                Player.Frame();
            }
            // The crate is still alive here; Unity's bool conversion is false only once the object
            // is destroyed.
            Assert.True(crate);
            crateHealth.ApplyDamage(new ApplyDamageEventArgs(10));
            Input.SetButton("Fire1", false);
            Player.RunSeconds(0.2f);

            Assert.False(crate);
            // The expected health is 92: in integer arithmetic 40 / 5 * 4 is 32, so the player
            // loses 40 - 32 = 8.
            Assert.Equal(100 - (40 - 40 / 5 * 4), Health);
            // Exactly one blast instance shows the crate exploded once, at its own position, even
            // though it took damage after depletion.
            var blast = Assert.Single(Object.FindObjectsOfType<ReusablePrefab>());
            Assert.True(blast.transform.position == new Vector3(8, 1, 0));
        }

        [Fact]
        public void GravityAnomaly_GivesABodyItsGravityAndDrag_UntilItLeaves()
        {
            Level();
            // Mask 1 is the Default layer. The zone is a 4-unit cube around (-8, 5), and inside it
            // the gravity is 5 upward and the drag is 2.
            Piece<GravityAnomaly>(new Vector3(-8, 5, 0), Vector3.one * 4, "CfgAffectedLayers", (LayerMask)1,
                "CfgDragInsideZone", 2f, "CfgGravityVectorInsideZone", new Vector3(0, 5, 0), "CfgInsideZoneEffect", Effect());
            // (-8, 4) lies inside the zone, which spans y 3 to 7.
            var body = Body(new Vector3(-8, 4, 0));
            body.gameObject.AddComponent<SphereCollider>().radius = 0.2f;

            Player.RunSeconds(0.5f);
            Assert.False(body.useGravity);
            Assert.Equal(2, body.drag);
            Assert.True(body.velocity.y > 0.5f);
            // The inside effect is taken from the cache, and it plays where the body is.
            var glow = Object.FindObjectOfType<ReusableParticleSystem>();
            Assert.True(glow.GetComponent<ParticleSystem>().isPlaying);
            Assert.True(glow.transform.position == body.position);

            // x = -3 is outside the zone's x range of -10 to -6, so one frame restores gravity and
            // zero drag and stops every particle system.
            body.position = new Vector3(-3, 5, 0);
            Player.RunFrames(1);
            Assert.True(body.useGravity);
            Assert.Equal(0, body.drag);
            Assert.DoesNotContain(Object.FindObjectsOfType<ParticleSystem>(), p => p.isPlaying);
        }

        [Fact]
        public void ItemPlatform_HoversAndSpinsItsItem_UntilPickedUp()
        {
            Level();
            var gun = Object.FindObjectOfType<Thompson>();
            // The platform hovers the gun between y 1 and 2 at speed 1 and spins it at 90.
            Piece<ItemPlatform>(new Vector3(4, 0, 0), Vector3.one, "CfgItemOnPlatform", gun, "CfgItemHoverBottomPosition", 1f,
                "CfgItemHoverTopPosition", 2f, "CfgItemHoverSpeed", 1f, "CfgItemSpinningSpeed", 90f);

            // These asserts treat 50 frames as one second: one 1-unit leg at speed 1 reaches the
            // top, and the spin makes a quarter turn about y; the next 50 frames bring the gun
            // back down.
            Player.RunFrames(50);
            Assert.Equal(2, gun.transform.position.y, 3);
            Assert.True(gun.transform.rotation == Quaternion.Euler(0, 90, 0));
            Player.RunFrames(50);
            Assert.Equal(1, gun.transform.position.y, 3);

            // Once the gun is picked up it sits at the holder's local origin with no rotation,
            // which shows the platform no longer moves it.
            PickUp<Thompson>();
            Player.RunSeconds(1);
            Assert.True(gun.transform.localPosition == Vector3.zero);
            Assert.True(gun.transform.localRotation == Quaternion.identity);
        }

        [Fact]
        public void Portal_SendsBodiesOutOfTheOtherPortal_WithoutBouncingBack_AndTellsOfThePlayer()
        {
            Level();
            // The mask covers the Default layer and the player layer, so both the body and the
            // character can teleport.
            var layers = (LayerMask)(1 | 1 << Scenes.PlayerLayer);
            var entry = Piece<Portal>(new Vector3(-6, 1, 0), new Vector3(1, 2, 1), "CfgAffectedLayers", layers);
            var exit = Piece<Portal>(new Vector3(-12, 5, 0), Vector3.one, "CfgAffectedLayers", layers,
                "CfgCorrespondingPortal", entry);
            // The entry is linked only after the exit exists; the two portals refer to each other.
            With(entry, "CfgCorrespondingPortal", exit);
            exit.transform.rotation = Quaternion.Euler(0, 0, 90);
            var events = new List<string>();
            foreach (var name in new[] { "PlayerBeginTeleport", "PlayerEndTeleport" })
            {
                Game.SubscribeToEvent<TeleportObjectEventArgs>(name,
                    e => events.Add(name + " " + e.TeleportedObject.transform.position.x + " " + e.Portal.name));
            }
            // At -5 units per second with no gravity, the body covers the 2 units to the entry in
            // 0.4 s, within the 0.5 s run.
            var body = Body(new Vector3(-4, 1.5f, 0));
            body.useGravity = false;
            body.velocity = new Vector3(-5, 0, 0);

            Player.RunSeconds(0.5f);
            Assert.Equal(-12, body.position.x, 3);
            Assert.True(body.position.y > 5);
            // The body leaves the rotated exit moving upward at the same speed 5, and it does not
            // re-enter the entry.
            Assert.True(body.velocity == new Vector3(0, 5, 0));
            // A body that is not the player raises no teleport events.
            Assert.Empty(events);

            Player.RunSeconds(1);
            MoveTo(-6);
            // Both portals are named Portal because Piece names objects after the type. The begin
            // event reports the entry x (-6) and the end event reports the exit x (-12).
            Assert.Equal(new[] { "PlayerBeginTeleport -6 Portal", "PlayerEndTeleport -12 Portal" }, events);
            Assert.Equal(-12, CharacterPosition.x, 3);
        }

        [Fact]
        public void LightFlash_AsMuzzleFlash_FadesInAndOut_ThenGoesBackToTheCache()
        {
            Level();
            var prefab = Scenes.Prefab("Flash", typeof(Light)).AddComponent<LightFlash>();
            prefab.GetComponent<Light>().intensity = 2;
            // The flash lasts 0.4 s and peaks at the prefab light's intensity of 2.
            With(prefab, "CfgLight", prefab.GetComponent<Light>(), "CfgDuration", 0.4f);
            With(Object.FindObjectOfType<Thompson>(), "CfgMuzzleFlash", prefab);
            PickUp<Thompson>();

            Tap("Fire1");
            var flash = Object.FindObjectOfType<LightFlash>();
            var light = flash.GetComponent<Light>();
            // The asserts step through the fade: rising below 1 after 4 frames, 2 at frame 9,
            // falling between 1 and 2 at frame 14, then deactivated with the light off by frame
            // 19.
            Player.RunFrames(4);
            Assert.True(light.enabled);
            Assert.InRange(light.intensity, 0.01f, 1);
            Player.RunFrames(5);
            Assert.Equal(2, light.intensity, 3);
            Player.RunFrames(5);
            Assert.InRange(light.intensity, 1, 2);
            Player.RunFrames(5);
            Assert.False(flash.gameObject.activeSelf);
            Assert.False(light.enabled);

            // The cache returns the same deactivated instance, reset with its light on and its
            // intensity at 0.
            Assert.Same(flash, PrefabCache.PrefabCache.Instance.Instantiate(prefab));
            Assert.True(light.enabled);
            Assert.Equal(0, light.intensity);
        }

        /// <summary>
        /// A spawn of coptors that chase the player and blow up (radius 3, damage 30).
        /// </summary>
        private static MechanoCoptorSpawn Drones(Vector3 position, int concurrent, float lifetime)
        {
            var prefab = Scenes.Prefab("Coptor", typeof(BoxCollider));
            // Layer 9 keeps the coptor off the Default layer, which the movement's obstacle checks
            // use.
            prefab.layer = 9;
            prefab.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;
            // Each coptor explodes for 30 damage within radius 3 on the player layer, and at the
            // latest when its lifetime ends.
            var coptor = With(prefab.AddComponent<MechanoCoptor>(), "CfgAffectedLayers", (LayerMask)(1 << Scenes.PlayerLayer),
                "CfgExplosionDamage", 30, "CfgExplosionRadius", 3f, "CfgLifetime", lifetime);
            prefab.GetComponent<Rigidbody>().useGravity = false;
            // Obstacles are spherecast on the Default layer. Speed is capped at 5, and the coptor
            // holds 1.5 units from its target.
            With(prefab.GetComponent<FlyingEnemyMovement>(), "CfgCollisionCheckLayers", (LayerMask)1,
                "CfgCollisionCheckSpherecastRadius", 0.3f, "CfgMaxAvoidanceForce", 20f, "CfgMaxVelocity", 5f,
                "CfgMinDistanceToTarget", 1.5f);
            var spawn = new GameObject("Spawn").AddComponent<MechanoCoptorSpawn>();
            spawn.transform.position = position;
            // A spawn chance of 1 makes every spawn attempt succeed, which keeps the counts
            // deterministic.
            return With(spawn, "CfgMechanoCoptorPrefab", coptor, "CfgNumberOfConcurrentMechanoCoptors", concurrent,
                "CfgMechanoCoptorSpawnChance", 1f);
        }

        /// <summary>
        /// FindObjectsOfType returns only active objects, so coptors that were deactivated after
        /// exploding drop out of this count.
        /// </summary>
        private static MechanoCoptor[] Coptors => Object.FindObjectsOfType<MechanoCoptor>();

        [Fact]
        public void Drones_SpawnUpToTheirLimit_ChaseThePlayerAndExplodeOnReachingIt()
        {
            Level();
            Drones(new Vector3(-14, 5, 0), 2, 30);

            // The first coptor appears at the spawn point after one frame, and the second appears
            // within a second.
            Player.RunFrames(1);
            var first = Assert.Single(Coptors);
            Assert.True(first.transform.position == new Vector3(-14, 5, 0));
            Player.RunSeconds(1);
            Assert.Equal(2, Coptors.Length);
            Player.RunSeconds(1);
            // The count stays at the limit of 2. The first coptor has moved right past -6, toward
            // the player near the origin.
            Assert.Equal(2, Coptors.Length);
            Assert.True(first.transform.position.x > -6);

            // Frames run until the first damage lands, up to 100 frames.
            for (int frame = 0; frame < 100 && Health == 100; frame++)
            {
                Player.Frame();
            }
            // One 30-damage explosion leaves health between 71 and 99.
            Assert.InRange(Health, 71, 99);
            Assert.False(first.gameObject.activeSelf);
        }

        [Fact]
        public void Coptor_AtTheEndOfItsLifetime_ExplodesAndFreesItsSlot()
        {
            Level();
            Drones(new Vector3(-15, 8, 0), 1, 0.5f);

            Player.RunFrames(1);
            var coptor = Assert.Single(Coptors);
            // When the 0.5 s lifetime ends, the coptor explodes far from the player, so health
            // stays at 100.
            Player.RunSeconds(0.7f);
            Assert.Empty(Coptors);
            Assert.Equal(100, Health);

            Player.RunSeconds(0.3f);
            // The freed slot is refilled with the same instance taken back from the cache.
            Assert.Same(coptor, Assert.Single(Coptors));
        }

        [Fact]
        public void Coptor_BlockedOnItsWayToThePlayer_SteersAwayFromTheObstacle()
        {
            Level();
            // The obstacle sits between the spawn at -10 and the player, so the direct path is
            // blocked.
            Scenes.Block("Obstacle", new Vector3(-8, 5, 0), new Vector3(1, 4, 4));
            Drones(new Vector3(-10, 5, 0), 1, 30);

            Player.RunSeconds(0.3f);
            // A velocity of x < -1 means the coptor is moving away from the obstacle and the
            // player.
            Assert.True(Assert.Single(Coptors).GetComponent<Rigidbody>().velocity.x < -1);
        }
    }
}
