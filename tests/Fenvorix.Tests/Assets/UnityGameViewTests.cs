/*
 * Plugs a UnityGameView in as the test client's view and monitor, and puts objects named Login,
 * Quest and UIHome in the scene, each with a Recorder. Four server packets then go through the
 * test server's connection. ClientRig.Pump runs the client until UIHome has recorded the quest
 * award. The test then checks the message order, the saved user id and the Register packet the
 * client sent. The finally block gives the client back Game's view and monitor and destroys the
 * objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Fenvorix.Tests.FenvorixClient;
using Fenvorix.Tests.OnlineGame;
using FenvorixClient;
using Li.OnlineGame;
using UnityEngine;
using Xunit;

namespace Fenvorix.Tests.Assets
{
    public class UnityGameViewTests
    {
        public UnityGameViewTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "Fenvorix.Tests");
            // Each test builds its client and server through Game.Init.
            Game.Init();
        }

        // the client's view and monitor (Game's) turned to a UnityGameView, with objects named as the scenes name them
        [Fact]
        public void CallbacksReachTheObjectsTheyNameAndVersionOkRegistersTheDevice()
        {
            FenvorixGameClient client = (FenvorixGameClient)Game.Client;
            List<GameObject> objects = new List<GameObject> { new GameObject("view") };
            UnityGameView view = objects[0].AddComponent<UnityGameView>();
            foreach (string name in new[] { "Login", "Quest", "UIHome" })
            {
                objects.Add(new GameObject(name));
                objects[objects.Count - 1].AddComponent<Recorder>();
            }
            // calls is static and shared by every Recorder, so it is emptied before any packet is
            // sent.
            Recorder.calls.Clear();
            client.view = view;
            client.monitor = view;
            try
            {
                view.OnConnect();
                PacketResult seed = (PacketResult)Packet.CreateById((ushort)PacketType.RandomSeed);
                // resCode 7 on the RandomSeed packet is the seed the Register check relies on
                // below: the name's iv is iv7.
                seed.resCode = 7;
                PacketResult version = (PacketResult)Packet.CreateById((ushort)PacketType.VersionResult);
                PacketUserInfo user = Game.Create<PacketUserInfo>(PacketIdS2C.UserInfo);
                user.info = new UserInfo();
                user.info.serial = 42;
                PacketQuestState quest = Game.Create<PacketQuestState>(PacketIdS2C.QuestState);
                quest.questId = 2;
                quest.newState = QuestState.AwardReceived;
                foreach (Packet pk in new Packet[] { seed, version, user, quest })
                    Game.Server.conn.SendPacket(pk);
                // Pump stops once the last expected message, UIHome's award for quest 2, has been
                // recorded.
                ClientRig.Pump(client, null, () => Recorder.calls.Contains("UIHome OnQuestAward 2"));

                Assert.Equal(new[] { "Login OnServerConnect", "Login UserInfoReceived", "UIHome InitState", "Quest RefreshItem", "UIHome OnQuestAward 2" }, Recorder.calls);
                // The serial 42 from UserInfo must be saved under UserId and also set as the
                // string global.userId.
                Assert.Equal(42, PlayerPrefs.GetInt("UserId", 0));
                Assert.Equal("42", global.userId);
                // Game.Sent holds what the client sent. The Register packet carries the device
                // UUID, encrypted with key plus the packet's encryptIv.
                PacketLogin register = (PacketLogin)Game.Sent().Find(pk => pk.id == (ushort)PacketType.Register);
                string uuid = PlayerPrefs.GetString("DeviceUUID", string.Empty);
                Assert.NotEqual(string.Empty, uuid);
                Assert.Equal(uuid, Li.Cryption.Decrypt(register.loginName, "iv7", "key" + register.encryptIv));
                // The password is the MD5 of the UUID followed by password. With seed 7 its iv is
                // iv12352 (7 + 12345), and its key is key followed by encryptIv + 54321.
                Assert.Equal(Li.Cryption.getMd5Hash(uuid + "password"), Li.Cryption.Decrypt(register.password, "iv" + (7 + 12345), "key" + (register.encryptIv + 54321)));
            }
            finally
            {
                // The view and monitor are put back before the objects are destroyed, so the
                // client keeps no references to dead components.
                client.view = Game.View;
                client.monitor = Game.Monitor;
                objects.ForEach(UnityEngine.Object.Destroy);
            }
        }
    }

    // A script that writes down the messages its object receives: "UIHome OnQuestAward 2".
    public class Recorder : MonoBehaviour
    {
        /// <summary>
        /// A single list for all Recorder objects, so the order of messages across different
        /// objects can be checked.
        /// </summary>
        public static List<string> calls = new List<string>();
        /// <summary>
        /// CallerMemberName fills message with the handler that called Add, so each handler records
        /// its own name; the argument is appended only when one is given.
        /// </summary>
        void Add(object arg = null, [CallerMemberName] string message = null)
        {
            calls.Add(gameObject.name + " " + message + (arg == null ? "" : " " + arg));
        }
        void OnServerConnect() { Add(); }
        void UserInfoReceived() { Add(); }
        void InitState() { Add(); }
        void RefreshItem() { Add(); }
        void OnQuestAward(int questId) { Add(questId); }
    }
}
