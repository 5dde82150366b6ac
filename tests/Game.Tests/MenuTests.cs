/*
 * Tests the main menu scene: Fire1 starts the level, the New Game sign lights on hover and loads
 * the level on click, the camera's look-at target follows the mouse within limits, and the menu
 * player plays a clip chosen by chance when idle. Each test loads the menu and runs its first
 * frame before configuring it.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class MenuTests : GameTest
    {
        private static void MainMenu()
        {
            Application.LoadLevel("MainMenu");
            Player.RunFrames(1);
        }

        [Fact]
        public void Fire1_InTheMainMenu_StartsTheLevelWithThePlayer()
        {
            MainMenu();
            Tap("Fire1");

            // Once the level starts, the player is at the spawn point (0, 1, 0).
            Assert.Equal("Level", Application.loadedLevelName);
            Assert.Equal(new Vector3(0, 1, 0), CharacterPosition);
        }

        [Fact]
        public void MouseOverAndClickOnNewGameSign_LightsItAndLoadsTheLevel()
        {
            MainMenu();
            var sign = Object.FindObjectOfType<NewGameSign>();
            var light = new GameObject("SignLight").AddComponent<Light>();
            light.enabled = false;
            sign.CfgSignLights = new[] { light };
            // At 44100 Hz, 22050 samples give a half-second clip, long enough to be playing on the
            // next frame.
            sign.CfgOnOverSound = AudioClip.Create("over", 22050, 1, 44100, false);

            Input.SetMousePosition(new Vector3(640, 360, 0));
            Player.RunFrames(1);
            Assert.True(light.enabled);
            Assert.True(sign.GetComponent<AudioSource>().isPlaying);

            // Moving off the sign turns its light off, and hovering alone never loads the level.
            Input.SetMousePosition(Vector3.zero);
            Player.RunFrames(1);
            Assert.False(light.enabled);
            Assert.Equal("MainMenu", Application.loadedLevelName);

            Input.SetMousePosition(new Vector3(640, 360, 0));
            Input.SetMouseButton(0, true);
            // A click needs two frames before the level has loaded.
            Player.RunFrames(2);
            Assert.Equal("Level", Application.loadedLevelName);
        }

        [Fact]
        public void LookAtTarget_FollowsTheMouseInsideItsLimits()
        {
            MainMenu();
            var target = Object.FindObjectOfType<MainMenueCameraLookAtTarget>().CfgTarget;

            Input.SetMousePosition(new Vector3(640, 360, 0));
            Player.RunFrames(1);
            Assert.Equal(0, target.position.x, 3);
            Assert.Equal(20, target.position.z, 3);

            // The mouse at the corner (1280, 0) drives the target to its limits, (5, -3, 0).
            Input.SetMousePosition(new Vector3(1280, 0, 0));
            Player.RunFrames(1);
            Assert.Equal(new Vector3(5, -3, 0), target.position);
        }

        [Fact]
        public void MenuPlayerAnimation_PlaysTheFirstClipThatPassesItsChance_WhenIdle()
        {
            MainMenu();
            var never = new AnimationClip { length = 1 };
            var always = new AnimationClip { length = 1 };
            var go = new GameObject("MenuPlayer");
            go.SetActive(false);
            go.AddComponent<Animation>();
            var animation = go.AddComponent<MainMenuePlayerAnimation>();
            animation.CfgAnimationClips = new[] { never, always };
            // A chance of 0 is never met and a chance of 1 always is, so the second clip must be
            // the one chosen.
            animation.CfgAnimationPossibilities = new[] { 0f, 1f };
            go.SetActive(true);

            Player.RunFrames(2);
            Assert.Same(always, go.GetComponent<Animation>().clip);
            Assert.True(go.GetComponent<Animation>().isPlaying);
        }
    }
}
