/*
 * Polls a web server for an announcement file and a maintenance file. The announcement is
 * downloaded on a timer to a temporary file and moved into place only after a clean download, and
 * its lines are then queued on BulletinBoard. The maintenance flag is simply whether the latest
 * maintenance download succeeded. It is refreshed at start and on any query made more than ten
 * seconds after the last check. Start must run first, since it sets instance and basePath.
 */
using System;
using System.Net;
using System.IO;
using System.ComponentModel;
using Fenvorix;
using UnityEngine;

public class Affiche : MonoBehaviour 
{
	public static string baseUrl = "http://announce.example/fenvorix";
	public static string afficheFile = "/fenvorix_affiche.txt";
	public static string maintenanceFile = "/fenvorix_maintenance.txt";
	private string tempFileName = "/tempfile";
	WebClient client;
	public static string basePath;
	private DateTime dtDownloadAffiche = new DateTime(0);
	private DateTime dtCheckMaintenance = new DateTime(0);
	
	public static Affiche instance;

	bool serverInMaintenance = false;
	
	public static bool ServerInMaintenance() 
	{	
		// Returns the previous result. A stale check only starts an asynchronous download, so the
		// new answer shows on a later call.
		if ((DateTime.Now - instance.dtCheckMaintenance).TotalSeconds >= 10) 
		{
			instance.DownloadMaintenanceFile();
		}
		return instance.serverInMaintenance;
	}
	
	// Use this for initialization
	void Start () 
	{	
		instance = this;
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			basePath = Application.dataPath + "/../testdownload/";
			baseUrl = "http://192.168.1.99";
		} else 
		{
			basePath = Application.persistentDataPath;
		}
		
		// Polls every 600 seconds but downloads only once 60 minutes have passed; the zero
		// starting timestamp makes the first poll download.
		InvokeRepeating ("CheckAffiche", 0.5f, 600);
		Invoke ("DownloadMaintenanceFile", 0.1f);
	}

	void CheckAffiche() 
	{
		if ((DateTime.Now - dtDownloadAffiche).TotalMinutes >= 60)
		{
			BeginDownloadAffiche();
		}
	}
	
	public void BeginDownloadAffiche() {
		dtDownloadAffiche = DateTime.Now;
		try {
			client = new WebClient ();
			client.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadAfficheCompleted);
			client.DownloadFileAsync(new Uri(baseUrl + afficheFile + "?" + DateTime.Now.ToString("yyyyMMddHHmm")), basePath + tempFileName);
		} catch (WebException e) {
			Utility.Log(e.ToString());
		}
	}
	
	void DownloadAfficheCompleted(object sender, AsyncCompletedEventArgs e) {
		if ((!e.Cancelled) && (e.Error == null)) 
		{
			if (File.Exists(basePath + afficheFile)) 
			{
				File.Delete(basePath + afficheFile);
			}
			File.Move(basePath + tempFileName, basePath + afficheFile);
			OnAfficheFileOk();
		} else 
		{
			Utility.Log("LoadAfficheFailed.");
		}
		
		client = null;
	}
	void OnAfficheFileOk() {
		try {
			string[] txtArray = File.ReadAllLines(basePath + afficheFile);
			
			if (!txtArray[0].Contains("[Fenvorix affiche]"))
				return ;
			
			int i = 1;
			if (!global.isCnDevice()) {
				i = 2;
			}
			for (; i < txtArray.Length; i+=2) 
			{
				Bulletin bul = new Bulletin();
				bul.id = 0;
				bul.strparam = txtArray[i];
				BulletinBoard.AddToFirst(bul);
			}
		}catch(System.Exception e) {
			Utility.Log(e.Message);
		}
	}
	
	private void DownloadMaintenanceFile() {
		instance.dtCheckMaintenance = DateTime.Now;
		try {
			Utility.Log("Begin download maintenance file.");
			WebClient myClient = new WebClient ();
			myClient.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadMaintenanceCompleted);
			myClient.DownloadFileAsync(new Uri(baseUrl + maintenanceFile + "?" + DateTime.Now.ToString("yyyyMMddHHmm")), basePath + "/maintenance.txt");
		} catch (WebException e) {
			Utility.Log(e.ToString());
		}
	}
	
	void DownloadMaintenanceCompleted(object sender, AsyncCompletedEventArgs e) {
		if ((!e.Cancelled) && (e.Error == null)) 
		{
			// Any successful download counts as maintenance, whatever it contains; any error, such
			// as a missing file, clears the flag.
			serverInMaintenance = true;
			Utility.Log("server in maintenance.");
		} else 
		{
			serverInMaintenance = false;
			Utility.Log("maintenance file downloaded failed.");
		}
	}
}
