using System;
using UnityEngine;

//Enum Start
public enum eInfoStatus
{
    /// <summary> 尋寶資訊 </summary>
    SeekDataStatus,
    /// <summary> 機率資訊 </summary>
    ProbabilityDataStatus
};
//Enum End
