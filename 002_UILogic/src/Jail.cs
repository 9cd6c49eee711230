using System;

[System.Serializable]
public struct sJailRoomInfo
{
    /// <summary>
    /// 上鎖狀況 主要紀錄監獄的Session玩家是否鎖定 0開啟的 1玩家自行鎖住的 2ByteServer關閉的
    /// </summary>
    public JailSys.EJailRoomState lockStatus;
    /// <summary>
    /// 勸降中武將 0為沒勸降中的武將
    /// </summary>
    public sPrisonManInfo PrisonMan;
    /// <summary>
    /// 玩家資訊結構
    /// </summary>
    public RoleInfoUnit.SRoleInfoUnit role;

    public sJailRoomInfo(bool flag)
    {
        // A fresh room starts as Lock.
        lockStatus = JailSys.EJailRoomState.Lock;
        // Uses the parameterless constructor. WarriorID 0 and GetFree false are the same as
        // sPrisonManInfo(true), and 0 means no hero is being persuaded.
        PrisonMan = new sPrisonManInfo();
        role = new RoleInfoUnit.SRoleInfoUnit();
    }
}

[System.Serializable]
public struct sPrisonManInfo
{
    public ushort WarriorID;        //武將ID 0為
    public bool GetFree;            //已發送可免費
    public sPrisonManInfo(bool flag)
    {
        WarriorID = 0;
        GetFree = false;
    }
}
