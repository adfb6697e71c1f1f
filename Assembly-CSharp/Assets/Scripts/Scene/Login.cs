/*
 * Login scene: shows loading points and a login message box, then starts the server connection 0.1
 * s after Start. The other methods are handlers named for network and message-box events.
 * UserInfoReceived reads the player profile from the shared GameData to choose between the avatar
 * screen and home.
 */
using UnityEngine;
using Li.OnlineGame.Client;
using FenvorixClient;

public class Login : BaseScene
{
	//所有界面
    public SimpleSprite bg;
    public GameObject load;
    GameData gameData;
    //界面
    public GameObject engTitle;
    public Camera camera;
    void Awake()
    {
        camera.orthographicSize = Screen.height / 2;
    }

	// Use this for initialization
	void Start()
    {
        //监听定位原点位置
        CommFuc.ReSizeGameObject(gameObject);

        for (int i = 0; i < 12; ++i)
        {
            GameObject go = LoadPoint.ShowPoint(load, i);
            LoadPoint script = go.GetComponent<LoadPoint>(); 
            script.Action();        
        }

        // Cached here because UserInfoReceived reads the profile later.
        gameData = GameClientSingleton.Instance().dataComponent as GameData;
        MsgBoxMgr.Show(MsgBoxType.MsgBox_LoginNone, new string[]{ Data.GetStringName(StringName.Login)});

        Utility.textureMgr.ResetSimpleSprite(bg, "bg/sceneLoading");
        engTitle.GetComponent<PackedSprite>().PlayAnim(@global.GetLangIdx());
        //先链接服务器
        Invoke("CheckNetworkAndConnect", 0.1f);
    }


    private void CheckNetworkAndConnect()
    {
        //链接服务器
        UnityGameView.StartConnectServer();
    }

    void OnMsgBoxOk()
    {
        // Pressing OK on the message box retries the connection.
        CheckNetworkAndConnect();
    }

    void CheckNetAvailableAndSendLogin()
    {
        if (GameClientSingleton.Instance().NetAvailable)
        {
            // Stops the repeating invoke once the client reports the network as available.
            CancelInvoke("CheckNetAvailableAndSendLogin");
        }
    }


    /// <summary>
    /// 登陆成功
    /// </summary>
    void OnLoginOk()
    {
    }


    /// <summary>
    /// 服务器收到登录成功后会发送UserInfo
    /// </summary>
    void UserInfoReceived()
    {
        // Prevents a second scene load when user info arrives after a load has already begun.
        if (Application.isLoadingLevel) //如果程序已经开始加载新关卡则不用继续
            return;


		// && binds tighter than ||. The avatar screen opens when every field still looks like a
		// new account (rank 0, icon 0, "noname", no games), or when the save flags a name change.
		if(gameData.info.rank == 0 && gameData.info.icon == 0 && gameData.info.nickName == "noname" && gameData.info.win + gameData.info.lose == 0 || SaveData.bChangeName==1)
		{
			LoadScene(Scene.ChooseAvatar);
		}
		else
		{
            // Inside the Unity editor the avatar screen opens even for existing accounts.
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
                LoadScene(Scene.ChooseAvatar);
            else 
			    LoadScene(Scene.Home);
		}

    }

    
    
    void OnLoginFail()
    {
        Utility.Log("Login failed.");
		// 服务器传回了登陆失败的包。
    }

    void OnRegisterOk()
    {
		LoadScene(Scene.ChooseAvatar);
    }
    void OnVersionResult(int num)
    {
        Utility.Log("version result " + num); 
    }
    void OnServerConnect()
    {
        Utility.Log("server connected.");
    }
    void OnServeDisConnect()
    {
        Utility.Log("server disconnected.");
    }
    void OnRegisterFail()
    {
        
    }


}
