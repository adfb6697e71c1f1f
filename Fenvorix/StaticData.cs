/*
 * Keeps the game's fixed tables in static fields and tracks quest completion against a UserInfo.
 * InitData fills the castle, rank, room award and other tables, and InitQuestInfo parses quest
 * rows from tab-separated text into dictQuest. RecalcAllQuestState then walks dictQuest and asks
 * RecalcQuestState for each quest's state, which also writes that state back into the UserInfo.
 */
using System;
using System.Collections.Generic;

namespace Fenvorix
{
	/// <summary>
	/// One quest row; every field but totalIcons comes from the quest text, and totalIcons is
	/// filled after all rows are read.
	/// </summary>
	public class QuestInfo
	{
		public int id;
		public int type;
		public int dependId;
		public QuestTargetType targetType = QuestTargetType.maxType;
		public int targetValue;
		
		public int iconId;
		public int iconLevel;
		public int iconName;
		public int targetDesc;
		public int awardMoney;
		
		public int totalIcons;
	}
	
	public class StaticData
	{
		/// <summary>
		/// InitData writes 9 castle, 6 rank, 5 g2m and 4 room entries by index, so Const.maxLevel,
		/// maxRank, maxG2M and maxRoom must be at least those counts or the fill throws.
		/// </summary>
		public static CastleInfo[] castleInfo = new CastleInfo[Const.maxLevel];
		public static RankInfo[] rankInfo = new RankInfo[Const.maxRank];
		public static G2MInfo[] g2mInfo = new G2MInfo[Const.maxG2M];
		public static RoomAwardInfo[] roomAward = new RoomAwardInfo[Const.maxRoom];
		public static List<D2GInfo> d2gInfo = new List<D2GInfo>();
		public static List<G2TInfo> g2tInfo = new List<G2TInfo>();
		
		public static string IapPrefix = "com.valnoza.fenvorix.iap";
		public static Dictionary<int, QuestInfo> dictQuest = new Dictionary<int, QuestInfo>();

		public static void InitData()
		{
			int index = 0;
			castleInfo[index++] = new CastleInfo( 200, 0, 0, 0, 0 );
			castleInfo[index++] = new CastleInfo( 400, 200, 1, 10, 1 );
			castleInfo[index++] = new CastleInfo( 800, 3000, 1, 50, 5 );
			castleInfo[index++] = new CastleInfo( 1600, 14400, 1, 200, 25 );
			castleInfo[index++] = new CastleInfo( 2400, 21600, 1, 500, 40 );
			castleInfo[index++] = new CastleInfo( 3600, 43200, 2, 10, 80 );
			castleInfo[index++] = new CastleInfo( 4800, 57600, 2, 50, 110 );
			castleInfo[index++] = new CastleInfo( 6000, 90000, 2, 200, 150 );
			castleInfo[index++] = new CastleInfo( 8000, 240000, 2, 500, 450 );

			index = 0;
			rankInfo[index++] = new RankInfo( 0, 0, 0 );
			rankInfo[index++] = new RankInfo( 100, 1, 10 );
			rankInfo[index++] = new RankInfo( 5000, 10, 10 );
			rankInfo[index++] = new RankInfo( 30000, 50, 60 );
			rankInfo[index++] = new RankInfo( 100000, 100, 200 );
			rankInfo[index++] = new RankInfo( 500000, 300, 1000 );

			index = 0;
			g2mInfo[index++] = new G2MInfo( 5000, 10, -1 );
			g2mInfo[index++] = new G2MInfo( 25000, 50, -1 );
			g2mInfo[index++] = new G2MInfo( 52500, 100, -1 );
			g2mInfo[index++] = new G2MInfo( 550000, 1000, -1 );
			g2mInfo[index++] = new G2MInfo( 1100000, 2000, -1 );

			index = 0;
			// These tables are appended to, so a second InitData call doubles d2gInfo and g2tInfo
			// while the arrays are simply overwritten.
			d2gInfo.Add( new D2GInfo( 7, 0.99f, 0, 5000, -1 ) );
			d2gInfo.Add( new D2GInfo( 8, 4.99f, 0, 27500, 1 ) );
			d2gInfo.Add( new D2GInfo( 9, 9.99f, 0, 60000, -1 ) );
			d2gInfo.Add( new D2GInfo( 1, 0.99f, 10, 0, -1 ) );
			d2gInfo.Add( new D2GInfo( 2, 4.99f, 55, 0, 1 ) );
			d2gInfo.Add( new D2GInfo( 3, 9.99f, 120, 0, 2 ) );
			d2gInfo.Add( new D2GInfo( 4, 19.99f, 250, 0, 2 ) );
			d2gInfo.Add( new D2GInfo( 5, 49.99f, 715, 0, 2 ) );
			d2gInfo.Add( new D2GInfo( 6, 89.99f, 1500, 0, 2 ) );
			
			index = 0;
			g2tInfo.Add( new G2TInfo( 9, ToolType.Amulet, 1, 0 ) );
			g2tInfo.Add( new G2TInfo( 4, ToolType.KeekCard, 10, 0 ) );
			g2tInfo.Add( new G2TInfo( 3, ToolType.HideCard, 10, 0 ) );
			g2tInfo.Add( new G2TInfo( 5, ToolType.ChangeCard, 10, 0 ) );
			g2tInfo.Add( new G2TInfo( 10, ToolType.ChangeName, 1, 0 ) );
			
			index = 0;
			roomAward[index++] = new RoomAwardInfo( 100, 1, 1, 2 );
			roomAward[index++] = new RoomAwardInfo( 100, 1, 3, 6 );
			roomAward[index++] = new RoomAwardInfo( 95, 2, 1, 2 );
			roomAward[index++] = new RoomAwardInfo( 95, 2, 3, 6 );
		}
		
		public static void InitQuestInfo(string text)
		{
			var dictTotalIcons = new Dictionary<int, int>();
			// Splitting on both '\n' and '\r' with empty entries removed lets either line ending
			// parse and drops blank lines.
			var lines = text.Split( new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries );
			var splitChars = new char[] { '\t' };
			foreach( var line in lines )
			{
				var fields = line.Split( splitChars );
				// A row that throws, such as one with fewer than ten fields, a non-numeric value
				// or an id already in dictQuest, is skipped without notice; fields past the tenth
				// are ignored.
				try {
				var index = 0;
				var info = new QuestInfo();
				info.id = System.Convert.ToInt32( fields[index++] );
				info.type = System.Convert.ToInt32( fields[index++] );
				info.dependId = System.Convert.ToInt32( fields[index++] );
				info.targetType = (QuestTargetType)System.Convert.ToInt32( fields[index++] );
				info.targetValue = System.Convert.ToInt32( fields[index++] );
				info.iconId = System.Convert.ToInt32( fields[index++] );
				info.iconLevel = System.Convert.ToInt32( fields[index++] );
				info.iconName = System.Convert.ToInt32( fields[index++] );
				info.targetDesc = System.Convert.ToInt32( fields[index++] );
				info.awardMoney = System.Convert.ToInt32( fields[index++] );
				
				dictQuest.Add( info.id, info );
				
				// Keeps the iconLevel of the last row seen for each iconId: rows with iconId 4 at
				// levels 1, 2, 3 in that order all end with totalIcons 3.
				dictTotalIcons[info.iconId] = info.iconLevel;
				}catch( System.Exception ) {}
			}
			foreach( var kv in dictQuest )
			{
				// Each quest added in this call had its iconId stored right after its Add, so the
				// lookup finds a level for it.
				kv.Value.totalIcons = dictTotalIcons[kv.Value.iconId];
			}
		}
		
		/// <summary>
		/// Returns how many quests got a different state, passing each such quest to callback when
		/// one is given.
		/// </summary>
		public static int RecalcAllQuestState(UserInfo info, DelegateQuestStateChanged callback)
		{
			var ret = 0;
			
			foreach( var kv in dictQuest )
			{
				var quest = kv.Value;
				var state = info.GetQuestState(quest.id);
				if( state != QuestState.AwardReceived )	// 不是已领取的，要重新计算状态
				{
					// RecalcQuestState stores the new state in info before this comparison, so
					// info is updated whether or not a callback runs.
					if( RecalcQuestState(quest, info) != state )	// 准备任务的状态变化
					{
						++ret;
						if( callback != null )
						{
							callback( quest );
						}
					}
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// For the counted targets a quest passes once progress reaches targetValue; a type 1 quest
		/// goes straight to AwardReceived, others to Finished, and a miss sets NotFinished. Target
		/// types not listed keep their stored state unwritten.
		/// </summary>
		static QuestState RecalcQuestState(QuestInfo questInfo, UserInfo info)
		{
			switch( questInfo.targetType )
			{
				case QuestTargetType.CastleLevel:
				case QuestTargetType.Rank:
				case QuestTargetType.WinTimes:
				case QuestTargetType.FinishTutorial:
				case QuestTargetType.Item0:
				case QuestTargetType.Item1:
				case QuestTargetType.Item2:
				case QuestTargetType.Item3:
				case QuestTargetType.Money:
				case QuestTargetType.Gold:
				case QuestTargetType.WinWithStraightFlush:
				case QuestTargetType.WinWithFour:
				case QuestTargetType.WinWithBoat:
				case QuestTargetType.WinWithFlush:
				case QuestTargetType.WinWithStraight:
				case QuestTargetType.WinWithThree:
				case QuestTargetType.ComboWin:
					{
						if( info.GetQuestProgressValue(questInfo) >= questInfo.targetValue )
						{
							return info.SetQuestState(questInfo.id, questInfo.type == 1 ? QuestState.AwardReceived : QuestState.Finished );
						}
						return info.SetQuestState(questInfo.id, QuestState.NotFinished);
					}
				case QuestTargetType.InToplist0:
				case QuestTargetType.InToplist1:
					{
						// Toplist targets pass on a lower value: with targetValue 10, progress 3
						// passes and 11 does not.
						if( info.GetQuestProgressValue(questInfo) <= questInfo.targetValue )
						{
							return info.SetQuestState(questInfo.id, questInfo.type == 1 ? QuestState.AwardReceived : QuestState.Finished );
						}
						return info.SetQuestState( questInfo.id, QuestState.NotFinished );
					}

			}
			return info.GetQuestState(questInfo.id);
		}
	}
}
