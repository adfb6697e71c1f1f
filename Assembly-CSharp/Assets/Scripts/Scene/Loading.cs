/*
 * Boot scene: on start it shows twelve animated loading points, the background and the localized
 * title. A coroutine then loads saved settings, the random-name table, the string table and quest
 * data, one step per frame or second. When that finishes it switches to the login scene. Table
 * rows reach the Load* callbacks through LoadTableFromTxtFile.
 */
using UnityEngine;
using System.Collections;


//加载场景，进入该场景时加载所有预加载数据
public class Loading : BaseScene
{
	public SimpleSprite bg;
	public GameObject loadPointFather;
	public PackedSprite engTitle;
	public Camera camera;
	
	void Awake()
	{
		// Half the screen height makes one world unit equal one pixel on an orthographic camera.
		camera.orthographicSize = Screen.height / 2;
	}
	
	// Use this for initialization
	void Start()
    {
        //监听定位原点位置
        CommFuc.ReSizeGameObject(gameObject);

        for (int i = 0; i < 12; ++i)
        {
            GameObject go = LoadPoint.ShowPoint(loadPointFather, i);
            LoadPoint script = go.GetComponent<LoadPoint>();
            script.Action();        
        }
        
        
        Utility.textureMgr.ResetSimpleSprite(bg, "bg/sceneLoading");
        engTitle.PlayAnim(@global.GetLangIdx());
        StartCoroutine("LoadingData");
    }
	
	//加载预加载的数据
	IEnumerator LoadingData()
	{
		SaveData.LoadData();
		yield return new WaitForSeconds(1);
		LoadTableFromTxtFile("data/RandName",1,4,LoadRandName);
		yield return new WaitForSeconds(1);
		LoadTableFromTxtFile("data/stringtable",1,3,LoadStringTable,true);
		yield return null;
		//--------任务
        TextAsset ta_Quest = Resources.Load("data/quest") as TextAsset;
        Data.strQuest = ta_Quest.text;
		yield return null;
		Fenvorix.StaticData.InitQuestInfo(Data.strQuest);
		yield return null;

		LoadScene(Scene.Login);
		yield return null;

	}



	//读取字符串资源
	void LoadStringTable(int lineIdx, System.Collections.Generic.List<string> arr)
	{
		// Column 0 is skipped and the language index picks the text column, so index 0 reads
		// column 1. The key is the row number counted from the first data row.
		Data.stringName.Add(lineIdx, arr[@global.GetLangIdx() + 1]);
	}

	//读取随机名字
	void LoadRandName(int lineIdx, System.Collections.Generic.List<string> arr)
	{
		if(@global.isCnDevice())
		{
			// Empty first-name cells are skipped, and the key is the current count, so first names
			// stay numbered 0, 1, 2 with no gaps. Column 1 is never read.
			if(arr[0]!=string.Empty)
				Data.firstName.Add(Data.firstName.Count, arr[0]);
			Data.lastName.Add(lineIdx, arr[2]);

		}
		else if(@global.isEngDevice())
		{
			Data.engName.Add(lineIdx,arr[3]);
		}
	}
	
 
	//通用的命名分割式资源表加载方法，需要参数：文件路径，其实行号，一共多少列，解析单行文字
	//比如从第二行开始读取，一行4列，解析方式为LoadRandName函数中
	public static bool LoadTableFromTxtFile(string FilePath, int startLine, int cols,CsvLineParser StringTableLineParser,bool nrInString=false)
	{
			TextAsset dataasset = Resources.Load(FilePath) as TextAsset;
			
			if(dataasset != null)
			{
				char[] sep = { '\t', '\n' };
				char[] sep2 = { '\t', '\r' };//字符串中含换行时使用的分隔符
				// With nrInString the split uses tab and carriage return, so a newline inside a
				// cell stays part of the text.
				string[] line = dataasset.text.Split(nrInString ? sep2 : sep);
				// Cells are grouped cols at a time. For example, 20 cells with cols 4 and
				// startLine 1 give rows 1 to 4, passed to the parser as 0 to 3. Cells that do not
				// fill a whole row are dropped.
				for (int i = startLine; i < line.Length / cols; ++i)
				{
					System.Collections.Generic.List<string> arr = new System.Collections.Generic.List<string>();
					for(int j = 0 ; j < cols; ++j)
					{
						arr.Add(line[i * cols + j]);
					}
					StringTableLineParser(i-startLine, arr);
				}
				return true;
			}
		return false;
	}



}
