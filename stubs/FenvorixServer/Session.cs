// A stand-in for the Fenvorix game server: one client's session, its user and its table against a stand-in opponent.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Li;
using Li.OnlineGame;
using Fenvorix;

namespace FenvorixServer
{
    public class Session : SocketOwner
    {
        // any code but the client's ChargeResult.Success (0): there is no billing here, so no charge is ever paid
        const int ChargeUnpaid = 1;
        private GameServer server;
        private Socket socket;
        public NetConnection netConn;
        private volatile bool closed_;
        public bool closed { get { return closed_; } }
        private int seed;
        private string loginName;
        private UserInfo user;
        // the castle product last told to the client
        private int productSent;
        // the table: null myState means none; null enemy, no opponent seated
        private RoomInfo room;
        private UserInfo enemy;
        private GameState state;
        private List<int> deck;
        private UserGameStateInfo myState;
        private UserGameStateInfo enemyState;

        public Session(GameServer server, Socket socket)
        {
            this.server = server;
            this.socket = socket;
            netConn = new NetConnection(this);
            netConn.AddPacketHandler((ushort)PacketType.VersionResult, OnVersionResult);
            netConn.AddPacketHandler((ushort)PacketType.Register, OnLogin);
            netConn.AddPacketHandler((ushort)PacketType.Login, OnLogin);
            netConn.AddPacketHandler((ushort)PacketType.Ping, OnEcho);
            netConn.AddPacketHandler((ushort)PacketType.Echo, OnEcho);
            netConn.AttachSocket(socket);
        } // end of constructor

        public void OnSocketReady()
        {
            seed = Timer.rand.Next();
            SendResult(PacketType.RandomSeed, seed, "");
        }
        public void OnSocketClose()
        {
            closed_ = true;
        }
        public void OnUnregisterPacket()
        {
            Console.WriteLine("unregistered packet");
        }
        public void Close()
        {
            closed_ = true;
            socket.Close();
        }

        void SendSimple(PacketIdS2C id, int num)
        {
            PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)id);
            pk.num = num;
            netConn.SendPacket(pk);
        }
        void Send2Int(PacketIdS2C id, int num1, int num2)
        {
            Packet2Int pk = (Packet2Int)Packet.CreateById((ushort)id);
            pk.num1 = num1;
            pk.num2 = num2;
            netConn.SendPacket(pk);
        }
        void SendCards(PacketIdS2C id, int[] cards)
        {
            PacketCardList pk = (PacketCardList)Packet.CreateById((ushort)id);
            pk.cards = cards;
            netConn.SendPacket(pk);
        }
        void SendResult(PacketType id, int code, string msg)
        {
            PacketResult pk = (PacketResult)Packet.CreateById((ushort)id);
            pk.resCode = code;
            pk.resMsg = msg;
            netConn.SendPacket(pk);
        }
        void SendUserInfo(PacketIdS2C id, UserInfo info)
        {
            PacketUserInfo pk = (PacketUserInfo)Packet.CreateById((ushort)id);
            pk.info = info;
            netConn.SendPacket(pk);
        }
        // MoneyInfo and GoldInfo after one of UserInfo's economy methods
        void SendDeltas()
        {
            if (user.deltaMoney != 0) SendSimple(PacketIdS2C.MoneyInfo, user.money);
            if (user.deltaGold != 0) SendSimple(PacketIdS2C.GoldInfo, user.gold);
            RecalcQuests();
        }

        // after a change to the user's data: a QuestState for each quest whose state changed
        void RecalcQuests()
        {
            StaticData.RecalcAllQuestState(user, SendQuestState);
        }
        // a medal is awarded as soon as it is reached, and pays its award
        void SendQuestState(QuestInfo quest)
        {
            PacketQuestState qs = (PacketQuestState)Packet.CreateById((ushort)PacketIdS2C.QuestState);
            qs.questId = quest.id;
            qs.newState = user.GetQuestState(quest.id);
            netConn.SendPacket(qs);
            if (qs.newState == QuestState.AwardReceived && quest.type == 1 && quest.awardMoney > 0)
            {
                user.money += quest.awardMoney;
                SendSimple(PacketIdS2C.MoneyInfo, user.money);
            }
        }

        // the whole hours since the last collection, and what the castle has made in them
        int ProductHours()
        {
            return (int)(DateTime.Now - user.dtLastGetProduct).TotalHours;
        }
        int CastleProduct()
        {
            return ProductHours() * StaticData.castleInfo[user.level].product;
        }
        // CastleProduct at login and when a new hour has added to it
        public void CheckCastleProduct()
        {
            if (user != null && CastleProduct() != productSent)
            {
                productSent = CastleProduct();
                SendSimple(PacketIdS2C.CastleProduct, productSent);
            }
        }

        void OnVersionResult(Packet pk)
        {
            PacketResult pkg = (PacketResult)pk;
            bool ok = Cryption.CheckVersionSign(pkg.resCode, seed % 10000) && pkg.resMsg == Comm.version;
            Console.WriteLine("version {0}: {1}", pkg.resMsg, ok ? "ok" : "refused");
            SendResult(PacketType.VersionResult, ok ? 0 : -1, Comm.version);
        } // end of OnVersionResult

        // Ping, Echo (and LeaveTable) go back as they came
        void OnEcho(Packet pk)
        {
            Console.WriteLine("{0} echoed", (PacketType)pk.id);
            netConn.SendPacket(pk);
        }

        // Register and Login, with name and password encrypted as LoginComponent does it
        void OnLogin(Packet pk)
        {
            PacketLogin pkg = (PacketLogin)pk;
            bool register = pk.id == (ushort)PacketType.Register;
            PacketType resId = register ? PacketType.RegisterRes : PacketType.LoginRes;
            int versionSignBase = seed % 10000;
            string name = Cryption.Decrypt(pkg.loginName, "iv" + versionSignBase, "key" + pkg.encryptIv);
            string password = Cryption.Decrypt(pkg.password, "iv" + (versionSignBase + 12345), "key" + (pkg.encryptIv + 54321));
            if (name == null || password == null)
            {
                SendResult(resId, 3, "bad login packet");
                return;
            }
            bool known = server.users.ContainsKey(name);
            if (!known)
            {
                if (!register)
                {
                    SendResult(resId, 2, "unknown user");
                    return;
                }
                UserInfo info = new UserInfo();
                info.userId = name;
                info.nickName = "noname";
                info.money = Const.userInitMoney;
                info.serial = server.users.Count + 1;
                info.dtLastGetProduct = DateTime.Now;
                server.users[name] = info;
                server.passwords[name] = password;
                Console.WriteLine("new user {0}: {1}", info.serial, name);
            }
            else if (server.passwords[name] != password)
            {
                SendResult(resId, 1, "wrong password");
                return;
            }
            loginName = name;
            user = server.users[name];
            // the game registers at every start: a known name is no new account, and is logged in as it is
            SendResult(resId, register && known ? 4 : 0, "");
            SendUserInfo(PacketIdS2C.UserInfo, user);
            Console.WriteLine("user {0} ({1}) logged in, user info sent", user.serial, name);
            PacketRoomList rl = (PacketRoomList)Packet.CreateById((ushort)PacketType.RoomList);
            rl.roomList = server.rooms;
            netConn.SendPacket(rl);
            RecalcQuests();
            productSent = -1;
            CheckCastleProduct();

            // what needs a user
            netConn.AddPacketHandler((ushort)PacketType.UpdateAccount, OnUpdateAccount);
            netConn.AddPacketHandler((ushort)PacketType.ChangeRoom, OnChangeRoom);
            netConn.AddPacketHandler((ushort)PacketType.FindTable, OnFindTable);
            netConn.AddPacketHandler((ushort)PacketType.Ready, OnFindTable);
            netConn.AddPacketHandler((ushort)PacketType.LeaveTable, OnLeaveTable);
            netConn.AddPacketHandler((ushort)PacketIdC2S.ChipIn, OnChipIn);
            netConn.AddPacketHandler((ushort)PacketIdC2S.Follow, OnFollow);
            netConn.AddPacketHandler((ushort)PacketIdC2S.GiveUp, OnGiveUp);
            netConn.AddPacketHandler((ushort)PacketIdC2S.ChangeCards, OnChangeCards);
            netConn.AddPacketHandler((ushort)PacketIdC2S.ShowCards, OnShowCards);
            netConn.AddPacketHandler((ushort)PacketIdC2S.ShowResultFinished, OnShowResultFinished);
            netConn.AddPacketHandler((ushort)PacketIdC2S.UseTool, OnUseTool);
            netConn.AddPacketHandler((ushort)PacketIdC2S.Emotion, OnEmotion);
            netConn.AddPacketHandler((ushort)PacketIdC2S.TopList, OnTopList);
            netConn.AddPacketHandler((ushort)PacketIdC2S.GetSelfPos, OnGetSelfPos);
            netConn.AddPacketHandler((ushort)PacketIdC2S.GetBaseAlms, OnGetBaseAlms);
            netConn.AddPacketHandler((ushort)PacketIdC2S.GetCastleProduct, OnGetCastleProduct);
            netConn.AddPacketHandler((ushort)PacketIdC2S.GetGift, OnGetGift);
            netConn.AddPacketHandler((ushort)PacketIdC2S.GetQuestAward, OnGetQuestAward);
            netConn.AddPacketHandler((ushort)PacketIdC2S.FinishTutorial, OnFinishTutorial);
            netConn.AddPacketHandler((ushort)PacketIdC2S.SetRoleInfo, OnSetRoleInfo);
            netConn.AddPacketHandler((ushort)PacketIdC2S.UpgradeCastle, OnUpgradeCastle);
            netConn.AddPacketHandler((ushort)PacketIdC2S.UpgradeRank, OnUpgradeRank);
            netConn.AddPacketHandler((ushort)PacketIdC2S.Gold2Money, OnGold2Money);
            netConn.AddPacketHandler((ushort)PacketIdC2S.BuyTool, OnBuyTool);
            netConn.AddPacketHandler((ushort)PacketIdC2S.Charge, OnCharge);
        } // end of OnLogin

        // the new login name and password come unencrypted
        void OnUpdateAccount(Packet pk)
        {
            PacketLogin pkg = (PacketLogin)pk;
            if (server.users.ContainsKey(pkg.loginName))
            {
                SendResult(PacketType.UpdateAccountRes, 1, "name taken");
                return;
            }
            server.users.Remove(loginName);
            server.passwords.Remove(loginName);
            loginName = pkg.loginName;
            user.userId = loginName;
            server.users[loginName] = user;
            server.passwords[loginName] = pkg.password;
            SendResult(PacketType.UpdateAccountRes, 0, "");
        } // end of OnUpdateAccount

        // leaves the table for one in that room
        void OnChangeRoom(Packet pk)
        {
            myState = null;
            enemy = null;
            room = server.rooms.Find(r => r.roomId == ((PacketSimple)pk).num);
            OnFindTable(pk);
        }

        // FindTable and Ready: a stand-in opponent and a new hand, when the user may stay in the room
        void OnFindTable(Packet pk)
        {
            if (room == null || (myState != null && state < GameState.ShowResult)) return;
            if (!user.CanEnterRoom(room))
            {
                myState = null;
                enemy = null;
                SendSimple(PacketIdS2C.NoEnoughMoneyForCurRoom, room.roomId);
                return;
            }
            if (enemy == null)
            {
                enemy = new UserInfo();
                enemy.nickName = "stand-in";
                enemy.money = room.minMoneyLimit;
                SendUserInfo(PacketIdS2C.EnemyInfo, enemy);
            }
            deck = Card.NewRandomCardList(Timer.rand.Next);
            myState = new UserGameStateInfo();
            enemyState = new UserGameStateInfo();
            myState.InitCards(deck);
            enemyState.InitCards(deck);
            SendSimple(PacketIdS2C.FightBegin, 0);
            SendCards(PacketIdS2C.CardList, myState.cards);
            SetState(GameState.Deal1);
        } // end of OnFindTable

        void OnLeaveTable(Packet pk)
        {
            myState = null;
            enemy = null;
            OnEcho(pk);
        }

        void SetState(GameState s)
        {
            state = s;
            SendSimple(PacketIdS2C.StateChanged, (int)s);
        }

        // the opponent's hand is worth a chip of 1 (no pair), 2 (a pair), 4 (two pairs) or 8 (three of a kind or better):
        // it gives up to a higher chip, chips more to a lower one, and matches its own
        void OnChipIn(Packet pk)
        {
            int num = ((PacketSimple)pk).num;
            if (myState == null || (state != GameState.Deal1 && state != GameState.Deal2)) return;
            int worth = 1 << Math.Min(3, (int)enemyState.GetCardsValue().cardsType);
            bool first = state == GameState.Deal1;
            if (first) myState.chipIn1 = num;
            else myState.chipIn2 = num;
            if (num > worth)
            {
                EndHand(GameEndReason.EnemyGiveUp);
                return;
            }
            if (first) enemyState.chipIn1 = worth;
            else enemyState.chipIn2 = worth;
            SendSimple(PacketIdS2C.EnemyChipIn, worth);
            if (worth > num)
                SetState(first ? GameState.Follow1 : GameState.Follow2);
            else if (first)
                SetState(GameState.ChangeCard);
            else
                EndHand(GameEndReason.Normal);
        } // end of OnChipIn

        // the user takes the opponent's higher chip
        void OnFollow(Packet pk)
        {
            if (myState == null) return;
            if (state == GameState.Follow1)
            {
                myState.chipIn1 = enemyState.chipIn1;
                SetState(GameState.ChangeCard);
            }
            else if (state == GameState.Follow2)
            {
                myState.chipIn2 = enemyState.chipIn2;
                EndHand(GameEndReason.Normal);
            }
        } // end of OnFollow

        void OnGiveUp(Packet pk)
        {
            if (myState != null && state < GameState.ShowResult)
                EndHand(GameEndReason.SelfGiveUp);
        }

        void OnChangeCards(Packet pk)
        {
            if (myState == null || state != GameState.ChangeCard) return;
            myState.ChangeCards(((PacketCardList)pk).cards, deck);
            SendCards(PacketIdS2C.CardList, myState.cards);
            SetState(GameState.ShowCard);
        }

        // the opponent shows three cards of its own choosing
        void OnShowCards(Packet pk)
        {
            if (myState == null || state != GameState.ShowCard) return;
            myState.SetShowCards(((PacketCardList)pk).cards);
            enemyState.SetShowCards(null);
            PacketEnemyShowCardList esc = (PacketEnemyShowCardList)Packet.CreateById((ushort)PacketIdS2C.EnemyShowCards);
            esc.cards = enemyState.showCards;
            esc.cardsIdx = enemyState.showCardsIdx;
            netConn.SendPacket(esc);
            SetState(GameState.Deal2);
        } // end of OnShowCards

        // the better hand, or who did not give up, wins both wagers and the room's award; the loser pays its own wager;
        // an opponent left with less than the room asks for leaves the table
        void EndHand(GameEndReason reason)
        {
            CardsValue cv = myState.GetCardsValue();
            bool win = reason == GameEndReason.EnemyGiveUp || (reason == GameEndReason.Normal && cv > enemyState.GetCardsValue());
            PacketFightResult res = (PacketFightResult)Packet.CreateById((ushort)PacketIdS2C.FightResult);
            res.reason = (int)reason;
            res.winWager = -myState.TotalWager(room.baseWager);
            if (win)
            {
                res.winWager = myState.TotalWager(room.baseWager) + enemyState.TotalWager(room.baseWager);
                RoomAwardInfo award = StaticData.roomAward[room.roomId - 1];
                if (Timer.rand.Next(100) < award.awardRate)
                {
                    res.itemType = award.itemType;
                    res.itemCount = Timer.rand.Next(award.itemCountMin, award.itemCountMax + 1);
                    user.items[res.itemType - 1] += res.itemCount;
                }
                user.win++;
                user.day_win++;
                user.curComboWin++;
                if (user.curComboWin > user.combo)
                    user.combo = user.curComboWin;
                if (cv.cardsType >= CardsType.ThreeOfKind)
                    user.winWithType[CardsType.StraightFlush - cv.cardsType]++;
                enemy.money -= enemyState.TotalWager(room.baseWager);
            }
            else
            {
                user.lose++;
                user.curComboWin = 0;
                enemy.money += myState.TotalWager(room.baseWager) + enemyState.TotalWager(room.baseWager);
            }
            user.money += res.winWager;
            if (reason == GameEndReason.Normal)
                SendCards(PacketIdS2C.EnemyCards, enemyState.cards);
            netConn.SendPacket(res);
            SetState(GameState.ShowResult);
            SendSimple(PacketIdS2C.EnemyMoneyInfo, enemy.money);
            if (enemy.money < room.minMoneyLimit)
            {
                enemy = null;
                SendSimple(PacketIdS2C.EnemyLeave, 0);
            }
            RecalcQuests();
        } // end of EndHand

        void OnShowResultFinished(Packet pk)
        {
            if (myState != null && state == GameState.ShowResult)
                SetState(GameState.Over);
        }

        // num1 = ToolType, num2 = the enemy's card index for KeekCard, else a card of the user's hand
        void OnUseTool(Packet pk)
        {
            Packet2Int pkg = (Packet2Int)pk;
            if (myState == null || state >= GameState.ShowResult || pkg.num1 < 0 || pkg.num1 >= user.toolsRemain.Length || user.toolsRemain[pkg.num1] <= 0) return;
            int idx = Card.CardInList(pkg.num2, myState.cards);
            switch ((ToolType)pkg.num1)
            {
                case ToolType.KeekCard:
                    if (enemyState.showCards == null || !enemyState.Keeked(pkg.num2)) return;
                    Send2Int(PacketIdS2C.ToolKeekCard, pkg.num2, enemyState.keekedCard);
                    break;
                case ToolType.ChangeCard:
                    if (idx < 0) return;
                    myState.cards[idx] = deck[0];
                    deck.RemoveAt(0);
                    Send2Int(PacketIdS2C.ToolChangeCard, pkg.num2, myState.cards[idx]);
                    break;
                case ToolType.HideCard:
                    if (idx < 0) return;
                    myState.hideCard = pkg.num2;
                    Send2Int(PacketIdS2C.ToolHideCard, pkg.num2, 0);
                    break;
                default:
                    return;
            }
            user.toolsRemain[pkg.num1]--;
            RecalcQuests();
        } // end of OnUseTool

        // comes back as the opponent's
        void OnEmotion(Packet pk)
        {
            SendSimple(PacketIdS2C.Emotion, ((PacketSimple)pk).num);
        }

        void OnTopList(Packet pk)
        {
            PacketToplist tl = (PacketToplist)Packet.CreateById((ushort)PacketIdS2C.Toplist);
            tl.info = server.TopList(((PacketSimple)pk).num);
            netConn.SendPacket(tl);
        }

        void OnGetSelfPos(Packet pk)
        {
            int listType = ((PacketSimple)pk).num;
            Send2Int(PacketIdS2C.PosInList, listType, server.TopList(listType).UserInList(user));
        }

        // who can't pay for the first room gets the alms
        void OnGetBaseAlms(Packet pk)
        {
            int alms = user.CanEnterRoom(server.rooms[0]) ? 0 : Const.maxAlms;
            user.money += alms;
            SendSimple(PacketIdS2C.BaseAlms, alms);
            if (alms > 0) SendSimple(PacketIdS2C.MoneyInfo, user.money);
            RecalcQuests();
        }

        // pays what the castle has made and answers with what is left
        void OnGetCastleProduct(Packet pk)
        {
            int product = CastleProduct();
            user.dtLastGetProduct = user.dtLastGetProduct.AddHours(ProductHours());
            user.money += product;
            if (product > 0) SendSimple(PacketIdS2C.MoneyInfo, user.money);
            productSent = -1;
            CheckCastleProduct();
            RecalcQuests();
        }

        void OnGetGift(Packet pk)
        {
            GiftId giftId = (GiftId)((PacketSimple)pk).num;
            if (user.GiftReceived(giftId) || (giftId == GiftId.ChargeGift && user.chargeTimes == 0)) return;
            user.GetGift(giftId);
            switch (giftId)
            {
                case GiftId.NewYearGift: user.AddTools(3); break;
                case GiftId.ChargeGift: user.AddTools(5); break;
                case GiftId.RankAppGift:
                    user.money += Const.rankAppAward;
                    SendSimple(PacketIdS2C.MoneyInfo, user.money);
                    break;
            }
            SendSimple(PacketIdS2C.GiftReceived, (int)giftId);
            RecalcQuests();
        } // end of OnGetGift

        void OnGetQuestAward(Packet pk)
        {
            QuestInfo quest;
            if (!StaticData.dictQuest.TryGetValue(((PacketSimple)pk).num, out quest)) return;
            RecalcQuests();
            if (!user.GetQuestAward(quest)) return;
            user.SetQuestState(quest.id, QuestState.AwardReceived);
            user.money += quest.awardMoney;
            SendQuestState(quest);
            SendSimple(PacketIdS2C.MoneyInfo, user.money);
            if (user.deltaGold != 0) SendSimple(PacketIdS2C.GoldInfo, user.gold);
            RecalcQuests();
        } // end of OnGetQuestAward

        // the tutorial's medals are awarded
        void OnFinishTutorial(Packet pk)
        {
            foreach (QuestInfo quest in StaticData.dictQuest.Values)
            {
                if (quest.targetType == QuestTargetType.FinishTutorial && user.GetQuestState(quest.id) != QuestState.AwardReceived)
                {
                    user.SetQuestState(quest.id, QuestState.AwardReceived);
                    SendQuestState(quest);
                }
            }
        } // end of OnFinishTutorial

        void OnSetRoleInfo(Packet pk)
        {
            PacketSetRoleInfo pkg = (PacketSetRoleInfo)pk;
            user.icon = Convert.ToByte(pkg.icon);
            user.nickName = pkg.nickName;
        }

        void OnUpgradeCastle(Packet pk)
        {
            if (user.UpgradeLevel(((PacketSimple)pk).num == 1)) SendDeltas();
        }
        void OnUpgradeRank(Packet pk)
        {
            if (user.UpgradeRank(((PacketSimple)pk).num == 1)) SendDeltas();
        }
        void OnGold2Money(Packet pk)
        {
            if (user.Gold2Money(((PacketSimple)pk).num)) SendDeltas();
        }
        void OnBuyTool(Packet pk)
        {
            if (user.BuyTool(((PacketSimple)pk).num)) SendDeltas();
        }

        void OnCharge(Packet pk)
        {
            PacketResult res = (PacketResult)Packet.CreateById((ushort)PacketIdS2C.ChargeRes);
            res.resCode = ChargeUnpaid;
            res.resMsg = ((PacketCharge)pk).purchaseInfo.transactionId;
            netConn.SendPacket(res);
        }
    } // end of class Session
} // end of namespace FenvorixServer
