using System;
using UnityEngine;

//Enum Start
public enum eCompress
{
    /// <summary> 不做壓縮 </summary>
    None,
    /// <summary> LZ4 壓縮 </summary>
    LZ4,
    /// <summary> 套件：壓縮與解壓縮常式 </summary>
    SharpZipLib,
}
//Enum End
