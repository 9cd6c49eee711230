using System;
using UnityEngine;

//Enum Start
public enum PathLog 
{
    /// <summary> 關閉記錄 </summary>
	None,
	/// <summary> 一般記錄 </summary>
	Normal,
	/// <summary> 重度記錄 </summary>
	Heavy,
	/// <summary> 遊戲內 Log 顯示 </summary>
	InGame,
	/// <summary> 只記錄錯誤 </summary>
	OnlyErrors
};
//Enum End
