/*
 * Keeps the game's asset catalogue and fetches the bundles it lists. LoadAllAssets runs a patch
 * pass and then a resource-list pass. Each pass reads a remote list and a saved local list, queues
 * a download through RMSWebLoad for each bundle whose CRC differs, records finished files into
 * aLocalResourceList through WebRequestLoadEnd, and writes that list back to save storage.
 * Failures go into RMS.VersionState, which several passes test before starting and LoadAllAssets
 * tests at the end. LoadAsync and LoadResource pull single objects from bundles, sharing one
 * cached bundle per name, counting waiters, and unloading a bundle once nobody waits and it is not
 * locked.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using DG.Tweening;

/// <summary>
/// 資料管理器
/// R:Resource M:Manager S:System 資源管理系統 
/// </summary>
[Serializable]
public class RMSData
{
	//是否在讀取中
	private bool mLoadStarted = false;
	//是否讀取完畢
	private bool mLoadFinished = false;
	//加鎖的目錄清單
	private HashSet<string> mLockAssetsList = new HashSet<string>();
	//正在被讀取的WWW
	private Dictionary<string, UsingWWWInfo> mUsingWWWList = new Dictionary<string, UsingWWWInfo>();
	//正在被使用中的 assetBundle暫存列表
	private Dictionary<string, UsingAssetsInfo> mUsingAssetsList = new Dictionary<string, UsingAssetsInfo>();
	/// <summary>
	/// Per bundle name, how many LoadAsync or LoadResource calls are in flight; raised before the
	/// bundle is fetched and lowered, never below zero, after the asset request, and zero lets
	/// UnloadAssets run for an unlocked bundle.
	/// </summary>
	private Dictionary<string, int> mWaitingAssetsList = new Dictionary<string, int>();
	//資料列表
	public AssetInfoList assetInfoList = new AssetInfoList();
	//切換Scene的Async
    public AsyncOperation loadSceneAsyncOperation;
	//本機端的資料列表
	public AssetInfoList aLocalResourceList = null;
	//計算下載筆數用的
	public float totalFile = -1f;
	//已下載的檔案佔的大小
	public float downloadFile = 0f;
	
	// 獲取核心資料是否開始讀取
	public bool loadStarted { get { return mLoadStarted; } }
	
	// 獲取核心資料是否讀取完畢
	public bool loadFinished { get { return mLoadFinished; } }
    
    /// <summary>
    /// totalFile starts at -1 and only becomes positive once a pass counts bundles to fetch, so the
    /// guard returns 0 instead of dividing by zero or a negative; for example 3 of 12 gives 0.25.
    /// </summary>
    public float totalProgress { get { return this.totalFile > 0f ? this.downloadFile / this.totalFile : 0f; } }

    /// <summary>
    /// Resetting both flags makes the next LoadAllAssets call take the full load path instead of
    /// waiting; the catalogue itself is left as it is.
    /// </summary>
    public void ClearLoad()
    {
        this.mLoadStarted = this.mLoadFinished = false;
    } 
	
	/// <summary> 切換字串到最後出現指定字串 </summary> 
	/// <param name="path">字串</param> 
	/// <param name="kind">從 0 開始為截掉在後面 往後為前面</param> 
	public static string GetSubString(string path, string chkstr, int kind)
	{
		// A match at index 0 is treated like no match in both branches. With path "a/b/c.txt" and
		// "/", nPos is 3: kind -1 gives "a/b", kind 0 gives "/c.txt", kind 1 gives "c.txt".
		int nPos = path.LastIndexOf(chkstr);
		
		// A negative kind returns the part before the last match, or an empty string when there is
		// none.
		if(kind < 0)
		{
			if(nPos <= 0 )
			{
				return string.Empty;
			}
			else
			{
				return path.Substring(0, nPos);
			}
		}
		else
		{
			
			// A kind of 0 or more returns the tail starting kind characters after the match, or
			// the whole path when there is none; a kind past the end of the string makes Substring
			// throw.
			if(nPos <= 0 )
			{
				return path;
			}
			else
			{
				return path.Substring(nPos + kind);
			}
		}
	}
	
	/// <summary>
	/// 新增檔案列表
	/// </summary>
	/// <param name="key">檔案名稱</param>
	/// <param name="data">檔案資料</param>
	public void AddData(string key, AssetsInfo data)
	{
		// Keys stay unique: adding an existing key keeps the first entry and only logs a warning,
		// and any exception is caught and logged instead of reaching the caller.
		try
		{
            if (!this.assetInfoList.Infos.ContainsKey(key))
                this.assetInfoList.Infos.Add(key, data);
            else
                D.warn("Repeat to add : " + key);
		}
		catch
		{
			D.error("Add Data Error : " + key);
		}
	}
	
	/// <summary>
	/// 設定檔案列表內的CRC
	/// </summary>
	public void SetDataCRC(string key, long CRC)
	{
		// Unknown keys are ignored, so a CRC can only be set on an entry already in the catalogue.
		if(assetInfoList.Infos.ContainsKey(key))
			assetInfoList.Infos[key].CRC = CRC;
	}
	
	
	/// <summary>
	/// 讀取全部資料
	/// </summary>
	public IEnumerator LoadAllAssets()
	{
		// A caller arriving while a load runs only waits for it. Once finished, mLoadStarted stays
		// true, so a later call takes the else branch and reloads everything.
		if(mLoadStarted && !mLoadFinished)
		{
			while(!loadFinished) yield return null;
			
		}
		else
		{
			// Each pass below replaces assetInfoList with its own list.
			assetInfoList.Infos.Clear();
			mLoadStarted = true;
			// The patch pass, which may fall back to the base package, finishes before the
			// resource-list pass starts; each pass skips itself if an earlier one left
			// LoadDataError or SaveDataError.
			var execute = CoroutineMgr.StartCoroutineEx(LoadFromPatchData());
			yield return execute.coroutine;
			yield return CoroutineMgr.StartCoroutineEx(LoadFromAssetsBundle()).coroutine;
			
			// Error states are reported only after both passes have returned, each through its own
			// RMS handler.
			if(RMS.VersionState == EVersionState.LoadDataError)
			{
                RMS.LoadDataError();
			}
			
			if(RMS.VersionState == EVersionState.LoadCheckError)
			{
                RMS.LoadCheckError();
			}
			
            if (RMS.VersionState == EVersionState.SaveDataError)
			{
                RMS.SaveDataError();
			}
			
			// The CompressManager instance is released before the finished flag is set, so waiting
			// callers resume only after it is gone.
			Singleton<CompressManager>.DestroyInst();
			mLoadFinished = true;
		}
	}
	
	/// <summary>
	/// 首次建立
	/// </summary>
	private IEnumerator ExecuteLoadLocalBundleAndDownload()
	{
		//Get Local Server
		string streamfilepath = RMSGlobal.GetStreamingAssetsUrl("ResourceList.txt");
		// Seeds save storage from the list shipped in StreamingAssets. The shipped text stays
		// encrypted: it is decrypted only to check it has entries, and the raw text is what gets
		// copied.
		using(WWW streamwww = new WWW(streamfilepath))
		{
			yield return streamwww;
		
			if(string.IsNullOrEmpty(streamwww.error))
				assetInfoList = JsonConvert.DeserializeObject<AssetInfoList>(RMSGlobal.DESdecrypt(streamwww.text));
		
			// On a download error assetInfoList keeps its previous contents, so this check fails
			// only when that list is empty too.
			if(assetInfoList.Infos.Count == 0)
			{
				D.error("Load RMSData Error");
				RMS.VersionState = EVersionState.LoadCheckError;
				yield break;
			}
		
			// ResourceList.txt holds the saved catalogue and RC.txt the bundle version code it
			// belongs to.
			string resourcefilepath = RMSGlobal.GetSaveDataPath("ResourceList.txt");
			string rcfilepath = RMSGlobal.GetSaveDataPath("RC.txt");
			//檢查檔案是否存在
			if(File.Exists(resourcefilepath))
			{
				//讀取本機端的Json
				aLocalResourceList = null;
				using(WWW www = new WWW(RMSGlobal.GetSaveDataUrl("ResourceList.txt")))
				{
					yield return www;
            
					if(string.IsNullOrEmpty(www.error))
								aLocalResourceList = JsonConvert.DeserializeObject<AssetInfoList>(RMSGlobal.DESdecrypt(www.text));
				}
		
				//Load Local version
				string localversion = string.Empty;
				using(WWW www = new WWW(RMSGlobal.GetSaveDataUrl("RC.txt")))
				{
					yield return www;
					if(string.IsNullOrEmpty(www.error))
						localversion = www.text;
				}
		
				//比較版本
				if(localversion != ProjectDataManager.GetData().Bundle_Version_Code.ToString())
				{
					//刪除本機資料
					string[] persistentfiles = Directory.GetFiles(Application.persistentDataPath, "*.unity3d", SearchOption.AllDirectories);
					// A version mismatch removes the saved list and every .unity3d file under
					// persistentDataPath, then re-seeds both files from the shipped copy and the
					// current Bundle_Version_Code; a match writes nothing.
					File.Delete(resourcefilepath);
					foreach(var path in persistentfiles)
						File.Delete(path);
					//存取本機端版本
					using(StreamWriter sw = new StreamWriter(resourcefilepath))
					{
						sw.Write(streamwww.text);
					}
					
					using(StreamWriter sw = new StreamWriter(rcfilepath))
					{
						sw.Write(ProjectDataManager.GetData().Bundle_Version_Code.ToString());
					}
				}
			}
			else
			{
				//複製Streaming檔案
				using(StreamWriter sw = new StreamWriter(resourcefilepath))
				{
					// First run: the shipped list and the current version code become the starting
					// local state.
					sw.Write(streamwww.text);
				}
				
				//Update version
				using(StreamWriter sw = new StreamWriter(rcfilepath))
				{
					sw.Write(ProjectDataManager.GetData().Bundle_Version_Code.ToString());
				}
			}
		}
		
		// Runs after the using block, so streamwww is disposed before the download pass begins.
		yield return CoroutineMgr.StartCoroutineEx(LoadFromAssetsBundleToLocalBundle()).coroutine;
	}
	
    /// <summary>
    /// Same download pass as LoadFromAssetsBundle but without the switch to the base package, so
    /// each changed bundle is fetched on its own.
    /// </summary>
    private IEnumerator LoadFromAssetsBundleToLocalBundle()
	{
		// Nothing runs when an earlier pass left a load or save error.
		if(RMS.VersionState == EVersionState.LoadDataError || RMS.VersionState == EVersionState.SaveDataError)
				yield break;
		
		WWW www = new WWW(RMSGlobal.GetServerUrl("ResourceList.txt"));
		yield return www;
		
		assetInfoList = new AssetInfoList();
		// On a download error the list stays empty and the Count check below sets LoadCheckError.
		if(string.IsNullOrEmpty(www.error))
			assetInfoList = JsonConvert.DeserializeObject<AssetInfoList>(RMSGlobal.DESdecrypt(www.text));
		
		www.Dispose();
		www = null;
		
		//讀取本機端Json
		aLocalResourceList = null;
		string loadpath = "ResourceList.txt";
		// The local list is read only when the saved file is reported present; otherwise it stays
		// null and every entry counts as changed.
		if(RMSGlobal.ChkSaveDataHaveAB(loadpath))
        {
            www = new WWW(RMSGlobal.GetSaveDataUrl(loadpath));
            yield return www;
            if(string.IsNullOrEmpty(www.error))
                aLocalResourceList = JsonConvert.DeserializeObject<AssetInfoList>(RMSGlobal.DESdecrypt(www.text));
            www.Dispose();
            www = null;
        }
            	
		
		if(assetInfoList.Infos.Count == 0)
		{
			D.log("Load RMSData Error");
			RMS.VersionState = EVersionState.LoadCheckError;
			yield break;
		}
		
		//計算下載筆數區域
		bool needLoad = false;
		string aAssetName = string.Empty;
		HashSet<string> aDownloadedAssets = new HashSet<string>();
		// Only counts distinct bundle names to fetch: a file whose CRC matches its local entry is
		// skipped, and files sharing one AssetName count once. Files x and y in bundle B, with x
		// changed and y unchanged, give a total of 1.
		foreach(string aFileName in assetInfoList.Infos.Keys)
		{
			aAssetName = assetInfoList.Infos[aFileName].AssetName;
			if(aDownloadedAssets.Contains(aAssetName))
				continue;
			
			if(aLocalResourceList != null && aLocalResourceList.Infos.ContainsKey(aFileName))
			{
				if(assetInfoList.Infos[aFileName].CRC.Equals(aLocalResourceList.Infos[aFileName].CRC))
					continue;
			}
			aDownloadedAssets.Add(aAssetName);
		}
		
		totalFile = aDownloadedAssets.Count;
		downloadFile = 0;
		// Emptied so the second loop can reuse it to remember which bundles are already queued.
		aDownloadedAssets.Clear();
		
		//開始載入區域
		foreach(string aFileName in assetInfoList.Infos.Keys)
		{
			// An unchanged file is recorded at once; a changed file queues its bundle only the
			// first time that bundle name appears, and later files of the same bundle are recorded
			// as finished without waiting for that download.
			needLoad = true;
			aAssetName = assetInfoList.Infos[aFileName].AssetName;
			if(aDownloadedAssets.Contains(aAssetName))
				needLoad = false;
			
			if(aLocalResourceList != null && aLocalResourceList.Infos.ContainsKey(aFileName))
			{
				if(assetInfoList.Infos[aFileName].CRC.Equals(aLocalResourceList.Infos[aFileName].CRC))
				{
					WebRequestLoadEnd(ELoadFromType.Assets, aFileName, true);
					continue;
				}
			}
			
			if(needLoad)
			{
				D.log("NowDownLoad AssetBundle : " + aAssetName);
				aDownloadedAssets.Add(aAssetName);
				
				Main.GameState = EGameState.LoadAssets;
				
				// The file's Size is handed to the loader before its request is queued.
				Singleton<RMSWebLoad>.Inst.AddLoadSize((long)assetInfoList.Infos[aFileName].Size);
				Singleton<RMSWebLoad>.Inst.WebRequestLoad(ELoadFromType.Assets, aFileName, aAssetName, WebRequestLoadEnd);
				//wait a frame to make this run on MainThread
				yield return null;
			}
			else
			{
				WebRequestLoadEnd(ELoadFromType.Assets, aFileName, true);
			}
		}
		
		// Requests run inside RMSWebLoad with WebRequestLoadEnd as the callback; this pass polls
		// once per frame until the loader reports IsEnd.
		while(!Singleton<RMSWebLoad>.Inst.IsEnd)
            yield return null;
        
        //做成Json
        aLocalResourceList.Version = assetInfoList.Version;
        // The merged local list takes the server version and is saved encrypted as ResourceList,
        // so the next CRC comparison starts from it.
        SaveResourceList("ResourceList", JsonConvert.SerializeObject(aLocalResourceList, Newtonsoft.Json.Formatting.Indented), true);
		
		//attempt to reduce memory usage
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// 同步讀取資料
	/// </summary>
	private IEnumerator LoadFromAssetsBundle()
	{
		// Skipped when an earlier pass left a load or save error.
		if(RMS.VersionState == EVersionState.LoadDataError || RMS.VersionState == EVersionState.SaveDataError)
				yield break;
		
		//讀取Server端Json
		WWW www = new WWW(RMSGlobal.GetServerUrl("ResourceList.txt"));
		yield return www;
		// The server list is decrypted before parsing; a download error leaves it empty.
		assetInfoList = new AssetInfoList();
		if(string.IsNullOrEmpty(www.error))
			assetInfoList = JsonConvert.DeserializeObject<AssetInfoList>(RMSGlobal.DESdecrypt(www.text));
		
		www.Dispose();
		www = null;
		
		//讀取本機端Json
		aLocalResourceList = null;
		string loadpath = "ResourceList.txt";
		if(RMSGlobal.ChkSaveDataHaveAB(loadpath))
        {
            www = new WWW(RMSGlobal.GetSaveDataUrl(loadpath));
            yield return www;
            if(string.IsNullOrEmpty(www.error))
                aLocalResourceList = JsonConvert.DeserializeObject<AssetInfoList>(RMSGlobal.DESdecrypt(www.text));
            www.Dispose();
            www = null;
        }
            	
		
		if(assetInfoList.Infos.Count == 0)
		{
			D.log("Load RMSData Error");
			RMS.VersionState = EVersionState.LoadCheckError;
			yield break;
		}
		
		//計算下載筆數區域
		bool needLoad = false;
		string aAssetName = string.Empty;
		HashSet<string> aDownloadedAssets = new HashSet<string>();
		foreach(string aFileName in assetInfoList.Infos.Keys)
		{
			aAssetName = assetInfoList.Infos[aFileName].AssetName;
			if(aDownloadedAssets.Contains(aAssetName))
				continue;
			
			if(aLocalResourceList != null && aLocalResourceList.Infos.ContainsKey(aFileName))
			{
				if(assetInfoList.Infos[aFileName].CRC.Equals(aLocalResourceList.Infos[aFileName].CRC))
					continue;
			}
			aDownloadedAssets.Add(aAssetName);
		}
		
		// When 60 or more distinct bundles differ, this pass hands over to LoadFromBasePackage and
		// ends, skipping its own per-bundle download and the ResourceList save below.
		if(aDownloadedAssets.Count >= 60)
		{
			yield return CoroutineMgr.StartCoroutineEx(LoadFromBasePackage()).coroutine;
			yield break;
		}
		
		// Progress counters restart here, so totalProgress describes only the current pass.
		totalFile = aDownloadedAssets.Count;
		downloadFile = 0;
		aDownloadedAssets.Clear();
		
		//開始載入區域
		foreach(string aFileName in assetInfoList.Infos.Keys)
		{
			needLoad = true;
			aAssetName = assetInfoList.Infos[aFileName].AssetName;
			if(aDownloadedAssets.Contains(aAssetName))
				needLoad = false;
			
			if(aLocalResourceList != null && aLocalResourceList.Infos.ContainsKey(aFileName))
			{
				if(assetInfoList.Infos[aFileName].CRC.Equals(aLocalResourceList.Infos[aFileName].CRC))
				{
					WebRequestLoadEnd(ELoadFromType.Assets, aFileName, true);
					continue;
				}
			}
			
			if(needLoad)
			{
				D.log("NowDownLoad AssetBundle : " + aAssetName);
				aDownloadedAssets.Add(aAssetName);
				
				Main.GameState = EGameState.LoadAssets;
				
				Singleton<RMSWebLoad>.Inst.AddLoadSize((long)assetInfoList.Infos[aFileName].Size);
				Singleton<RMSWebLoad>.Inst.WebRequestLoad(ELoadFromType.Assets, aFileName, aAssetName, WebRequestLoadEnd);
				//wait a frame to make this run on MainThread
				yield return null;
			}
			else
			{
				WebRequestLoadEnd(ELoadFromType.Assets, aFileName, true);
			}
		}

		while(!Singleton<RMSWebLoad>.Inst.IsEnd)
            yield return null;
        
        //做成Json
        aLocalResourceList.Version = assetInfoList.Version;
        SaveResourceList("ResourceList", JsonConvert.SerializeObject(aLocalResourceList, Newtonsoft.Json.Formatting.Indented), true);
		
		//attempt to reduce memory usage
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// Patch pass: compares PatchDataList from the patch server with the saved BasePackageList,
	/// both parsed as plain JSON without decryption.
	/// </summary>
	private IEnumerator LoadFromPatchData()
	{
		if(RMS.VersionState == EVersionState.LoadDataError || RMS.VersionState == EVersionState.SaveDataError)
				yield break;
		
		//讀取Server端Json
		WWW www = new WWW(RMSGlobal.GetPatchDataUrl("PatchDataList.txt"));
		yield return www;
		assetInfoList = new AssetInfoList();
		if(string.IsNullOrEmpty(www.error))
			assetInfoList = JsonConvert.DeserializeObject<AssetInfoList>(www.text);
		
		www.Dispose();
		www = null;
		
		//讀取本機端Json
		aLocalResourceList = null;
		string loadpath = "BasePackageList.txt";
		if(RMSGlobal.ChkSaveDataHaveAB(loadpath))
        {
            www = new WWW(RMSGlobal.GetSaveDataUrl(loadpath));
            yield return www;
            if(string.IsNullOrEmpty(www.error))
                aLocalResourceList = JsonConvert.DeserializeObject<AssetInfoList>(www.text);
            www.Dispose();
            www = null;
        }
            	
		
		if(assetInfoList.Infos.Count == 0)
		{
			D.log("Load PatchDataList Error");
			RMS.VersionState = EVersionState.LoadCheckError;
			yield break;
		}

		// Falls back to the full base package when no saved base package list exists or its
		// Version is empty; patch entries are then not fetched in this pass.
		if(aLocalResourceList == null || aLocalResourceList.Version == string.Empty)
		{
			yield return CoroutineMgr.StartCoroutineEx(LoadFromBasePackage()).coroutine;
			yield break;
		}
		
		//計算下載筆數區域
		bool needLoad = false;
		string aAssetName = string.Empty;
		HashSet<string> aDownloadedAssets = new HashSet<string>();
		foreach(string aFileName in assetInfoList.Infos.Keys)
		{
			aAssetName = assetInfoList.Infos[aFileName].AssetName;
			if(aDownloadedAssets.Contains(aAssetName))
				continue;
			
			if(aLocalResourceList != null && aLocalResourceList.Infos.ContainsKey(aFileName))
			{
				if(assetInfoList.Infos[aFileName].CRC.Equals(aLocalResourceList.Infos[aFileName].CRC))
					continue;
			}
			aDownloadedAssets.Add(aAssetName);
		}
		
		totalFile = aDownloadedAssets.Count;
		downloadFile = 0;
		aDownloadedAssets.Clear();
		
		//開始載入區域
		foreach(string aFileName in assetInfoList.Infos.Keys)
		{
			needLoad = true;
			aAssetName = assetInfoList.Infos[aFileName].AssetName;
			if(aDownloadedAssets.Contains(aAssetName))
				needLoad = false;
			
			if(aLocalResourceList != null && aLocalResourceList.Infos.ContainsKey(aFileName))
			{
				if(assetInfoList.Infos[aFileName].CRC.Equals(aLocalResourceList.Infos[aFileName].CRC))
				{
					// Entries are recorded as PatchData, which WebRequestLoadEnd writes into
					// BasePackageList when asked to save.
					WebRequestLoadEnd(ELoadFromType.PatchData, aFileName, true);
					continue;
				}
			}
			
			if(needLoad)
			{
				D.log("NowDownLoad PatchData : " + aAssetName);
				aDownloadedAssets.Add(aAssetName);
				
				Main.GameState = EGameState.LoadAssets;
				
				Singleton<RMSWebLoad>.Inst.AddLoadSize((long)assetInfoList.Infos[aFileName].Size);
				Singleton<RMSWebLoad>.Inst.WebRequestLoad(ELoadFromType.PatchData, aFileName, aAssetName, WebRequestLoadEnd);

				//wait a frame to make this run on MainThread
				yield return null;
			}
			else
			{
				WebRequestLoadEnd(ELoadFromType.PatchData, aFileName, true);
			}
		}

		while(!Singleton<RMSWebLoad>.Inst.IsEnd)
            yield return null;
        
        //做成Json 合併PatchBasePackage
        aLocalResourceList.Version = assetInfoList.Version;
        SaveResourceList("BasePackageList", JsonConvert.SerializeObject(aLocalResourceList, Newtonsoft.Json.Formatting.Indented), false);
		
		//attempt to reduce memory usage
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	
	/// <summary>
	/// Full base package pass, entered from the patch pass or from the resource-list pass with 60
	/// or more changes; unlike those, it does not test VersionState first.
	/// </summary>
	private IEnumerator LoadFromBasePackage()
	{
		// Snapshot of the list current on entry: the patch list or the server resource list,
		// depending on the caller. This snapshot, not the downloaded base package list, is what
		// gets saved as BasePackageList at the end.
		AssetInfoList assetsinfolistsave = assetInfoList;
		
		//讀取Server端Json
		WWW www = new WWW(RMSGlobal.GetBasePackageUrl("BasePackageList.txt"));
		yield return www;
		assetInfoList = new AssetInfoList();
		
		if(string.IsNullOrEmpty(www.error))
			assetInfoList = JsonConvert.DeserializeObject<AssetInfoList>(www.text);
		
		www.Dispose();
		www = null;
		
		//讀取本機端Json
		aLocalResourceList = new AssetInfoList();
		string loadpath = "BasePackageList.txt";
		if(RMSGlobal.ChkSaveDataHaveAB(loadpath))
		{
			www = new WWW(RMSGlobal.GetSaveDataUrl(loadpath));
			yield return www;
			if(string.IsNullOrEmpty(www.error))
				aLocalResourceList = JsonConvert.DeserializeObject<AssetInfoList>(www.text);
			www.Dispose();
			www = null;
		}
		
		if(assetInfoList.Infos.Count == 0)
		{
			D.log("Load BasePackage List Error");
			RMS.VersionState = EVersionState.LoadCheckError;
			yield break;
		}
		
		//計算下載筆數區域
		bool needLoad = false;
		string aAssetName = string.Empty;
		HashSet<string> aDownloadedAssets = new HashSet<string>();
		foreach(string aFileName in assetInfoList.Infos.Keys)
		{
			aAssetName = assetInfoList.Infos[aFileName].AssetName;
			if(aDownloadedAssets.Contains(aAssetName))
				continue;
			
			if(aLocalResourceList != null && aLocalResourceList.Infos.ContainsKey(aFileName))
			{
				if(assetInfoList.Infos[aFileName].CRC.Equals(aLocalResourceList.Infos[aFileName].CRC))
					continue;
			}
			aDownloadedAssets.Add(aAssetName);
		}
		
		totalFile = aDownloadedAssets.Count;
		downloadFile = 0;
		aDownloadedAssets.Clear();
		
		//開始載入區域
		foreach(string aFileName in assetInfoList.Infos.Keys)
		{
			needLoad = true;
			aAssetName = assetInfoList.Infos[aFileName].AssetName;
			if(aDownloadedAssets.Contains(aAssetName))
				needLoad = false;
			
			if(aLocalResourceList != null && aLocalResourceList.Infos.ContainsKey(aFileName))
			{
				if(assetInfoList.Infos[aFileName].CRC.Equals(aLocalResourceList.Infos[aFileName].CRC))
				{
					WebRequestLoadEnd(ELoadFromType.BaseData, aFileName, true);
					continue;
				}
			}
			
			if(needLoad)
			{
				aDownloadedAssets.Add(aAssetName);
				D.log("NowDownLoad BasePackage : " + aAssetName);
				
				Main.GameState = EGameState.LoadAssets;

				Singleton<RMSWebLoad>.Inst.AddLoadSize((long)assetInfoList.Infos[aFileName].Size);
				Singleton<RMSWebLoad>.Inst.WebRequestLoad(ELoadFromType.BaseData, aFileName, aAssetName, WebRequestLoadEnd);

				//wait a frame to make this run on MainThread
				yield return null;
			}
			else
			{
				WebRequestLoadEnd(ELoadFromType.BaseData, aFileName, true);
			}
		}

		// After the loader finishes, the entry snapshot is written unencrypted, while
		// assetInfoList is left holding the base package list.
		while(!Singleton<RMSWebLoad>.Inst.IsEnd)
			yield return null;
		
		//做成Json
		SaveResourceList("BasePackageList", JsonConvert.SerializeObject(assetsinfolistsave, Newtonsoft.Json.Formatting.Indented), false);
		
		//attempt to reduce memory usage
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	
	
	/// <summary>
	/// 當讀取結束時執行
	/// </summary>
	private void WebRequestLoadEnd(ELoadFromType usetype, string filename, bool success, bool save = false)
	{
		// A failed request changes nothing, so the file stays out of the local list and counts as
		// changed on the next comparison.
		if(success)
		{
			if(aLocalResourceList == null)
			aLocalResourceList = new AssetInfoList();
		
			if(!aLocalResourceList.Infos.ContainsKey(filename))
			{
				// The entry comes from assetInfoList, so filename must be a key of the list the
				// current pass loaded; an existing local entry is overwritten with the server's
				// CRC.
				aLocalResourceList.Infos.Add(filename, assetInfoList.Infos[filename]);
			}
			else
			{
				aLocalResourceList.Infos[filename] = assetInfoList.Infos[filename];
			}
			
			// With save set, the list is written at once: base and patch entries go plain into
			// BasePackageList, resource entries encrypted into ResourceList.
			if(save)
			{
				switch(usetype)
				{
					case ELoadFromType.BaseData:
					case ELoadFromType.PatchData:
					SaveResourceList("BasePackageList", JsonConvert.SerializeObject(aLocalResourceList, Newtonsoft.Json.Formatting.Indented), false);
					break;
					case ELoadFromType.Assets:
					SaveResourceList("ResourceList", JsonConvert.SerializeObject(aLocalResourceList, Newtonsoft.Json.Formatting.Indented), true);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// 用異步的方式讀取 Prefab
	/// </summary>
	/// <param name="name">Prefab名稱</param>
	/// <param name="endAsyncEvent">讀取完成時的回呼</param>
	/// <param name="endload">讀取結束時執行</param>
	public IEnumerator LoadAsync(string name, EndAsyncEvent endAsyncEvent, Action endload)
	{
		//使用Resource資料夾
		if (RMSGlobal.LoadType == ELoadType.Resource)
		{
			// The one-frame wait keeps this path asynchronous, as the bundle path is.
			yield return null;
			
			UnityEngine.Object aObject = null;
			// name must be a catalogue key here; its Path is what Resources.Load uses.
			aObject = Resources.Load(assetInfoList.Infos[name].Path, typeof(UnityEngine.Object));
			
			if(endAsyncEvent != null)
				endAsyncEvent(name, aObject);
            
            if(endload != null)
                endload();

		}
		else //到這裡表示遊戲狀態為更新中或是更新結束
		{
			// Works per bundle, not per asset: all assets of one bundle share one UsingAssetsInfo
			// entry and one waiter count.
			string aAssetsName = assetInfoList.Infos[name].AssetName;
			
			// The count rises before any yield, so another caller finishing meanwhile cannot
			// unload the bundle this one still waits for.
			if(!mWaitingAssetsList.ContainsKey(aAssetsName)) mWaitingAssetsList.Add(aAssetsName, 0);
			mWaitingAssetsList[aAssetsName] += 1;
			
			if(!mUsingAssetsList.ContainsKey(aAssetsName)) mUsingAssetsList.Add(aAssetsName, new UsingAssetsInfo());
			// Only the first caller for a New entry downloads; callers arriving while it is
			// Loading poll each frame until it turns Ok, and an Ok entry goes straight to the
			// asset request. Calls A and B for assets of bundle ui raise the count to 2; A
			// downloads, B waits; after both finish the count reaches 0 and the bundle is unloaded
			// unless locked.
			switch(mUsingAssetsList[aAssetsName].State)
			{
				case ELoadState.New:
					mUsingAssetsList[aAssetsName].State = ELoadState.Loading;
					using (WWW www = new WWW(RMSGlobal.GetUrlPath(aAssetsName, ".unity3d")))
					{
						yield return www;
						mUsingAssetsList[aAssetsName].Asset = www.assetBundle;
						mUsingAssetsList[aAssetsName].State = ELoadState.Ok;
						www.Dispose();
					}
				break;
				
				case ELoadState.Loading:
					while(mUsingAssetsList[aAssetsName].State == ELoadState.Loading) yield return null;
				break;
			}
			
			
			// A missing bundle gives a null request; yielding it waits one frame and the callback
			// receives null.
			AssetBundleRequest request = mUsingAssetsList[aAssetsName].Asset ? mUsingAssetsList[aAssetsName].Asset.LoadAssetAsync(name, typeof(UnityEngine.Object)) : null;
			yield return request;
			
			// Callbacks run before the waiter count drops, so the bundle is still loaded while
			// they use the asset.
			if(endAsyncEvent != null)
				endAsyncEvent(name, request != null ? request.asset : null);
            
            if(endload != null)
                endload();
			
			//在此刪除資料
			mWaitingAssetsList[aAssetsName] = Mathf.Max(mWaitingAssetsList[aAssetsName] - 1, 0);
			
			//刪除未鎖定且無人等待的檔案
			if(!mLockAssetsList.Contains(aAssetsName) && mWaitingAssetsList[aAssetsName] <= 0) 
				UnloadAssets(aAssetsName);
		}
	}
	
	/// <summary>
	/// 讀取已經存在的Prefab路徑
	/// </summary>
	public IEnumerator LoadResource<T>(string name, RMSUnityObject resource)
	{
		// Cleared first, so a name missing from the catalogue leaves the caller with null.
		resource.data = null;
		//使用Resource資料夾
		if (RMSGlobal.LoadType == ELoadType.Resource)
		{
			if(!assetInfoList.Infos.ContainsKey(name))
				yield break;
			
			yield return null;
			// Resource mode loads with type T.
			resource.data = Resources.Load(assetInfoList.Infos[name].Path, typeof(T));
		}
		else //到這裡表示遊戲狀態為更新中或是更新結束
		{
			if(!assetInfoList.Infos.ContainsKey(name))
				yield break;
			
			//為了避免此Instanse整個被載入後讀取記憶體會無法被gc(garbage collector回收)
			//以同步方式會阻斷整個程式的流程..以異步方式來讀取
			string aAssetsName = assetInfoList.Infos[name].AssetName;
			
			// Same waiter counting and shared bundle states as LoadAsync, so both methods can wait
			// on one download.
			if(!mWaitingAssetsList.ContainsKey(aAssetsName)) mWaitingAssetsList.Add(aAssetsName, 0);
			mWaitingAssetsList[aAssetsName] += 1;
			
			if(!mUsingAssetsList.ContainsKey(aAssetsName)) mUsingAssetsList.Add(aAssetsName, new UsingAssetsInfo());
			switch(mUsingAssetsList[aAssetsName].State)
			{
				case ELoadState.New:
					D.log(string.Format("RMS.LoadEx <{0}> {1} New Load", typeof(T).ToString(), name));
					mUsingAssetsList[aAssetsName].State = ELoadState.Loading;
					using (WWW www = new WWW(RMSGlobal.GetUrlPath(aAssetsName, ".unity3d")))
					{
						yield return www;
						mUsingAssetsList[aAssetsName].Asset = www.assetBundle;
						mUsingAssetsList[aAssetsName].State = ELoadState.Ok;
						www.Dispose();
					}
				break;
				
				case ELoadState.Loading:
					while(mUsingAssetsList[aAssetsName].State == ELoadState.Loading) yield return null;
				break;
			}
			
			
			// Bundle mode asks for UnityEngine.Object whatever T is; T only matters for the log
			// text and for Resource mode.
			AssetBundleRequest request = mUsingAssetsList[aAssetsName].Asset ? mUsingAssetsList[aAssetsName].Asset.LoadAssetAsync(name, typeof(UnityEngine.Object)) : null;
			yield return request;
			resource.data = request != null ? request.asset : null;
			
			//在此刪除資料
			mWaitingAssetsList[aAssetsName] = Mathf.Max(mWaitingAssetsList[aAssetsName] - 1, 0);
			
			//刪除未鎖定且無人等待的檔案
			if(!mLockAssetsList.Contains(aAssetsName) && mWaitingAssetsList[aAssetsName] <= 0) 
				UnloadAssets(aAssetsName);
		}
	}
	
	/// <summary>
	/// 選擇錯誤訊息
	/// </summary>
	private void SelectErrorState(string errorStr)
	{
		// Error text containing Disk full or Sharing violation becomes SaveDataError, which makes
		// the later passes skip; anything else becomes LoadCheckError.
		if(errorStr.IndexOf("Disk full") >= 0 || errorStr.IndexOf("Sharing violation") >= 0)
			RMS.VersionState = EVersionState.SaveDataError;
		else
			RMS.VersionState = EVersionState.LoadCheckError;
	}
	
	/// <summary>
	/// 儲存設定檔
	/// </summary>
	private void SaveResourceList(string path, string datas, bool isCrypt = false)
	{
		// .txt is appended and StreamWriter overwrites any existing file; the calls here encrypt
		// ResourceList but not BasePackageList.
		string savepath = RMSGlobal.GetSaveDataPath(path+".txt");
		using(StreamWriter sw = new StreamWriter(savepath))
		{
			if(isCrypt)
				sw.Write(RMSGlobal.DEScrypt(datas));
			else
				sw.Write(datas);
		}
	}
	
	/// <summary>
	/// 刪除使用的檔案資料
	/// </summary>
	private void UnloadAssets(string assetsName)
	{
		// Unload(false) frees the bundle but keeps objects already loaded from it; removing the
		// entry means the next request starts from New and downloads again. An entry whose Asset
		// is null is kept.
		if(mUsingAssetsList.ContainsKey(assetsName) && mUsingAssetsList[assetsName].Asset)
		{
			//只刪除asset檔 不會刪除下面使用的物件 例如Texture
			mUsingAssetsList[assetsName].Asset.Unload(false);
			//刪除列表中紀錄
			mUsingAssetsList.Remove(assetsName);
		}
		
		// Any WWW stored under the same name is disposed and dropped as well.
		if(mUsingWWWList.ContainsKey(assetsName) && mUsingWWWList[assetsName].www != null)
		{
			mUsingWWWList[assetsName].www.Dispose();
			//刪除列表中紀錄
			mUsingWWWList.Remove(assetsName);
		}
	}
	
	/// <summary>
	/// 鎖定以讀取的檔案資料
	/// </summary>
	public void Lock(string assetsName)
	{
		//已加入鎖定列表中
		if(!mLockAssetsList.Contains(assetsName))
			mLockAssetsList.Add(assetsName);
	}
	
	/// <summary>
	/// 解除鎖定以讀取的檔案資料
	/// </summary>
	public void UnLock(string assetsName)
	{
		//已存在於鎖定的列表中才能解鎖這個bundle資源
		if(mLockAssetsList.Contains(assetsName))
		{
			//已加入鎖定列表中
			mLockAssetsList.Remove(assetsName);
			// Unlocking unloads at once without looking at the waiter count; a name that was never
			// locked is left alone.
			UnloadAssets(assetsName);
		}
	}
}
