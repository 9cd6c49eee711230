using System;
using UnityEngine;

//Enum Start
public enum PathState
{
    /// <summary> 建立 </summary>
    Created,
    /// <summary> 路線排入計算行列 </summary>
    PathQueue,
    /// <summary> 計算中 </summary>
    Processing,
    /// <summary> 計算完畢，退還工作站 </summary>
    ReturnQueue,
    /// <summary> 已退還工作站 </summary>
    Returned
};
//Enum End
