/*
 * Returns a per-device GUID string kept in PlayerPrefs under DeviceUUID, creating and saving a new
 * one whenever none is stored.
 */
using UnityEngine;

//设备id, 作为登录名保存在PlayerPrefs中
public class DeviceUUID {
	
	public static string GetUUID() {
		string uuid = PlayerPrefs.GetString("DeviceUUID", string.Empty);
		if(uuid == string.Empty){
			uuid = NewUUID();
		}
		return uuid;
	}
	
	//PlayerPrefs.DeleteAll之后生成新的id
	public static string NewUUID() {
		string uuid = System.Guid.NewGuid().ToString();
		PlayerPrefs.SetString("DeviceUUID", uuid);
		PlayerPrefs.Save();
		return uuid;
	}
}
