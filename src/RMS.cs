/*
 * Loads named assets either from Resources or from AssetBundles, using the ResMagData record held
 * in RMSData to map each name to a Resources path or a bundle name. RMS.Load reads that record
 * once and picks the source through GetLoadType. It tracks each bundle's state in ABList, so a
 * request for a bundle that is still loading either waits or queues a callback in TempList. Every
 * object handed out is counted in GetList, and DestroyObj, reached through ResObj.DelObj, lowers
 * that count. The other types hold record entries, bundle state, use counts and queued requests,
 * and RMSGlobal holds the path constants and URL helpers.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 讀資料用的物件
/// </summary>
public class ResObj
{
	/// <summary>
	/// Filled by RMS.Load on success; it stays null when the load fails.
	/// </summary>
	public Object Obj { get; set; }

	/// <summary>
	/// 手動釋放記憶體
	/// </summary>
	public void DelObj()
	{
		if (Obj == null)
			return;

		// Going through RMS lowers the object's use count in GetList, and clearing Obj makes a
		// second DelObj call do nothing.
		RMS.Inst.DestroyObj(Obj);
		Obj = null;
	}
}

/// <summary>
/// 讀資料用的物件
/// </summary>
public class ResBytes
{
	/// <summary>
	/// Raw file contents, filled by RMS.LoadData.
	/// </summary>
	public byte[] data { get; set; }
}

/// <summary>
/// 存檔用的資料
/// </summary>
[System.Serializable]
public class ResData
{
	/// <summary>
	/// The parameterless constructor lets LitJson's JsonMapper create entries when it reads the
	/// ResMagData text.
	/// </summary>
	public ResData()
	{

	}

	public ResData(string main, string respath, string astname, int version, string iMD5, string iDate)
	{
		Main = main;
		ResPath = respath;
		AstName = astname;
		Version = version;
		MD5 = iMD5;
		AstDate = iDate;
	}
	/// <summary>
	/// 要找的實體名稱
	/// </summary>
	public string Main { get; set; }

	/// <summary>
	/// Res 的資料夾位置
	/// </summary>
	public string ResPath { get; set; }

	/// <summary>
	/// AssetBundle 的名稱
	/// </summary>
	public string AstName { get; set; }

	/// <summary>
	/// 版本號
	/// </summary>
	public int Version { get; set; }

	/// <summary>
	/// 檔案的 MD5 值
	/// </summary>
	public string MD5 { get; set; }
	
	/// <summary>
	/// Compared as plain text with the server copy in NRMS.CheckDownload; any difference triggers a
	/// download.
	/// </summary>
	public string AstDate { get; set; }
}

/// <summary>
/// 記錄 Bundle 的資料
/// </summary>
[System.Serializable]
public class UseAstData
{
	/// <summary>
	/// Bundle 的讀取狀態
	/// </summary>
	public ABLoadType ABType { get; set; }

	/// <summary>
	/// Bundle 的實體
	/// </summary>
	public AssetBundle Bundle { get; set; }

	/// <summary>
	/// 讀出來取得Asset的方法
	/// </summary>
	/// <param name="iName"></param>
	/// <returns></returns>
	public Object LoadBundle(string iName)
	{
		// Defaults to GameObject, which is also the type SendTempData loads for queued callbacks.
		return LoadBundle(iName, typeof(GameObject));
	}

	/// <summary>
	/// 讀出來取得Asset的方法
	/// </summary>
	/// <param name="iName"></param>
	/// <returns></returns>
	public Object LoadBundle(string iName, System.Type iType)
	{
		// Bundle stays null until RMS.Load finishes the download, so call this only once ABType is
		// Ok.
		return Bundle.Load(iName, iType);
	}
}

/// <summary>
/// 記錄被使用的資料
/// </summary>
[System.Serializable]
public class GetData
{
	/// <summary>
	/// RMS.AddGetObj creates this with a count of 1 on an object's first use.
	/// </summary>
	public GetData(int num, string name)
	{
		UseNum = num;
		AstName = name;
	}

	/// <summary>
	/// 被使用了幾次
	/// </summary>
	public int UseNum { get; set; }

	/// <summary>
	/// 原始 Bundle 的名稱
	/// </summary>
	public string AstName { get; set; }
}

/// <summary>
/// A callback waiting for a bundle that another request is still loading. As RMS.Load fills it,
/// MainName holds the bundle name and AstName the requested entry name, and SendTempData matches on
/// MainName.
/// </summary>
public class TempData
{
	public string MainName;

	public string AstName;

	public EndEvent TempEvent;

	public TempData(string mName, string aName, EndEvent eEvent)
	{
		MainName = mName;
		AstName = aName;
		TempEvent = eEvent;
	}
}
/// <summary>
/// 資料的類
/// </summary>
[System.Serializable]
public class RMSData
{
	/// <summary>
	/// Maps each entry name to its record; each Load call replaces the whole table.
	/// </summary>
	Dictionary<string, ResData> ResDataList = new Dictionary<string, ResData>();

	/// <summary>
	/// 取得檔案名稱
	/// </summary>
	public Dictionary<string, ResData> ResDataAy()
	{
		return ResDataList;
	}

	/// <summary>
	/// Splits path at the last occurrence of chkstr: a negative kind returns the text before it,
	/// and otherwise the text starting kind characters after it. A match that is absent or at index
	/// 0 gives an empty string. Example: "a/b.txt" with "." finds index 3, so kind -1 gives "a/b"
	/// and kind 1 gives "txt".
	/// </summary>
	public string GetSubString(string path, string chkstr, int kind)
	{
		int n = path.LastIndexOf(chkstr);
		if (n <= 0)
			return string.Empty;
		if (kind < 0)
		{
			return path.Substring(0, n);
		}
		else
		{
			return path.Substring(n + kind);
		}
	}

	/// <summary>
	/// Keeps the first entry for a key and only warns on repeats; a null key makes Add throw, which
	/// the catch logs.
	/// </summary>
	public void AddData(string key, ResData data)
	{
		try
		{
			if (!ResDataList.ContainsKey(key))
			{
				ResDataList.Add(key, data);
			}
			else
			{
				Debug.LogWarning("Repeat to add : " + key);
			}
		}
		catch
		{
			Debug.LogError("Add Data Error : " + key);
		}
	}

	public void Save()
	{
		// The project-relative folder is created before the record is written to
		// streamingAssetsPath/ResMagData.txt.
		string fileName = "Assets/StreamingAssets";

		if (Directory.Exists(fileName) == false)
		{
			Directory.CreateDirectory(fileName);
		}

		string FilePath = Application.streamingAssetsPath + "/" + RMSGlobal.RESMAGDATA_PATH + RMSGlobal.DATA_EXT;
		Save(FilePath);
	}

	public void Save(string savepath)
	{
		using (StreamWriter writer = new StreamWriter(savepath))
		{
			string str = LitJson.JsonMapper.ToJson(ResDataList);
			writer.Write(str);
		}
	}

	/// <summary>
	/// ibLocal is ignored. The file is read synchronously, so it is already loaded by the time
	/// StartCoroutine returns.
	/// </summary>
	public IEnumerator Load(bool ibLocal = false)
	{
		Load(Application.streamingAssetsPath + "/" + RMSGlobal.RESMAGDATA_PATH + RMSGlobal.DATA_EXT);
		yield break;
	}

	/// <summary>
	/// Replaces the whole table; a missing file makes StreamReader throw.
	/// </summary>
	public void Load(string loadpath)
	{
		using (StreamReader reader = new StreamReader(loadpath))
		{
			string jsonstr = reader.ReadToEnd();
			ResDataList = LitJson.JsonMapper.ToObject<Dictionary<string, ResData>>(jsonstr);
		}
	}
}

public static class RMSGlobal
{
	public const string ASSETS_PATH = "Assets/";

	public const string RESMAGDATA_PATH = "ResMagData";

	public const string DATA_EXT = ".txt";

	public const string DATA_PATH = "Resources/";

	public const string ASSETBUNDLE_EXT = ".unity3d";

	public const string ASSETBUNDLE_PATH = "Resources/Bundle/";

	public const string ASSETBUNDLE_TEMP_PATH = "Resources_temp/";

	public const string SAVE_BUNBLE_PATH = "Bundle/Bundle/";

	public const string SAVE_BUNBLEDATA_PATH = "Bundle/Txt/";

	public const string SAVE_DATABUNDLE_PATH = "14.Data/Bundle/";

	public const string MD5Extra = "_20140323";

	public const string SERVER_KIND = "Android/";
	public static string SERVER_PATH = "http://203.0.113.20/PuzzleHero/";

	public static bool ChkEditor()
	{
		return false;
	}

	public static bool ChkWebPlayer()
	{
		return false;
	}

	/// <summary>
	/// With a page URL, keeps everything up to and including the last slash, so "a/b/page.html"
	/// becomes "a/b/"; an empty absoluteURL falls back to SERVER_PATH. Callers append DATA_PATH or
	/// ASSETBUNDLE_PATH to the result.
	/// </summary>
	public static string GetRMSPath()
	{
		string url = Application.absoluteURL;
		if (url != string.Empty)
		{
			int n = url.LastIndexOf("/");
			url = url.Substring(0, n + 1);
		}
		else
		{
			url = SERVER_PATH + "/Android/";
		}

		return url;
	}
}

/// <summary>
/// Resource Management System
/// </summary>
public class RMS : MonoSingleton<RMS>
{
	/// <summary>
	/// These fields are static, so the record table, bundle states, queue and use counts are shared
	/// by every RMS instance.
	/// </summary>
	private static RMSData RD = new RMSData();

	/// <summary>
	/// Maps a bundle name to its state; an entry is added when loading starts and removed if the
	/// download yields no bundle.
	/// </summary>
	private static Dictionary<string, UseAstData> ABList = new Dictionary<string, UseAstData>();

	/// <summary>
	/// Requests with an EndEvent that arrived while their bundle was loading; SendTempData serves
	/// and removes them.
	/// </summary>
	private static List<TempData> TempList = new List<TempData>();

	/// <summary>
	/// Use count for each object handed out, keyed by the object itself.
	/// </summary>
	private static Dictionary<Object, GetData> GetList = new Dictionary<Object, GetData>();

	/// <summary>
	/// mStartLoad marks that the record read has begun, and mIsLoadOk that it is done, so Load
	/// reads the record once and later callers wait.
	/// </summary>
	private bool mStartLoad;

	private bool mIsLoadOk;

	private bool mIsSaveAB;

	private bool mIsUseCache;

	/// <summary>
	/// Result slots filled by Load(mono, name, iType); each call overwrites the slot for its type,
	/// so read it right after yielding on that call.
	/// </summary>
	public GameObject mTempGameObj;

	public Texture2D mTempTex2D;

	public UIAtlas mAtlas;

	public AudioClip mTempAudio;

	/// <summary>
	/// Shared buffer filled by LoadData(mono, name) and overwritten by the next such call.
	/// </summary>
	public ResBytes mTempRb = new ResBytes();

	protected override void Init()
	{
		mIsUseCache = true;

		if (mIsUseCache)
		{
			// The cache limit is 1024*1024*1024 bytes, 1073741824, which fits in an int; Load uses
			// the cache only when ChkWebPlayer is true.
			Caching.Authorize("ExampleStudio", "http://studio.example/", (int)(1024.0f * 1024 * 1024), -1,
							"YOUR_CACHING_SIGNATURE");
		}
	}

	public override string ResName
	{
		get
		{
			return "RMS";
		}
	}

	/// <summary>
	/// Starts the record read only if none has begun; unlike Load, it does not wait when a read is
	/// already under way.
	/// </summary>
	public IEnumerator RDInit(bool ibLocal)
	{
		if (!mStartLoad)
		{
			mStartLoad = true;
			yield return StartCoroutine(RD.Load(ibLocal));
			mIsLoadOk = true;
		}
	}

	/// <summary>
	/// 把Mag檔重讀一次
	/// </summary>
	/// <returns></returns>
	public IEnumerator RDReload()
	{
		// Rereads the record regardless of mStartLoad, replacing the table.
		yield return StartCoroutine(RD.Load());
	}

	/// <summary>
	/// 取得物件的位置
	/// </summary>
	/// <returns></returns>
   public string FindResPath(string name)
	{
		// A miss returns an empty string, which Load treats as ErrorType.NoBundleName; FindABName
		// follows the same rule.
		string str = string.Empty;
		if (RD.ResDataAy().ContainsKey(name))
		{
			str = RD.ResDataAy()[name].ResPath;
		}
		else
		{
			Debug.LogWarning("GetResPath Error Not Find : " + name);
		}

		return str;
	}

   private string FindABName(string name)
	{
		string str = string.Empty;
		if (RD.ResDataAy().ContainsKey(name))
		{
			str = RD.ResDataAy()[name].AstName;
		}
		else
		{
			Debug.LogWarning("GetAstName Error Not Find : " + name);
		}

		return str;
	}

	/// <summary>
	/// 讀資料
	/// </summary>
	/// <param name="mono"></param>
	/// <param name="mParam"></param>
	/// <returns></returns>
	public IEnumerator LoadData(MonoBehaviour mono, string name)
	{
		yield return mono.StartCoroutine(LoadData(name, mTempRb));
	}

	Coroutine LoadData(MonoBehaviour mono, string name, ResBytes rb)
	{
		return mono.StartCoroutine(LoadData(name, rb));
	}

	public IEnumerator LoadData(string name, ResBytes rb)
	{
		if (ChkStreamingAssetsHaveData(name))
		{
			string aTxtPath = GetStreamingAssetsDataUrl(name);

			// On Android the data file sits inside the packaged app and can only be reached
			// through a jar:file URL, so WWW reads it; elsewhere GetStreamingAssetsDataUrl gives a
			// plain path.
			if (Application.platform == RuntimePlatform.Android)
			{
					using (WWW www = new WWW(aTxtPath))
					{
						yield return www;
						rb.data = www.bytes;
					}
			}
			else
			{
				using (StreamReader reader = new StreamReader(aTxtPath, System.Text.Encoding.UTF8))
				{

					System.Text.Encoding aEncoding = reader.CurrentEncoding;
					// The text is decoded and then re-encoded with the reader's detected encoding,
					// which is UTF-8 unless a byte order mark says otherwise, so the stored bytes
					// carry no byte order mark.
					rb.data = aEncoding.GetBytes(reader.ReadToEnd());
				}
			}
		}
		else
		{
			string urlPath = RMSGlobal.GetRMSPath();
			// For name "Foo" this gives the base path plus "Resources/Foo.txt".
			urlPath += RMSGlobal.DATA_PATH + name + RMSGlobal.DATA_EXT;

			using (WWW www = new WWW(urlPath))
			{
				yield return www;
				rb.data = www.bytes;
			}
		}
	}

	public void Load(string name, EndEvent endevent)
	{
		// Fire-and-forget on RMS itself; the result reaches only endevent.
		StartCoroutine(Load(name, null, endevent, null, typeof(GameObject)));
	}

	public void Load(string name, EndEvent endevent, ErrorEvent errorevent)
	{
		StartCoroutine(Load(name, null, endevent, errorevent, typeof(GameObject)));
	}

	/// <summary>
	/// 讀 Prefab
	/// </summary>
	/// <param name="mono"></param>
	/// <param name="name"></param>
	/// <returns></returns>
	public IEnumerator	Load(MonoBehaviour mono, string name)
	{
		yield return mono.StartCoroutine(Load(mono, name, typeof(GameObject)));
	}

	public IEnumerator	Load(MonoBehaviour mono, string name, System.Type iType)
	{
		// Loads into a private ResObj and keeps a clone in the public slot that matches iType;
		// DelObj at the end then lowers the original's use count, so the clone is what callers
		// keep. A failed load sets the slot to null.
		ResObj aResObj = new ResObj();
		yield return mono.StartCoroutine(Load(name, aResObj, null, null, iType));
		//讀GameObject
		if (iType == typeof(GameObject))
		{
			if (aResObj.Obj == null)
			{
				mTempGameObj = null;
				yield break;
			}
			else
			{
				mTempGameObj = Instantiate(aResObj.Obj) as GameObject;
				// The clone is returned inactive, and the caller activates it.
				mTempGameObj.SetActive(false);
			}
		}
		//讀圖片貼圖
		else if (iType == typeof(Texture2D))
		{
			if (aResObj.Obj == null)
			{
				mTempTex2D = null;
				yield break;
			}
			else
			{
				try
				{
				//https://forum.unity3d.com/threads/cant-convert-texture2d-to-render-texture.253182/
				//Texture2Ds loaded from AssetBundles are always non read/write(The overhead of keeping a read/write copy
				//of all the high enough resolution Textures in memory would be too big.)
					mTempTex2D = Instantiate(aResObj.Obj) as Texture2D;
				}
				catch
				{
					Debug.Log(aResObj.Obj.name + "Is Not Read/Write");
				}
			}
		}
		//讀圖集
		else if (iType == typeof(UIAtlas))
		{
			if (aResObj.Obj == null)
			{
				mAtlas = null;
				yield break;
			}
			else
			{
				mAtlas = Instantiate(aResObj.Obj) as UIAtlas;
			}
		}
		//讀音效
		else if (iType == typeof(AudioClip))
		{
			if (aResObj.Obj == null)
			{
				mTempAudio = null;
				yield break;
			}
			else
			{
				mTempAudio = Instantiate(aResObj.Obj) as AudioClip;
			}
		}
		// Any other iType keeps no clone, but the original is still released here.
		aResObj.DelObj();
		aResObj = null;
	}

	public Coroutine	Load(MonoBehaviour mono, string name, ResObj obj)
	{
		return mono.StartCoroutine(Load(name, obj, null, null, typeof(GameObject)));
	}

	public Coroutine		Load(MonoBehaviour mono, string name, ResObj obj, System.Type iType)
	{
		return mono.StartCoroutine(Load(name, obj, null, null, iType));
	}

	/// <summary>
	/// 讀資料的主程序
	/// </summary>
	/// <param name="name"></param>
	/// <param name="endevent"></param>
	/// <param name="errorevent"></param>
	/// <returns></returns>
	public IEnumerator Load(string name, ResObj obj, EndEvent endevent, ErrorEvent errorevent, System.Type iType, LoadType iLoadType = LoadType.None)
	{
		// The first caller starts the record read and sets the flag before yielding, so concurrent
		// callers skip this block and wait below.
		if (!mStartLoad)
		{
			mStartLoad = true;
			yield return StartCoroutine(RD.Load());
			mIsLoadOk = true;
		}

		//等Load Mafic 檔Ok
		while (!mIsLoadOk)
		{
			yield return null;
		}

		string str = string.Empty;
		Object reObj = null;
		// iLoadType overrides the platform choice unless it is None.
		LoadType type = GetLoadType();
		if (iLoadType != LoadType.None )
		{
			type = iLoadType;
		}
		switch (type)
		{
			case LoadType.Res:
				// The Res path waits one frame before the synchronous Resources.Load.
				yield return 0;
				str = FindResPath(name);
				if (str == string.Empty)
				{
					if (errorevent != null)
					{
						errorevent(ErrorType.NoBundleName);
					}

					yield break;
				}

				reObj = Resources.Load(str, iType);
				break;

			case LoadType.Ast:
				// FindABData returns the ABList entry, or a new unregistered one for a bundle not
				// yet seen.
				UseAstData ab = FindABData(name);
				str = FindABName(name);
				if (str == string.Empty)
				{
					if (errorevent != null)
					{
						errorevent(ErrorType.NoBundleName);
					}

					yield break;
				}

				switch (ab.ABType)
				{
					case ABLoadType.New:
						// The state change and registration come before the yield, so requests
						// arriving during the download see Loading instead of starting a second
						// download.
						ab.ABType = ABLoadType.Loading;
						ABList.Add(str, ab);
						WWW www = null;
						if (RMSGlobal.ChkWebPlayer() && mIsUseCache)
						{
							// The cache version comes from the record entry, or 1 when the entry
							// is missing.
							www = WWW.LoadFromCacheOrDownload(GetUrlPath(str), GetVersion(name));
						}
						else
						{
							www = new WWW(GetUrlPath(str));
						}
						yield return www;
						if (www.assetBundle == null)
						{
							// After a failed download the entry is removed and its state reset, so
							// a later request retries.
							ABList.Remove(str);
							ab.ABType = ABLoadType.New;
							yield break;
						}
						SaveWWW(www, str);
						// Waiters poll Bundle, which is set only after ABType becomes Ok.
						ab.ABType = ABLoadType.Ok;
						ab.Bundle = www.assetBundle;
						www.Dispose();
						reObj = ab.LoadBundle(name, iType);
						AddGetObj(str, reObj);
						break;

					case ABLoadType.Loading:
						if (endevent != null)
						{
							// A queued caller gets no result here: reObj stays null, the method
							// ends at the null check below, and SendTempData delivers the object
							// later.
							TempList.Add(new TempData(str, name, endevent));
						}
						else
						{
							while (ab.Bundle == null)
							{
								// The loading request reset the state after a failed download, so
								// this waiter stops instead of waiting forever.
								if (ab.ABType != ABLoadType.Loading)
								{
									yield break;
								}
								yield return new WaitForSeconds(0.1f);
							}

							reObj = ab.LoadBundle(name, iType);
							AddGetObj(str, reObj);
						}
						break;

					case ABLoadType.Ok:
						reObj = ab.LoadBundle(name, iType);
						AddGetObj(str, reObj);
						break;
				}
				break;
		}

		if (reObj == null)
		{
			yield break;
		}

		if (endevent != null)
		{
			endevent(reObj);
		}

		if (obj != null)
		{
			obj.Obj = reObj;
		}

		// Serves queued callbacks for this bundle now that it has loaded.
		SendTempData(str);
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// 同步讀資料
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public GameObject ResLoad(string name)
	{
		// Synchronous, Resources-only counterpart of Load; it records no use count and returns the
		// clone inactive.
		string res = RMS.Inst.FindResPath(name);
		GameObject tempObj = Instantiate(Resources.Load(res, typeof(GameObject))) as GameObject;
		tempObj.SetActive(false);
		return tempObj;
	}

	private void SendTempData(string str)
	{
		// The loop walks backwards so removing an entry does not shift entries not yet visited;
		// each callback served counts as one more use.
		for (int i = TempList.Count - 1; i >= 0; --i)
		{
			if (TempList[i].MainName == str)
			{
				Object aObj = FindABData(TempList[i].AstName).LoadBundle(TempList[i].AstName);
				TempList[i].TempEvent(aObj);
				AddGetObj(TempList[i].MainName, aObj);
				TempList.Remove(TempList[i]);
			}
		}
	}

	/// <summary>
	/// 增加有使用到的物件
	/// </summary>
	/// <param name="str"></param>
	/// <param name="obj"></param>
	private void AddGetObj(string str, Object obj)
	{
		if (obj != null)
		{
			// An object returned again increases its count; its first use records a count of 1 and
			// the bundle name.
			if (GetList.ContainsKey(obj))
			{
				GetList[obj].UseNum++;
			}
			else
			{
				GetList.Add(obj, new GetData(1, str));
			}
		}
		else
		{
			Debug.LogError("AddUseObj Error : " + str);
		}
	}

	/// <summary>
	/// 結束時必須要被呼叫的 function
	/// </summary>
	/// <param name="obj"></param>
	public void DestroyObj(Object obj)
	{
		string astName = string.Empty;
		LoadType ltp = GetLoadType();
		// In Res mode nothing is counted, so only the sweep below runs. Otherwise a tracked
		// object's count drops, and at zero its GetList entry is removed.
		if (ltp != LoadType.Res && GetList.ContainsKey(obj))
		{
			GetData data = GetList[obj];
			if ((--data.UseNum) <= 0)
			{
				astName = GetList[obj].AstName;
				GetList.Remove(obj);
				if (ChkABUse(astName))
				{
					ABList[astName].Bundle.Unload(false);
					ABList.Remove(astName);
				}
			}
		}
		else if (GetLoadType() == LoadType.Ast)
		{
			Debug.Log("ResourcesMag DestroyObj Not Find : " + obj.name);
		}

		// Runs on every call, whether the object is tracked or not.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// 檢查 AssetBundle 還有沒有被使略的物件
	/// </summary>
	/// <returns></returns>
	private bool ChkABUse(string str)
	{
        return false;
	}

	/// <summary>
	/// Later checks override earlier ones: iPhone, Android, Windows standalone and Windows web
	/// player give Res. Other platforms keep Ast unless ChkEditor is true while ChkWebPlayer is
	/// false.
	/// </summary>
	private LoadType GetLoadType()
	{
		LoadType type = LoadType.Ast;

		if (RMSGlobal.ChkEditor() && !RMSGlobal.ChkWebPlayer())
		{
			type = LoadType.Res;
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			type = LoadType.Res;
		}

		if (Application.platform == RuntimePlatform.Android)
		{
			type = LoadType.Res;
		}

		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			type = LoadType.Res;
		}

		if (Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			type = LoadType.Res;
		}
		return type;
	}

	private UseAstData FindABData(string name)
	{
		string str = FindABName(name);
		if (str != string.Empty && ABList.ContainsKey(str))
		{
			return ABList[str];
		}
		else
		{
			// This entry is not stored here; Load adds it to ABList when it starts the download.
			return new UseAstData();
		}
	}

	/// <summary>
	/// Copies the downloaded bundle bytes to temporaryCachePath/name, with no extension, unless
	/// saving is off, the build is a web player, or the file already exists; GetUrlPath prefers
	/// this copy next time. Write errors are logged, not thrown.
	/// </summary>
	private void SaveWWW(WWW www, string name)
	{
		if (!mIsSaveAB || www == null)
			return;

		if (RMSGlobal.ChkWebPlayer())
			return;

		if (ChkPersistentDataHaveAB(name))
			return;

		try
		{
			string s = Application.temporaryCachePath + "/" + name;
			using (BinaryWriter bs = new BinaryWriter(new FileStream(s, FileMode.Create)))
			{
				bs.Write(www.bytes);
			}
		}
		catch (System.Exception exc)
		{
			Debug.LogError("Save " + www.url + " failed. " + exc.Message);
		}
	}

	private bool ChkPersistentDataHaveAB(string name)
	{
		// Checks the same temporaryCachePath file that SaveWWW writes.
		bool mBool = false;
		if (!RMSGlobal.ChkWebPlayer())
		{
			mBool = File.Exists(Application.temporaryCachePath + "/" + name);
		}

		return mBool;
	}

	private bool ChkStreamingAssetsHaveAB(string name)
	{
		if (!RMSGlobal.ChkWebPlayer())
		{
			// Android always answers true here, so outside the web player GetUrlPath never reaches
			// the server on Android.
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					// For unity4.5f1p4 on Android, link ResourcesAssets_obb and ResoucesData_obb.zip when release
					return true;
				case RuntimePlatform.IPhonePlayer:
					return File.Exists(Application.dataPath + "/Raw/Bundle/" + name + RMSGlobal.ASSETBUNDLE_EXT);
				default:
					return File.Exists(Application.streamingAssetsPath + "/Bundle/" + name + RMSGlobal.ASSETBUNDLE_EXT);
			}
		}
		else
		{
			return false;
		}
	}

	private bool ChkAssectBundleversion()
	{
		return false;
	}

	private string GetUrlPath(string name)
	{
		// Order of preference: the saved cache copy, then the bundle shipped with the app, then
		// the server.
		string str = string.Empty;
		if (RMSGlobal.ChkWebPlayer())
		{
			str = GetServerUrl(name);
		}
		else
		{
			if (ChkPersistentDataHaveAB(name))
			{
				str = GetPersistentDataUrl(name);
			}
			else if (ChkStreamingAssetsHaveAB(name))
			{
				str = GetStreamingAssetsUrl(name);
			}
			else
			{
				str = GetServerUrl(name);
			}
		}

		return str;
	}

	private string GetServerUrl(string name)
	{
		string str = RMSGlobal.GetRMSPath();
		return str + RMSGlobal.ASSETBUNDLE_PATH + name + RMSGlobal.ASSETBUNDLE_EXT;
	}

	private string GetStreamingAssetsUrl(string name)
	{
		// These paths match the ones ChkStreamingAssetsHaveAB checks: Android reads from inside
		// the package through jar:file, and iPhone reads from dataPath/Raw.
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				return "jar:file://" + Application.dataPath + "!/assets/Bundle/" + name + RMSGlobal.ASSETBUNDLE_EXT;
			case RuntimePlatform.IPhonePlayer:
				return "file://" + Application.dataPath + "/Raw/Bundle/" + name + RMSGlobal.ASSETBUNDLE_EXT;
			default:
				return "file://" + Application.streamingAssetsPath + "/Bundle/" + name + RMSGlobal.ASSETBUNDLE_EXT;
		}
	}

	private string GetPersistentDataUrl(string name)
	{
		string str = "file://" + Application.temporaryCachePath + "/" + name;
		// AbsoluteUri percent-escapes characters such as spaces, so "my file" becomes "my%20file".
		System.Uri uri = new System.Uri(str);
		str = uri.AbsoluteUri;	//回復%符號
		return str;
	}

	private int GetVersion(string iName)
	{
		// The version feeds LoadFromCacheOrDownload; a missing entry falls back to 1.
		if (RD.ResDataAy().ContainsKey(iName))
		{
			return RD.ResDataAy()[iName].Version;
		}
		else
		{
			Debug.LogWarning("GetVersion Error Not Find : " + iName);
			return 1;
		}
	}

	private bool ChkStreamingAssetsHaveData(string name)
	{
		//检查使用ResMagData方式读取省了。直接使用ResData方式
		return true;
	}

	private string GetStreamingAssetsDataUrl(string name)
	{
		// Android gets a jar:file URL for WWW; other platforms get a plain path for StreamReader,
		// such as streamingAssetsPath + "/Foo.txt" for name "Foo".
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				return "jar:file://" + Application.dataPath + "!/assets/"
				+ name
				+ RMSGlobal.DATA_EXT;
			default:
				return Application.streamingAssetsPath + "/"
				+ name
				+ RMSGlobal.DATA_EXT;
		}
	}

	public bool ChkLoadEnd(string name)
	{
		// Res mode always reports done; otherwise the result is true only when the bundle is
		// registered and Ok, so a bundle never requested or whose download failed gives false.
		if (GetLoadType() == LoadType.Res)
		{
			return true;
		}

		string eName = FindABName(name);
		if (!ABList.ContainsKey(eName))
		{
			return false;
		}

		return ABList[eName].ABType == ABLoadType.Ok;
	}

	public void ShowDataCount()
	{
		Debug.Log("ABList Num : " + ABList.Count);
		Debug.Log("GetList Num : " + GetList.Count);
	}
}
