using System;
using UnityEngine;

//Enum Start
public enum TSMTriggerType
{
    /// <summary>
    /// NumberOfTypes is 5, the count of tr_None to tr_Battle (0 to 4). Later members lie outside
    /// that range.
    /// </summary>
    tr_None,
    tr_Collider,
    tr_InPut,
    tr_Dead,
    tr_Battle,
    NumberOfTypes = 5,
    tr_WorldBoss = 200,//頭目
    tr_Picking = 201,
    tr_Debug = 255 // 除錯型事件，給程式測用用
};
//Enum End
