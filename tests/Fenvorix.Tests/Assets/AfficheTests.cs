using System;
using System.IO;
using System.Threading;
using Fenvorix;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Fenvorix.Tests.Assets
{
    public class AfficheTests
    {
        // Affiche fetches from a folder of files (a file:// address); the device is a Chinese one
        [Fact]
        public void AnnouncementReachesTheBoardInTheDevicesLanguageAndAMaintenanceFileSetsTheNotice()
        {
            // The fetch folder and persistentDataPath share one temp folder, so repeated runs
            // reuse and overwrite the same files.
            string dir = Path.Combine(Path.GetTempPath(), "Fenvorix.Tests", "www");
            Directory.CreateDirectory(dir);
            File.WriteAllLines(Path.Combine(dir, "fenvorix_affiche.txt"), new[] { "[Fenvorix affiche]", "欢迎", "Welcome" });
            // File.Delete does nothing when the file is absent, so the first maintenance check
            // starts from no file whatever an earlier run left.
            File.Delete(Path.Combine(dir, "fenvorix_maintenance.txt"));
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "Fenvorix.Tests");
            Affiche.baseUrl = new Uri(dir).AbsoluteUri;
            // A cutoff of DateTime.MaxValue counts every bulletin as expired, which empties the
            // static board before anything is counted.
            BulletinBoard.RemoveExpiredBulletin(DateTime.MaxValue);
            GameObject go = new GameObject("global");
            go.AddComponent<Affiche>();
            try
            {
                // The downloads finish off the frame loop, so each result below is awaited with a
                // spin of up to 5 s.
                PlayerLoop.RunFrame(0);
                PlayerLoop.RunFrame(0.5f);
                Assert.True(SpinWait.SpinUntil(() => BulletinBoard.Count() > 0, 5000));
                // Only the second line of the file reaches the board; the header line and the line
                // after it do not.
                Assert.Equal(new[] { "欢迎" }, BulletinBoard.SnapBoard().ConvertAll(b => b.strparam));
                Assert.False(Affiche.ServerInMaintenance());

                File.WriteAllText(Path.Combine(dir, "fenvorix_maintenance.txt"), "");
                go.SendMessage("DownloadMaintenanceFile");
                // ServerInMaintenance is passed as the Func<bool> itself; the file written above
                // is empty, yet its presence alone sets the notice.
                Assert.True(SpinWait.SpinUntil(Affiche.ServerInMaintenance, 5000));

                // a later check keeps the notice while its download runs, and a missing file clears it
                go.SendMessage("DownloadMaintenanceFile");
                Assert.True(Affiche.ServerInMaintenance());
                File.Delete(Path.Combine(dir, "fenvorix_maintenance.txt"));
                go.SendMessage("DownloadMaintenanceFile");
                Assert.True(SpinWait.SpinUntil(() => !Affiche.ServerInMaintenance(), 5000));
            }
            finally
            {
                // The board is static and the tests run one after another, so the object is
                // destroyed and the board emptied again for the next test.
                UnityEngine.Object.Destroy(go);
                BulletinBoard.RemoveExpiredBulletin(DateTime.MaxValue);
            }
        }
    }
}
