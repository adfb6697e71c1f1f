/*
 * Covers the data layer. SaveData values are written through PlayerPrefs and read back by
 * LoadData. Loading's text-table parsers are fed from a temporary Resources folder, and quest
 * lookups run on both the Game.Init tables and the shipped table. Tests that touch static tables
 * copy them first and put them back in finally, and Resources.root is reset so later loads use the
 * default folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fenvorix.Tests.FenvorixClient;
using UnityEngine;
using Xunit;

namespace Fenvorix.Tests.Assets
{
    public class DataTests
    {
        public DataTests()
        {
            // xUnit builds a new instance for each test, so this constructor gives every test here
            // the same persistent-data folder.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "Fenvorix.Tests");
        }

        [Fact]
        public void SettingsAndTutorialStageSurviveThroughPlayerPrefs()
        {
            try
            {
                // Each of these calls must save its value, because the fields are overwritten
                // below and LoadData then has to bring the saved values back.
                SaveData.SetSound(false);
                SaveData.ChangeName();
                SaveData.EnterNewFight();
                // Starting from -1, both advances succeed and leave the saved stage at 1, the
                // value LoadData restores below.
                SaveData.sceneTutorialStage = -1;
                Assert.True(SaveData.Go2NextSceneTutorialStage());
                Assert.True(SaveData.Go2NextSceneTutorialStage());
                // These in-memory values all differ from the saved ones, so the assertion shows
                // that LoadData rereads storage instead of keeping the fields.
                SaveData.isSoundOn = true;
                SaveData.bChangeName = -1;
                SaveData.bNewFight = true;
                SaveData.sceneTutorialStage = 2;
                SaveData.LoadData();
                // bChangeName 1 and bNewFight false are the values ChangeName and EnterNewFight
                // must have saved.
                Assert.Equal(new object[] { false, 1, false, 1 }, new object[] { SaveData.isSoundOn, SaveData.bChangeName, SaveData.bNewFight, SaveData.sceneTutorialStage });

                // the last stage ends the tutorial
                Assert.True(SaveData.Go2NextSceneTutorialStage());
                // From stage 1, one more advance still succeeds and the next one returns false,
                // after which the saved stage reads back as -1.
                Assert.False(SaveData.Go2NextSceneTutorialStage());
                SaveData.LoadData();
                Assert.Equal(-1, SaveData.sceneTutorialStage);
            }
            finally
            {
                // DeleteAll followed by LoadData puts the SaveData fields back to what LoadData
                // reads from empty prefs, so no saved keys reach later tests.
                PlayerPrefs.DeleteAll();
                SaveData.LoadData();
            }
        }

        // Loading's own line parsers on tables under a temporary Resources folder
        [Fact]
        public void LoadingReadsTablesAndGetStringNameFillsIn()
        {
            string root = Path.Combine(Path.GetTempPath(), "Fenvorix.Tests", "Resources");
            Directory.CreateDirectory(Path.Combine(root, "data"));
            // The rows hold an id, a Chinese text and an English text, and end in \r\n. Row 1 has
            // a bare \n inside its first text, and the assertion below shows that the \n stays in
            // the value.
            File.WriteAllText(Path.Combine(root, "data", "strings.txt"), "id\tcn\ten\r\n0\t你好[N]\tHello [N]\r\n1\t第一行\n第二行\tTwo lines\r\n");
            // The columns are first name, a dash, last name and English name; the third row leaves
            // the first name empty.
            File.WriteAllText(Path.Combine(root, "data", "names.txt"), "first\t-\tlast\teng\nZhang\t-\tSan\tTom\n\t-\tSi\tAnn\nWang\t-\tWu\tBob\n");
            Dictionary<int, string>[] tables = { Data.stringName, Data.firstName, Data.lastName };
            // Copies are taken before the three static tables are cleared, and the finally block
            // refills the tables from them.
            Dictionary<int, string>[] kept = Array.ConvertAll(tables, t => new Dictionary<int, string>(t));
            Array.ForEach(tables, t => t.Clear());
            // The Resources stub now looks under this folder, trying data/strings with each of its
            // text extensions and finding the .txt file.
            Resources.root = root;
            try
            {
                Loading loading = new Loading();
                // LoadStringTable is an instance method, so CreateDelegate binds it to a Loading
                // made with new rather than added as a component.
                Assert.True(Loading.LoadTableFromTxtFile("data/strings", 1, 3, (CsvLineParser)Delegate.CreateDelegate(typeof(CsvLineParser), loading, "LoadStringTable"), true));
                // Row 0 supplies the Chinese column, and the given name replaces [N]; without a
                // name the placeholder stays, as the next line shows.
                Assert.Equal("你好Ann", Data.GetStringName(0, "Ann"));
                Assert.Equal("你好[N]", Data.GetStringName(StringName.ConnectFail));
                Assert.Equal("第一行\n第二行", Data.GetStringName(StringName.CantFindNet_CheckConfig));

                // an empty first name is skipped without leaving a gap for UIAvatar's random pick
                Assert.True(Loading.LoadTableFromTxtFile("data/names", 1, 4, (CsvLineParser)Delegate.CreateDelegate(typeof(CsvLineParser), loading, "LoadRandName")));
                // Zhang and Wang take keys 0 and 1 with no key left for the empty row, while all
                // three last names are kept in file order.
                Assert.Equal(new Dictionary<int, string> { { 0, "Zhang" }, { 1, "Wang" } }, Data.firstName);
                Assert.Equal(new[] { "San", "Si", "Wu" }, Data.lastName.Values);
                // With no file under Resources the load reports false, even when the parser passed
                // is null.
                Assert.False(Loading.LoadTableFromTxtFile("data/none", 1, 4, null));
            }
            finally
            {
                // Null makes root fall back to the default folder for the tests that follow.
                Resources.root = null;
                for (int i = 0; i < tables.Length; i++)
                {
                    tables[i].Clear();
                    foreach (KeyValuePair<int, string> kv in kept[i])
                        tables[i].Add(kv.Key, kv.Value);
                }
            }
        }

        [Fact]
        public void GetQuestWithIdFindsTheQuest()
        {
            // Game.Init fills StaticData.dictQuest. GetQuestWithId must hand back the very object
            // stored for id 3, and null for an id the table lacks.
            Game.Init();
            Assert.Same(StaticData.dictQuest[3], Utility.GetQuestWithId(3));
            Assert.Null(Utility.GetQuestWithId(99));
        }

        // the shipped quest table, read as Loading reads it, has the tutorial medal that UIHome and UIArena look up
        [Fact]
        public void ShippedQuestTableEndsWithTheTutorialMedal()
        {
            // This test reads the real data/quest asset, so the table is emptied first to make
            // sure every entry comes from that file.
            var kept = new Dictionary<int, QuestInfo>(StaticData.dictQuest);
            StaticData.dictQuest.Clear();
            try
            {
                StaticData.InitQuestInfo(((TextAsset)Resources.Load("data/quest")).text);
                QuestInfo q = Utility.GetQuestWithId(69);
                // Quest 69 must have type 1, target FinishTutorial and target value 1.
                Assert.Equal(new object[] { 1, QuestTargetType.FinishTutorial, 1 }, new object[] { q.type, q.targetType, q.targetValue });
            }
            finally
            {
                StaticData.dictQuest.Clear();
                foreach (KeyValuePair<int, QuestInfo> kv in kept)
                    StaticData.dictQuest.Add(kv.Key, kv.Value);
            }
        }
    }
}
