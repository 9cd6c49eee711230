/*
 * Keeps a device record in a binary file under the persistent data path: a UID, an array of send
 * flags and an emulator flag. Inst creates the single instance under a lock on first access.
 * ReadData loads the file, or writes a new one with a fresh UID if none exists, and then raises
 * ReadingFinished. SaveData(int) marks one send flag and rewrites the whole file.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Assertions;

[Serializable]
public class FileFormat
{
    public string UID;

    public bool[] SendingRecords;

    public bool IsSimulator;
}

/// <summary>
/// 这个类用来存储和读取设备UID激活与否，以及设备是否是模拟器Flag
/// </summary>
public class SaveDeviceInformation
{
    #region 订阅Action
    public Action<conditionBeforeSendData> ReadingFinished;
    #endregion

    #region private属性
    private FileFormat mDataInFile;
    #endregion

    #region private属性
    private string FilePath = Application.persistentDataPath + "/TSM5_Device_Data.dat";
    #endregion

    /// <summary>
    /// 构造函数
    /// </summary>
    private SaveDeviceInformation()
    {
        // A new record has an empty UID and 14 false send flags; ReadData replaces it when a
        // readable file exists.
        mDataInFile = new FileFormat();
        mDataInFile.UID = string.Empty;
        mDataInFile.SendingRecords = new bool[14];
    }

    #region 单例
    private static volatile SaveDeviceInformation mInstance = null;
    private static readonly object mSyncRoot = new object();

    public static SaveDeviceInformation Inst
    {
        get
        {
            // The lock is taken on every read, and only the first call constructs the instance and
            // runs Init.
            lock (mSyncRoot)
            {
                if (mInstance == null)
                {
                    mInstance = new SaveDeviceInformation();
                    mInstance.Init();
                }

                return mInstance;
            }
        }
    }
    #endregion

    public virtual void Init()
    {

    }

    public FileFormat DataInFile
    {
        get { return mDataInFile; }
    }


    /// <summary>
    /// Writes the current data once more when the instance is collected.
    /// </summary>
    ~SaveDeviceInformation()
    {
        SaveData();
    }

    /// <summary>
    /// 存储激活成功了的数据
    /// </summary>
    public void SaveData(int index)
    {
        // The index must lie within SendingRecords, or the access throws before anything is
        // written.
        mDataInFile.SendingRecords[index] = true;
        SaveData();
    }

    /// <summary>
    /// 读取数据文件
    /// </summary>
    public void ReadData()
    {
        if (File.Exists(FilePath))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new FileFormatBinder();

            using (FileStream file = new FileStream(FilePath, FileMode.Open))
            {
                try
                {
                    // If deserialization fails, the in-memory record is kept and ReadingFinished
                    // is still raised.
                    mDataInFile = (FileFormat)bf.Deserialize(file);
                }
                catch (SerializationException e)
                {
                    Debug.LogError(string.Format("Failed to deserialize player analysis file. Because of {0}", e.Message));
                }
            }
        }
        else
        {
            Debug.LogWarning(string.Format("From SaveDeviceInformation.cs : Failed to access {0}.\nCreating a new file...", FilePath));
            // A missing file gets a new GUID as its UID and is written straight away.
            mDataInFile.UID = System.Guid.NewGuid().ToString();
            SaveData();
        }

        if (ReadingFinished == null)
        {
            Debug.LogWarning("\"MessageReceived\" action failed. There is no function pointer in it.");
            return;
        }
        ReadingFinished(conditionBeforeSendData.loadedRecordData);
    }

    /// <summary>
    /// 写入数据文件
    /// </summary>
    private void SaveData()
    {
        BinaryFormatter bf = new BinaryFormatter();

        // FileMode.Create overwrites any existing file, so each save replaces the whole record.
        using (FileStream file = new FileStream(FilePath, FileMode.Create))
        {
            try
            {
                bf.Serialize(file, mDataInFile);
            }
            catch (SerializationException e)
            {
                Debug.LogError("Failed to serialize player analysis file. Because of " + e.Message);
            }
        }
    }

    /// <summary>
    /// 只允许反序列化数据文件自身的类型
    /// </summary>
    private sealed class FileFormatBinder : SerializationBinder
    {
        /// <summary>
        /// Accepts only the type names of FileFormat and bool[] and throws SerializationException
        /// for any other, which the catch in ReadData logs.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(FileFormat).FullName)
            {
                return typeof(FileFormat);
            }
            if (typeName == typeof(bool[]).FullName)
            {
                return typeof(bool[]);
            }
            throw new SerializationException("Unexpected type in device data file: " + typeName);
        }
    }
}
