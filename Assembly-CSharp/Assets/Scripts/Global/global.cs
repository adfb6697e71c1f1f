/*
 * Persistent scene-level controller. Awake sets the screen scale, turns off the iOS lock screen
 * and configures Android web payment. Start keeps the object across scenes and starts the client
 * with UnityGameView.cs. Each frame then advances the client by the elapsed milliseconds. It also
 * keeps the language index, locks orientation to portrait poses and routes purchases by platform.
 */
using UnityEngine;
using FenvorixClient;
using Li.OnlineGame.Client;
using System.Runtime.InteropServices;
using System;
using System.IO;

/// <summary>
/// Explicit values, so casts between ints and scenes depend on this order.
/// </summary>
public enum Scene {
	Loading			= 0,
	Login			= 1,
	ChooseAvatar	= 2,
	Home			= 3,
	ChooseArena		= 4,
	Fight			= 5,
}

public class @global : MonoBehaviour {
	
	public static @global instance;
	/// <summary>
	/// Used only by RedirConsole, which writes an editor log.
	/// </summary>
	private static FileStream fs;
	private static StreamWriter w;

	[DllImport ("__Internal")]

	private static extern void DisableLockScreen(); 

	void Awake()
    {
		instance = this;
        if (Application.platform == RuntimePlatform.Android || Application.isEditor)
        {
            // Only Android and the editor compute a ratio; other platforms keep (1,1,1).
            global.scale = new Vector3(Screen.width * 1.0f / Constant.ScreenWidth, Screen.height * 1.0f / Constant.ScreenHeight, 1);
        }
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
            DisableLockScreen();
		}
        if (Application.platform == RuntimePlatform.Android)
        {
            // Sets the endpoints that GenWapPayUrl in WantBuyItem relies on.
            AlipayBase.WapPay.SetAlipayInfo("YOUR_ALIPAY_PARTNER", "http://fenvorix106.valnoza.example:12346/callback",
   "http://fenvorix106.valnoza.example:12346/NotifyReceiver", "http://m.valnoza.example");
        }
    }
	
	void RedirConsole()
	{
	    if(Application.isEditor){
			// The file goes in a log folder next to Assets and is named by timestamp. AutoFlush
			// writes each line at once, and Console output is redirected into it.
			fs = new FileStream(Application.dataPath + "/../log/" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt", FileMode.OpenOrCreate, FileAccess.Write);
        	fs.Seek(0, SeekOrigin.End);
        	w = new StreamWriter(fs);
        	w.AutoFlush = true;

        	Console.SetOut(w);
	    }
	}
	
	/// <summary>
	/// 1 means English and 0 anything else; the default is 0.
	/// </summary>
	static int langIdx = 0;

	public static Vector3 scale = new Vector3(1, 1, 1);
	public static string userId = "Nobody";

	// Use this for initialization
	void Start ()
    {
	    // Depends on UnityGameView.Awake having already set cs.
	    DontDestroyOnLoad(gameObject);
		FenvorixMain.Init (UnityGameView.cs, UnityGameView.cs);
	}
	
	// Update is called once per frame
	void Update () {
		((GameClient)GameClientSingleton.Instance()).Update((int) (Time.deltaTime * 1000));
	}

	/// <summary>
	/// Only the two portrait poses are followed; other orientations leave the screen as it is.
	/// </summary>
	void FixedUpdate()
	{
		if (Input.deviceOrientation == DeviceOrientation.Portrait && Screen.orientation != ScreenOrientation.Portrait)
			Screen.orientation = ScreenOrientation.Portrait;
		if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown && Screen.orientation != ScreenOrientation.PortraitUpsideDown)
			Screen.orientation = ScreenOrientation.PortraitUpsideDown;
	}
	
	/// <summary>
	/// The first focus event is skipped; later ones ping the server.
	/// </summary>
	static int focusTimes = 0;
	void OnApplicationFocus(bool bFocus)
	{
		if(bFocus){
			focusTimes ++;
			if(focusTimes > 1){
				Utility.Log("Focus");
                ((GameClient)GameClientSingleton.Instance()).loginComponent.PingServer();
			}
		}
	}
	
	public void PlaySndRemain(string res)
	{
		// The clip is assigned even when sound is off, but it is played only when sound is on.
		audio.clip = Resources.Load(res) as AudioClip;
		if(SaveData.isSoundOn)
		    audio.Play();
	}
	
	void OnDestroy()
	{
		((GameClient)GameClientSingleton.Instance()).StopSocket();
	}

	/// <summary>
	/// The index comes from LanguageCode.IsEn; the macOS editor forces 0.
	/// </summary>
	void OnDeviceLC(string langCode)
	{
		if(LanguageCode.IsEn()){
			langIdx = 1;
		}
		else
		{
			langIdx = 0;
		}
		if(Application.platform == RuntimePlatform.OSXEditor){
			langIdx = 0;
		}
	}

	public void WantBuyItem(int productIdx) {
		Utility.Log ("WantBuyItem " + productIdx);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
		    // iOS sends the prefixed product id to this object's QueryBuyIapProduct handler.
		    Utility.SendMsgTo("global", "QueryBuyIapProduct", Fenvorix.StaticData.IapPrefix + Fenvorix.StaticData.d2gInfo[productIdx].productId.ToString());
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string err = string.Empty;
            Fenvorix.D2GInfo info = Fenvorix.StaticData.d2gInfo[productIdx];
            string goods = info.gold.ToString() + Data.GetStringName(StringName.StrDiamond);
            if (info.money > 0)
            {
                // When money is set, the label uses the bird string instead of diamonds.
                goods = info.money.ToString() + Data.GetStringName(StringName.StrBird);
            }

            // Example: dollar 0.99 gives (0.99 + 0.01) * 6 = 6.0.
            float cost = (info.dollar + 0.01f) * 6;
            // On success the payment URL is returned through err and then opened; on failure err
            // holds the reason.
            if (AlipayBase.WapPay.GenWapPayUrl(userId, goods, cost, info.productId, ref err))
            {
                Application.OpenURL(err);
            }
            else
            {
                Debug.Log("GenWapPayUrl fail." + err);
            }
        }
	}
	
	public static bool isEngDevice()
	{
		return langIdx == 1;
	}
	
	public static bool isCnDevice()
	{
		return langIdx == 0;
	}

	public static int GetLangIdx()
	{
		return langIdx;
	}
}
