using System;
using CharacterLogic.Interface;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a reset engine with the start's scenes registered; Level() loads the
    /// level as the main menu does and runs its first frame.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected GameTest()
        {
            Player.Reset();
            Scenes.Register();
        }

        public void Dispose()
        {
            Player.Reset();
        }

        protected static Facade.Implementation.Facade Game => Facade.Implementation.Facade.Instance;

        protected static ICharacter Character => Game.PlayerCharacterInstance;

        protected static Vector3 CharacterPosition => Character.CharacterTransform.position;

        protected static void Level()
        {
            Application.LoadLevel("Level");
            Player.RunFrames(1);
        }

        /// <summary>
        /// Presses a button for one frame, then releases it for one frame.
        /// </summary>
        protected static void Tap(string button)
        {
            Input.SetButton(button, true);
            Player.RunFrames(1);
            Input.SetButton(button, false);
            Player.RunFrames(1);
        }

        /// <summary>
        /// Walks the player onto a pick-up by putting it there, as walking would.
        /// </summary>
        protected static void PickUp<T>() where T : Component
        {
            Character.CharacterTransform.position = Object.FindObjectOfType<T>().transform.position;
            Player.RunFrames(2);
        }

        protected static T Get<T>(object target, string field)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                                                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    return (T)info.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
