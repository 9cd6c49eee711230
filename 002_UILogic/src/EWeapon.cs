using System;
using UnityEngine;

//Enum Start
public enum EWeapon : byte
{
    /// <summary>
    /// Byte-backed. None is 0 and Fan is 5.
    /// </summary>
    None,
    Spear,//05/22 換成戟(短兵)
    Sword,
    LongWeapon,//05/22 換成槊(長兵)
    Bow,
    Fan
};
//Enum End
