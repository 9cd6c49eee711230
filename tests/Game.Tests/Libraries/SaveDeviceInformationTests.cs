using System;
using System.IO;
using Xunit;

namespace Game.Tests.Libraries
{
    /// <summary>
    /// The device record goes through BinaryFormatter (served package): what SaveData writes,
    /// ReadData reads back through the game's own binder.
    /// </summary>
    public class SaveDeviceInformationTests
    {
        public SaveDeviceInformationTests()
        {
            // What an app's EnableUnsafeBinaryFormatterSerialization property writes into its
            // runtime config; the test host has no such property.
            AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
        }

        [Fact]
        public void SavedRecordIsReadBack()
        {
            File.Delete(UnityEngine.Application.persistentDataPath + "/TSM5_Device_Data.dat");
            SaveDeviceInformation info = SaveDeviceInformation.Inst;
            info.ReadData();
            string uid = info.DataInFile.UID;
            Assert.False(string.IsNullOrEmpty(uid));

            info.SaveData(5);
            info.DataInFile.SendingRecords[5] = false;
            info.DataInFile.UID = "changed";

            info.ReadData();

            Assert.Equal(uid, info.DataInFile.UID);
            Assert.True(info.DataInFile.SendingRecords[5]);
        }
    }
}
