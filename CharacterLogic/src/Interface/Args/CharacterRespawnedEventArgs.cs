/*
 * Event data for a character respawn, carrying the character so listeners can reach the new or
 * revived instance.
 */
using System;

namespace CharacterLogic.Interface.Args
{
    public class CharacterRespawnedEventArgs : EventArgs
    {
        #region Constructors

        public CharacterRespawnedEventArgs(ICharacter character)
        {
            Character = character;
        }

        #endregion

        public ICharacter Character { get; private set; }
    }
}
