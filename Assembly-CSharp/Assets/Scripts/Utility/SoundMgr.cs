/*
 * Loads the clip at soundPath and plays it at the origin when sound is on, returning its length in
 * seconds, or 0 when missing or muted.
 */
using UnityEngine;

public class SoundMgr : ScriptableObject {

	public float PlaySnd(string soundPath) {
		AudioClip sound = Resources.Load(soundPath) as AudioClip;
		if (sound != null && SaveData.isSoundOn) {
			AudioSource.PlayClipAtPoint(sound, Vector3.zero);
			return sound.length;
		}
		return 0;
	}
	
	public void PlayMusic(string musicPath) {
	}
}
