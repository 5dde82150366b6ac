/*
 * Exercises weapons, the inventory and grappling-hook ropes through the game API and simulated
 * input. Each test calls Level(), picks weapons up or places them with Scenes helpers, and mostly
 * stands the character at a known spot with StandAt. It then drives buttons and axes with Input,
 * Tap and Press while Player advances time. Results are read from the HUD label, the camera's
 * private shake field, rope line renderers, clones found by name, and the health of Target blocks,
 * which lose whole points from 100.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ControlsLogic.Implementation.Controls.Camera;
using Inventory.Args;
using Inventory.Exceptions;
using Inventory.ItemTypes;
using ItemLogic.Interface.EventArguments;
using ProjectileLogic.Implementation.Projectiles.Utility;
using UnityEngine;
using ZeroTypes.Enums;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class WeaponTests : GameTest
    {
        /// <summary>
        /// Tests compare this text as the weapon name, a newline, then the ammo count.
        /// </summary>
        private static string Hud => Object.FindObjectOfType<WeaponHUD>().GetComponent<UILabel>().text;

        /// <summary>
        /// Reads the camera's private _shakeAmount by reflection, so renaming that field breaks
        /// these tests.
        /// </summary>
        private static Vector3 Shake => Get<Vector3>(Object.FindObjectOfType<CameraFollow>(), "_shakeAmount");

        /// <summary>
        /// Null when no Rope is found, which the tests use to check that a rope was released.
        /// </summary>
        private static LineRenderer RopeLine => Object.FindObjectOfType<Rope>()?.GetComponent<LineRenderer>();

        /// <summary>
        /// Clones carry the prefab name plus (Clone); matching on it keeps scene objects and other
        /// prefabs out of the count.
        /// </summary>
        private static T[] Spawned<T>(string prefab) where T : Component =>
            Object.FindObjectsOfType<T>().Where(x => x.name == prefab + "(Clone)").ToArray();

        private static int Health(Component c) => c.GetComponent<DamageSystem.Base.HealthProperty>().Health;

        private static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f) =>
            Assert.True(Vector3.Distance(expected, actual) < tolerance, $"{expected} != {actual}");

        private static Rigidbody Target(Vector3 at)
        {
            // A 1×3×4 block with health and a gravity-free body of mass 10, so knockback shows as
            // velocity without any fall.
            var target = Scenes.Block("Target", at, new Vector3(1, 3, 4));
            target.AddComponent<HealthProperty>();
            var body = target.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.mass = 10;
            return body;
        }

        private static void Touch(Component item)
        {
            // Two frames after moving onto the item give the pickup trigger time to act.
            Character.CharacterTransform.position = item.transform.position;
            Player.RunFrames(2);
        }

        private static void StandAt(float x)
        {
            Character.CharacterTransform.position = new Vector3(x, 1, 0);
            // Zeroing velocity keeps earlier motion out of position and recoil checks.
            Character.CharacterRigidbody.velocity = Vector3.zero;
            Player.RunFrames(2);
        }

        /// <summary>Presses a button and runs the frame that sees it; the release is seen next frame.</summary>
        private static void Press(string button)
        {
            Input.SetButton(button, true);
            Player.RunFrames(1);
            Input.SetButton(button, false);
        }

        [Fact]
        public void PickUp_Thompson_StoresSelectsLoadsAndSpawnsEffect()
        {
            Level();
            var thompson = Object.FindObjectOfType<Thompson>();
            Scenes.Set(thompson, "CfgAddedToInventoryEffect", Scenes.Prefab("Sparkle").AddComponent<ReusablePrefab>());
            IList<IItem> added = null;
            Game.SubscribeToEvent<InventoryContentChangedEventArgs>("InventoryContentChanged", e => added = e.AddedItems);
            PickUp<Thompson>();
            Assert.Same(thompson, Assert.Single(added));
            Assert.Same(thompson, Game.ActiveWeapon);
            Assert.Equal(30, thompson.Ammo);
            // Picking up adds exactly this item, makes it active with 30 rounds and spawns the
            // effect at (4, 1, 0).
            Near(new Vector3(4, 1, 0), Assert.Single(Spawned<ReusablePrefab>("Sparkle")).transform.position);
        }

        [Fact]
        public void WeaponChoice_CyclesWrapsShowsHudCardAndWaitsForRespawn()
        {
            Level();
            // Two cards, one for the Thompson and one for the grenade launcher; the second is
            // destroyed after one frame, and its sprite's fill must stay at 0.
            var card = new GameObject("Card").AddComponent<WeaponGUICard>();
            card.WeaponName = "Thompson";
            card.GhostSprite = Scenes.Child(card.gameObject, "Ghost").transform;
            var gone = new GameObject("Gone").AddComponent<WeaponGUICard>();
            gone.WeaponName = "GrenadeLauncher";
            gone.GhostSprite = gone.transform;
            var goneSprite = gone.GetComponent<UIFilledSprite>();
            Player.RunFrames(1);
            Object.Destroy(gone.gameObject);
            var thompson = Object.FindObjectOfType<Thompson>();
            PickUp<Thompson>();
            PickUp<GrapplingHook>();
            PickUp<GrenadeLauncherItem>();
            StandAt(0);
            // After 0.6 s the HUD names the selected weapon and its card is scaled to 1.2; the
            // weapon hangs under a WeaponRotationPoint child of the character.
            Player.RunSeconds(0.6f);
            Assert.Equal("Thompson\nAmmo: 30", Hud);
            Assert.Equal(1.2f, card.transform.localScale.x, 2);
            Assert.Equal(0, goneSprite.fillAmount);
            Assert.Same(Character.CharacterTransform, thompson.transform.parent.parent);
            Assert.NotNull(thompson.transform.parent.GetComponent<WeaponRotationPoint>());

            // Axis -1 switches to the hook and hides the Thompson, whose card returns to scale 1;
            // axis +1 switches back.
            Input.SetAxis("CycleWeapon", -1);
            Tap("CycleWeapon");
            Assert.Equal("GrapplingHook\nAmmo: INFINITE", Hud);
            Assert.False(thompson.gameObject.activeSelf);
            Player.RunSeconds(0.6f);
            Assert.Equal(1f, card.transform.localScale.x, 2);
            Input.SetAxis("CycleWeapon", 1);
            Tap("CycleWeapon");
            Assert.Same(thompson, Game.ActiveWeapon);

            // The hook fires while the Thompson is selected, leaving a rope without changing or
            // hiding the active weapon.
            Tap("FireGrapplingHook");
            Player.RunSeconds(0.3f);
            Assert.Same(thompson, Game.ActiveWeapon);
            Assert.True(thompson.gameObject.activeInHierarchy);
            Assert.NotNull(RopeLine);

            var activated = new List<string>();
            Game.SubscribeToEvent<WeaponActivatedEventArgs>("WeaponActivated", e => activated.Add(e.ActivatedWeapon.ItemName));
            // While dead, cycling and firing do nothing: weapon, ammo and events stay unchanged
            // until respawn, which reactivates the Thompson once within 1.1 s.
            Character.Kill();
            Tap("CycleWeapon");
            Tap("Fire1");
            Assert.Same(thompson, Game.ActiveWeapon);
            Assert.Equal(30, thompson.Ammo);
            Assert.Empty(activated);
            Player.RunSeconds(1.1f);
            Assert.Equal(new[] { "Thompson" }, activated);
        }

        [Fact]
        public void Thompson_AutoFire_HitsPushesRecoilsAndShowsEffects()
        {
            Level();
            var thompson = Object.FindObjectOfType<Thompson>();
            var bang = AudioClip.Create("Bang", 4410, 1, 44100, false);
            Scenes.Set(thompson, "CfgFireSound", bang);
            Scenes.Set(thompson, "CfgReusableAudioSourcePrefab", Scenes.Prefab("Audio").AddComponent<UtilityReusableAudioSource>());
            Scenes.Set(thompson, "CfgMuzzleFlash", Scenes.Prefab("Flash").AddComponent<ReusablePrefab>());
            Scenes.Set(thompson, "CfgRecoil", 10f);
            var shells = Scenes.Child(thompson.gameObject, "Shells").AddComponent<ParticleEmitter>();
            thompson.gameObject.AddComponent<WeaponShellEjection>().CfgShellParticleEffect = shells;
            // The target stands at x = 8, in the line of fire from x = 0.
            var target = Target(new Vector3(8, 1.5f, 0));
            PickUp<Thompson>();
            StandAt(0);

            Input.SetButton("Fire1", true);
            Player.RunFrames(1);
            // Holding fires on the first frame: one round used, the 10 recoil throws the character
            // left faster than 5 units per second, the shake is 0.025 on x and y, and one flash,
            // sound and shell appear.
            Assert.Equal(29, thompson.Ammo);
            Assert.True(Character.CharacterRigidbody.velocity.x < -5);
            Near(new Vector3(0.025f, 0.025f, 0), Shake, 1e-4f);
            Near(thompson.transform.position, Assert.Single(Spawned<ReusablePrefab>("Flash")).transform.position);
            var audio = Assert.Single(Spawned<UtilityReusableAudioSource>("Audio")).GetComponent<AudioSource>();
            Assert.True(audio.isPlaying);
            Assert.Same(bang, audio.clip);
            Assert.Equal(1, shells.EmittedCount);
            Player.RunFrames(5);
            // Five frames later the round has hit: 10 damage and a push in +x.
            Assert.Equal(90, Health(target));
            Assert.True(target.velocity.x > 0);

            Player.RunSeconds(0.4f);
            Input.SetButton("Fire1", false);
            Player.RunSeconds(0.5f);
            // Six rounds in about half a second: 30 - 6 = 24, six shells, and 6 × 10 = 60 damage
            // leaves 40.
            Assert.Equal(24, thompson.Ammo);
            Assert.Equal(6, shells.EmittedCount);
            Assert.Equal(40, Health(target));
        }

        [Fact]
        public void Shotgun_OneRoundPerSpreadShot_SingleFireWaitsDelay_EmptyPlaysDepletedSound()
        {
            Level();
            // Two rounds, single fire, a 0.5 s delay and raycast pellets of 5 damage.
            var shotgun = Scenes.Weapon<ShotgunItem>("Shotgun", new Vector3(-3, 1, 0), 2, WeaponFireingMode.SingleFire, 0.5f);
            shotgun.Raycast(Scenes.RaycastProjectilePrefab("Pellet", 5));
            Scenes.Set(shotgun, "CfgAmountOfProjectilesPerShot", 6);
            Scenes.Set(shotgun, "CfgWeaponSpread", new Vector3(0, 0.2f, 0));
            var empty = AudioClip.Create("Click", 4410, 1, 44100, false);
            Scenes.Set(shotgun, "CfgAmmoDepletedSound", empty);
            Scenes.Set(shotgun, "CfgAudioBasePitch", 0.5f);
            Scenes.Set(shotgun, "CfgReusableAudioSourcePrefab", Scenes.Prefab("Audio").AddComponent<UtilityReusableAudioSource>());
            var target = Target(new Vector3(3.5f, 1.5f, 0));
            Player.RunFrames(1);
            PickUp<ShotgunItem>();
            StandAt(0);

            // One press uses one round but fires all six pellets, and the y spread makes their
            // directions differ; 6 × 5 = 30 leaves 70.
            Press("Fire1");
            Assert.Equal(1, shotgun.Ammo);
            Assert.Equal(6, shotgun.ActiveProjectiles.Count);
            Assert.True(shotgun.ActiveProjectiles.Select(p => p.transform.forward.y).Distinct().Count() > 1);
            Player.RunFrames(5);
            Assert.Equal(70, Health(target));
            // Pressing again inside the 0.5 s delay fires nothing.
            Press("Fire1");
            Assert.Equal(1, shotgun.Ammo);
            Player.RunSeconds(0.5f);
            Press("Fire1");
            Assert.Equal(0, shotgun.Ammo);
            Player.RunSeconds(0.5f);
            // The second shot takes another 30: 70 - 30 = 40, and no sound source has been spawned
            // while ammo lasted.
            Assert.Equal(40, Health(target));
            Assert.Empty(Spawned<UtilityReusableAudioSource>("Audio"));
            // Firing empty spawns no pellets and plays the depleted clip: 4410 samples at 44100 Hz
            // is 0.1 s, and at pitch 0.5 it lasts 0.2 s, so its source is active at 0.15 s and
            // inactive by 0.25 s.
            Press("Fire1");
            Assert.Empty(shotgun.ActiveProjectiles);
            var audio = Assert.Single(Spawned<UtilityReusableAudioSource>("Audio")).GetComponent<AudioSource>();
            Assert.True(audio.isPlaying);
            Assert.Same(empty, audio.clip);
            Player.RunSeconds(0.15f);
            Assert.True(audio.gameObject.activeSelf);
            Player.RunSeconds(0.1f);
            Assert.False(audio.gameObject.activeSelf);
        }

        [Fact]
        public void AddAmmo_ByNameOrWeapon_OnlyToHeldWeapons()
        {
            Level();
            var launcher = Object.FindObjectOfType<GrenadeLauncherItem>();
            PickUp<Thompson>();
            // By name and by instance: 30 + 5 + 5 = 40.
            Game.AddAmmoToWeapon("Thompson", 5);
            Game.AddAmmoToWeapon(Game.ActiveWeapon, 5);
            Player.RunFrames(1);
            Assert.Equal("Thompson\nAmmo: 40", Hud);
            Assert.True(Game.WeaponContainedInInventory("Thompson"));
            Assert.False(Game.WeaponContainedInInventory(launcher));
            // Adding to a weapon not held throws either way; once picked up, the launcher still
            // has its own 5 rounds.
            Assert.Throws<ItemNotContainedInInventoryException>(() => Game.AddAmmoToWeapon("GrenadeLauncher", 1));
            Assert.Throws<ItemNotContainedInInventoryException>(() => Game.AddAmmoToWeapon(launcher, 1));
            PickUp<GrenadeLauncherItem>();
            Assert.True(Game.WeaponContainedInInventory(launcher));
            Assert.Equal(5, launcher.Ammo);
        }

        [Fact]
        public void GrenadeLauncher_GrenadeExplodesOnImpact_DamageFallsOffAndShakesCamera()
        {
            Level();
            var launcher = Object.FindObjectOfType<GrenadeLauncherItem>();
            // The grenade prefab is read from the launcher's private setting so impact and death
            // effects can be added to it.
            var grenade = Get<PrefabCache.ReusablePrefab>(launcher, "CfgProjectilePrefab").gameObject;
            Scenes.Set(grenade.AddComponent<EffectOnImpact>(), "CfgImpactEffect", Scenes.Prefab("Sparks").AddComponent<ReusablePrefab>());
            Scenes.Set(grenade.AddComponent<EffectOnDeath>(), "CfgDestructionEffect", Scenes.Prefab("Smoke").AddComponent<ReusablePrefab>());
            var target = Target(new Vector3(3.5f, 1.5f, 0));
            PickUp<GrenadeLauncherItem>();
            StandAt(0);

            Press("Fire1");
            // One grenade costs one of 5 rounds. Within 0.5 s it explodes: the target loses 20 to
            // 30 and is pushed in +x, the nearby character loses 1 to 15, and the shake passes
            // 0.5.
            Assert.Equal(4, launcher.Ammo);
            Assert.Single(Object.FindObjectsOfType<Grenade>());
            Player.RunSeconds(0.5f);
            Assert.Empty(Object.FindObjectsOfType<Grenade>());
            Assert.InRange(100 - Health(target), 20, 30);
            Assert.InRange(100 - Health((Component)Character), 1, 15);
            Assert.True(target.velocity.x > 0);
            Assert.True(Shake.x > 0.5f);
            // Sparks appear at x = 3, the face of the target centred at 3.5 with half-width 0.5;
            // smoke appears once.
            Assert.Equal(3f, Assert.Single(Spawned<ReusablePrefab>("Sparks")).transform.position.x, 2);
            Assert.Single(Spawned<ReusablePrefab>("Smoke"));
        }

        [Fact]
        public void GrenadeLauncher_GrenadeTrailPlaysInFlight_AndStaysBehindStoppedWhereItExplodes()
        {
            Level();
            var launcher = Object.FindObjectOfType<GrenadeLauncherItem>();
            var trailPrefab = Scenes.Prefab("Trail").AddComponent<ReusableParticleSystem>();
            // The trail prefab becomes one of the grenade's particle systems.
            Scenes.Set(Get<PrefabCache.ReusablePrefab>(launcher, "CfgProjectilePrefab"), "ParticleSystems",
                new PrefabCache.ReusablePrefab[] { trailPrefab });
            Target(new Vector3(3.5f, 1.5f, 0));
            PickUp<GrenadeLauncherItem>();
            StandAt(0);

            Press("Fire1");
            var grenade = Assert.Single(Object.FindObjectsOfType<Grenade>());
            var trail = Assert.Single(Spawned<ReusableParticleSystem>("Trail"));
            Player.RunFrames(5);
            // In flight the trail plays at the grenade's position.
            Assert.True(trail.GetComponent<ParticleSystem>().isPlaying);
            Near(grenade.transform.position, trail.transform.position);
            Assert.True(grenade.transform.position.x > 0.5f);

            Player.RunSeconds(0.5f);
            Assert.Empty(Object.FindObjectsOfType<Grenade>());
            // After the explosion the trail is stopped, detached and left where the grenade burst,
            // between 2.5 and 3.5, before the target face at 3.
            Assert.False(trail.GetComponent<ParticleSystem>().isPlaying);
            Assert.Null(trail.transform.parent);
            Near(grenade.transform.position, trail.transform.position);
            Assert.InRange(grenade.transform.position.x, 2.5f, 3.5f);
        }

        [Fact]
        public void GrapplingHook_RopeRunsFromWallToPlayer_VerticalClimbs_SecondPressReleases()
        {
            Level();
            PickUp<GrapplingHook>();
            StandAt(0);
            Tap("Fire1");
            Player.RunSeconds(0.3f);
            int links = RopeLine.positionCount;
            // The rope runs from the hold at (19.5, 1.5, 0), position 0, to within 0.6 of the
            // character at its last position.
            Near(new Vector3(19.5f, 1.5f, 0), RopeLine.GetPosition(0));
            Near(CharacterPosition, RopeLine.GetPosition(links - 1), 0.6f);

            // Climbing for 0.3 s removes 3 links and pulls the character to (1.5, 1, 0);
            // descending as long adds them back.
            Input.SetAxis("Vertical", 1);
            Player.RunSeconds(0.3f);
            Assert.Equal(links - 3, RopeLine.positionCount);
            Near(new Vector3(1.5f, 1, 0), CharacterPosition);
            Input.SetAxis("Vertical", -1);
            Player.RunSeconds(0.3f);
            Assert.Equal(links, RopeLine.positionCount);

            // A second tap releases the rope, so no Rope is found.
            Tap("Fire1");
            Assert.Null(RopeLine);
        }

        [Theory]
        [InlineData("Jump")]
        [InlineData("Death")]
        [InlineData("Teleport")]
        public void GrapplingHook_JumpDeathOrTeleport_ReleasesRope(string cause)
        {
            Level();
            PickUp<GrapplingHook>();
            StandAt(0);
            Tap("Fire1");
            Player.RunSeconds(0.3f);
            Assert.NotNull(RopeLine);
            if (cause == "Jump")
            {
                Tap("Jump");
            }
            else if (cause == "Death")
            {
                Character.Kill();
            }
            else
            {
                // A portal paired with itself; touching it teleports the character, which must
                // drop the rope.
                var portal = Scenes.Block("Portal", new Vector3(-3, 1, 0), Vector3.one).AddComponent<Portal>();
                portal.GetComponent<BoxCollider>().isTrigger = true;
                Scenes.Set(portal, "CfgAffectedLayers", (LayerMask)(1 << Scenes.PlayerLayer));
                Scenes.Set(portal, "CfgCorrespondingPortal", portal);
                Touch(portal);
            }
            // One more frame lets the release take effect before the check.
            Player.RunFrames(1);
            Assert.Null(RopeLine);
        }

        [Fact]
        public void GrapplingHook_ReleasedByJump_FiresAgainWithOneLengthTimer()
        {
            Level();
            PickUp<GrapplingHook>();
            StandAt(0);
            Tap("Fire1");
            Player.RunSeconds(0.3f);
            Tap("Jump");
            Player.RunSeconds(1);
            StandAt(0);
            // The second rope must lose the same 3 links in 0.3 s as a first rope.
            Tap("Fire1");
            Player.RunSeconds(0.3f);
            int links = RopeLine.positionCount;

            Input.SetAxis("Vertical", 1);
            Player.RunSeconds(0.3f);
            Assert.Equal(links - 3, RopeLine.positionCount);
        }

        [Fact]
        public void GrapplingHook_FiredAgainWhileAHookFlies_TiesOneRopePerHook()
        {
            Level();
            PickUp<GrapplingHook>();
            StandAt(0);
            // Three presses a few frames apart must leave exactly two ropes.
            Press("Fire1");
            Player.RunFrames(1);
            Press("Fire1");
            Player.RunFrames(3);
            Press("Fire1");
            Player.RunSeconds(0.3f);
            Assert.Equal(2, Object.FindObjectsOfType<Rope>().Length);
        }

        [Fact]
        public void Rope_InitializedAgain_StaysInUseWithItsNewLinks()
        {
            Level();
            var prefab = Scenes.RopePrefab();
            // Initialising the cached rope again for a 1-unit span keeps it active with 3 links,
            // and the cache then hands out a different rope.
            var rope = (Rope)PrefabCache.PrefabCache.Instance.Instantiate(prefab);
            rope.Initialize(new Vector3(-5, 6, 0), new Vector3(-5, 4, 0));
            rope.Initialize(new Vector3(-5, 6, 0), new Vector3(-5, 5, 0));
            Assert.True(rope.gameObject.activeSelf);
            Assert.Equal(3, rope.Count());
            Assert.NotSame(rope, PrefabCache.PrefabCache.Instance.Instantiate(prefab));
        }

        [Fact]
        public void LevelGeometryRope_HangsAttachedBodyFromItsPosition()
        {
            Level();
            var crate = Scenes.Block("Crate", new Vector3(5, 3, 0), Vector3.one).AddComponent<Rigidbody>();
            var hanger = new GameObject("Hanger", typeof(LineRenderer));
            // The hanger stays inactive while its private settings are filled and goes live only
            // once all are set.
            hanger.SetActive(false);
            hanger.transform.position = new Vector3(5, 6, 0);
            var rope = hanger.AddComponent<Rope>();
            Scenes.Set(rope, "CfgRopeLineRenderer", hanger.GetComponent<LineRenderer>());
            Scenes.Set(rope, "CfgRopeLinkPrefab", Scenes.RopePrefab().RopeLinkPrefab);
            var geometry = hanger.AddComponent<RopeLevelGeometry>();
            Scenes.Set(geometry, "CfgConnectedRigidbody", crate);
            Scenes.Set(geometry, "CfgRopeEndPosition", new Vector3(0, -2, 0));
            hanger.SetActive(true);
            Player.RunFrames(1);
            // The (0, -2, 0) offset from (5, 6, 0) gives 5 positions 0.5 apart down to (5, 4, 0);
            // the crate hangs from the last link.
            Assert.Equal(5, RopeLine.positionCount);
            Near(new Vector3(5, 6, 0), RopeLine.GetPosition(0));
            Near(new Vector3(5, 4, 0), RopeLine.GetPosition(4));
            Assert.Same(crate, rope.Last().AttachedRigidbody);
        }
        [Fact]
        public void SelectWeapon_EmptyInventory_SingleWeapon_UnknownName()
        {
            Level();
            // With no weapon, next and previous do nothing; with one weapon both keep it.
            Game.SelectNextWeapon();
            Game.SelectPreviousWeapon();
            Assert.Null(Game.ActiveWeapon);
            PickUp<Thompson>();
            var thompson = Game.ActiveWeapon;
            Game.SelectNextWeapon();
            Assert.Same(thompson, Game.ActiveWeapon);
            Game.SelectPreviousWeapon();
            Assert.Same(thompson, Game.ActiveWeapon);
            // An unknown name throws ArgumentException, but an instance not held is ignored and
            // the Thompson stays active and visible; the hook button does nothing without a hook.
            Assert.Throws<ArgumentException>(() => Game.SelectWeapon("Shotgun"));
            Game.SelectWeapon(Object.FindObjectOfType<GrenadeLauncherItem>());
            Assert.Same(thompson, Game.ActiveWeapon);
            Assert.True(((Component)thompson).gameObject.activeSelf);
            Tap("FireGrapplingHook");
            Assert.Same(thompson, Game.ActiveWeapon);
            Assert.Equal(30, thompson.Ammo);
        }

        [Fact]
        public void PickUp_SameNameTwice_AddsAmmoToHeldWeapon_StackableStoredTwice()
        {
            Level();
            // A second Thompson with 20 rounds: touching it adds 30 + 20 = 50 to the held one and
            // hides the spare instead of storing it.
            var spare = Scenes.Weapon<Thompson>("Thompson", new Vector3(-4, 1, 0), 20, WeaponFireingMode.AutoFire, 0.1f);
            var keys = new[] { -7f, -10f }.Select(x => Scenes.Block("Key", new Vector3(x, 1, 0), Vector3.one).AddComponent<Key>()).ToArray();
            var stored = new List<string>();
            Game.SubscribeToEvent<InventoryContentChangedEventArgs>("InventoryContentChanged", e => stored.AddRange(e.AddedItems.Select(x => x.ItemName)));
            Player.RunFrames(1);
            var held = Object.FindObjectOfType<Thompson>();
            PickUp<Thompson>();
            Touch(spare);
            Assert.Equal(50, held.Ammo);
            Assert.Same(held, Game.ActiveWeapon);
            Assert.False(spare.gameObject.activeSelf);
            foreach (var key in keys)
            {
                key.GetComponent<BoxCollider>().isTrigger = true;
                Scenes.Set(key, "CfgItemName", "Key");
                Scenes.Set(key, "CfgStackAble", true);
                Touch(key);
            }
            // Stackable keys are reported once per pickup, and the spare Thompson not at all,
            // while the weapon list holds one entry.
            Assert.Equal(new[] { "Thompson", "Key", "Key" }, stored);
            Assert.Single(Game.WeaponsInInventory);
        }

        [Fact]
        public void Thompson_RepressDuringRecovery_ResumesAutoFireOneDelayLater_ReleaseAfterModeCycleStops()
        {
            Level();
            var thompson = Object.FindObjectOfType<Thompson>();
            // Auto fire first, single fire second.
            Scenes.Set(thompson, "CfgFireingModes", new[] { WeaponFireingMode.AutoFire, WeaponFireingMode.SingleFire });
            PickUp<Thompson>();
            Input.SetButton("Fire1", true);
            Player.RunFrames(1);
            Input.SetButton("Fire1", false);
            Player.RunFrames(1);
            // Released for one frame, then pressed again during recovery: no shot in the next 5
            // frames, one on the 6th, leaving 28.
            Input.SetButton("Fire1", true);
            Player.RunFrames(5);
            Assert.Equal(29, thompson.Ammo);
            Player.RunFrames(1);
            Assert.Equal(28, thompson.Ammo);

            // Switching to single fire while held and then releasing stops further shots for 0.5
            // s.
            thompson.CycleFireingMode();
            Input.SetButton("Fire1", false);
            Player.RunSeconds(0.5f);
            Assert.Equal(28, thompson.Ammo);
        }

        [Fact]
        public void Explosion_DamageAndForceFallOffLinearlyToRadius()
        {
            Level();
            var near = Target(new Vector3(-10, 5, 0));
            var mid = Target(new Vector3(-8, 5, 0));
            var far = Target(new Vector3(-6.8f, 5, 0));
            far.GetComponent<HealthProperty>().Health = 50;
            // Blast at x = -11, 30 damage, force 300, radius 4. Damage falls linearly with centre
            // distance and drops the fraction: at 1 unit 30 × 0.75 = 22.5 leaves 78; at 3 units
            // 7.5 leaves 93; at 4.2 it is out of range, so 50 stays. The velocities 0.45 and 0.15
            // keep the same 3 : 1 ratio.
            ExplosionEffects.Explosion(new Vector3(-11, 5, 0), 30, 300, 4, 3, 1);
            Assert.Equal(new[] { 78, 93, 50 }, new[] { near, mid, far }.Select(Health));
            Assert.Equal(0.45f, near.velocity.x, 3);
            Assert.Equal(0.15f, mid.velocity.x, 3);
            Assert.Equal(Vector3.zero, far.velocity);
        }

        [Fact]
        public void ExplodeOnDeath_ExplodesWhenLifetimeEnds()
        {
            Level();
            var launcher = Object.FindObjectOfType<GrenadeLauncherItem>();
            var bomb = Scenes.Prefab("Bomb", typeof(SphereCollider)).AddComponent<Grenade>();
            bomb.GetComponent<SphereCollider>().radius = 0.15f;
            // With a 0.3 s lifetime there is no harm at 0.25 s, and by 0.35 s the 20-point, 4-unit
            // blast has cost 10 to 20.
            Scenes.Set(bomb, "CfgLifetime", 0.3f);
            var explode = bomb.gameObject.AddComponent<ExplodeOnDeath>();
            Scenes.Set(explode, "CfgAffectedLayers", (LayerMask)(1 << Scenes.PlayerLayer));
            Scenes.Set(explode, "CfgExplosionDamage", 20);
            Scenes.Set(explode, "CfgExplosionRadius", 4f);
            // The bomb replaces the launcher's projectile, so the next shot fires it.
            Scenes.Set(launcher, "CfgProjectilePrefab", bomb);
            PickUp<GrenadeLauncherItem>();
            StandAt(0);
            Press("Fire1");
            Player.RunSeconds(0.25f);
            Assert.Equal(100, Health((Component)Character));
            Player.RunSeconds(0.1f);
            Assert.InRange(Health((Component)Character), 80, 90);
        }

        [Fact]
        public void GrapplingHook_OneLinkRopeIsNotShortened_ElongateAddsLinks()
        {
            Level();
            // The pillar face at 1.2 - 0.3 = 0.9 is close, so climbing cuts the rope to one link
            // and stops there with the rope still active; 0.2 s of descent gives 3 positions.
            Scenes.Block("Pillar", new Vector3(1.2f, 1.5f, 0), new Vector3(0.6f, 3, 4));
            PickUp<GrapplingHook>();
            StandAt(0);
            Tap("Fire1");
            Player.RunSeconds(0.3f);
            Assert.True(RopeLine.positionCount > 1);
            Input.SetAxis("Vertical", 1);
            Player.RunSeconds(0.3f);
            Assert.Equal(1, RopeLine.positionCount);
            Assert.True(Object.FindObjectOfType<Rope>().Single().gameObject.activeSelf);
            Input.SetAxis("Vertical", -1);
            Player.RunSeconds(0.2f);
            Assert.Equal(3, RopeLine.positionCount);
        }

        [Fact]
        public void GrapplingHook_WithoutVerticalInput_KeepsRopeLength()
        {
            Level();
            // Pillar at 3.2; without vertical input the link count and the character's position
            // stay put.
            Scenes.Block("Pillar", new Vector3(3.2f, 1.5f, 0), new Vector3(0.6f, 3, 4));
            PickUp<GrapplingHook>();
            StandAt(0);
            Tap("Fire1");
            Player.RunFrames(2);
            int links = RopeLine.positionCount;
            Player.RunSeconds(0.3f);
            Assert.Equal(links, RopeLine.positionCount);
            Near(new Vector3(0, 1, 0), CharacterPosition);
        }
    }
}
