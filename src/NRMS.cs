/*
 * Keeps a downloaded map bundle in step with a server record and then loads it into the scene.
 * CheckDownload reads the local ResMagData.txt record and fetches the server copy from a path
 * chosen by the myLevelRecord flags. It downloads the map's .unity3d file when its entry is new or
 * differs in MD5 or AstDate, and rewrites the local record only after that download succeeds.
 * Every fetch goes through DirectDownloadFile, which hands results back through the shared
 * mTempBytes and bDownloadOK fields, so only one fetch may run at a time. LoadMap later reads the
 * saved file, applies its lightmap and instantiates the map object.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using LitJson;
using System.Collections.Generic;
using LorletixSdk;

public class NRMS : MonoSingleton<NRMS>
{
    #region public valuable
    /// <summary>
    /// Set true only by CheckDownload, after a new map file is saved and recorded; this class never
    /// resets it.
    /// </summary>
    public	bool	isNeedDownload;

    /// <summary>
    /// Set true when CheckDownload ends, whether or not the map download succeeded, so it marks
    /// completion, not success.
    /// </summary>
    public	bool	IsDownloadOK;
    public	bool	IsLoadMapOK;

    /// <summary>
    /// Result of the latest fetch: DownloadFile clears it, and DirectDownloadFile sets it only
    /// after the bytes arrive and any save completes.
    /// </summary>
    public	bool	bDownloadOK;
    #endregion
    #region private valuable
    /// <summary>
    /// Bytes of the latest fetch, or null when it failed; DirectDownloadFile nulls it before each
    /// request, so a failed fetch never leaves an earlier file's bytes here.
    /// </summary>
    private	byte[]	mTempBytes;

    /// <summary>
    /// Map name to record entry, read from the player's ResMagData.txt; this field and mNetRes,
    /// which holds the server copy, are cleared and refilled on each CheckDownload call.
    /// </summary>
    private	Dictionary<string, ResData>	mLocalRes = new Dictionary<string, ResData>();
    private	Dictionary<string, ResData>	mNetRes = new Dictionary<string, ResData>();

    private	AssetBundle	mTempBundle;

    //紀錄資源包的版本號
    public	string	mVer = "4.3";
    #endregion
    #region main
    public	IEnumerator	Initial()
    {
        DontDestroyOnLoad(this);
		// Replaces the field's initial value; the fallback server path in CheckDownload embeds
		// mVer, so this must run before CheckDownload for that path to use it.
		mVer = "4.6";
		yield break;
    }

    public IEnumerator CheckDownload(string iMapName){
        //清空玩家檔案紀錄表
        mLocalRes.Clear();
        //清空FTP檔案紀錄表
        mNetRes.Clear();

        JsonData aJD = new JsonData();
        //下載本地紀錄檔，檢查玩家端是否已下載需要的檔案
        yield return StartCoroutine(DirectDownloadFile(Application.persistentDataPath + "/", "ResMagData.txt", string.Empty, true));

        //解析資料
        if(mTempBytes != null){
            // Reached only when the local record was read; with no local file, mLocalRes stays
            // empty and every server entry counts as new.
            using(MemoryStream ms = new MemoryStream(mTempBytes)) {
                using(StreamReader reader = new StreamReader(ms, Encoding.UTF8)) {
                    string jsonStr = reader.ReadToEnd();
                    mLocalRes = JsonMapper.ToObject<Dictionary<string, ResData>>(jsonStr);
                }
            }
        }

        //判斷下載檔案路徑
        if(myLevelRecord.FTP_Tencent){
            // Only one server is used: the first flag that is set wins, in the order tested, and
            // the same order picks the bundle path further down.
            Debuger.Log("FTP大陸正式版");
            yield return StartCoroutine(DownloadFile("http://bdyupd.patch-cn.example/bdyftp//Android/", "ResMagData.txt", string.Empty));
        }else if(myLevelRecord.FTP_TW){
            Debuger.Log("FTP台灣正式版");
            yield return StartCoroutine(DownloadFile("http://203.0.113.58/bdyftp//Android/", "ResMagData.txt", string.Empty));
        }else if(myLevelRecord.FTP_Global){
            Debuger.Log("FTP國際正式版");
            yield return StartCoroutine(DownloadFile("http://badopatch.publisher.example/bado//Android/", "ResMagData.txt", string.Empty));
        }else{
            Debuger.Log("FTP內測版");
            // The fallback path includes mVer, so with mVer "4.6" the record comes from the
            // 4.6/Android/ folder.
            yield return StartCoroutine(DownloadFile("http://203.0.113.153:8080/Bado/" + mVer + "/Android/", "ResMagData.txt", string.Empty));
        }        

        //解析資料
        if(mTempBytes != null){
            // mTempBytes now holds only the server record, because DirectDownloadFile cleared the
            // local bytes before fetching. If all five attempts failed, it is null, mNetRes stays
            // empty, and no map is downloaded.
            using(MemoryStream ms = new MemoryStream(mTempBytes)) {
                using(StreamReader reader = new StreamReader(ms, Encoding.UTF8)) {
                    string jsonStr = reader.ReadToEnd();
                    mNetRes = JsonMapper.ToObject<Dictionary<string, ResData>>(jsonStr);
                }
            }
        }
        //若FTP上有指定物件檔案，則開始進行指定檔案的下載處理
        if(mNetRes.ContainsKey(iMapName)){
            // A download is needed when the entry is missing locally or when either MD5 or AstDate
            // differs; Version is not compared.
            bool bNeedDownload = false;

            //若玩家端本地也有記錄該檔案
            if(mLocalRes.ContainsKey(iMapName)){
                //比較兩邊檔案MD5
                if(mNetRes[iMapName].MD5 != mLocalRes[iMapName].MD5){
                    bNeedDownload = true;
                }

                //比較兩邊檔案更新時間
                if(mNetRes[iMapName].AstDate != mLocalRes[iMapName].AstDate){
                    bNeedDownload = true;
                }
            }else{
                bNeedDownload = true;
            }

            //經比對後發現要進行更新處理
            if(bNeedDownload){
                Debug.Log("*******準備從FTP下載檔案*******:" + iMapName);

                //判斷下載檔案路徑
                if(myLevelRecord.FTP_Tencent){
                    Debuger.Log("FTP大陸正式版");
                    // The bundle is saved as persistentDataPath/<map>.unity3d, the same path that
                    // LoadMap reads.
                    yield return StartCoroutine(DownloadFile("http://bdyupd.patch-cn.example/bdyftp//Android/", iMapName + ".unity3d", Application.persistentDataPath + "/"));
                }else if(myLevelRecord.FTP_TW){
                    Debuger.Log("FTP台灣正式版");
                    yield return StartCoroutine(DownloadFile("http://203.0.113.58/bdyftp//Android/", iMapName + ".unity3d", Application.persistentDataPath + "/"));
                }else if(myLevelRecord.FTP_Global){
                    Debuger.Log("FTP國際正式版");
                    yield return StartCoroutine(DownloadFile("http://badopatch.publisher.example/bado/Android/", iMapName + ".unity3d", Application.persistentDataPath + "/"));
                }else{
                    Debuger.Log("FTP內測版");
                    yield return StartCoroutine(DownloadFile("http://203.0.113.153:8080/Bado/" + mVer + "/Android/", iMapName + ".unity3d", Application.persistentDataPath + "/"));
                }                
                // A failed map download ends here before the record is touched, so the next call
                // still sees the old or missing entry and tries again.
                if(!bDownloadOK){
                    IsDownloadOK = true;
                    yield break;
                }

                //存起來
                if(mLocalRes.ContainsKey(iMapName)){
                    mLocalRes.Remove(iMapName);
                }
                mLocalRes.Add(iMapName, mNetRes[iMapName]);

                //寫回本地紀錄檔ResMagData.txt
                using(StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/ResMagData.txt")){
                    // The whole local table is rewritten, which keeps the entries for other maps.
                    string str = JsonMapper.ToJson(mLocalRes);
                    writer.Write(str);
                }
                //打開下次要進地圖前就要先讀取的旗標
                isNeedDownload = true;
            }

        }
        IsDownloadOK = true;
        yield break;
    }

    /// <summary>
    /// Retries DirectDownloadFile up to five times: aTry is compared before it is incremented, so
    /// attempts run at aTry 0 through 4 and the check at 5 stops the loop. Each failure waits one
    /// second, and each pass waits one more frame. Callers read bDownloadOK and mTempBytes
    /// afterward.
    /// </summary>
    public	IEnumerator	DownloadFile(string iPath, string iFileName, string iSavePath = "")
    {
        bDownloadOK = false;
        int aTry = 0;
        while(true){
            if(bDownloadOK || aTry++ == 5){
                break;
            }else{
                yield return StartCoroutine(DirectDownloadFile(iPath, iFileName, iSavePath));
                if(!bDownloadOK){
                    yield return new WaitForSeconds(1.0f);
                }
            }
            yield return new WaitForEndOfFrame();
        }
        yield break;
    }

    /// <summary>
    /// With ibLocalFile set, the disk path is turned into an absolute file URI through System.Uri
    /// so that WWW can read it. On error the method logs and returns, leaving mTempBytes null and
    /// bDownloadOK unchanged.
    /// </summary>
    public	IEnumerator	DirectDownloadFile(string iPath, string iFileName, string iSavePath = "", bool ibLocalFile = false)
    {
        mTempBytes = null;

        string aFilePath = iPath + iFileName;
        if(ibLocalFile){
            System.Uri uri = new System.Uri(iPath + iFileName);
            aFilePath = uri.AbsoluteUri;
        }
        Debug.Log(aFilePath);
        WWW aWWW = new WWW(aFilePath);
        yield return aWWW;

        //檢查錯誤
        if(aWWW.error != null){
            Debug.LogWarning(aWWW.error);
            yield break;
        }

        //暫存bytes
        mTempBytes = aWWW.bytes;

        //開檔
        if(iSavePath != string.Empty){
            // The raw bytes are written through the writer's BaseStream, so no text encoding is
            // applied, and false overwrites any earlier file. An empty iSavePath, as used for the
            // record files, skips saving.
            using(MemoryStream aMS = new MemoryStream(aWWW.bytes)){
                using(StreamWriter aFS = new StreamWriter(iSavePath + iFileName, false)){
                    aFS.BaseStream.Write(aWWW.bytes, 0, aWWW.bytes.Length);  
                }
            }  
        }
        //釋放記憶體
        aWWW.Dispose();
        aWWW = null;

        bDownloadOK = true;
        yield break;
    }

    /// <summary>
    /// Loads the file saved by CheckDownload; an error leaves the scene unchanged but still sets
    /// IsLoadMapOK, so that flag marks completion, not success.
    /// </summary>
    public	IEnumerator	LoadMap(string iMapName)
    {
        //取得load地圖的路徑，準備載入地圖
        string aPath = Application.persistentDataPath + "/"  + iMapName + ".unity3d";
        System.Uri uri = new System.Uri(aPath);
        string aFilePath = uri.AbsoluteUri;	

        //讀取地圖
        WWW aWWW = new WWW(aFilePath);
        yield return aWWW;

        //檢查是否讀取成功，否則顯示錯誤訊息
        if(aWWW.error != null){
            Debug.LogWarning(aWWW.error);
            IsLoadMapOK = true;
            yield break;
        }

        //設置光照圖
        List<LightmapData> arrld = new List<LightmapData>();
        // A single LightmapData built from the bundle's textures becomes the only lightmap entry,
        // in Dual mode.
        LightmapData ld = new LightmapData();
        ld.lightmapFar = aWWW.assetBundle.Load("LightmapFar-0", typeof(Texture2D)) as Texture2D;
        ld.lightmapNear = aWWW.assetBundle.Load("LightmapFar-0", typeof(Texture2D)) as Texture2D;
        arrld.Add(ld);
        LightmapSettings.lightmapsMode = LightmapsMode.Dual;
        LightmapSettings.lightmaps = arrld.ToArray();

        //示範用，在程式裡動態取得正確的檔名
        GameObject aObj = Instantiate(aWWW.assetBundle.Load(iMapName)) as GameObject;

        //讀取完畢即釋放記憶體
        aWWW.assetBundle.Unload(false);
        //釋放記憶體
        aWWW.Dispose();
        // Unload(false) above frees the bundle's file data, while the instantiated map and the
        // loaded lightmap textures stay in use.
        aWWW = null;
        IsLoadMapOK = true;
        yield break;
    }
    #endregion
}
