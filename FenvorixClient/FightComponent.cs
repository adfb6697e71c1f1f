/*
 * Runs one two-player card fight on the client. Server packets update the shared GameData and are
 * passed on to the view, while the public actions send packets to the server. In tutorial mode no
 * packets go to the server: the actions build the same server-to-client packets locally, feed them
 * to the handlers and step the state with ChangeToNextState. A list of cards not yet seen is
 * rebuilt at each fight begin, shrinks as cards become known, and feeds the win-rate estimate.
 * Tool use is limited by the current state and by one use per tool per fight.
 */
using System;
using System.Collections.Generic;
using Li.OnlineGame;
using Li.OnlineGame.Client;
using Fenvorix;

namespace FenvorixClient
{
	// 放弃的原因, 随GiveUp发给服务器
	public enum GiveUpReason
	{
		/// <summary>
		/// GiveUp casts these values to int and sends them, so Normal goes out as 0 and TimeOut as
		/// 1; reordering them changes what the server receives.
		/// </summary>
		Normal,
		TimeOut,
	}

	public class FightComponent : ClientComponent
	{
		/// <summary>
		/// CanUseTool returns this; CanUse means the tool may be used, and each other value names
		/// the first check that failed.
		/// </summary>
		public enum ToolRefuseReason
		{
			CanUse,
			TimesOut,
			WrongState,
			WrongCard,
		}
		/// <summary>
		/// Fetched in OnAttach; every handler and action below reads or writes it.
		/// </summary>
		GameData gameData;
		/// <summary>
		/// When true, actions skip the network and play a scripted fight through the local
		/// handlers.
		/// </summary>
		bool inTutorial;
		/// <summary>
		/// Replaced at each fight begin. The own hand, the enemy's shown cards and cards drawn by
		/// ChangeCard are removed from it. It stays null until the first fight begins.
		/// </summary>
		List<int> remainCards;	// 剩余牌
		/// <summary>
		/// Indexed by ToolType and reset each fight; a value above 0 makes CanUseTool answer
		/// TimesOut.
		/// </summary>
		int[] toolUsed;		// 道具是否用过
		
		public override void OnAttach()
		{
			// Needs a component registered as "GameData"; every handler dereferences gameData.
			gameData = (GameData)owner.FindComponent("GameData");
			
			// Each server packet id is bound to a handler; the tutorial code calls the same
			// handlers directly with packets it builds.
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.StateChanged, OnPacketStateChanged);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.EnemyInfo, OnPacketEnemyInfo);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.EnemyReady, OnPacketEnemyReady);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.FightBegin, OnPacketFightBegin);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.CardList, OnPacketCardList);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.EnemyShowCards, OnPacketEnemyShowCards);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.EnemyChipIn, OnPacketEnemyChipIn);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.EnemyCards, OnPacketEnemyCards);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.FightResult, OnPacketFightResult);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.NoEnoughMoneyForCurRoom, OnPacketNoEnoughMoneyForRoom);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.Emotion, OnPacketEmotion);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.EnemyLeave, OnPacketEnemyLeave);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.ToolChangeCard, OnPacketToolChangeCard);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.ToolKeekCard, OnPacketToolKeekCard);
			owner.netConn.AddPacketHandler((ushort)PacketIdS2C.ToolHideCard, OnPacketToolHideCard);
		}
		
		public bool IsInTutorial()
		{
			return inTutorial;
		}
		public void StartTutorial()
		{
			inTutorial = true;
			// The flag was set on the previous line, so this block always runs.
			if(inTutorial)
			{
				PacketUserInfo pkE = new PacketUserInfo();
				pkE.info = new UserInfo();
				pkE.info.nickName = "PracticeDealer";
				pkE.info.money = 1000;
				pkE.info.icon = 3;
				OnPacketEnemyInfo(pkE);
				// The handler ignores its argument, so null is accepted; it must run before the
				// card list so that remainCards exists when RemoveFromRemainCards runs.
				OnPacketFightBegin(null);
				PacketCardList pk = (PacketCardList)Packet.CreateById((ushort)PacketIdS2C.CardList);
				pk.cards = new int[Const.c_HandCardCount];
				pk.cards[0] = Fenvorix.Card.GetCard((int)CardColor.HEI, (int)CardPoint.A);
				pk.cards[1] = Fenvorix.Card.GetCard((int)CardColor.HEI, (int)CardPoint.K);
				pk.cards[2] = Fenvorix.Card.GetCard((int)CardColor.HEI, (int)CardPoint.Q);
				pk.cards[3] = Fenvorix.Card.GetCard((int)CardColor.HONG, 7);
				pk.cards[4] = Fenvorix.Card.GetCard((int)CardColor.HONG, 8);
				OnPacketCardList(pk);
				// Set to Begin so that ChangeToNextState moves the fight to Deal1.
				gameData.curState = GameState.Begin;
				
				ChangeToNextState();
			}
		}
		public void EndTutorial()
		{
			inTutorial = false;
			PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.FinishTutorial);
			owner.netConn.SendPacket(pk);
		}

		public void FindTable()
		{
			PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketType.FindTable);
			owner.netConn.SendPacket(pk);
		}		
		public void Ready()
		{
			// In the tutorial the fight is already running, so no ready packet is sent.
			if(inTutorial)
				return;
			PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketType.Ready);
			owner.netConn.SendPacket(pk);
		}
		public void ChipIn(int num)
		{
			PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.ChipIn);
			pk.num = num;

			// Records the own stake for the current round before sending, so that
			// OnPacketEnemyChipIn can compare the enemy's stake with it; in any other state
			// nothing is recorded.
			if (gameData.curState == GameState.Deal1)
			{
				gameData.myState.chipIn1 = num;
			}
			else if (gameData.curState == GameState.Deal2)
			{
				gameData.myState.chipIn2 = num;
			}
				
			if(inTutorial)
			{
				// The scripted enemy bets the same amount, so OnEnemyChipInMore is never raised in
				// the tutorial.
				PacketSimple tempPk = (PacketSimple)Packet.CreateById((ushort)PacketIdS2C.EnemyChipIn);
				tempPk.num = num;
				OnPacketEnemyChipIn(tempPk);
				
				// Only the second betting round ends the scripted fight: the enemy's hand is
				// revealed and a result with a win of 128 and 3 KeekCard items is shown.
				if(gameData.curState == GameState.Deal2)
				{
					PacketCardList tempPk2 = (PacketCardList)Packet.CreateById((ushort)PacketIdS2C.EnemyCards);
					tempPk2.cards = new int[Const.c_HandCardCount];
					tempPk2.cards[0] = Fenvorix.Card.GetCard((int)CardColor.HEI, 7);
					tempPk2.cards[1] = Fenvorix.Card.GetCard((int)CardColor.HEI, 8);
					tempPk2.cards[2] = Fenvorix.Card.GetCard((int)CardColor.FANG, 9);
					tempPk2.cards[3] = Fenvorix.Card.GetCard((int)CardColor.FANG, (int)CardPoint.J);
					tempPk2.cards[4] = Fenvorix.Card.GetCard((int)CardColor.MEI, (int)CardPoint.Q);
					OnPacketEnemyCards(tempPk2);
		
					PacketFightResult tempPk3 = (PacketFightResult)Packet.CreateById((ushort)PacketIdS2C.FightResult);
					tempPk3.winWager = 128;
					tempPk3.reason = 0;
					tempPk3.itemType = (int)ToolType.KeekCard;
					tempPk3.itemCount = 3;
					OnPacketFightResult(tempPk3);
				}
				// Deal1 moves to ChangeCard and Deal2 moves to ShowResult.
				ChangeToNextState();
				return;
			}
			
			// The packet built above is sent only outside the tutorial.
			owner.netConn.SendPacket(pk);
		}
		
		void ChangeToNextState()
		{
			PacketSimple tempPk = new PacketSimple();
			switch(gameData.curState)
			{
				case GameState.Begin:
					tempPk.num = (int)GameState.Deal1;
					break;
				case GameState.Deal1:
					tempPk.num = (int)GameState.ChangeCard;
					break;
					
				case GameState.Follow1:
					tempPk.num = (int)GameState.ChangeCard;
					break;
				case GameState.ChangeCard:
					tempPk.num = (int)GameState.ShowCard;
					break;
				case GameState.ShowCard:
					tempPk.num = (int)GameState.Deal2;
					break;
					
				case GameState.Follow2:
					tempPk.num = (int)GameState.ShowResult;
					break;
				case GameState.Deal2:
					tempPk.num = (int)GameState.ShowResult;
					break;
					
				case GameState.ShowResult:
					tempPk.num = (int)GameState.Over;
					break;
			}
			// Goes through the same handler as a server packet, so the view is told of the change.
			OnPacketStateChanged(tempPk);
		}
		public void Follow()
		{
			// Matches the enemy's stake for the round locally; in other states the packet is still
			// sent with no local change.
			if (gameData.curState == GameState.Follow1)
			{
				gameData.myState.chipIn1 = gameData.enemyState.chipIn1;
			}
			else if (gameData.curState == GameState.Follow2)
			{
				gameData.myState.chipIn2 = gameData.enemyState.chipIn2;
			}
				
			PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.Follow);
			owner.netConn.SendPacket(pk);
		}
		public void GiveUp(GiveUpReason reason)
		{
			PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.GiveUp);
			pk.num = (int)reason;
			owner.netConn.SendPacket(pk);
			// curState is set directly and not through OnPacketStateChanged, so the view gets no
			// state-change call from here.
			gameData.curState = GameState.ShowResult;
		}
		// 换牌
		public void ChangeCards(List<int> cardsSel)
		{
			// cardsSel holds positions in the own hand, while the packet carries card values; for
			// example cardsSel {1,3} sends {cards[1], cards[3]}.
			int[] newCards = new int[cardsSel.Count];

			for (int i = 0; i < cardsSel.Count; i++)
			{
				newCards[i] = gameData.myState.cards[cardsSel[i]];
			}
			
			// Set before the tutorial branch, so it is marked in both modes.
			gameData.myState.cardChanged = true;
			PacketCardList pk = (PacketCardList)Packet.CreateById((ushort)PacketIdC2S.ChangeCards);
			pk.cards = newCards;
			
			if(inTutorial)
			{
				// The tutorial replaces the whole hand with a scripted one; OnPacketCardList also
				// removes those cards from remainCards.
				PacketCardList tempPk = new PacketCardList();
				tempPk.cards = new int[Const.c_HandCardCount];
				tempPk.cards[0] = Fenvorix.Card.GetCard((int)CardColor.HEI, (int)CardPoint.A);
				tempPk.cards[1] = Fenvorix.Card.GetCard((int)CardColor.HEI, (int)CardPoint.K);
				tempPk.cards[2] = Fenvorix.Card.GetCard((int)CardColor.HEI, (int)CardPoint.Q);
				tempPk.cards[3] = Fenvorix.Card.GetCard((int)CardColor.HEI, (int)CardPoint.J);
				tempPk.cards[4] = Fenvorix.Card.GetCard((int)CardColor.HEI, (int)CardPoint.T);
				OnPacketCardList(tempPk);
				ChangeToNextState();
				return;
			}
			owner.netConn.SendPacket(pk);
		}
		public void ShowCards(List<int> cardsSel)
		{
			int[] showedCards = new int[cardsSel.Count];
			
			for (int i = 0; i < cardsSel.Count; i++)
			{
				showedCards[i] = gameData.myState.cards[cardsSel[i]];
			}
			
			gameData.myState.SetShowCards(showedCards);
			PacketCardList pk = (PacketCardList)Packet.CreateById((ushort)PacketIdC2S.ShowCards);
			// Sends the showCards that SetShowCards left in myState, not the local array.
			pk.cards = gameData.myState.showCards;
			
			if(inTutorial)
			{
				// The scripted enemy shows its positions 0 to 2; showCardsIdx later bars KeekCard
				// from those positions.
				PacketEnemyShowCardList tempPk = (PacketEnemyShowCardList)Packet.CreateById((ushort)PacketIdS2C.EnemyShowCards);
				tempPk.cards = new int[3];
				tempPk.cardsIdx = new int[3];
				tempPk.cards[0] = Fenvorix.Card.GetCard((int)CardColor.HEI, 7);
				tempPk.cards[1] = Fenvorix.Card.GetCard((int)CardColor.HEI, 8);
				tempPk.cards[2] = Fenvorix.Card.GetCard((int)CardColor.FANG, 9);
				tempPk.cardsIdx[0] = 0;
				tempPk.cardsIdx[1] = 1;
				tempPk.cardsIdx[2] = 2;
				OnPacketEnemyShowCards(tempPk);
				ChangeToNextState();
				return;
			}
			owner.netConn.SendPacket(pk);
		}
		public void ShowResultFinished()
		{
			if(inTutorial)
			{
				// Moves ShowResult to Over, then EndTutorial clears the flag and sends
				// FinishTutorial.
				ChangeToNextState();
				EndTutorial();
				return;
			}
			PacketSimple pk = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.ShowResultFinished);
			owner.netConn.SendPacket(pk);
		}
		
		/// <summary>
		/// Random source handed to NewRandomCardList when the fight begins.
		/// </summary>
		int RndGen(int maxV)
		{
			return Timer.rand.Next(maxV);
		}

		void OnPacketFightBegin(Packet pk)
		{
			// New state objects each fight, so nothing from the last fight carries over.
			gameData.myState = new UserGameStateInfo();
			gameData.enemyState = new UserGameStateInfo();
			gameData.enemyLeaveTable = false;
			// Sized by ToolType.Max, so every tool has its own slot.
			toolUsed = new int[(int)ToolType.Max];
			remainCards = Fenvorix.Card.NewRandomCardList(RndGen);
			((FenvorixGameClient)owner).view.OnFightBegin();
		}
		void OnPacketEnemyInfo(Packet pk)
		{
			PacketUserInfo pk2 = (PacketUserInfo)pk;
			gameData.enemyInfo = pk2.info;
			((FenvorixGameClient)owner).view.OnEnemyInfo(pk2.info);
		}
		void OnPacketEnemyReady(Packet pk)
		{
			((FenvorixGameClient)owner).view.OnEnemyReady();
		}

		void RemoveFromRemainCards(int[] arr)
		{
			// RemoveAt shifts the later items down, so i-- rechecks the same slot. Example: remain
			// [3,7,8] and arr [7,8]. At i=1, 7 is removed, giving [3,8]. i goes back to 0 and then
			// rises to 1, so 8 is found and removed. Without i-- it would be skipped.
			for(int i = 0; i < remainCards.Count; i++)
			{
				if(Fenvorix.Card.CardInList(remainCards[i], arr) >= 0)
				{
					remainCards.RemoveAt(i);
					i--;
				}
			}
		}
		
		void OnPacketCardList(Packet pk)
		{
			PacketCardList pk2 = (PacketCardList)pk;
			gameData.myState.cards = pk2.cards;
			RemoveFromRemainCards(pk2.cards);
			((FenvorixGameClient)owner).view.OnCardList(pk2.cards);
		}
		void OnPacketEnemyShowCards(Packet pk)
		{
			PacketEnemyShowCardList pk2 = (PacketEnemyShowCardList)pk;
			gameData.enemyState.showCards = pk2.cards;
			gameData.enemyState.showCardsIdx = pk2.cardsIdx;
			RemoveFromRemainCards(pk2.cards);
			((FenvorixGameClient)owner).view.OnEnemyShowCards(pk2.cards);
		}
		void OnPacketEnemyChipIn(Packet pk)
		{
			PacketSimple pk2 = (PacketSimple)pk;
			// In a deal round the enemy's stake is stored, and the view is warned only when it
			// beats the own stake. Example: own chipIn1 10 and enemy 20 raises
			// OnEnemyChipInMore(20); enemy 5 raises nothing extra. In follow rounds the stake is
			// only stored, and OnEnemyChipIn is called in every case.
			if (gameData.curState == GameState.Deal1)
			{
				gameData.enemyState.chipIn1 = pk2.num;
				if (gameData.enemyState.chipIn1 != gameData.myState.chipIn1)
				{	// 敌人下注变多了
					if (gameData.enemyState.chipIn1 > gameData.myState.chipIn1)
					{
						((FenvorixGameClient)owner).view.OnEnemyChipInMore(gameData.enemyState.chipIn1);
					}
				}
			}
			else if (gameData.curState == GameState.Follow1)
			{
				gameData.enemyState.chipIn1 = pk2.num;
			}
			else if (gameData.curState == GameState.Deal2)
			{
				gameData.enemyState.chipIn2 = pk2.num;
				if (gameData.enemyState.chipIn2 != gameData.myState.chipIn2)
				{	// 敌人下注变多了
					if (gameData.enemyState.chipIn2 > gameData.myState.chipIn2)
					{
						((FenvorixGameClient)owner).view.OnEnemyChipInMore(gameData.enemyState.chipIn2);
					}
				}
			}
			else if (gameData.curState == GameState.Follow2)
			{
				gameData.enemyState.chipIn2 = pk2.num;
			}
				
			((FenvorixGameClient)owner).view.OnEnemyChipIn(pk2.num);
		}
		void OnPacketEnemyCards(Packet pk)
		{
			PacketCardList pk2 = (PacketCardList)pk;
			// The enemy's revealed hand is not removed from remainCards.
			gameData.enemyState.cards = pk2.cards;
			((FenvorixGameClient)owner).view.OnEnemyCards(pk2.cards);
		}
		void OnPacketFightResult(Packet pk)
		{
			// Outside the tutorial the result is applied to GameData; the view gets winWager
			// clamped at 0, so a loss of 50 shows as 0.
			PacketFightResult pk2 = (PacketFightResult)pk;
			if(!inTutorial)
				gameData.OnFightResult(pk2.winWager, (GameEndReason)pk2.reason, pk2.itemType, pk2.itemCount);
			((FenvorixGameClient)owner).view.OnFightResult(pk2.winWager > 0 ? pk2.winWager : 0, (GameEndReason)(pk2.reason), pk2.itemType, pk2.itemCount);
		}
		void OnPacketStateChanged(Packet pk)
		{
			// Read before it is overwritten, so the view gets both the old and the new state.
			GameState preState = gameData.curState;
			int state = ((PacketSimple)pk).num;
			gameData.curState = (GameState)state;
			((FenvorixGameClient)owner).view.OnGameStateChanged(preState, gameData.curState);
		}
		void OnPacketNoEnoughMoneyForRoom(Packet pk)
		{
			((FenvorixGameClient)owner).view.OnNoEnoughMoneyForRoom();
		}
		
		void OnPacketEmotion(Packet pk)
		{
			PacketSimple pk2 = (PacketSimple)pk;
			((FenvorixGameClient)owner).view.OnEnemyEmotion(pk2.num);
		}
		public void SendEmotion(int emotionIdx)
		{
			PacketSimple pk2 = (PacketSimple)Packet.CreateById((ushort)PacketIdC2S.Emotion);
			pk2.num = emotionIdx;
			owner.netConn.SendPacket(pk2);
		}
		
		void OnPacketEnemyLeave(Packet pk)
		{
			// Cleared again at the next fight begin.
			gameData.enemyLeaveTable = true;
			((FenvorixGameClient)owner).view.OnEnemyLeave();
		}
		
		public void UseToolOnCard(ToolType tool, int cardIndex)
		{
			if(inTutorial)
				return;
			// Enemy positions are numbered from the hand count up, so with a hand count of 5,
			// index 7 becomes 2.
			cardIndex %= Const.c_HandCardCount;
			Packet2Int pk = (Packet2Int)Packet.CreateById((ushort)PacketIdC2S.UseTool);
			pk.num1 = (int)tool;
			pk.num2 = cardIndex;
			// KeekCard sends a position; the other tools send the own card value at that position.
			if(tool != ToolType.KeekCard)
			{
				pk.num2 = gameData.myState.cards[cardIndex];
			}
			owner.netConn.SendPacket(pk);
		}
		
		public ToolRefuseReason CanUseTool(ToolType toolType, int targetCard)
		{
			// Tools are always refused in the tutorial.
			if (inTutorial)
				return ToolRefuseReason.WrongState;
			if (toolUsed[(int)toolType] > 0)
				return ToolRefuseReason.TimesOut;
			switch(toolType)
			{
			// HideCard is allowed only during ShowCard and needs an own-hand position.
			case ToolType.HideCard:
				if (gameData.curState != GameState.ShowCard)
					return ToolRefuseReason.WrongState;
				if (targetCard >= Const.c_HandCardCount)
					return ToolRefuseReason.WrongCard;
				break;
			// KeekCard is allowed only in Deal2 or Follow2 and targets an enemy position. With a
			// hand count of 5, target 6 becomes 1, which is refused if the enemy showed position
			// 1, while target 8 becomes 3 and is allowed.
			case ToolType.KeekCard:
				if(gameData.curState != GameState.Deal2 && gameData.curState != GameState.Follow2)
					return ToolRefuseReason.WrongState;
				if(targetCard < Const.c_HandCardCount)
					return ToolRefuseReason.WrongCard;
				targetCard %= Const.c_HandCardCount;
				for(int i = 0; i < gameData.enemyState.showCardsIdx.Length; i++)
				{
					if(targetCard == gameData.enemyState.showCardsIdx[i])
						return ToolRefuseReason.WrongCard;
				}
				break;
			case ToolType.ChangeCard:
				// Relies on the order of the GameState values: any state before ShowResult passes.
				// The target must be an own card the enemy cannot see.
				if(gameData.curState >= GameState.ShowResult)
					return ToolRefuseReason.WrongState;
				if(targetCard >= Const.c_HandCardCount)
					return ToolRefuseReason.WrongCard;
				if(gameData.myState.CardVisible(gameData.myState.cards[targetCard]))
					return ToolRefuseReason.WrongCard;
				break;
			}
			// Tool types without their own case pass after the tutorial check and the use-count
			// check.
			return ToolRefuseReason.CanUse;
		}
		
		
		void OnPacketToolKeekCard(Packet pk)
		{
			Packet2Int tempPk = pk as Packet2Int;
			// num1 is a position and num2 a card. If the card is in the own hand, the enemy peeked
			// at it; otherwise this client peeked at the enemy card at num1. Only the own use
			// lowers toolsRemain and marks toolUsed.
			int mySelCard = Fenvorix.Card.CardInList(tempPk.num2, gameData.myState.cards);
			if(mySelCard >= 0)
			{
				gameData.myState.keekedCard = tempPk.num2;
				((FenvorixGameClient)owner).view.OnSelfCardKeeked(mySelCard, tempPk.num2);
			}
			else
			{
				gameData.enemyState.keekedCard = tempPk.num2;
				gameData.enemyState.cards[tempPk.num1] = tempPk.num2;
				gameData.info.toolsRemain[(int)ToolType.KeekCard]--;
				toolUsed[(int)ToolType.KeekCard] = 1;
				((FenvorixGameClient)owner).view.OnEnemyCardKeeked(tempPk.num1, tempPk.num2);
			}
		}
		public float CalcWinRate()
		{
			try
			{
				// The estimate needs exactly three shown enemy cards. Any exception, including one
				// from a null showCards, is logged, and 0 is returned.
				if (gameData.enemyState.showCards.Length != 3)
					return 0.0f;
				// Uses the enemy's shown cards, the cards still unseen and the value of the own
				// hand.
				return Fenvorix.TwoCard.CalcWinRate(gameData.enemyState.showCards, remainCards, Fenvorix.Card.CalcCardsValue(gameData.myState.cards));
			}
			catch(System.Exception E)
			{
				System.Console.WriteLine("CalcEnemyWinRateException: {0}", E.Message);
			}
			return 0.0f;
		}
		
		void OnPacketToolChangeCard(Packet pk)
		{
			Packet2Int tempPk = pk as Packet2Int;
			// num1 is the old card and num2 the new one. If the old card is in the own hand, it is
			// replaced in place and the new card leaves remainCards; otherwise the enemy used the
			// tool.
			int mySelCard = Fenvorix.Card.CardInList(tempPk.num1, gameData.myState.cards);
			if(mySelCard >= 0)
			{
				gameData.myState.cards[mySelCard] = tempPk.num2;
				remainCards.Remove(tempPk.num2);
				gameData.info.toolsRemain[(int)ToolType.ChangeCard]--;
				toolUsed[(int)ToolType.ChangeCard] = 1;
				((FenvorixGameClient)owner).view.OnSelfToolChangeCard(mySelCard, tempPk.num2);
			}
			else
				((FenvorixGameClient)owner).view.OnEnemyToolChangeCard();
		}
		void OnPacketToolHideCard(Packet pk)
		{
			Packet2Int tempPk = pk as Packet2Int;
			// num1 is the hidden card; if it is in the own hand, this client used the tool,
			// otherwise the enemy did.
			int mySelCard = Fenvorix.Card.CardInList(tempPk.num1, gameData.myState.cards);
			if(mySelCard >= 0)
			{
				gameData.myState.hideCard = tempPk.num1;
				gameData.info.toolsRemain[(int)ToolType.HideCard]--;
				toolUsed[(int)ToolType.HideCard] = 1;
				((FenvorixGameClient)owner).view.OnSelfToolHideCard(mySelCard, tempPk.num1);
			}
			else
				((FenvorixGameClient)owner).view.OnEnemyToolHideCard();
		}
	}
}
