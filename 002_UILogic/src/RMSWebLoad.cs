/*
 * Downloads compressed packages over HTTP or HTTPS into the persistent data folder, then
 * decompresses them one at a time and reports each result to a callback. WebRequestLoad builds a
 * RequestState and starts an asynchronous response, and ReadCallBack streams the body in
 * BUFFER_SIZE chunks into a temporary file. At end of stream EndLoad marks the request LoadEnd and
 * lowers a shared pending count, and the game state switches to Decompress when that count reaches
 * zero. A caller polls IsEnd, which starts a decompress coroutine for one finished request at a
 * time and turns any recorded network exception into a full reset with a LoadDataError version
 * state.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Per-download state, kept in RMSWebLoad's list from WebRequestLoad until its decompression
/// finishes; mNowtype moves from Loading to LoadEnd to End.
/// </summary>
public class RequestState
{
    public ERequestType mNowtype;
    public ELoadFromType mLoadtype;
    public byte[] mBufferRead;
    public HttpWebRequest mRequest;
    public WebResponse mResponse;
    public Stream mResponseStream;
    public string mLoadPath;
    public string mSavePath;
    public FileStream mSaveStream;
    public Stopwatch mStopwatch;
    public string mFileName;
    public string mAssetName;
    /// <summary>
    /// Called after decompression with the load type, the file name and two true flags.
    /// </summary>
    public Action<ELoadFromType, string, bool, bool> mCallback;
    public RequestState(ELoadFromType usetype, string filename, string assetname, Action<ELoadFromType, string, bool, bool> callback)
    {
        mNowtype = ERequestType.Loading;
        mLoadtype = usetype;
        // One buffer is reused for every chunk read, so each chunk must be written out before the
        // next BeginRead.
        mBufferRead = new byte[RMSWebLoad.BUFFER_SIZE];
        mRequest = null;
        mResponse = null;
        mResponseStream = null;
        // Only these three load types get paths; any other type leaves mLoadPath and mSavePath
        // null. All three save to a ZFP_FORMA file, although Assets is fetched with
        // RESOURCES_EXTENSION.
        switch (mLoadtype)
        {
            case ELoadFromType.BaseData:
                mLoadPath = RMSGlobal.GetBasePackageUrl(assetname + RMSGlobal.ZFP_FORMA);
                mSavePath = string.Format("{0}/{1}{2}", Application.persistentDataPath, assetname, RMSGlobal.ZFP_FORMA);
                break;
            case ELoadFromType.PatchData:
                mLoadPath = RMSGlobal.GetPatchDataUrl(assetname + RMSGlobal.ZFP_FORMA);
                mSavePath = string.Format("{0}/{1}{2}", Application.persistentDataPath, assetname, RMSGlobal.ZFP_FORMA);
                break;
            case ELoadFromType.Assets:
                mLoadPath = RMSGlobal.GetServerUrl(assetname + RMSGlobal.RESOURCES_EXTENSION);
                mSavePath = string.Format("{0}/{1}{2}", Application.persistentDataPath, assetname, RMSGlobal.ZFP_FORMA);
                break;
        }
        mSaveStream = null;
        mStopwatch = new Stopwatch();
        mFileName = filename;
        mAssetName = assetname;
        mCallback = callback;
    }

    /// <summary>
    /// Restarts the timer; RespCallback calls this once the response arrives.
    /// </summary>
    public void StartLoad()
    {
        mStopwatch.Reset();
        mStopwatch.Start();
    }

    /// <summary>
    /// Runs on the read callback's thread. Clear flushes and closes the save file, so DeCompress
    /// can open it, and LoadEnd is the state IsEnd looks for.
    /// </summary>
    public void EndLoad()
    {
        D.log("End Load : " + mFileName);
        mStopwatch.Stop();
        Clear();
        mNowtype = ERequestType.LoadEnd;
        RMSWebLoad.ChangeToDeCompress();
    }

    /// <summary>
    /// Reads the whole temporary file into memory and waits for the LZ4 coroutine. BaseData and
    /// PatchData pass only the bytes, while Assets also passes a destination path with
    /// RESOURCES_EXTENSION.
    /// </summary>
    public IEnumerator DeCompress()
    {
        using (FileStream read = new FileStream(mSavePath, FileMode.Open))
        {
            using (BinaryReader br = new BinaryReader(read))
            {
                switch (mLoadtype)
                {
                    case ELoadFromType.BaseData:
                    case ELoadFromType.PatchData:
                        yield return CoroutineMgr.StartCoroutineEx(Singleton<CompressManager>.Inst.DataReadAndDeCompress(br.ReadBytes((int)read.Length), eCompress.LZ4)).coroutine;
                        break;
                    case ELoadFromType.Assets:
                        yield return CoroutineMgr.StartCoroutineEx(Singleton<CompressManager>.Inst.Decompress(br.ReadBytes((int)read.Length), RMSGlobal.GetSaveDataPath(mAssetName + RMSGlobal.RESOURCES_EXTENSION), eCompress.LZ4)).coroutine;
                        break;
                }
            }
        }
        D.log("DeCompress End : " + mAssetName);
        // Clear(true) sets End and calls Remove, which counts this file as decompressed and clears
        // mIsDeCompress so IsEnd can start the next one.
        Clear(true);
        // The temporary download is deleted only after the using blocks have closed it.
        File.Delete(mSavePath);
        if (mCallback != null)
        {
            mCallback(mLoadtype, mFileName, true, true);
        }
    }

    /// <summary>
    /// Releases network and file handles and nulls the buffer and stopwatch, so the request cannot
    /// read any further. Only the end of DeCompress passes isend, which also removes the request
    /// from the list.
    /// </summary>
    public void Clear(bool isend = false)
    {
        mStopwatch = null;
        mBufferRead = null;
        if (mRequest != null)
        {
            mRequest.Abort();
        }
        mRequest = null;
        if (mResponse != null)
        {
            mResponse.Close();
        }
        mResponse = null;
        if (mResponseStream != null)
        {
            mResponseStream.Close();
        }
        mResponseStream = null;
        if (mSaveStream != null)
        {
            mSaveStream.Flush();
            mSaveStream.Close();
        }
        mSaveStream = null;
        if (isend)
        {
            mNowtype = ERequestType.End;
            Singleton<RMSWebLoad>.Inst.Remove(this);
        }
    }
}

public class RMSWebLoad : Singleton<RMSWebLoad>
{
    /// <summary>
    /// Used both as the buffer length in RequestState and as the read count in BeginRead, so the
    /// two stay equal.
    /// </summary>
    public static int BUFFER_SIZE = 10240;
    /// <summary>
    /// Static list shared by every caller; IsEnd scans it for finished downloads.
    /// </summary>
    private static List<RequestState> mRequestList = new List<RequestState>();
    /// <summary>
    /// Set by the first IsEnd poll; before that LoadProgress reports 0 while sizes are still being
    /// added.
    /// </summary>
    private static bool mIsAddEnd = false;
    /// <summary>
    /// Number of requests still downloading, changed with Interlocked because read callbacks run on
    /// other threads.
    /// </summary>
    private static int mLoadCount = 0;
    private static long mAllLoadSize = 0;
    private static long mLoadingSize = 0;
    /// <summary>
    /// These two count files, not bytes: one per finished download and one per finished
    /// decompression.
    /// </summary>
    private static float mAllDecompressSize = 0;
    private static float mDecompressingSize = 0;
    private bool mIsDeCompress = false;
    private bool mIsLoadError = false;
    private string mErrorMsg = string.Empty;
    private CoroutineMgr.CoroutineEx mCoroutine = null;

    public RMSWebLoad() { }

    /// <summary>
    /// Converts bytes to MiB with one decimal, e.g. 5242880 gives "5.0".
    /// </summary>
    public static string AllLoadSzie
    {
        get
        {
            double loadingsize = (double)mAllLoadSize;
            loadingsize /= 1048576.0;
            return string.Format("{0:F1}", loadingsize);
        }
    }

    public static string LoadingSize
    {
        get
        {
            double loadingsize = (double)mLoadingSize;
            loadingsize /= 1048576.0;
            return string.Format("{0:F1}", loadingsize);
        }
    }

    public static void ChangeToDeCompress()
    {
        // The decompress total grows as each download finishes, so DecompressProgress can go down
        // as well as up while downloads continue.
        mAllDecompressSize++;
        if (System.Threading.Interlocked.Decrement(ref mLoadCount) == 0)
        {
            Main.GameState = EGameState.Decompress;
        }
    }

    public static float AllDecompressSize
    {
        get { return mAllDecompressSize; }
    }

    public static float DecompressingSize
    {
        get { return mDecompressingSize; }
    }

    /// <summary>
    /// Ratio of bytes received to the total given through AddLoadSize, e.g. 2621440 of 10485760
    /// gives 0.25. The total comes only from AddLoadSize, not from the responses.
    /// </summary>
    public static float LoadProgress
    {
        get
        {
            if (!mIsAddEnd)
            {
                return 0f;
            }
            double num1 = (double)mLoadingSize;
            double num2 = (double)mAllLoadSize;
            if (num2 == 0.0)
            {
                return 0f;
            }
            return (float)(num1 / num2);
        }
    }

    /// <summary>
    /// Ratio of decompressed files to finished downloads, e.g. 1 of 4 gives 0.25; returns 0 before
    /// any download ends.
    /// </summary>
    public static float DecompressProgress
    {
        get
        {
            float num1 = mDecompressingSize;
            float num2 = mAllDecompressSize;
            if (num2 == 0)
            {
                return 0f;
            }
            return num1 / num2;
        }
    }

    public void AddLoadSize(long size)
    {
        mAllLoadSize += size;
    }

    /// <summary>
    /// A polled getter with side effects. An empty list resets all counters and reports true, which
    /// also happens if it is polled before any WebRequestLoad. A recorded error triggers LoadError
    /// and reports true. Otherwise it starts at most one decompression and reports false.
    /// </summary>
    public bool IsEnd
    {
        get
        {
            if (!mIsAddEnd)
            {
                mIsAddEnd = true;
            }
            if (mRequestList.Count == 0)
            {
                ClearAll();
                return true;
            }

            if (mIsLoadError)
            {
                LoadError();
                return true;
            }

            if (!mIsDeCompress)
            {
                for (int i = 0; i < mRequestList.Count; i++)
                {
                    if (mRequestList[i].mNowtype == ERequestType.LoadEnd)
                    {
                        mIsDeCompress = true;
                        // The coroutine is kept so that LoadError can stop it.
                        mCoroutine = CoroutineMgr.StartCoroutineEx(mRequestList[i].DeCompress());
                        break;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Reached only from Clear(true) at the end of DeCompress.
    /// </summary>
    public void Remove(RequestState info)
    {
        mIsDeCompress = false;
        mRequestList.Remove(info);
        mDecompressingSize++;
    }

    /// <summary>
    /// Always clears and removes index 0, once per entry present at the start. The counters are
    /// reset, but mIsAddEnd keeps its value.
    /// </summary>
    public static void ClearAll()
    {
        int max = mRequestList.Count;
        for (int i = max; i > 0; i--)
        {
            mRequestList[0].Clear();
            mRequestList.RemoveAt(0);
        }
        mLoadCount = 0;
        mAllLoadSize = 0;
        mLoadingSize = 0;
        mAllDecompressSize = 0;
        mDecompressingSize = 0;
    }

    public void WebRequestLoad(ELoadFromType usetype, string filename, string assetname, Action<ELoadFromType, string, bool, bool> callback)
    {
        D.log("Add Loading : " + assetname);
        RequestState reqinfo = new RequestState(usetype, filename, assetname, callback);
        // For HTTPS the certificate callback is set on ServicePointManager, which covers the whole
        // process, and the request uses HTTP 1.0.
        if (reqinfo.mLoadPath.StartsWith("https", StringComparison.OrdinalIgnoreCase))
        {
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            reqinfo.mRequest = WebRequest.Create(reqinfo.mLoadPath) as HttpWebRequest;
            reqinfo.mRequest.ProtocolVersion = HttpVersion.Version10;
        }
        else
        {
            reqinfo.mRequest = WebRequest.Create(reqinfo.mLoadPath) as HttpWebRequest;
        }
        reqinfo.mRequest.BeginGetResponse(new AsyncCallback(RespCallback), reqinfo);
        // The pending count is raised here, and ChangeToDeCompress lowers it once per finished
        // download.
        System.Threading.Interlocked.Increment(ref mLoadCount);
        mRequestList.Add(reqinfo);
    }

    /// <summary>
    /// Accepts a server certificate only when .NET reports no SSL policy errors.
    /// </summary>
    private bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
    {
        return errors == SslPolicyErrors.None;
    }

    /// <summary>
    /// Runs on a callback thread. Exceptions are not rethrown; they are stored in the flag and
    /// message that IsEnd checks on its next poll.
    /// </summary>
    private void RespCallback(IAsyncResult asynchronousResult)
    {

        try
        {
            RequestState reqinfo = (RequestState)asynchronousResult.AsyncState;
            reqinfo.StartLoad();
            reqinfo.mResponse = reqinfo.mRequest.EndGetResponse(asynchronousResult);
            reqinfo.mResponseStream = reqinfo.mResponse.GetResponseStream();
            reqinfo.mResponseStream.BeginRead(reqinfo.mBufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), reqinfo);

        }
        catch (Exception ex)
        {
            mIsLoadError = true;
            mErrorMsg = ex.ToString();
        }
    }

    private void ReadCallBack(IAsyncResult asyncResult)
    {
        try
        {
            RequestState reqinfo = (RequestState)asyncResult.AsyncState;
            int read = reqinfo.mResponseStream.EndRead(asyncResult);
            // The save file is created on the first completed read, and FileMode.Create overwrites
            // any earlier file at that path.
            if (reqinfo.mSaveStream == null)
            {
                reqinfo.mSaveStream = new FileStream(reqinfo.mSavePath, FileMode.Create);
            }
            if (read > 0)
            {
                // Adds to the total shared by all requests, which LoadProgress and LoadingSize
                // read.
                mLoadingSize += read;
                reqinfo.mSaveStream.Write(reqinfo.mBufferRead, 0, read);
                reqinfo.mResponseStream.BeginRead(reqinfo.mBufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), reqinfo);
            }
            else
            {
                // A read of 0 bytes means the response stream has ended.
                reqinfo.EndLoad();
            }
        }
        catch (Exception ex)
        {
            mIsLoadError = true;
            mErrorMsg = ex.ToString();
        }
    }

    /// <summary>
    /// Resets every request and counter, sets the version state to LoadDataError, stops any running
    /// decompression, and clears both flags so a later batch starts fresh. The message is logged
    /// last.
    /// </summary>
    private void LoadError()
    {
        ClearAll();
        RMS.VersionState = EVersionState.LoadDataError;
        if (mCoroutine != null)
        {
            mCoroutine.Stop();
            mCoroutine = null;
        }
        mIsDeCompress = false;
        mIsLoadError = false;
        D.error(mErrorMsg);
    }

    /// <summary>
    /// Only the pending count is reset here; the other static counters keep their values until
    /// ClearAll.
    /// </summary>
    protected override void Init()
    {
        mLoadCount = 0;
    }

    protected override void OnDestroyInst()
    {
    }
}
