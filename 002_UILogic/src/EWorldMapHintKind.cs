using System;
using UnityEngine;

//Enum Start
public enum EWorldMapHintKind : byte
{
    /// <summary>
    /// Byte-backed. None is 0 and HintAndEffect is 1.
    /// </summary>
    None,
    HintAndEffect,
};
//Enum End
