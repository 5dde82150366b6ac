/*
 * Tests the player character: spawning and camera follow, walking and jumping, wall jumps, health
 * and the HUD, the camera shake, level loading, checkpoints and respawning. Most tests start from
 * Level(), move the character by setting its position, drive Input, and run frames or seconds
 * before asserting. Private facade members are reached through Get. Jump and Checkpoint are shared
 * helpers: one records a jump's apex, the other builds a trigger spawn point whose light shows it
 * is active.
 */
using System;
using System.Collections.Generic;
using CharacterLogic.Interface;
using CharacterLogic.Interface.Args;
using Communication.Interface;
using DamageSystem.Args;
using Level.Implementation;
using Level.Implementation.Traps;
using UnityEngine;
using ZeroTypes.EventArguments;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class PlayerTests : GameTest
    {
        private static Vector3 Velocity => Character.CharacterRigidbody.velocity;

        private static Vector3 CameraPosition => Camera.main.transform.position;

        /// <summary>
        /// A failure message prints both vectors. The default tolerance of 0.05 allows for physics
        /// drift.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f) =>
            Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");

        /// <summary>
        /// This keeps y at 1 so the character stands at ground height.
        /// </summary>
        private static void MoveTo(float x)
        {
            Character.CharacterTransform.position = new Vector3(x, 1, 0);
            Player.RunFrames(2);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Start_SpawnsPlayerAtStartLocationOrOrigin_AndCameraFollows(bool withStart)
        {
            Player.RegisterScene("Start", () =>
            {
                Scenes.BuildLevel();
                var control = Object.FindObjectOfType<GameControl>();
                // The spawn transform is moved before it is cleared, so the test without a start
                // location checks that the origin is used and not that transform.
                control.StartSpawnLocation.position = new Vector3(5, 1, 0);
                control.StartSpawnLocation = withStart ? control.StartSpawnLocation : null;
            });
            Application.LoadLevel("Start");
            // Three seconds give the camera time to settle on its follow point.
            Player.RunSeconds(3);

            Near(new Vector3(withStart ? 5 : 0, 1, 0), CharacterPosition);
            // The camera follows at an offset of (0, 2, -15) from the player.
            Near(CharacterPosition + new Vector3(0, 2, -15), CameraPosition);
        }

        [Fact]
        public void SpawnNewPlayer_ReplacesTheOld_WhichGetsNoMoreForceRequests()
        {
            Level();
            var old = Character.CharacterRigidbody;
            Game.SpawnNewPlayerCharacter(new Vector3(-3, 1, 0));
            Player.RunFrames(1);
            // The old body's velocity is zeroed so that any force still reaching it would show.
            old.velocity = Vector3.zero;

            // Only the new player's body takes the velocity change of 5.
            Get<ICommunication>(Game, "_communication").BroadcastEvent("AddForceToPlayerCharacter",
                new AddForceEventArgs(Vector3.right * 5, ForceMode.VelocityChange));
            Assert.Equal(Vector3.zero, old.velocity);
            Assert.Equal(5, Velocity.x, 3);
        }

        // A killed player comes back at the origin after RespawnDelay, then at the touched checkpoint 2 up.
        [Fact]
        public void Respawn_AfterKill_PutsPlayerAtOriginThenAtActiveCheckpoint()
        {
            Level();
            var light = Checkpoint(-5);
            Player.RunFrames(1);
            // The checkpoint's Start ran in the frame before, so touching it now lights it.
            MoveTo(-5);
            Assert.True(light.enabled);

            MoveTo(8);
            Character.Kill();
            // At 0.9 s the player is still down; by 1.0 s the player is back at full health.
            Player.RunSeconds(0.9f);
            Assert.False(Character.CharacterGameObject.activeSelf);
            Player.RunSeconds(0.1f);
            Assert.True(Character.CharacterGameObject.activeSelf);
            Assert.Equal(0, CharacterPosition.x, 2);
            Assert.Equal(100, Character.CharacterHealthProperty.Health);

            Player.RunSeconds(1);
            Near(new Vector3(-5, 3, 0), CharacterPosition);
        }

        [Fact]
        public void Walk_FollowsHorizontalAxis_WithBrakingSpeedLimitAndAirControl()
        {
            Level();
            Input.SetAxis("Horizontal", 1);
            Player.RunSeconds(0.5f);
            // Holding full right for 0.5 s reaches the speed limit of 5.9, and full left reaches
            // -5.9.
            Assert.Equal(5.9f, Velocity.x, 3);

            Input.SetAxis("Horizontal", -1);
            Player.RunSeconds(0.5f);
            Assert.Equal(-5.9f, Velocity.x, 3);

            Input.SetAxis("Horizontal", 0);
            Player.RunFrames(1);
            var x = CharacterPosition.x;
            Player.RunFrames(10);
            // With the axis released, the position holds still over 10 frames, which shows the
            // braking stops the character.
            Assert.Equal(x, CharacterPosition.x, 3);

            Character.CharacterTransform.position = new Vector3(0, 6, 0);
            Input.SetAxis("Horizontal", 1);
            Player.RunFrames(4);
            Assert.True(CharacterPosition.y > 2);
            // Four frames in the air from y 6 give only 1 to 2.5 of x speed, far below the ground
            // speed limit.
            Assert.InRange(Velocity.x, 1, 2.5f);
        }

        [Fact]
        public void Jump_HeldJumpsHigherThanReleased_SecondPressJumpsAgain_AndInputIsBroadcast()
        {
            Level();
            var inputs = new List<JumpArgs.JumpControlStatus>();
            Game.SubscribeToEvent<JumpArgs>("JumpInput", args => inputs.Add(args.Status));

            // A one-frame press still clears 5 units and is broadcast as a single Begin and End.
            var released = Jump(1, 150);
            Assert.Equal(new[] { JumpArgs.JumpControlStatus.Begin, JumpArgs.JumpControlStatus.End }, inputs);
            Assert.True(released > 5, $"apex {released}");
            Assert.True(Jump(10, 150) > released + 1);
            // Jump(1, 20) runs first, so Jump(1, 150) presses again in the air, and its apex
            // counts from that height.
            Assert.True(Math.Max(Jump(1, 20), Jump(1, 150)) > released + 1);
        }

        [Fact]
        public void WallJump_InTheAirAgainstAWall_PushesAwayFromIt()
        {
            Level();
            Input.SetAxis("Horizontal", -1);
            Player.RunSeconds(4);
            // Walking left for 4 s stops at the wall at x -19.
            Assert.Equal(-19, CharacterPosition.x, 3);

            // The first call leaves the ground, and the second presses Jump in the air against the
            // wall, giving an x speed of 10 away from it.
            Jump(3, 20);
            Jump(3, 0);
            Assert.Equal(10, Velocity.x, 3);
        }

        [Fact]
        public void Health_DamageShowsOnHud_WarnsRed_AndDepletionKillsThePlayer()
        {
            Level();
            var hud = Object.FindObjectOfType<UIFilledSprite>();
            var kills = 0;
            // The local event adds 1 and the broadcast adds 10, so 11 means each fired exactly
            // once.
            Character.CharacterKilled += (sender, args) => kills++;
            Game.SubscribeToEvent<CharacterKilledEventArgs>("PlayerCharacterKilled", args => kills += 10);

            Character.CharacterHealthProperty.ApplyDamage(new ApplyDamageEventArgs(60));
            Player.RunFrames(1);
            // 60 damage leaves 40 of 100, a fill of 0.4. The colour stays white until the fill
            // drops to 0.2.
            Assert.Equal(0.4f, hud.fillAmount, 3);
            Assert.Equal(Color.white, hud.color);

            Character.CharacterHealthProperty.ApplyDamage(new ApplyDamageEventArgs(20));
            Player.RunFrames(1);
            Assert.Equal(0.2f, hud.fillAmount, 3);
            Assert.Equal(Color.red, hud.color);
            Assert.Equal(0, kills);

            // 30 damage against the 20 left kills the player, and the fill stops at 0 instead of
            // going negative.
            Character.CharacterHealthProperty.ApplyDamage(new ApplyDamageEventArgs(30));
            Player.RunFrames(1);
            Assert.Equal(11, kills);
            Assert.False(Character.CharacterGameObject.activeSelf);
            Assert.Equal(0, hud.fillAmount);
        }

        [Fact]
        public void Camera_ShakesOffItsFollowPointWhileTheShakeLasts_ThenSettles()
        {
            Level();
            MoveTo(6);
            Player.RunSeconds(3);
            var follow = CharacterPosition + new Vector3(0, 2, -15);
            Near(follow, CameraPosition);

            Get<ICommunication>(Game, "_communication").BroadcastEvent("ShakeCamera", new ShakeCameraEventArgs(0.5f, Vector3.one));
            Player.RunFrames(1);
            Assert.True(Vector3.Distance(follow, CameraPosition) > 0.1f);
            Player.RunSeconds(0.5f);
            // After the shake's 0.5 s the camera is back within 0.001 of the follow point.
            Near(follow, CameraPosition, 0.001f);
        }

        [Fact]
        public void LoadLevel_ByNumberAndByName_LoadsThatRegisteredScene()
        {
            Level();
            var level = Get<LevelComponent>(Game, "_level");
            // Index 0 is the main menu, and it has loaded without a frame being run.
            level.LoadLevel(0);
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.Null(Object.FindObjectOfType<GameControl>());
            Assert.NotNull(Object.FindObjectOfType<NewGameSign>());

            level.LoadLevel("Level");
            // Loading by name needs a frame before the character is active.
            Player.RunFrames(1);
            Assert.Equal("Level", Application.loadedLevelName);
            Assert.True(Character.CharacterGameObject.activeInHierarchy);
        }

        // Depletion is raised on every death, but the dead player is out of reach of a zone that keeps hurting while inside.
        [Fact]
        public void Depletion_RaisedOnEachDeath_ButDeadPlayerIsKilledOnce()
        {
            Level();
            var zone = new GameObject("Zone", typeof(BoxCollider));
            zone.transform.position = new Vector3(-5, 1, 0);
            // Damage is 40 on the player layer, so three hits drain 100.
            LevelTests.With(zone.AddComponent<DamageZone>(), "CfgDamage", 40, "AffectedLayers", (LayerMask)(1 << Scenes.PlayerLayer));
            var depleted = 0;
            var kills = 0;
            Character.CharacterHealthProperty.LifepointsDepleted += (sender, args) => depleted++;
            Game.SubscribeToEvent<CharacterKilledEventArgs>("PlayerCharacterKilled", args => kills++);

            MoveTo(-5);
            Player.RunFrames(10);
            Assert.Equal(1, kills);
            // Because kills stays 1 while the body sits in the zone, the dead player was not
            // killed again; after the respawn delay, health is back to 100.
            Player.RunSeconds(1);
            Assert.Equal(100, Character.CharacterHealthProperty.Health);
            Assert.Equal(1, kills);

            MoveTo(-5);
            Player.RunFrames(10);
            Assert.Equal(2, kills);
            // The second death raises a second depletion and a second kill.
            Assert.Equal(2, depleted);
        }

        // The later-touched checkpoint subscribes first, so a first one left active would respawn the player last.
        [Fact]
        public void Checkpoint_TouchingAnother_DeactivatesTheFirst_AndOnlyTheLastRespawns()
        {
            Level();
            // The checkpoints are created in this order but touched in the reverse order.
            var last = Checkpoint(-10);
            var first = Checkpoint(-5);
            Player.RunFrames(1);
            MoveTo(-5);
            MoveTo(-10);
            Assert.False(first.enabled);
            Assert.True(last.enabled);

            Character.Kill();
            // 2.5 s covers the 1 s respawn delay plus the second before the move to the
            // checkpoint.
            Player.RunSeconds(2.5f);
            Assert.Equal(-10, CharacterPosition.x, 2);
        }

        [Fact]
        public void RespawnPlayerCharacter_ReusesTheLivePlayer_SpawnReplacesIt()
        {
            Level();
            var logic = Get<ICharacterLogic>(Game, "_characterLogic");
            var player = Character.CharacterGameObject;
            Character.Kill();
            // The respawn takes effect at once on the same object, with no frame run.
            logic.RespawnPlayerCharacter(new Vector3(3, 1, 0));
            Assert.Same(player, Character.CharacterGameObject);
            Assert.True(player.activeSelf);
            Assert.Equal(new Vector3(3, 1, 0), CharacterPosition);
            Assert.True(logic.PlayerCharacterAlive);

            logic.SpawnNewPlayerCharacter(new Vector3(-3, 1, 0));
            Player.RunFrames(1);
            Assert.NotSame(player, Character.CharacterGameObject);
            // The replaced object has been destroyed, and Unity's == against null is true for
            // destroyed objects.
            Assert.True(player == null);
            Assert.Equal(-3, CharacterPosition.x, 2);
        }

        // Holds Jump for the given frames, then lets go for the given frames; returns the highest point on the way.
        private static float Jump(int hold, int after)
        {
            // top starts at the current height, so a call that never rises returns that height.
            var top = CharacterPosition.y;
            for (var i = 0; i < hold + after; i++)
            {
                Input.SetButton("Jump", i < hold);
                Player.Frame();
                top = Math.Max(top, CharacterPosition.y);
            }
            return top;
        }

        private static Light Checkpoint(float x)
        {
            var point = new GameObject("SpawnPoint", typeof(BoxCollider));
            point.transform.position = new Vector3(x, 1, 0);
            // As a trigger the checkpoint does not block the player. Callers run a frame before
            // touching it so that its Start has run.
            point.GetComponent<BoxCollider>().isTrigger = true;
            var light = point.AddComponent<Light>();
            light.enabled = false;
            Scenes.Set(point.AddComponent<SpawnPoint>(), "CfgLight", light);
            return light;
        }
    }
}
