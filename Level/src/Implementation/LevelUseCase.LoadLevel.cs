using UnityEngine;

namespace Level.Implementation
{
    internal partial class LevelUseCase
    {
        /// <summary>
        /// Loads the scene with that build index.
        /// </summary>
        public void LoadLevel(int numberOfLevel)
        {
            Application.LoadLevel(numberOfLevel);
        }

        /// <summary>
        /// Loads the scene of that name.
        /// </summary>
        public void LoadLevel(string levelName)
        {
            Application.LoadLevel(levelName);
        }
    }
}
