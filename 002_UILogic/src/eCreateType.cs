using System;
using UnityEngine;

//Enum Start
public enum eCreateType
{
    /// <summary> 空值 </summary>
    Empty,
    /// <summary> 主角玩家 </summary>
    Player,
    /// <summary> NPC </summary>
    NPC,
    /// <summary> 點兵(已废) </summary>
    GrowNpc,
    /// <summary> 戰鬥角色 </summary>
    BattleRole,
    /// <summary> 跟隨型NPC </summary>
    FollowNpc,
    /// <summary> 乘客 </summary>
    Passenger,       
    /// <summary> 拾取物件 </summary>
    Picking,
    /// <summary> 戰鬥寵物 </summary>
    BattlePet
}
//Enum End
