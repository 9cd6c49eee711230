using System;
using UnityEngine;

//Enum Start
public enum eFridayStatus
{
    /// <summary>
    /// Error is 99. None means the status is not checked.
    /// </summary>
    None = 0,//不在意
	Success = 1,//成功
    Fail = 2,//失敗
    Cancel = 3,//取消
    Error = 99,//其他錯誤
};
//Enum End
