/*
 * Holds three war-report slots for levels and three for dungeons, filled with fresh reports at
 * Init. The Set methods replace one slot by index, the Clean methods call Clean on every slot, and
 * ShowData logs level player names and team warriors. The two send methods each push one id as a
 * dword and send a request.
 */
using UnityEngine;
/// <summary>
/// 回戰
/// </summary>
public partial class WarReportSys : Singleton<WarReportSys>
{
    //關卡所有人資料
    private sLevelWarReport[] mLevelData = new sLevelWarReport[3];
    public sLevelWarReport[] LevelData
    {
        get { return mLevelData; }
    }
    //副本所有人資料
    private sDungeonReprot[] mDungeonData = new sDungeonReprot[3];
    public sDungeonReprot[] DungeonData
    {
        get { return mDungeonData; }
    }

    protected override void Init()
    {
        for (int i = 0; i < mLevelData.Length; i++)
        {
            // Every slot gets a constructed report, so Clean and ShowData never see uninitialised
            // entries.
            mLevelData[i] = new sLevelWarReport(true);
        }

        for (int i = 0; i < mDungeonData.Length; i++)
        {
            mDungeonData[i] = new sDungeonReprot(true);
        }
    }
    public void CleanLevelWarReport()
    {
        for (int i = 0; i < mLevelData.Length; i++)
        {
            mLevelData[i].Clean();
        }
    }
    public void SetLevelWarReport(int index, sLevelWarReport data)
    {
        // Indexes of 3 or above are ignored silently.
        if (index >= mLevelData.Length)
            return;
        mLevelData[index] = data;

    }
    public void CleanDungeonData()
    {
        for (int i = 0; i < mDungeonData.Length; i++)
        {
            mDungeonData[i].Clean();
        }
    }
    public void SetDungeonWarReport(int index, sDungeonReprot data)
    {
        if (index >= mDungeonData.Length)
            return;
        mDungeonData[index] = data;
    }
    public void ShowData()
    {
        for (int i = 0; i < mLevelData.Length; i++)
        {
            Debug.Log(mLevelData[i].PlayerName);
            // Logs the ID, level and reincarnation level of each team warrior under the player
            // name.
            for (int j = 0; j < mLevelData[i].TeamWarrior.Length; j++)
            {
                Debug.Log("WarriorID" + mLevelData[i].TeamWarrior[j].WarriorID);
                Debug.Log("WarriorLv" + mLevelData[i].TeamWarrior[j].WarriorLv);
                Debug.Log("WarriorReincarnationLv" + mLevelData[i].TeamWarrior[j].WarriorReincarnationLv);
            }
        }
    }
    public void LevelSendSocket(uint LevelID)
    {
        // The packet holds only the dword level id.
        TPacket.PushDWord(LevelID);
        GSocket.SendMsg(6, 6);
    }

    public void DungeonSendSocket(uint DungeonID)
    {
        // The dungeon request carries only the dword dungeon id.
        TPacket.PushDWord(DungeonID);
        GSocket.SendMsg(19, 7);
    }
}
