using System;
using UnityEngine;

//Enum Start
public enum eCashFlowTrackKind
{
    /// <summary> 購買 </summary>
    Buy,
    /// <summary> 取消 </summary>
    Cancel,
    /// <summary> 購買成功 </summary>
    BuySuccess,
}
//Enum End
