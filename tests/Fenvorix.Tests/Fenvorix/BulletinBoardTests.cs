/*
 * Checks BulletinBoard's static list. Going past maxBulletinCount drops the oldest entry.
 * AddToFirst and PopFirstBulletin work at the front, and RemoveExpiredBulletin drops bulletins
 * dated before its cutoff.
 */
using System;
using Fenvorix;
using Xunit;

namespace Fenvorix.Tests.Fenvorix
{
    public class BulletinBoardTests
    {
        [Fact]
        public void BoardKeepsAtMostItsCountAndDropsExpiredBulletins()
        {
            BulletinBoard.RemoveExpiredBulletin(DateTime.MaxValue);
            for (int i = 0; i < BulletinBoard.maxBulletinCount + 1; ++i)
                BulletinBoard.AddBulletin(BulletinId.GainAward, "p" + i, i);
            Assert.Equal(BulletinBoard.maxBulletinCount, BulletinBoard.Count());
            // Adding max + 1 bulletins drops p0, so the front now holds nParam 1.
            Assert.Equal(1, BulletinBoard.SnapBoard()[0].nParam);

            Bulletin old = new Bulletin();
            old.dt = DateTime.Now.AddMinutes(-10);
            BulletinBoard.AddToFirst(old);
            // The old bulletin is ten minutes old, which is before a cutoff of five minutes ago,
            // so the count is back at the maximum and p1 is at the front again.
            BulletinBoard.RemoveExpiredBulletin(DateTime.Now.AddMinutes(-5));
            Assert.Equal(BulletinBoard.maxBulletinCount, BulletinBoard.Count());
            Bulletin first = BulletinBoard.PopFirstBulletin();
            Assert.Equal((int)BulletinId.GainAward, first.id);
            Assert.Equal("p1", first.strparam);
            // A cutoff of now expires every remaining bulletin, and popping the empty board gives
            // null.
            BulletinBoard.RemoveExpiredBulletin(DateTime.Now);
            Assert.Equal(0, BulletinBoard.Count());
            Assert.Null(BulletinBoard.PopFirstBulletin());
        }
    }
}
