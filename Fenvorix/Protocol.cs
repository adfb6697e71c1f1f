/*
 * Binds each client-to-server, server-to-client and GM packet id to the class that carries its
 * body, and defines those bodies. InitProtocol must run before packets are built or parsed,
 * because it sets Comm.version and hands Packet.RegisterPacket a creator for each id, and many ids
 * share one class such as PacketSimple or Packet2Int. Each body class writes its fields to bw in
 * Pack and reads them from br in Restore. The two methods keep the same field order and types,
 * since nothing in the stream marks where a field starts.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using Li.OnlineGame;
using Li.Ios;

namespace Fenvorix
{
	public class Protocol
	{
		public static void InitProtocol()
		{
			Comm.version = "1.0.6";
			
			// Each TemplatePacketCreator is built with the type argument given, so the id on the
			// left decides which body class is created for that packet; ChangeCards and ShowCards
			// below both carry a card list.
			Packet.RegisterPacket((int)PacketIdC2S.SetRoleInfo, new TemplatePacketCreator<PacketSetRoleInfo>());
			Packet.RegisterPacket((int)PacketIdC2S.Charge, new TemplatePacketCreator<PacketCharge>());
			Packet.RegisterPacket((int)PacketIdC2S.ChipIn, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.Follow, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.GiveUp, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.ChangeCards, new TemplatePacketCreator<PacketCardList>());
			Packet.RegisterPacket((int)PacketIdC2S.ShowCards, new TemplatePacketCreator<PacketCardList>());
			Packet.RegisterPacket((int)PacketIdC2S.ShowResultFinished, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.GetCastleProduct, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.UpgradeCastle, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.BuyTool, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.UseTool, new TemplatePacketCreator<Packet2Int>());
			Packet.RegisterPacket((int)PacketIdC2S.UpgradeRank, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.Gold2Money, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.Emotion, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.TopList, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.GetBaseAlms, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.GetSelfPos, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.RankThisApp, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.GetQuestAward, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.FinishTutorial, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdC2S.GetGift, new TemplatePacketCreator<PacketSimple>());
			
			// Server ids come from their own enum; UserInfo and EnemyInfo share PacketUserInfo,
			// and the three tool results use Packet2Int.
			Packet.RegisterPacket((int)PacketIdS2C.UserInfo, new TemplatePacketCreator<PacketUserInfo>());
			Packet.RegisterPacket((int)PacketIdS2C.GoldInfo, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.MoneyInfo, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.ChargeRes, new TemplatePacketCreator<PacketResult>());
			Packet.RegisterPacket((int)PacketIdS2C.EnemyInfo, new TemplatePacketCreator<PacketUserInfo>());
			Packet.RegisterPacket((int)PacketIdS2C.EnemyMoneyInfo, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.EnemyReady, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.EnemyLeave, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.StateChanged, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.FightBegin, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.CardList, new TemplatePacketCreator<PacketCardList>());
			Packet.RegisterPacket((int)PacketIdS2C.EnemyShowCards, new TemplatePacketCreator<PacketEnemyShowCardList>());
			Packet.RegisterPacket((int)PacketIdS2C.EnemyChipIn, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.EnemyCards, new TemplatePacketCreator<PacketCardList>());
			Packet.RegisterPacket((int)PacketIdS2C.FightResult, new TemplatePacketCreator<PacketFightResult>());
			Packet.RegisterPacket((int)PacketIdS2C.NoEnoughMoneyForCurRoom, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.CastleProduct, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.Emotion, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.BroadcastInfo, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.Toplist, new TemplatePacketCreator<PacketToplist>());
			Packet.RegisterPacket((int)PacketIdS2C.BaseAlms, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.PosInList, new TemplatePacketCreator<Packet2Int>());
			Packet.RegisterPacket((int)PacketIdS2C.Bulletin, new TemplatePacketCreator<PacketBulletin>());
			Packet.RegisterPacket((int)PacketIdS2C.QuestAward, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdS2C.QuestState, new TemplatePacketCreator<PacketQuestState>());
			Packet.RegisterPacket((int)PacketIdS2C.ToolKeekCard, new TemplatePacketCreator<Packet2Int>());
			Packet.RegisterPacket((int)PacketIdS2C.ToolChangeCard, new TemplatePacketCreator<Packet2Int>());
			Packet.RegisterPacket((int)PacketIdS2C.ToolHideCard, new TemplatePacketCreator<Packet2Int>());
			Packet.RegisterPacket((int)PacketIdS2C.GiftReceived, new TemplatePacketCreator<PacketSimple>());
			
			// EnemyGiveUp sits with the GM ids but uses the server-to-client enum and
			// PacketSimple.
			Packet.RegisterPacket((int)PacketIdS2C.EnemyGiveUp, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)PacketIdGM.TableList, new TemplatePacketCreator<PacketTableList>());
			Packet.RegisterPacket((int)PacketIdGM.OnlineCount, new TemplatePacketCreator<PacketSimple>());
		}
	}
	
	/// <summary>
	/// Carries an icon number and then a nickname; nickName is written with bw.Write and read with
	/// ReadString, so the two calls must stay paired.
	/// </summary>
	public class PacketSetRoleInfo : Packet
	{
		public int icon;
		public string nickName;
		public override void Pack()
		{
			bw.Write( icon );
			bw.Write( nickName );
		}
		public override void Restore()
		{
			icon = br.ReadInt32();
			nickName = br.ReadString();
		}
	}
	
	public class PacketCharge : Packet
	{
		public IapPurchaseInfo purchaseInfo = null;
		
		/// <summary>
		/// Pack reads purchaseInfo directly, so it must be set before packing; product id, receipt
		/// and transaction id follow in that order.
		/// </summary>
		public override void Pack ()
		{
			bw.Write( purchaseInfo.productId );
			bw.Write( purchaseInfo.receipt );
			bw.Write( purchaseInfo.transactionId );
		}

		public override void Restore ()
		{
			// Restore builds a fresh IapPurchaseInfo each time, so any earlier value is replaced
			// rather than filled in.
			purchaseInfo = new IapPurchaseInfo();
			purchaseInfo.productId = br.ReadString();
			purchaseInfo.receipt = br.ReadString();
			purchaseInfo.transactionId = br.ReadString();
		}
	}
	
	public class PacketUserInfo : Packet
	{
		public UserInfo info = null;
		
		public override void Pack()
		{
			// The whole layout lives in UserInfo.WriteToStream, which must mirror ReadFromStream
			// below.
			info.WriteToStream( bw );
		}
		public override void Restore()
		{
			info = new UserInfo();
			info.ReadFromStream( br );
		}
	}

	public class PacketCardList : Packet
	{
		public int[] cards;
		public override void Pack()
		{
			// Writes an Int32 count, then each card as Int32; for cards {3, 7} the stream holds 2,
			// 3, 7.
			bw.Write( cards.Length );
			for( var i = 0; i < cards.Length; ++i )
			{
				bw.Write( cards[i] );
			}
		}
		public override void Restore()
		{
			// The count read from the stream sizes the array, and a negative count makes the
			// allocation throw.
			var count = br.ReadInt32();
			cards = new int[count];
			for( var i = 0; i < cards.Length; ++i )
			{
				cards[i] = br.ReadInt32();
			}
		}
	}
	
	/// <summary>
	/// Adds a second length-prefixed array of indexes after the cards; base.Pack and base.Restore
	/// run first so both sides agree on the order.
	/// </summary>
	public class PacketEnemyShowCardList : PacketCardList
	{
		public int[] cardsIdx;
		public override void Pack()
		{
			base.Pack();
			bw.Write( cardsIdx.Length );
			for( var i = 0; i < cardsIdx.Length; ++i )
			{
				bw.Write( cardsIdx[i] );
			}
		}
		public override void Restore()
		{
			base.Restore();
			var count = br.ReadInt32();
			cardsIdx = new int[count];
			for( var i = 0; i < cardsIdx.Length; ++i )
			{
				cardsIdx[i] = br.ReadInt32();
			}
		}
	}
	
	public class PacketBuyItem : Packet
	{
		public int item;
		public int count;
		
		public override void Pack()
		{
			bw.Write( item );
			bw.Write( count );
		}

		public override void Restore()
		{
			item = br.ReadInt32();
			count = br.ReadInt32();
		}
	}
	
	public class PacketFightResult : Packet
	{
		public int reason;
		public int winWager;
		public int itemType;
		public int itemCount;
		
		/// <summary>
		/// Four Int32 fields in the fixed order reason, winWager, itemType, itemCount, read back in
		/// the same order below.
		/// </summary>
		public override void Pack()
		{
			bw.Write( reason );
			bw.Write( winWager );
			bw.Write( itemType );
			bw.Write( itemCount );
		}

		public override void Restore()
		{
			reason = br.ReadInt32();
			winWager = br.ReadInt32();
			itemType = br.ReadInt32();
			itemCount = br.ReadInt32();
		}
	}
	
	public class PacketTableList : Packet
	{
		public List<TableStateInfo> listTable;
		
		public override void Pack()
		{
			// Writes the table count once, then each TableStateInfo through its own WriteToStream;
			// an empty list yields only a zero count.
			int table_count = listTable.Count;
			bw.Write( table_count );
			for( int i = 0; i < table_count; ++i )
			{
				listTable[i].WriteToStream( bw );
			}
		}

		public override void Restore()
		{
			// Restore replaces listTable with a new list and adds one entry per counted table, so
			// a zero count leaves it empty.
			listTable = new List<TableStateInfo>();
			int table_count = br.ReadInt32();
			for( int i = 0; i < table_count; ++i )
			{
				var info = new TableStateInfo();
				info.ReadFromStream( br );
				listTable.Add ( info );
			}
		}
	}
	
	public class PacketToplist : Packet
	{
		public TopListInfo info;
		
		public override void Pack ()
		{
			// TopListInfo owns the layout, and info must be set before Pack.
			info.WriteToStream( bw );
		}

		public override void Restore ()
		{
			info = new TopListInfo();
			info.ReadFromStream( br );
		}
	}
	
	public class PacketBulletin : Packet
	{
		public Bulletin bul;
		
		public override void Pack ()
		{
			// Bulletin owns the layout; bul must be set before Pack and is replaced by a new
			// instance in Restore.
			bul.WriteToStream( bw );
		}

		public override void Restore ()
		{
			bul = new Bulletin();
			bul.ReadFromStream( br );
		}
	}
	
	public class PacketQuestState : Packet
	{
		public int questId;
		public QuestState newState;
		
		public override void Pack()
		{
			bw.Write( questId );
			// The enum travels as its Int32 value and is cast back on read, so any number received
			// becomes a QuestState even if no member has that value.
			bw.Write( (int)newState );
		}

		public override void Restore()
		{
			questId = br.ReadInt32();
			newState = (QuestState)br.ReadInt32();
		}
	}
}
