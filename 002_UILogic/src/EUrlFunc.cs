using System;
using UnityEngine;

//Enum Start
public enum EUrlFunc : byte
{
    /// <summary>
    /// Byte-backed, so at most 256 values. None is 0.
    /// </summary>
    None,

    /// <summary>
    /// Navigation is 1 and WarriorInfo is 9, in declaration order.
    /// </summary>
    Navigation,//導航(尋路)
    OpenUI,//開啟UI
    OpenStoreUI,//商店UI
    OpenStageUI,//場景
    EnterStage,//進入場景
    ItemInfo,//inlay道具資訊
    EquipInfo,//inlay裝備資訊
    MountInfo, //inlay坐騎資訊
    WarriorInfo, //武將資訊
};
//Enum End
