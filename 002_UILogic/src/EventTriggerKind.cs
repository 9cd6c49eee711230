using System;
using UnityEngine;

//Enum Start
public enum EventTriggerKind
{
    /// <summary>
    /// NPC to Device take 1 to 4. Picking and Debug are pinned at 254 and 255.
    /// </summary>
    None,
    /// <summary> NPC </summary>
    NPC,
    /// <summary> 進入場景 </summary>
    Scene,
    /// <summary> 頭目 </summary>
    WorldBoss,
    /// <summary> 觸發物件 </summary>
    Device,
    /// <summary> 拾取 </summary>
    Picking = 254,
    /// <summary> 除錯型事件 </summary>
    Debug = 255
};
//Enum End
