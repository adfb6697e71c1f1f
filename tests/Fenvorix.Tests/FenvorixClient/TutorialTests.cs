/*
 * Plays the offline tutorial hand from start to end, driving each player action in turn. It checks
 * the exact sequence of view calls, the chip-ins kept in myState, and that the only packet sent to
 * the server is FinishTutorial. Setup drains earlier packets and view calls, so both lists hold
 * this hand alone.
 */
using System.Collections.Generic;
using Fenvorix;
using FenvorixClient;
using Li.OnlineGame;
using Xunit;

namespace Fenvorix.Tests.FenvorixClient
{
    public class TutorialTests
    {
        [Fact]
        public void TutorialPlaysAHandOfflineThroughEveryStateAndSendsItsEnd()
        {
            Game.Init();
            FightComponent f = Game.Fight;
            Game.Data.info = new UserInfo();
            Game.Sent();
            Game.View.calls.Clear();

            f.StartTutorial();
            Assert.True(f.IsInTutorial());
            f.Ready();
            f.ChipIn(2);
            // Swapping slots 3 and 4 replaces hearts 31 and 32 with 48 and 47, spade J and 10,
            // which gives the straight flush in the second OnCardList.
            f.ChangeCards(new List<int> { 3, 4 });
            f.ShowCards(new List<int> { 0, 1, 2 });
            // The game is now in Deal2, so peeking at card 8 is refused with WrongState, and the
            // UseToolOnCard call that follows adds no view call.
            Assert.Equal(FightComponent.ToolRefuseReason.WrongState, f.CanUseTool(ToolType.KeekCard, 8));
            f.UseToolOnCard(ToolType.KeekCard, 8);
            f.ChipIn(4);
            f.ShowResultFinished();

            // cards are color*13 + value-2: spade A K Q = 51 50 49, heart 7 8 = 31 32
            Assert.Equal(new[] {
                "OnEnemyInfo PracticeDealer", "OnFightBegin", "OnCardList 51,50,49,31,32", "OnGameStateChanged Begin Deal1",
                "OnEnemyChipIn 2", "OnGameStateChanged Deal1 ChangeCard",
                "OnCardList 51,50,49,48,47", "OnGameStateChanged ChangeCard ShowCard",
                "OnEnemyShowCards 44,45,20", "OnGameStateChanged ShowCard Deal2",
                "OnEnemyChipIn 4", "OnEnemyCards 44,45,20,22,10", "OnFightResult 128 Normal 0 3", "OnGameStateChanged Deal2 ShowResult",
                "OnGameStateChanged ShowResult Over" }, Game.View.calls);
            Assert.False(f.IsInTutorial());
            Assert.Equal(new[] { 2, 4 }, new[] { Game.Data.myState.chipIn1, Game.Data.myState.chipIn2 });
            Assert.Equal(0, Game.Data.info.money + Game.Data.info.win);   // the practice result is not booked
            Packet end = Assert.Single(Game.Sent());
            Assert.Equal((ushort)PacketIdC2S.FinishTutorial, end.id);
        }
    }
}
