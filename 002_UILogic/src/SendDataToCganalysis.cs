using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Send progress data to the analysis server.
/// </summary>
public class SendDataToCganalysis
{
    #region singleton
    private static volatile SendDataToCganalysis mInstance = null;
    private static readonly System.Object mSyncRoot = new System.Object();

    public static SendDataToCganalysis Inst
    {
        get
        {
            if (null == mInstance)
            {
                lock (mSyncRoot)
                {
                    if (null == mInstance)
                    {
                        mInstance = new SendDataToCganalysis();
                        // mInstance is assigned before Init runs, so another thread can see the
                        // instance before Init has finished.
                        mInstance.Init();
                    }
                }
            }
            return mInstance;
        }
    }

    public virtual void Init()
    {
    }
    #endregion

    /// <summary>
    /// Save missions that needed to send data to Elasticsearch
    /// </summary>
    Queue<String> SendingMissions;
    SentFormat SentData;

    bool[] condition;                       //Must do this before starting App.
    bool SendDataWithQueueMission;          // True : Send when the game started and not received sdk yet.
                                            // False : Already start the game.


    int IndexCounter = -1;                  // The key when the data need to save. It's also index.



    #region Initialize
    private SendDataToCganalysis()
    {
        SendingMissions = new Queue<string>();
        SentData = new SentFormat();

        condition = new bool[3];

        //Initialize condition
        
        GData.Inst.AnalysisUrlLoaded += AttainCondition;
        // Setup begins when the instance is first created; each finished step reports back through
        // AttainCondition.
        CoroutineMgr.StartCoroutineEx(GData.Inst.LoadAnalysisURLData(), 2f);


        SaveDeviceInformation.Inst.ReadingFinished += AttainCondition;
        SaveDeviceInformation.Inst.ReadData();


        GeneratePluginReceiver();

        // Set last so that anything arriving while setup is running is queued.
        SendDataWithQueueMission = true;
    }

    void GeneratePluginReceiver()
    {
    }
    #endregion



    /// <summary>
    /// Send the progress information, or queue it until sending is ready.
    /// </summary>
    /// <param name="indexLevelOne">The First number of level.</param>
    /// <param name="indexLevelTwo">The Second level number.</param>
    /// <param name="index">Structure index number.</param>
    public void SendProgressInformation(string indexLevelOne, string indexLevelTwo, string index)
    {
        // Parts are joined with no separator, so "1","23","4" and "12","3","4" both give "1234".
        String combineData = String.Format("{0}{1}{2}", indexLevelOne, indexLevelTwo, index);


        if (SendDataWithQueueMission)
        {
            AddMission(combineData);
        }
        else
        {
            SendData(combineData);
        }
    }

    void AttainCondition(conditionBeforeSendData conditionNumber)
    {
        switch (conditionNumber)
        {
            case conditionBeforeSendData.getAnalysisURL:
                condition[conditionBeforeSendData.getAnalysisURL.ToInt()] = true;
                break;
            case conditionBeforeSendData.loadedRecordData:
                condition[conditionBeforeSendData.loadedRecordData.ToInt()] = true;
                break;
            case conditionBeforeSendData.receivedSDKMessage:
                condition[conditionBeforeSendData.receivedSDKMessage.ToInt()] = true;
                break;
            default:
                break;
        }

        // All conditions must be set, in any order and from any callback, before queued missions
        // are released.
        foreach (bool item in condition)
        {
            if (!item)
                return;
        }

        // Clear the flag before draining so later calls send directly; the queue is only emptied
        // once all three conditions are true.
        SendDataWithQueueMission = false;
        DequeueAllMissions();
    }
    #region Send data to Cganalysis
    /// <summary>
    /// Send data.
    /// </summary>
    /// <param name="indexName">Index name for sending.</param>
    async void SendData(String indexName)
    {
        IndexCounter++;
        // Keep this copy because other sends can advance IndexCounter during the awaits below, and
        // SaveData must mark this message's own slot.
        int msgId = IndexCounter;
        // IndexCounter counts every call, skipped ones included, so the Nth send maps to
        // SendingRecords[N-1]; an index past the end of SendingRecords throws here.
        if (SaveDeviceInformation.Inst.DataInFile.SendingRecords[IndexCounter])
            return;                                  //Never send this data.

        HttpWebRequest request = ConfigureRequest();

        await FillOutRequestContent(request, indexName);

        await PostToELKAnalysis(request);

        // Runs only after the server response is read; if either await throws, the slot is never
        // marked and a later run sends it again.
        SaveDeviceInformation.Inst.SaveData(msgId);
    }


    /// <summary>
    /// Deuqueues all missions.
    /// </summary>
    void DequeueAllMissions()
    {
        SentData.DeviceUID = SaveDeviceInformation.Inst.DataInFile.UID;
        SentData.IsSimulator = SaveDeviceInformation.Inst.DataInFile.IsSimulator;

        List<sAnalysisURL> analysisDatas = GData.Inst.AnalysisListAy;
        // With no analysis entry the queue is kept and queueing resumes, so new events are held
        // until a later condition callback drains them.
        if (analysisDatas.Count <= 0)
        {
            UnityEngine.Debug.LogWarning("Cannot send message to elasticsearch, because server ip wasn't ready.");

            SendDataWithQueueMission = true;
            return;
        }


        while (SendingMissions.Count > 0)
        {
            // SendData is async void, so each call runs until its first await and the loop does
            // not wait for the posts to finish.
            SendData(SendingMissions.Dequeue());
        }
    }

    /// <summary>
    /// Save missions while queue started.
    /// </summary>
    /// <param name="index">Index name for sending.</param>
    void AddMission(String index)
    {
        SendingMissions.Enqueue(index);
    }
    #endregion

    #region Setup connect content
    HttpWebRequest ConfigureRequest()
    {
        // Only the first analysis entry's ProxyURL is used.
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(GData.Inst.AnalysisListAy[0].ProxyURL);                
        request.ContentType = "application/json";
        request.Method = "POST";
        request.KeepAlive = false;
        return request;
    }

    async System.Threading.Tasks.Task FillOutRequestContent(HttpWebRequest request, String indexName)
    {
        using (var stream = await request.GetRequestStreamAsync())
        using (var writer = new StreamWriter(stream))
        {
            // SentData is shared by all sends, so the index name must be set and serialized with
            // no await in between.
            SentData.ElasticsearchIndex = indexName;

            string serializeStr = JsonConvert.SerializeObject(SentData);
            writer.Write(serializeStr);
            writer.Flush();
        }
    }
    #endregion

    async System.Threading.Tasks.Task PostToELKAnalysis(HttpWebRequest request)
    {
        using (var response = await request.GetResponseAsync())
        using (var reader = new StreamReader(response.GetResponseStream()))
        {
            var txt = await reader.ReadToEndAsync();
        }
    }
}
