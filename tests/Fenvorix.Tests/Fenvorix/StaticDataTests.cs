/*
 * Checks that the QuestTable loaded by Game's static constructor is parsed into
 * StaticData.dictQuest, and that RecalcAllQuestState moves a user's quests between states. Each
 * test calls Game.Init first so that the table is loaded.
 */
using System.Collections.Generic;
using Fenvorix;
using Fenvorix.Tests.FenvorixClient;
using Xunit;

namespace Fenvorix.Tests.Fenvorix
{
    public class StaticDataTests
    {
        public StaticDataTests()
        {
            Game.Init();
        }

        [Fact]
        public void QuestTableIsParsedAndABadLineIsSkipped()
        {
            Assert.Equal(new[] { 1, 2, 3, 4 }, StaticData.dictQuest.Keys);
            QuestInfo q = StaticData.dictQuest[2];
            Assert.Equal(new[] { 2, 1, 1, 5, 1, 2, 12, 22, 200 }, new[] { q.id, q.type, q.dependId, q.targetValue, q.iconId, q.iconLevel, q.iconName, q.targetDesc, q.awardMoney });
            Assert.Equal(QuestTargetType.WinTimes, q.targetType);
            // This matches the two parsed quests with iconId 1, which are quests 1 and 2.
            Assert.Equal(2, StaticData.dictQuest[1].totalIcons);
        }

        [Fact]
        public void RecalcAllQuestStateSetsTheStatesAndCountsTheChanges()
        {
            UserInfo u = new UserInfo();
            u.win = 3;
            u.money = 1000;
            var changed = new List<int>();
            // With win 3 and money 1000, quest 1 (win 2) and quest 3 (donate 500) reach their
            // targets, but quest 2 (win 5) does not. So two changes are counted and reported in id
            // order.
            Assert.Equal(2, StaticData.RecalcAllQuestState(u, q => changed.Add(q.id)));
            Assert.Equal(new[] { 1, 3 }, changed);
            Assert.Equal(QuestState.AwardReceived, u.GetQuestState(1));   // a medal is awarded when reached
            Assert.Equal(QuestState.NotFinished, u.GetQuestState(2));
            Assert.Equal(QuestState.Finished, u.GetQuestState(3));        // a donation waits to be claimed

            // A repeat pass with nothing changed counts 0, and a null callback is accepted.
            // Lowering money to 100 puts only quest 3 back.
            Assert.Equal(0, StaticData.RecalcAllQuestState(u, null));
            u.money = 100;
            Assert.Equal(1, StaticData.RecalcAllQuestState(u, null));
            Assert.Equal(QuestState.NotFinished, u.GetQuestState(3));
            Assert.Equal(QuestState.AwardReceived, u.GetQuestState(1));
        }
    }
}
