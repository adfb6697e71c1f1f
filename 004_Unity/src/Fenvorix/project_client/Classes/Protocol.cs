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
			
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_set_role_info, new TemplatePacketCreator<PacketSetRoleInfo>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_charge, new TemplatePacketCreator<PacketCharge>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_get_table_list, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_create_table, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_join_table, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_cards_list, new TemplatePacketCreator<PacketCardList>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_set_cards_list, new TemplatePacketCreator<PacketCardList>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_set_ready, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_break_fight, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_shuffle_out, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_one_cant_use, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_invite_quick_match, new TemplatePacketCreator<Packet2Int>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_leave_table, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_quick_enter_table, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_start_fight, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_dealed_fight, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_invite_use_tool, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_invite_buy_tool, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_get_fight_result, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_buy_order, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_buy_product, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.req_set_ready_proc, new TemplatePacketCreator<PacketSimple>());
			
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_self_user_info, new TemplatePacketCreator<PacketUserInfo>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_connect_ok, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_multi_login_error, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_charge_fail, new TemplatePacketCreator<PacketResult>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_other_user_info, new TemplatePacketCreator<PacketUserInfo>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_create_table_ok, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_connect_need_reconnect, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_join_table_ok, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_notify_start_fight, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket(1012, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_you_cards_list, new TemplatePacketCreator<PacketCardList>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_enemy_show_cards, new TemplatePacketCreator<PacketEnemyShowCardList>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_start_setcards, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_you_cards_list_second, new TemplatePacketCreator<PacketCardList>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_loser_room, new TemplatePacketCreator<PacketFightResult>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_notify_shuffle, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_notify_one_cant_use, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_back_to_lobby, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_room_pair_game, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_toplist, new TemplatePacketCreator<PacketToplist>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_request_use_tool, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_buy_tool_ok, new TemplatePacketCreator<Packet2Int>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_bulletin, new TemplatePacketCreator<PacketBulletin>());
			Packet.RegisterPacket(1026, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_quest_state, new TemplatePacketCreator<PacketQuestState>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_query_exchange_ok, new TemplatePacketCreator<Packet2Int>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_exchange_ok, new TemplatePacketCreator<Packet2Int>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_exchange_fail, new TemplatePacketCreator<Packet2Int>());
			Packet.RegisterPacket((int)Fenvorix.PacketId.ntf_get_quest_award_ok, new TemplatePacketCreator<PacketSimple>());
			
			Packet.RegisterPacket((int)Fenvorix.PacketId.error_buy_order, new TemplatePacketCreator<PacketSimple>());
			Packet.RegisterPacket(2003, new TemplatePacketCreator<PacketTableList>());
			Packet.RegisterPacket(2001, new TemplatePacketCreator<PacketSimple>());
		}
	}
	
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
		
		public override void Pack ()
		{
			bw.Write( purchaseInfo.productId );
			bw.Write( purchaseInfo.receipt );
			bw.Write( purchaseInfo.transactionId );
		}

		public override void Restore ()
		{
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
			bw.Write( cards.Length );
			for( var i = 0; i < cards.Length; ++i )
			{
				bw.Write( cards[i] );
			}
		}
		public override void Restore()
		{
			var count = br.ReadInt32();
			cards = new int[count];
			for( var i = 0; i < cards.Length; ++i )
			{
				cards[i] = br.ReadInt32();
			}
		}
	}
	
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
			int table_count = listTable.Count;
			bw.Write( table_count );
			for( int i = 0; i < table_count; ++i )
			{
				listTable[i].WriteToStream( bw );
			}
		}

		public override void Restore()
		{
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
			bw.Write( (int)newState );
		}

		public override void Restore()
		{
			questId = br.ReadInt32();
			newState = (QuestState)br.ReadInt32();
		}
	}
}
