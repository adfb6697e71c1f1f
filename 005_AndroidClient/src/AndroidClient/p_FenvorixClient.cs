using System;
using System.Collections.Generic;
using Li.OnlineGame;
using Li.OnlineGame.Client;
using Fenvorix;

namespace FenvorixClient
{
	public class FightComponent : ClientComponent
	{
		public enum ToolRefuseReason
		{
			CanUse,
			TimesOut,
			WrongState,
			WrongCard,
		}
		GameData gameData;
		bool inTutorial;
		List<int> remainCards;	// 剩余牌
		int[] toolUsed;		// 道具是否用过
		
		public override void OnAttach()
		{
			gameData = (GameData)owner.FindComponent("GameData");
			
			owner.netConn.AddPacketHandler(Protocol.e_StateChanged, OnPacketStateChanged);
			owner.netConn.AddPacketHandler(Protocol.e_OpponentInfo, OnPacketEnemyInfo);
			owner.netConn.AddPacketHandler(Protocol.e_EnemyReady, OnPacketEnemyReady);
			owner.netConn.AddPacketHandler(Protocol.e_FightBegin, OnPacketFightBegin);
			owner.netConn.AddPacketHandler(Protocol.e_CardList, OnPacketCardList);
			owner.netConn.AddPacketHandler(Protocol.e_EnemyShowCards, OnPacketEnemyShowCards);
			owner.netConn.AddPacketHandler(Protocol.e_EnemyChipIn, OnPacketEnemyChipIn);
			owner.netConn.AddPacketHandler(Protocol.e_EnemyCardList, OnPacketEnemyCards);
			owner.netConn.AddPacketHandler(Protocol.e_FightResult, OnPacketFightResult);
			owner.netConn.AddPacketHandler(Protocol.c_NoEnoughMoneyForRoom, OnPacketNoEnoughMoneyForRoom);
			owner.netConn.AddPacketHandler(Protocol.c_EnemyEmotion, OnPacketEmotion);
			owner.netConn.AddPacketHandler(Protocol.e_EnemyLeave, OnPacketEnemyLeave);
			owner.netConn.AddPacketHandler(Protocol.c_UseToolChangeCard, OnPacketToolChangeCard);
			owner.netConn.AddPacketHandler(Protocol.c_UseToolKeepCard, OnPacketToolKeekCard);
			owner.netConn.AddPacketHandler(Protocol.c_UseToolHideCard, OnPacketToolHideCard);
		}
		
		public bool IsInTutorial()
		{
			return inTutorial;
		}
		public void StartTutorial()
		{
			inTutorial = true;
			if(inTutorial)
			{
				PacketUserInfo pkE = new PacketUserInfo();
				pkE.info = new UserInfo();
				pkE.info.nickName = "PracticeDealer";
				pkE.info.money = 1000;
				pkE.info.icon = 3;
				OnPacketEnemyInfo(pkE);
				OnPacketFightBegin(null);
				PacketCardList pk = (PacketCardList)Packet.CreateById(Protocol.e_CardList);
				pk.cards = new int[Const.c_HandCardCount];
				pk.cards[0] = Fenvorix.Card.GetCard((int)CardColor.HEI, (int)CardPoint.A);
				pk.cards[1] = Fenvorix.Card.GetCard((int)CardColor.HEI, (int)CardPoint.K);
				pk.cards[2] = Fenvorix.Card.GetCard((int)CardColor.HEI, (int)CardPoint.Q);
				pk.cards[3] = Fenvorix.Card.GetCard((int)CardColor.HONG, 7);
				pk.cards[4] = Fenvorix.Card.GetCard((int)CardColor.HONG, 8);
				OnPacketCardList(pk);
				gameData.curState = GameState.WaitForStartGame;
				
				ChangeToNextState();
			}
		}
		public void EndTutorial()
		{
			inTutorial = false;
			PacketSimple pk = (PacketSimple)Packet.CreateById(Protocol.c_EndTutorial);
			owner.netConn.SendPacket(pk);
		}

		public void FindTable()
		{
			PacketSimple pk = (PacketSimple)Packet.CreateById(Protocol.c_FindTable);
			owner.netConn.SendPacket(pk);
		}		
		public void Ready()
		{
			if(inTutorial)
				return;
			PacketSimple pk = (PacketSimple)Packet.CreateById(Protocol.c_Ready);
			owner.netConn.SendPacket(pk);
		}
		public void ChipIn(int num)
		{
			PacketSimple pk = (PacketSimple)Packet.CreateById(Protocol.c_ChipIn);
			pk.num = num;

			if (gameData.curState == GameState.ReadyForChipInPhase1)
			{
				gameData.myState.chipIn1 = num;
			}
			else if (gameData.curState == GameState.ReadyForChipInPhase2)
			{
				gameData.myState.chipIn2 = num;
			}
				
			if(inTutorial)
			{
				PacketSimple tempPk = (PacketSimple)Packet.CreateById(Protocol.e_EnemyChipIn);
				tempPk.num = num;
				OnPacketEnemyChipIn(tempPk);
				
				if(gameData.curState == GameState.ReadyForChipInPhase2)
				{
					PacketCardList tempPk2 = (PacketCardList)Packet.CreateById(Protocol.e_EnemyCardList);
					tempPk2.cards = new int[Const.c_HandCardCount];
					tempPk2.cards[0] = Fenvorix.Card.GetCard((int)CardColor.HEI, 7);
					tempPk2.cards[1] = Fenvorix.Card.GetCard((int)CardColor.HEI, 8);
					tempPk2.cards[2] = Fenvorix.Card.GetCard((int)CardColor.FANG, 9);
					tempPk2.cards[3] = Fenvorix.Card.GetCard((int)CardColor.FANG, (int)CardPoint.J);
					tempPk2.cards[4] = Fenvorix.Card.GetCard((int)CardColor.MEI, (int)CardPoint.Q);
					OnPacketEnemyCards(tempPk2);
		
					PacketFightResult tempPk3 = (PacketFightResult)Packet.CreateById(Protocol.e_FightResult);
					tempPk3.winWager = 128;
					tempPk3.reason = 0;
					tempPk3.itemType = (int)ToolType.KeepCard;
					tempPk3.itemCount = 3;
					OnPacketFightResult(tempPk3);
				}
				ChangeToNextState();
				return;
			}
			
			owner.netConn.SendPacket(pk);
		}
		
		void ChangeToNextState()
		{
			PacketSimple tempPk = new PacketSimple();
			switch(gameData.curState)
			{
				case GameState.WaitForStartGame:
					tempPk.num = (int)GameState.ReadyForChipInPhase1;
					break;
				case GameState.ReadyForChipInPhase1:
					tempPk.num = (int)GameState.WaitForShowCards;
					break;
					
				case GameState.WaitForChipInPhase1:
					tempPk.num = (int)GameState.WaitForShowCards;
					break;
				case GameState.WaitForShowCards:
					tempPk.num = (int)GameState.ChipInResult1;
					break;
				case GameState.ChipInResult1:
					tempPk.num = (int)GameState.ReadyForChipInPhase2;
					break;
					
				case GameState.WaitForChipInPhase2:
					tempPk.num = (int)GameState.ChipInResult2;
					break;
				case GameState.ReadyForChipInPhase2:
					tempPk.num = (int)GameState.ChipInResult2;
					break;
					
				case GameState.ChipInResult2:
					tempPk.num = (int)GameState.Result;
					break;
			}
			OnPacketStateChanged(tempPk);
		}
		public void Follow()
		{
			if (gameData.curState == GameState.WaitForChipInPhase1)
			{
				gameData.myState.chipIn1 = gameData.enemyState.chipIn1;
			}
			else if (gameData.curState == GameState.WaitForChipInPhase2)
			{
				gameData.myState.chipIn2 = gameData.enemyState.chipIn2;
			}
				
			PacketSimple pk = (PacketSimple)Packet.CreateById(Protocol.c_Follow);
			owner.netConn.SendPacket(pk);
		}
		public void GiveUp(GiveUpReason reason)
		{
			PacketSimple pk = (PacketSimple)Packet.CreateById(Protocol.c_GiveUp);
			pk.num = (int)reason;
			owner.netConn.SendPacket(pk);
			gameData.curState = GameState.ChipInResult2;
		}
		// 换牌
		public void ChangeCards(List<int> cardsSel)
		{
			int[] newCards = new int[cardsSel.Count];

			for (int i = 0; i < cardsSel.Count; i++)
			{
				newCards[i] = gameData.myState.cards[cardsSel[i]];
			}
			
			gameData.myState.cardChanged = true;
			PacketCardList pk = (PacketCardList)Packet.CreateById(Protocol.c_ChangeCard);
			pk.cards = newCards;
			
			if(inTutorial)
			{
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
			PacketCardList pk = (PacketCardList)Packet.CreateById(Protocol.c_ShowCard);
			pk.cards = gameData.myState.showCards;
			
			if(inTutorial)
			{
				PacketEnemyShowCardList tempPk = (PacketEnemyShowCardList)Packet.CreateById(Protocol.e_EnemyShowCards);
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
				ChangeToNextState();
				EndTutorial();
				return;
			}
			PacketSimple pk = (PacketSimple)Packet.CreateById(Protocol.c_ShowResult);
			owner.netConn.SendPacket(pk);
		}
		
		int RndGen(int maxV)
		{
			return Timer.rand.Next(maxV);
		}

		void OnPacketFightBegin(Packet pk)
		{
			gameData.myState = new UserGameStateInfo();
			gameData.enemyState = new UserGameStateInfo();
			gameData.enemyLeaveTable = false;
			toolUsed = new int[6];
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
			if (gameData.curState == GameState.ReadyForChipInPhase1)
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
			else if (gameData.curState == GameState.WaitForChipInPhase1)
			{
				gameData.enemyState.chipIn1 = pk2.num;
			}
			else if (gameData.curState == GameState.ReadyForChipInPhase2)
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
			else if (gameData.curState == GameState.WaitForChipInPhase2)
			{
				gameData.enemyState.chipIn2 = pk2.num;
			}
				
			((FenvorixGameClient)owner).view.OnEnemyChipIn(pk2.num);
		}
		void OnPacketEnemyCards(Packet pk)
		{
			PacketCardList pk2 = (PacketCardList)pk;
			gameData.enemyState.cards = pk2.cards;
			((FenvorixGameClient)owner).view.OnEnemyCards(pk2.cards);
		}
		void OnPacketFightResult(Packet pk)
		{
			PacketFightResult pk2 = (PacketFightResult)pk;
			if(!inTutorial)
				gameData.OnFightResult(pk2.winWager, (GameEndReason)pk2.reason, pk2.itemType, pk2.itemCount);
			((FenvorixGameClient)owner).view.OnFightResult(pk2.winWager > 0 ? pk2.winWager : 0, (GameEndReason)(pk2.reason), pk2.itemType, pk2.itemCount);
		}
		void OnPacketStateChanged(Packet pk)
		{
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
			PacketSimple pk2 = (PacketSimple)Packet.CreateById(Protocol.c_Emotion);
			pk2.num = emotionIdx;
			owner.netConn.SendPacket(pk2);
		}
		
		void OnPacketEnemyLeave(Packet pk)
		{
			gameData.enemyLeaveTable = true;
			((FenvorixGameClient)owner).view.OnEnemyLeave();
		}
		
		public void UseToolOnCard(ToolType tool, int cardIndex)
		{
			if(inTutorial)
				return;
			cardIndex %= Const.c_HandCardCount;
			Packet2Int pk = (Packet2Int)Packet.CreateById(Protocol.c_UseTool);
			pk.num1 = (int)tool;
			pk.num2 = cardIndex;
			if(tool != ToolType.KeepCard)
			{
				pk.num2 = gameData.myState.cards[cardIndex];
			}
			owner.netConn.SendPacket(pk);
		}
		
		public ToolRefuseReason CanUseTool(ToolType toolType, int targetCard)
		{
			if (inTutorial)
				return ToolRefuseReason.WrongState;
			if (toolUsed[(int)toolType] > 0)
				return ToolRefuseReason.TimesOut;
			switch(toolType)
			{
			case ToolType.HideCard:
				if (gameData.curState != GameState.ChipInResult1)
					return ToolRefuseReason.WrongState;
				if (targetCard >= Const.c_HandCardCount)
					return ToolRefuseReason.WrongCard;
				break;
			case ToolType.KeepCard:
				if(gameData.curState != GameState.ReadyForChipInPhase2 && gameData.curState != GameState.WaitForChipInPhase2)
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
				if((int)gameData.curState >= (int)GameState.ChipInResult2)
					return ToolRefuseReason.WrongState;
				if(targetCard >= Const.c_HandCardCount)
					return ToolRefuseReason.WrongCard;
				if(gameData.myState.CardVisible(gameData.myState.cards[targetCard]))
					return ToolRefuseReason.WrongCard;
				break;
			}
			return ToolRefuseReason.CanUse;
		}
		
		
		void OnPacketToolKeekCard(Packet pk)
		{
			Packet2Int tempPk = pk as Packet2Int;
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
				gameData.info.toolsRemain[(int)ToolType.KeepCard]--;
				toolUsed[(int)ToolType.KeepCard] = 1;
				((FenvorixGameClient)owner).view.OnEnemyCardKeeked(tempPk.num1, tempPk.num2);
			}
		}
		public float CalcWinRate()
		{
			try
			{
				if (gameData.enemyState.showCards.Length != 3)
					return 0.0f;
				float rtVal = Fenvorix.TwoCard.CalcWinRate(gameData.enemyState.showCards, remainCards, Fenvorix.Card.CalcCardsValue(gameData.myState.cards));
				return rtVal;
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
