/*
 * Event data for a character's death, carrying the killed character so bus listeners can identify
 * it.
 */
using System;

namespace CharacterLogic.Interface.Args
{
    public class CharacterKilledEventArgs : EventArgs
    {
        #region Constructors

        public CharacterKilledEventArgs(ICharacter character)
        {
            Character = character;
        }

        #endregion

        public ICharacter Character { get; private set; }
    }
}
