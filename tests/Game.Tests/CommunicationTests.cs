/*
 * Tests the event bus in two ways. The first subscribes through the game facade to a named event
 * and checks that a kill is counted once, and that it stops being counted after unsubscribing. The
 * second broadcasts directly and checks three things: only listeners with the same event name and
 * argument type are called; they are called in subscription order; and changes to the listener
 * list made during a broadcast take effect from the next broadcast.
 */
using System.Collections.Generic;
using CharacterLogic.Interface.Args;
using Communication.Implementation;
using Communication.Implementation.Communication;

namespace Game.Tests
{
    public class CommunicationTests : GameTest
    {
        [Fact]
        public void FacadeSubscription_HearsTheGamesEvents_UntilUnsubscribed()
        {
            Level();
            var kills = 0;
            EventListener<CharacterKilledEventArgs> listener = args => kills++;
            Game.SubscribeToEvent("PlayerCharacterKilled", listener);

            Character.Kill();
            Assert.Equal(1, kills);

            Game.UnSubscribeFromEvent("PlayerCharacterKilled", listener);
            Game.RespawnPlayerCharacter(UnityEngine.Vector3.zero);
            Character.Kill();
            // The count stays at 1 after the second kill, so the listener removed by
            // UnSubscribeFromEvent was not called.
            Assert.Equal(1, kills);
        }

        [Fact]
        public void Broadcast_ReachesListenersOfThatNameAndType_WhileTheyChangeTheList()
        {
            var bus = new CommunicationComponent();
            var heard = new List<string>();
            EventListener<string> once = null;
            once = text =>
            {
                heard.Add("once " + text);
                bus.UnSubscribeFromEvent("Say", once);
                bus.SubscribeToEvent<string>("Say", late => heard.Add("late " + late));
            };
            bus.SubscribeToEvent("Say", once);
            bus.SubscribeToEvent<string>("Say", text => heard.Add("always " + text));
            bus.SubscribeToEvent<int>("Say", number => heard.Add("number"));
            bus.SubscribeToEvent<string>("Other", text => heard.Add("other"));

            bus.BroadcastEvent("Say", "a");
            bus.BroadcastEvent("Say", "b");

            // Broadcasting "a" calls once, which removes itself and adds late, and then calls
            // always; late is not called for "a". Broadcasting "b" calls always and then late. The
            // int listener and the "Other" listener never fire.
            Assert.Equal(new[] { "once a", "always a", "always b", "late b" }, heard);
        }
    }
}
