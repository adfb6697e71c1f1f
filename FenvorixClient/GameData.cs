/*
 * Keeps the client's copy of the player's account and table state in step with the server, and
 * passes each change to a UI view. OnAttach builds one empty leaderboard slot per list type and
 * registers a handler for each server packet id. Request methods such as BuyTool, UpgradeCastle
 * and Gold2Money first apply the change to the local UserInfo and send the request packet only if
 * that local step succeeds. Incoming handlers overwrite fields and then call the matching
 * FenvorixView method, which they reach by casting the owner to FenvorixGameClient. The file also
 * holds a chat component, result and leaderboard constants, a lazily created client singleton and
 * the view interface.
 */
using Li.Ios;
using Li.OnlineGame;
using Li.OnlineGame.Client;
using Fenvorix;
using System;

namespace FenvorixClient
{
    public class GameData : DataComponent
    {
        /// <summary>
        /// This object is replaced as a whole by each UserInfo packet, and it is assigned only in
        /// OnPkgUserInfo here. Almost every method below dereferences it, so they need that packet
        /// to have arrived first.
        /// </summary>
        public UserInfo info;
        // 对手信息(牌桌上)
        public UserInfo enemyInfo;
        public bool enemyLeaveTable;
        // 自己和对手当前牌局的信息
        public UserGameStateInfo myState = new UserGameStateInfo();
        public UserGameStateInfo enemyState = new UserGameStateInfo();
        // 游戏状态
        public GameState curState;
        // 排行榜
        public int []posInToplist = new int[Const.maxTopList];
        // 当前体力
        public int castleProduct;
        /// <summary>
        /// One slot per leaderboard type. OnAttach fills every slot with a placeholder, so
        /// LoadTopList can index any type before the server has sent data.
        /// </summary>
        public TopListInfo []toplists = new TopListInfo[Const.maxTopList];

        /// <summary>
        /// Held only in memory. HaveRankThisApp sets it, and GetGiftState reads it to unlock
        /// RankAppGift.
        /// </summary>
        private bool rankThisApp;

        public override void OnAttach()
        {
            // Base setup runs first. The leaderboard slots are then filled before any handler is
            // registered, so a TopList packet always finds a real array to write into.
            base.OnAttach();
            for(int i=0; i< Const.maxTopList; i++)
            {
                toplists[i] = new TopListInfo();
                toplists[i].listType = i;
                toplists[i].datetime = 0;
            }
            // Each handler is keyed by its packet enum cast to ushort. Server-to-client ids come
            // first, and the two GM ids follow at the end.
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.UserInfo, new PacketHandler(OnPkgUserInfo));
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.CastleProduct, new PacketHandler(OnPkgCastleProduct));
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.GoldInfo, new PacketHandler(OnPkgGoldInfo));
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.MoneyInfo, new PacketHandler(OnPkgMoneyInfo));
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.EnemyMoneyInfo, new PacketHandler(OnPacketEnemyMoney));
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.ChargeRes, new PacketHandler(OnPkgChargeRes));
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.Toplist, new PacketHandler(OnPkgTopList));
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.BaseAlms, new PacketHandler(OnPkgAlms));
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.PosInList, new PacketHandler(OnPkgPosInList));
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.Bulletin, new PacketHandler(OnPkgBulletin));
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.QuestState, new PacketHandler(OnPkgQuestState));
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.QuestAward, new PacketHandler(OnPkgQuestAward));
            owner.netConn.AddPacketHandler((ushort)PacketIdS2C.GiftReceived, new PacketHandler(OnPkgGiftReceived));

            owner.netConn.AddPacketHandler((ushort)PacketIdGM.OnlineCount, new PacketHandler(OnPkgOnlineCount));
            owner.netConn.AddPacketHandler((ushort)PacketIdGM.TableList, new PacketHandler(OnPkgTableList));
            
        }

        /// <summary>
        /// The server is told only when info.BuyTool accepts the purchase locally. If the local
        /// check rejects it, no packet is sent and the method returns false.
        /// </summary>
        public bool BuyTool(int idxInToolList)
        {
            if(info.BuyTool(idxInToolList))
            {
                PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.BuyTool);
                pk.num = idxInToolList;
                owner.netConn.SendPacket(pk);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks a room from the player's money using half-open bands. For example, 10000 returns
        /// 3. A value in a gap such as 2000, or an upper bound itself such as 1500, falls through
        /// to 0.
        /// </summary>
        public int CommendRoomId()
        {
            if (info.money >= 640 && info.money < 1500)
                return 2;
            if (info.money >= 8000 && info.money < 32000)
                return 3;
            if (info.money >= 360000 && info.money < 1000000)
                return 4;
            return 0;
        }

        public bool GetQuestAward(int questId)
        {
            // The quest is looked up by id in the static table before the local award check runs.
            QuestInfo quest = StaticData.dictQuest[questId];
            if(info.GetQuestAward(quest))
            {
                PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.GetQuestAward);
                pk.num = questId;
                owner.netConn.SendPacket(pk); 
                return true;
            }
            // When the local check fails, the failure is only logged to the console and nothing is
            // sent.
            Console.WriteLine("Quest {0} not finished", questId);
            return false;
        }

        void OnPkgGoldInfo(Packet pk)
        {
            var pks = pk as PacketSimple;
            // The value is stored before the view is called. OnGoldInfo takes no argument, so the
            // view must read info.gold itself.
            info.gold = pks.num;
            (owner as FenvorixGameClient).view.OnGoldInfo();
        }
        void OnPkgMoneyInfo(Packet pk)
        {
            var pks = pk as PacketSimple;
            info.money = pks.num;
            (owner as FenvorixGameClient).view.OnMoneyInfo();
        }
        void OnPacketEnemyMoney(Packet pk)
        {
            // This needs enemyInfo to be set. The view again gets no value and must read
            // enemyInfo.money.
            enemyInfo.money = (pk as PacketSimple).num;
            (owner as FenvorixGameClient).view.OnEnemyMoneyInfo();
        }
        public bool Gold2Money(int type)
        {
            if(info.Gold2Money(type))
            {
                // Quest states are recalculated right after the local conversion, so quests that
                // depend on money or gold update before the server replies.
                StaticData.RecalcAllQuestState(info, null);
                PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.Gold2Money);
                pk.num = type;
                owner.netConn.SendPacket(pk);
                return true;
            }
            return false;
        }
        // 向服务器要求当前体力
        public void GetCastleProduct()
        {
            PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.GetCastleProduct);
            owner.netConn.SendPacket(pk);
            // Cleared right after the request is sent. Until OnPkgCastleProduct arrives, callers
            // read 0.
            castleProduct = 0;
        }
        // 升级Castle
        public bool UpgradeCastle(bool bUseGold = false)
        {
            // The packet's num field is 1 for a gold upgrade and 0 otherwise. The bulletin is
            // built only after UpgradeLevel returns true, so nParam carries info.level as it
            // stands after that call.
            if (info.UpgradeLevel(bUseGold))
            {
                PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.UpgradeCastle);
                pk.num = bUseGold ? 1 : 0;
                owner.netConn.SendPacket(pk);
                Bulletin bul = new Bulletin();
                bul.id = (int)BulletinId.UpgradeCastle;
                bul.strparam = info.nickName;
                bul.nParam = info.level;
                BulletinBoard.AddToFirst(bul);
                return true;
            }
            return false;
        }
        public bool UpgradeRank(bool bUseGold = false)
        {
            // This mirrors UpgradeCastle but uses the rank upgrade and the UpgradeRank bulletin
            // with info.rank.
            if (info.UpgradeRank(bUseGold))
            {
                PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.UpgradeRank);
                pk.num = bUseGold ? 1 : 0;
                owner.netConn.SendPacket(pk);
                Bulletin bul = new Bulletin();
                bul.id = (int)BulletinId.UpgradeRank;
                bul.strparam = info.nickName;
                bul.nParam = info.rank;
                BulletinBoard.AddToFirst(bul);
                return true;
            }
            return false;
        }

        void OnPkgCastleProduct(Packet pk)
        {
            PacketSimple castleProductPkg = (PacketSimple)pk;
            castleProduct = castleProductPkg.num;
            (owner as FenvorixGameClient).view.OnCastleProduct(castleProductPkg.num);
        }
        void OnPkgUserInfo(Packet pk)
        {
            PacketUserInfo userInfoPacket = (PacketUserInfo)pk;
            // Quest states are recalculated before the quest list is rebuilt, so the list sees the
            // new states. Only after that is the view told.
            info = userInfoPacket.info;
            StaticData.RecalcAllQuestState(info, null);
            info.RecalcQuestList();
            (owner as FenvorixGameClient).view.OnUserInfo(userInfoPacket.info);
        }

        public void SetRoleInfo(int icon, string nickName)
        {
            // The packet is sent before the local fields change. icon must fit in 0 to 255,
            // because Convert.ToByte throws OverflowException otherwise, and by then the packet
            // has already gone out.
            PacketSetRoleInfo sri = (PacketSetRoleInfo)Packet.CreateById((ushort)PacketIdC2S.SetRoleInfo);
            sri.icon = icon;
            sri.nickName = nickName;
            owner.netConn.SendPacket(sri);
            info.icon = Convert.ToByte(icon);
            info.nickName = nickName;
            // 使用第一次改名卡
            if (info.toolsRemain[(int)ToolType.ChangeName] > 0)
                info.toolsRemain[(int)ToolType.ChangeName]--;
        }

        /// <summary>
        /// Scans the inherited roomList and returns the result for the first room whose id matches.
        /// An unknown room id gives false.
        /// </summary>
        public override bool CanEnterRoom(int roomId)
        {
            foreach(var roomInfo in roomList)
            {
                if (roomInfo.roomId == roomId)
                    return info.CanEnterRoom(roomInfo);
            }
            return false;
        }

        public void OnFightResult(int m, GameEndReason r, int itemType, int itemCount)
        {
            // The hand value is read from myState before any counters change. Bulletins below are
            // based on the player's own hand type.
            var cv = myState.GetCardsValue();
            // A positive m is a win. Zero falls into the else branch, so it resets the win streak
            // and counts as a loss but leaves money unchanged.
            if (m > 0)
            {
                info.money += m;
                info.win++;
                info.day_win++;
                info.curComboWin++;
                if (info.curComboWin > info.combo)
                    info.combo = info.curComboWin;
                // 如果赢了大牌型，统计一下
                if (cv.cardsType >= CardsType.ThreeOfKind)
                    info.winWithType[CardsType.StraightFlush - cv.cardsType]++;
            }
            else
            {
                if (m < 0)
                    info.money += m;
                info.curComboWin = 0;
                info.lose++;
            }
            // 如果这拨有掉落道具，记录下来
            if (itemType > 0)
                info.items[itemType - 1] += itemCount;

            // 发布重大消息
            if(m > 0)
            {
                // 如果赢了，赢的钱刚好是获胜者桌上的筹码
                if (curRoomId >= 3 && m == GetRoomInfo(curRoomId).minMoneyLimit*2)
                {
                    Bulletin bul = new Bulletin();
                    bul.id = curRoomId == 3 ? (int)BulletinId.FullWin3 : (int)BulletinId.FullWin4;
                    bul.strparam = info.nickName;
                    bul.nParam = m;
                    BulletinBoard.AddToFirst(bul);
                }
                if(cv.cardsType == CardsType.StraightFlush)
                {
                    Bulletin bul = new Bulletin();
                    bul.id = (int)BulletinId.WinWithStraight;
                    bul.strparam = info.nickName;
                    bul.nParam = 0;
                    BulletinBoard.AddToFirst(bul);
                }
                if(cv.cardsType == CardsType.FourOfKind)
                {
                    Bulletin bul = new Bulletin();
                    bul.id = (int)BulletinId.WinWithFour;
                    bul.strparam = info.nickName;
                    // For four of a kind the bulletin carries the first value card instead of the
                    // amount won.
                    bul.nParam = cv.valCards[0];
                    BulletinBoard.AddToFirst(bul);
                }
            }
        }
        void OnPkgChargeRes(Packet pk)
        {
            PacketResult res = (PacketResult)pk;
            // Only ChargeResult.Success increments chargeTimes, and GetGiftState relies on that
            // count to unlock ChargeGift. The view receives resMsg in its second parameter.
            if(res.resCode == ChargeResult.Success)
                info.chargeTimes++;
            (owner as FenvorixGameClient).view.OnChargeRes(res.resCode, res.resMsg);
        }

        /// <summary>
        /// No local state changes here. The result comes back through OnPkgChargeRes.
        /// </summary>
        public void Charge(IapPurchaseInfo iapInfo)
        {
            var pk = (PacketCharge)Packet.CreateById((ushort)PacketIdC2S.Charge);
            pk.purchaseInfo = iapInfo;
            owner.netConn.SendPacket(pk);
        }

        /// <summary>
        /// GM packets are only written to the console and never reach the view.
        /// </summary>
        void OnPkgOnlineCount(Packet pk)
        {
            var onlineCount = (PacketSimple)pk;
            Console.WriteLine("OnlineCount={0}", onlineCount.num);
        }

        void OnPkgTableList(Packet pk)
        {
            PacketTableList pkTable = (PacketTableList)pk;
            Console.WriteLine("TableList:({0})", pkTable.listTable.Count);
            for (int i = 0; i < pkTable.listTable.Count; i++)
                Console.WriteLine("Table{0}:[{1}] vs [{2}]", pkTable.listTable[i].tableIdx, pkTable.listTable[i].name0, pkTable.listTable[i].name1);
        }

        // 统计自己两张原始手牌和对手两张原始手牌的总赌注
        public int TotalWager()
        {
            // Both players' wagers are measured against the base wager of the room currently in
            // use.
            var roomInfo = GetRoomInfo(curRoomId);
            return myState.TotalWager(roomInfo.baseWager) + enemyState.TotalWager(roomInfo.baseWager);
        }

        void OnPkgTopList(Packet pk)
        {
            var pt = (PacketToplist)pk;
            // pt.info.listType must be below Const.maxTopList, or the array write throws
            // IndexOutOfRangeException.
            toplists[pt.info.listType] = pt.info;
            (owner as FenvorixGameClient).view.OnTopListUpdated(pt.info.listType);
        }
        // 获取排行榜，如果快过期了，最好重新获取一下
        public void LoadTopList(int listType)
        {
            // If the list is missing or expired, a request is sent and the method returns without
            // notifying the view. OnPkgTopList notifies it when the reply arrives. Otherwise the
            // cached list is reported at once.
            if (toplists[listType].toplist == null || toplists[listType].Expired())
            {
                var pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.TopList);
                pk.num = listType;
                owner.netConn.SendPacket(pk);
                return;
            }
            (owner as FenvorixGameClient).view.OnTopListUpdated(listType);            
        }
        void OnPkgAlms(Packet pk)
        {
            (owner as FenvorixGameClient).view.OnAlmsReceived((pk as PacketSimple).num);
        }
        public void GetAlms()
        {
            var pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.GetBaseAlms);
            owner.netConn.SendPacket(pk);
        }
        void OnPkgPosInList(Packet pk)
        {
            var p2i = (Packet2Int)pk;
            // num1 is the leaderboard type and num2 is the position, stored and then forwarded
            // unchanged.
            posInToplist[p2i.num1] = p2i.num2;
            (owner as FenvorixGameClient).view.OnPosInToplistUpdated(p2i.num1, p2i.num2);
        }
        // 获取在某排行榜里的位置
        public void QueryPosInToplist(int listType)
        {
            var pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.GetSelfPos);
            pk.num = listType;
            owner.netConn.SendPacket(pk);
        }
        // 收到公告
        void OnPkgBulletin(Packet pk)
        {
            PacketBulletin pkb = (PacketBulletin)pk;
            // Server bulletins go through PushBulletin, while the bulletins this class makes
            // itself go through AddToFirst.
            BulletinBoard.PushBulletin(pkb.bul);
            (owner as FenvorixGameClient).view.OnBulletin(pkb.bul);
        }

        public void HaveRankThisApp()
        {
            rankThisApp = true;
        }
        public QuestState GetGiftState(GiftId giftId)
        {
            // A gift already received always reports AwardReceived. Otherwise NewYearGift is
            // always Finished, RankAppGift is Finished after HaveRankThisApp, ChargeGift is
            // Finished after one successful charge, and every other id is NotFinished.
            if (info.GiftReceived(giftId))
                return QuestState.AwardReceived;
            switch(giftId)
            {
                case GiftId.NewYearGift:
                    return QuestState.Finished;
                case GiftId.RankAppGift:
                    if (rankThisApp)
                        return QuestState.Finished;
                    break;
                case GiftId.ChargeGift:
                    if (info.chargeTimes > 0)
                        return QuestState.Finished;
                    break;
                default:
                    break;
            }
            return QuestState.NotFinished;
        }
        public void GetGift(GiftId giftId)
        {
            // This only skips gifts already received and does not consult GetGiftState. The
            // request is sent first, then the gift is marked locally.
            if(!info.GiftReceived(giftId))
            {
                var pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.GetGift);
                pk.num = (int)giftId;
                owner.netConn.SendPacket(pk);
                info.GetGift(giftId);
            }
        }
        // 收到任务状态
        void OnPkgQuestState(Packet pk)
        {
            PacketQuestState pks = (PacketQuestState)pk;
            // The new state is stored and the quest list rebuilt before the view hears of it.
            info.SetQuestState(pks.questId, pks.newState);
            info.RecalcQuestList();
            if (pks.newState == QuestState.Finished)
                (owner as FenvorixGameClient).view.OnQuestFinished(pks.questId);
            else if (pks.newState == QuestState.AwardReceived)
            {
                // Award quests are queued in waitShowAward before the view call, so the view can
                // find them there.
                info.waitShowAward.Add(pks.questId);
                (owner as FenvorixGameClient).view.OnQuestAward(pks.questId);
            }
        }

        /// <summary>
        /// Registered in OnAttach, but the body is empty, so QuestAward packets change nothing
        /// here.
        /// </summary>
        void OnPkgQuestAward(Packet pk)
        {
            
        }
        // 收到道具礼包
        void OnPkgGiftReceived(Packet pk)
        {
            PacketSimple pks = (pk as PacketSimple);
            GiftId giftId = (GiftId)pks.num;
            // NewYearGift calls AddTools(3) and ChargeGift calls AddTools(5). Any other gift id
            // adds nothing but still notifies the view.
            switch(giftId)
            {
                case GiftId.NewYearGift: info.AddTools(3);break;
                case GiftId.ChargeGift:info.AddTools(5);break;
            }
            (owner as FenvorixGameClient).view.OnGiftReceived(giftId);
        }
    }
    /// <summary>
    /// SetOwner must run before OnAttach, because OnAttach dereferences owner and the as-cast
    /// leaves it null for anything that is not a GameClient.
    /// </summary>
    public class ChatComponent : IBaseComponent
    {
        GameClient owner;
        public void SetOwner(object obj)
        {
            owner = obj as GameClient;
        }

        public string Name()
        {
            return "ChatComponent";
        }

        public void OnAttach()
        {
            owner.netConn.AddPacketHandler((ushort)PacketType.Chat, new PacketHandler(OnChatPacket));
        }

        public void OnDetach()
        {
        }

        void OnChatPacket(Packet pk)
        {
            // The speaker name and text go straight to the view. This component stores no chat
            // history.
            PacketChat pc = (PacketChat)pk;
            (owner as FenvorixGameClient).view.OnChatMsg(pc.speakerName, pc.content);
        }
    }

    // 充值结果(resCode)
    public class ChargeResult
    {
        /// <summary>
        /// This is the only code defined, and OnPkgChargeRes treats any other resCode as not
        /// successful.
        /// </summary>
        public const int Success = 0;
    }

    // 排行榜类型, 同TopListInfo.listType
    public enum TopListType
    {
        TOPLIST_MONEY = 0,
        TOPLIST_WIN = 1,
    }

    /// <summary>
    /// view must be assigned before packets arrive, since every GameData and ChatComponent handler
    /// calls it.
    /// </summary>
    public class FenvorixGameClient : GameClient
    {
        public FenvorixView view;
    }

    public class GameClientSingleton : FenvorixGameClient
    {
        static GameClientSingleton instance_ = null;
        private GameClientSingleton() {}
        /// <summary>
        /// The first call creates the instance and later calls return the same one. The private
        /// constructor blocks any other construction.
        /// </summary>
        public static GameClientSingleton Instance()
        {
            if (instance_ == null)
                instance_ = new GameClientSingleton();
            return instance_;
        }

    }
    /// <summary>
    /// Callbacks the client raises into the UI. GameData and ChatComponent reach them through
    /// FenvorixGameClient.view.
    /// </summary>
    public interface FenvorixView
    {
        // 别人发聊天了
        void OnChatMsg(string name, string content);
        // 自己的基本角色信息，显示在界面上
        void OnUserInfo(UserInfo info);
        // 自己进牌桌的时候，会收到牌桌上对手的信息
        void OnEnemyInfo(UserInfo info);
        // 对手已准备
        void OnEnemyReady();
        // 对局开始
        void OnFightBegin();
        // 发牌
        void OnCardList(int[] cards);
        // 对手亮牌
        void OnEnemyShowCards(int[] cards);
        // 对手下注
        void OnEnemyChipIn(int num);
        // 对手补牌
        void OnEnemyCards(int []cards);
        // 牌局结束
        void OnFightResult(int num, GameEndReason reason, int itemType, int itemCount);
        // 状态变更
        void OnGameStateChanged(GameState oldState, GameState state);
        void OnEnemyChipInMore(int num);
        // 进不了牌桌因为钱不够
        void OnNoEnoughMoneyForRoom();
        // 自己收到体力
        void OnCastleProduct(int num);
        // 离开牌桌
        void OnLeaveTable();
        // 对手发来表情消息
        void OnEnemyEmotion(int emotionIdx);
        // 得到的金币信息
        void OnGoldInfo();
        /// <summary>
        /// Called after info.money is overwritten, so the implementation reads the balance from the
        /// stored UserInfo.
        /// </summary>
        void OnMoneyInfo();
        // 对手钱发生变化
        void OnEnemyMoneyInfo();
        // 对手突然离开牌桌
        void OnEnemyLeave();
        void OnServerEcho();
        // 收到充值结果
        void OnChargeRes(int resCode, string transactionId);
        // 收到排行榜
        void OnTopListUpdated(int listType);
        /// <summary>
        /// Receives the amount from the BaseAlms packet, exactly as the server sent it.
        /// </summary>
        void OnAlmsReceived(int alms);
        /// <summary>
        /// Receives the leaderboard type first and the position second, matching the PosInList
        /// packet fields.
        /// </summary>
        void OnPosInToplistUpdated(int listType, int pos);
        void OnBulletin(Bulletin bul);
        /// <summary>
        /// Raised when a quest state packet reports Finished.
        /// </summary>
        void OnQuestFinished(int questId);
        /// <summary>
        /// Raised after the quest id has been queued in waitShowAward.
        /// </summary>
        void OnQuestAward(int questId);
        void OnSelfCardKeeked(int cardIdx, int card);
        void OnEnemyCardKeeked(int cardIdx, int card);
        void OnSelfToolChangeCard(int cardIdx, int newCard);
        void OnEnemyToolChangeCard();
        void OnSelfToolHideCard(int cardIdx, int card);
        void OnEnemyToolHideCard();
        /// <summary>
        /// Raised after any tools for the gift have been added.
        /// </summary>
        void OnGiftReceived(GiftId giftId);
    }
}
