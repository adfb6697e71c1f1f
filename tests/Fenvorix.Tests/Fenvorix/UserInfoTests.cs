/*
 * Checks how UserInfo spends and earns against the static data loaded by Game: castle and rank
 * upgrades paid in money or in gold, the gold-to-money exchange, tool purchases, quest awards,
 * gift flag bits and the lists of quests to show. Each method returns false when its cost is not
 * met. Money and gold changes are tracked in deltaMoney and deltaGold next to the balances.
 */
using System;
using Fenvorix;
using Fenvorix.Tests.FenvorixClient;
using Xunit;

namespace Fenvorix.Tests.Fenvorix
{
    public class UserInfoTests
    {
        public UserInfoTests()
        {
            Game.Init();
        }

        [Fact]
        public void CastleUpgradesWithMoneyAndItemsOrWithGoldAndIsRefusedWhenShort()
        {
            UserInfo u = new UserInfo();
            u.money = 300;
            u.items[0] = 10;
            // The first money upgrade costs 200 money and 10 of item 0: level 1, money goes
            // 300→100, deltaMoney becomes -200. A second one then fails with 100 money and no
            // items.
            Assert.True(u.UpgradeLevel(false));
            Assert.Equal(new[] { 1, 100, 0, -200 }, new[] { (int)u.level, u.money, u.items[0], u.deltaMoney });
            Assert.False(u.UpgradeLevel(false));
            // The gold upgrade needs 5 gold: 4 is refused, and 5 raises the level to 2 while money
            // stays at 100.
            u.gold = 4;
            Assert.False(u.UpgradeLevel(true));
            u.gold = 5;
            Assert.True(u.UpgradeLevel(true));
            Assert.Equal(new[] { 2, 0, -5, 100 }, new[] { (int)u.level, u.gold, u.deltaGold, u.money });
        }

        [Fact]
        public void RankUpgradesWithMoneyAfterEnoughFightsOrWithGold()
        {
            UserInfo u = new UserInfo();
            u.money = 150;
            // One loss is enough to make the rank upgradable, and the upgrade then costs 100 money
            // (150→50).
            Assert.False(u.UpgradeRank(false));   // no fight yet
            u.lose = 1;
            Assert.True(u.CanUpgradeRank());
            Assert.True(u.UpgradeRank(false));
            Assert.Equal(new[] { 1, 50 }, new[] { (int)u.rank, u.money });
            Assert.False(u.UpgradeRank(false));
            // The gold upgrade needs 10 gold: 9 is refused, and 10 is spent while money stays at
            // 50.
            u.gold = 9;
            Assert.False(u.UpgradeRank(true));
            u.gold = 10;
            Assert.True(u.UpgradeRank(true));
            Assert.Equal(new[] { 2, 0, 50 }, new[] { (int)u.rank, u.gold, u.money });
        }

        [Fact]
        public void GoldTurnsIntoMoneyByTheExchangeTable()
        {
            UserInfo u = new UserInfo();
            u.gold = 15;
            // Row 0 of the exchange table turns 10 gold into 5000 money, so 15 gold leaves 5. With
            // 5 left the exchange fails, and index Const.maxG2M is refused too.
            Assert.True(u.Gold2Money(0));
            Assert.Equal(new[] { 5, 5000, -10, 5000 }, new[] { u.gold, u.money, u.deltaGold, u.deltaMoney });
            Assert.False(u.Gold2Money(0));
            Assert.False(u.Gold2Money(Const.maxG2M));
        }

        [Fact]
        public void BuyingAToolPaysGoldAndTheAmuletAddsSevenDays()
        {
            UserInfo u = new UserInfo();
            u.gold = 22;
            ToolType bought = ToolType.Max;
            // Tool row 1 costs 4 gold (22→18) and gives 10 keek-card tools. The callback receives
            // the user and the tool type.
            Assert.True(u.BuyTool(1, (user, tool) => bought = tool));
            Assert.Equal(ToolType.KeekCard, bought);
            Assert.Equal(new[] { 10, 18 }, new[] { u.toolsRemain[(int)ToolType.KeekCard], u.gold });

            // Row 0 buys the amulet. Each purchase pushes dtAmuletExpire seven days further, from
            // 7 to 14, and no amulet count is added to toolsRemain.
            Assert.False(u.AmuletRemain());
            Assert.True(u.BuyTool(0));
            Assert.True(u.AmuletRemain());
            Assert.InRange((u.dtAmuletExpire - DateTime.UtcNow).TotalDays, 6.99, 7.0);
            Assert.True(u.BuyTool(0));
            Assert.InRange((u.dtAmuletExpire - DateTime.UtcNow).TotalDays, 13.99, 14.0);
            Assert.Equal(0, u.toolsRemain[(int)ToolType.Amulet]);
            // After two amulets, the gold left no longer buys row 1. An index equal to the size of
            // g2tInfo is refused.
            Assert.False(u.BuyTool(1));
            Assert.False(u.BuyTool(StaticData.g2tInfo.Count));
        }

        [Fact]
        public void QuestAwardNeedsAFinishedQuestAndADonationPaysItsPrice()
        {
            UserInfo u = new UserInfo();
            u.money = 600;
            u.items[0] = 2;
            // The award is refused while the quest is not Finished. Once it is Finished, donating
            // quest 3 takes its 500 money (600→100).
            Assert.False(u.GetQuestAward(StaticData.dictQuest[3]));
            u.SetQuestState(3, QuestState.Finished);
            Assert.True(u.GetQuestAward(StaticData.dictQuest[3]));
            Assert.Equal(new[] { 100, -500 }, new[] { u.money, u.deltaMoney });
            Assert.False(u.GetQuestAward(StaticData.dictQuest[3]));   // 500 money no more

            u.SetQuestState(4, QuestState.Finished);
            // Quest 4 needs 3 of item 0: with 2 it is refused, and with 3 all of them are taken.
            Assert.False(u.GetQuestAward(StaticData.dictQuest[4]));
            u.items[0] = 3;
            Assert.True(u.GetQuestAward(StaticData.dictQuest[4]));
            Assert.Equal(0, u.items[0]);

            u.SetQuestState(1, QuestState.Finished);
            Assert.True(u.GetQuestAward(StaticData.dictQuest[1]));    // a medal costs nothing
            Assert.Equal(100, u.money);
        }

        [Fact]
        public void GiftsAreBitsOfTheFlag()
        {
            UserInfo u = new UserInfo();
            // Each GiftId is a bit in flag, so after ChargeGift the flag equals 4 and RankAppGift
            // stays unset.
            Assert.False(u.GiftReceived(GiftId.ChargeGift));
            u.GetGift(GiftId.ChargeGift);
            Assert.True(u.GiftReceived(GiftId.ChargeGift));
            Assert.False(u.GiftReceived(GiftId.RankAppGift));
            Assert.Equal(1 << 2, u.flag);
        }

        [Fact]
        public void ShownQuestsFollowTheirDependencyAndAwardsAreListed()
        {
            UserInfo u = new UserInfo();
            // showQuestList[0] holds the medal quests and [1] the donations. Quest 2 is held back
            // because it depends on quest 1, while quests 3 and 4 depend on nothing.
            u.RecalcQuestList();
            Assert.Equal(new[] { 1 }, u.showQuestList[0]);
            Assert.Equal(new[] { 3, 4 }, u.showQuestList[1]);
            Assert.Empty(u.showAwardList);

            // When quest 1's award has been received, quest 2 takes its place and quest 1 goes
            // into showAwardList. After quest 2's award, that list holds quest 2 alone.
            u.SetQuestState(1, QuestState.AwardReceived);
            u.RecalcQuestList();
            Assert.Equal(new[] { 2 }, u.showQuestList[0]);
            Assert.Equal(new[] { 1 }, u.showAwardList);
            u.SetQuestState(2, QuestState.AwardReceived);
            u.RecalcQuestList();
            Assert.Equal(new[] { 2 }, u.showAwardList);
        }
    }
}
