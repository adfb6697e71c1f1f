/*
 * Startup wiring for the client: loads static data and the protocol, then fills the singleton game
 * client with its components, the state monitor and the view.
 */
using Li.OnlineGame;
using Li.OnlineGame.Client;
using Fenvorix;

namespace FenvorixClient
{
	public class FenvorixMain
	{
		static public void Init(FenvorixView v, IClientStateMonitor lsm)
		{
			StaticData.InitData();
			Protocol.InitProtocol();
			FenvorixGameClient gameClient = GameClientSingleton.Instance() as FenvorixGameClient;
			// FightComponent finds this component by the exact key "GameData", so the key and the
			// class must stay in step.
			gameClient.AddComponent("GameData", new GameData());
			gameClient.AddComponent("ChatComponent", new ChatComponent());
			gameClient.AddComponent("FightComponent", new FightComponent());
			gameClient.monitor = lsm;
			
			gameClient.view = v;
		}
	}
}
