/*
 * Receives every client network callback and turns most into Unity messages sent to named scene
 * objects through Utility.SendMsgTo; some fight events call UIFight.instance directly. It drives
 * the login flow: a version result leads to registration, and connection failures retry through a
 * downloaded server list. After a resume, it echoes the server, blocks input and starts a
 * five-second disconnect timer. The echo reply cancels that timer. Any disconnect loads the Login
 * scene.
 */
using UnityEngine;
using FenvorixClient;
using Li.OnlineGame.Client;

public class UnityGameView : MonoBehaviour, FenvorixView, Li.OnlineGame.Client.IClientStateMonitor {
	
	/// <summary>
	/// Set in Awake; global.Start passes this instance to the client init as both view and state
	/// monitor.
	/// </summary>
	public static UnityGameView cs = null;

	void Awake ()
	{
		cs = this;
		// The server list download starts 0.1 s after Awake.
		Invoke("DownloadServerListFile", 0.1f);
	}
	/// <summary>
	/// Stays null until the download finishes and is read; StartConnectServer falls back to
	/// GetServerAddr while it is null or empty.
	/// </summary>
	public static string[] serverList;
	/// <summary>
	/// The host name embeds the version with its dots removed, so "1.0.6" adds "106". The Windows
	/// editor returns that name. A Windows player or a macOS editor replaces it with a fixed
	/// address.
	/// </summary>
	public static string GetServerAddr()
	{
		string ip = "fenvorix";
		ip += Li.OnlineGame.Comm.version.Replace(".", string.Empty);
		ip += ".valnoza.example";
		if(Application.platform == RuntimePlatform.WindowsEditor) return ip;
		if(Application.platform == RuntimePlatform.WindowsPlayer) ip = "172.18.7.55";
		else if(Application.platform == RuntimePlatform.OSXEditor) ip = "192.168.1.99";
		return ip;
	}
	
	public static int GetServerPort()
	{
		return 12345;
	}
	
	public void OnNoEnoughMoneyForRoom()
	{
	}
	
	public void OnLeaveTable()
	{
		Utility.SendMsgTo("UIFight", "Go2Arena");
	}

	public void OnRoomList()
	{
	}

	public void OnCastleProduct(int num)
	{
	}

	/// <summary>
	/// Zero means the version is accepted. The client then registers with the device UUID, an MD5
	/// hash derived from it, and the language index. A negative value asks the user to update; a
	/// positive one shows the maintenance notice. Either box leads to OnDisconnect.
	/// </summary>
	public void OnVersionResult (int num, string str)
	{
		if(num == 0){
		    string uuid = DeviceUUID.GetUUID();
		    string pass = Li.Cryption.getMd5Hash(uuid + "password");
			((GameClient)GameClientSingleton.Instance()).loginComponent.Register(uuid, pass, global.GetLangIdx()); //注册GAME数据作为登陆
		}
		else if(num<0)
		{
		    MsgBoxMgr.Show(MsgBoxType.Home_NormalInfo, new string[]{"\n" + Data.GetStringName(StringName.GameVerUpdateTip)}, OnVerUpdated);
		}
		else 
		{
		    MsgBoxMgr.Show(MsgBoxType.Home_NormalInfo, new string[]{"\n" + Data.GetStringName(StringName.ServerInMaintenance)}, OnVerPublishing);
		}
	}
	
	void OnVerPublishing()
	{
		OnDisconnect();
	}
	
	void OnVerUpdated()
	{
		Application.OpenURL("http://m.valnoza.example/index.php#fenvorix");
		OnDisconnect();
	}
	
	public void OnConnect()
	{
		Utility.SendMsgTo ("Login", "OnServerConnect");
	}
	
	/// <summary>
	/// Cancelling first stops a pending five-second timer from OnApplicationPause from firing a
	/// second time after the Login scene loads.
	/// </summary>
	public void OnDisconnect()
	{
		CancelInvoke("OnDisconnect");
		Utility.Log ("Disconnected");
		Application.LoadLevel("Login");
	}

	public void OnConnectFail ()
	{
		// Each failure waits 1.5 s before retrying.
		Invoke ("Reconnect", 1.5f);
	}
	
	/// <summary>
	/// Maintenance takes precedence over retrying. Otherwise the count goes up and selects the next
	/// server. With 3 servers, failures 1, 2, 3 try entries 1, 2, 0. The eleventh failure shows an
	/// error box, and its OK restarts the count.
	/// </summary>
	void Reconnect()
	{
		if(Affiche.ServerInMaintenance())
		{
		    MsgBoxMgr.Show(MsgBoxType.MsgBox_LoginError, new string[]{"\n" + Data.GetStringName(StringName.ServerInMaintenance)}, OnMsgBoxMainteranceOk);
		}
		else {
			Utility.Log ("Connect fail times = " + connectFailTimes);
			connectFailTimes ++;
			if(connectFailTimes > 10){
			    MsgBoxMgr.Show(MsgBoxType.MsgBox_LoginError, new string[]{"\n" + Data.GetStringName(StringName.ConnectFail)}, OnMsgBoxOk);
			}else {
			    StartConnectServer();
		    }
        }
	}
	
	/// <summary>
	/// Static, so the count survives scene reloads and also chooses which server list entry is
	/// tried.
	/// </summary>
	private static int connectFailTimes = 0;
	
	public static void StartConnectServer()
	{
		bool b = false;
		if(serverList!=null && serverList.Length>0)
		{
			// The modulo cycles through the list, starting at entry 0 before any failure.
			string connstr = serverList[connectFailTimes % serverList.Length];
			Utility.Log("connstr = " + connstr);
			b = ((GameClient)GameClientSingleton.Instance()).SetServerConnectString (connstr);
		}
		// Used when there is no list or SetServerConnectString returns false for the chosen entry.
		if(!b){
			((GameClient)GameClientSingleton.Instance()).SetServerInfo(UnityGameView.GetServerAddr(), UnityGameView.GetServerPort());
		}
		((GameClient)GameClientSingleton.Instance()).StartConnect();
	}
	
	void OnMsgBoxMainteranceOk()
	{
		StartConnectServer();
	}
	
	void OnMsgBoxOk()
	{
		// Reconnect increments right away, so the retry after OK uses count 1.
		connectFailTimes = 0;
		Reconnect();
	}
	
	public void OnChatMsg(string name, string content)
	{
	}

	public void OnRegisterOk()
	{
		Utility.SendMsgTo ("Login", "OnRegisterOk");
	}

	public void OnRegisterFail (int code, string msg)
	{
		Utility.SendMsgTo ("Login", "OnRegisterFail");
	}
	
	public void OnLoginOk()
	{
		Utility.SendMsgTo ("Login", "OnLoginOk");
	}
	
	public void OnLoginFail (int code, string msg)
	{
		Utility.SendMsgTo ("Login", "OnLoginFail");
	}

	public void OnUserInfo (Fenvorix.UserInfo info)
	{
	    // The stored serial is what VerInfo shows on later launches.
	    PlayerPrefs.SetInt("UserId", info.serial);
	    global.userId = info.serial.ToString();
		Utility.SendMsgTo ("Login", "UserInfoReceived");
		Utility.SendMsgTo ("UIHome", "InitState");
	}

	public void OnEnemyInfo (Fenvorix.UserInfo info)
	{
	}
	
	public void OnEnemyReady ()
	{
		Utility.SendMsgTo ("UIFight", "OnEnemyReady");	
	}
	
	public void OnCardList (int[] cards)
	{
		Utility.SendMsgTo ("UIFight", "OnCardList");	
	}
	
	public void OnEnemyShowCards (int[] cards)
	{
		Utility.SendMsgTo ("UIFight", "OnShowCards", cards);		
	}
	
	public void OnEnemyChipIn (int num)
	{
		Utility.SendMsgTo ("UIFight", "OnEnemyChipIn", num);		
	}
	
	public void OnEnemyChipInMore (int num)
	{
		Utility.SendMsgTo ("UIFight", "OnEnemyChipInMore", num);		
	}

	public void OnEnemyCards (int[] cards)
	{
		Utility.SendMsgTo ("UIFight", "OnEnemyCards", cards);		
	}
	
	/// <summary>
	/// Called directly, not through a message, so the four values reach UIFight unchanged.
	/// </summary>
	public void OnFightResult (int num, Fenvorix.GameEndReason reason, int type, int count)
	{
        UIFight.instance.OnFightResult(num, reason, type, count);
	}
	
	public void OnGameStateChanged (Fenvorix.GameState oldState, Fenvorix.GameState newState)
	{
		Utility.SendMsgTo ("UIFight", "OnGameStateChanged", newState);		
	}
	
	public void OnFightBegin ()
	{
		Utility.SendMsgTo ("UIArena", "OnFightBegin");
		Utility.SendMsgTo ("UIFight", "OnFightBegin");
		Utility.SendMsgTo ("UIHome", "OnFightBegin");
	}
	
	public void OnEnemyEmotion (int num)
	{
		Utility.SendMsgTo ("UIFight", "OnEnemyEmotion", num);		
	}

	public void OnGoldInfo ()
	{
		Utility.SendMsgTo ("UIFight", "RefreshInfo");
		Utility.SendMsgTo ("UIHome", "RefreshInfo");
		Utility.SendMsgTo ("Castle", "RefreshInfo");
		Utility.SendMsgTo ("Shop", "RefreshInfo");
		Utility.SendMsgTo ("UIArena", "RefreshInfo");
        Utility.SendMsgTo("Shop", "ScaleFlashGold");
	}
	
	public void OnMoneyInfo ()
	{
		Utility.SendMsgTo ("UIFight", "RefreshMoney");
		Utility.SendMsgTo ("UIHome", "RefreshInfo");
		Utility.SendMsgTo ("Castle", "RefreshInfo");
		Utility.SendMsgTo ("Shop", "RefreshInfo");
		Utility.SendMsgTo ("UIArena", "RefreshInfo");
        Utility.SendMsgTo("Shop", "ScaleFlashMoney");
        Utility.SendMsgTo("UIHome", "OnGiftOk");
	}
        
	public void OnEnemyMoneyInfo ()
	{
		Utility.SendMsgTo ("UIFight", "RefreshEnemyMoney");
	}
	
	public void OnEnemyLeave()
	{
		Utility.SendMsgTo ("UIFight", "EnemyLeaveTable");
	}
	
	/// <summary>
	/// An echo reply or a pause removes the input block and stops the pending disconnect.
	/// </summary>
	public void OnServerEcho()
	{
		BlockInput(false);
		CancelInvoke("OnDisconnect");
	}

	/// <summary>
	/// True finds or creates the overlay and renames it. Instantiate adds "(Clone)" to the name, so
	/// without the rename the later Find would miss it. False destroys the overlay. In both cases
	/// UIManager.blockInput takes the same value, if that object exists.
	/// </summary>
	void BlockInput(bool b)
	{
		if(b)
		{
			GameObject go = GameObject.Find("blackBar");
			if(go==null)
			{
				go = Instantiate(Resources.Load("prefab/blackBar")) as GameObject;
			}
			go.name = "blackBar";
		}else
		{
			GameObject go = GameObject.Find("blackBar");
			if(go!=null)
			{
				Destroy(go);
			}
		}
		//阻止出牌
		GameObject goUIMgr = GameObject.Find("UIManager");
		if(goUIMgr!=null)
		{
			UIManager mgr = goUIMgr.GetComponent<UIManager>();
			if(mgr!=null)
			{
				mgr.blockInput = b;
			}
		}
	}
	
	/// <summary>
	/// The first resume is skipped; each later resume starts the echo check.
	/// </summary>
	bool bFirstPause = true;
	void OnApplicationPause(bool bPause)
	{
		if(!bPause){
			if(!bFirstPause)
			{
				Utility.Log("unpause");
				//发送echo，判断服务器是否还正常工作
				((GameClient)GameClientSingleton.Instance()).loginComponent.EchoServer();
				//屏幕上盖上一层黑条，防止连续操作
				BlockInput(true);
				// Disconnects after 5 s unless OnServerEcho cancels this first.
				Invoke("OnDisconnect", 5);
			}else {
				bFirstPause = false;
			}
		}else {
			// Pausing clears any block and pending timer, so time spent in the background does not
			// count.
			OnServerEcho();
		}
	}
	
	public void OnTopListUpdated (int listType)
	{
		Utility.SendMsgTo ("Rank", "OnReceiveTopList", listType);
	}
	
	public void OnChargeRes (int resCode, string transactionId)
	{
		// SendMessage reaches only components on this GameObject that define IapProcessed; the
		// result code is not passed on.
		SendMessage("IapProcessed", transactionId);
	}

	public void OnAlmsReceived (int num)
	{
	}

	public void OnSelfCardKeeked (int cardIdx, int cardNum)
	{
        if (UIFight.instance != null)
        {
            UIFight.instance.OnSelfCardKeeked(cardIdx, cardNum);
        }
	}
	
	public void OnEnemyCardKeeked (int cardIdx, int cardNum)
	{
        if (UIFight.instance != null)
        {
            UIFight.instance.OnEnemyCardKeeked(cardIdx, cardNum);
        }
	}

	public void OnSelfToolChangeCard (int cardIdx, int cardNum)
	{
        if (UIFight.instance != null)
        {
            UIFight.instance.OnSelfToolChangeCard(cardIdx, cardNum);
        }
	}

	public void OnEnemyToolChangeCard ()
	{
        if (UIFight.instance != null)
        {
            UIFight.instance.OnEnemyToolChangeCard();
        }
	}

	public void OnSelfToolHideCard (int cardIdx, int cardNum)
	{
        if (UIFight.instance != null)
        {
            UIFight.instance.OnSelfToolHideCard(cardIdx, cardNum);
        }
	}

	public void OnEnemyToolHideCard ()
	{
        if (UIFight.instance != null)
        {
            UIFight.instance.OnEnemyToolHideCard();
        }
	}

	public void OnPosInToplistUpdated (int list, int num)
	{
		// Only the list index is forwarded; num is not sent.
		Utility.SendMsgTo ("Rank", "OnReceiveMyPos", list);
	}
	
	public void OnBulletin (Fenvorix.Bulletin bu)
	{
	}
	
	public void OnGiftReceived (Fenvorix.GiftId giftId)
	{
	}
	
	public void OnQuestFinished (int questId)
	{
	    Utility.SendMsgTo("UIHome", "ShowQuestFinishTips");
	}
	
	public void OnQuestAward (int questId)
	{
		Utility.SendMsgTo ("Quest", "RefreshItem");
		Utility.SendMsgTo ("UIHome", "OnQuestAward",questId);
	    Utility.SendMsgTo("UIArena", "OnQuestAward", questId);
	}
	
	void DownloadServerListFile()
	{
		try {
			// The file name is tied to the version, like the host name.
			string verFileName = "/fenvorix_serverlist" + Li.OnlineGame.Comm.version.Replace(".", string.Empty) + ".txt";
			System.Net.WebClient wc = new System.Net.WebClient();
			wc.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(DownloadServerlistCompleted);
			// The minute timestamp in the query makes the URL change every minute. The file is
			// written to basePath/serverlist.txt without blocking the frame.
			wc.DownloadFileAsync(new System.Uri(Affiche.baseUrl + verFileName + "?" + System.DateTime.Now.ToString("yyyyMMddHHmm")), Affiche.basePath + "/serverlist.txt");
		} catch (System.Net.WebException ex) {
			if (ex.Status == System.Net.WebExceptionStatus.ConnectFailure) {
			}
		}
	}

    private void DownloadServerlistCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
    	if (!e.Cancelled && e.Error == null) {
    		Utility.Log("serverlist downloaded.");
    		// The macOS editor never loads the list, so it always uses the GetServerAddr fallback.
    		if (Application.platform != RuntimePlatform.OSXEditor) {
    			serverList = System.IO.File.ReadAllLines(Affiche.basePath + "/serverlist.txt");
    		}
    	} else {
    		Utility.Log("serverlist file downloaded failed.");
    	}
    }

}
