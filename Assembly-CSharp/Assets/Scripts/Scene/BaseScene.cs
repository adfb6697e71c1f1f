/*
 * Base class for scene scripts: plays or pauses the scene's AudioSource to match the saved sound
 * setting, and reports whether a level is loading.
 */
using UnityEngine;

//抽象场景类
public class BaseScene : BaseObject
{
    //重置音效
    protected void RefreshSound()
    {
        if (!SaveData.isSoundOn)
        {
            gameObject.GetComponent<AudioSource>().Pause();
        }
        else
        {
            gameObject.GetComponent<AudioSource>().Play();
        }

        
    }

    protected bool IsLoadingScene()
    {
        return Application.isLoadingLevel;
    }
}
