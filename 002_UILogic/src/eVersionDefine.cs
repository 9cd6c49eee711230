using System;
using UnityEngine;

//Enum Start
public enum eVersionDefine
{
    /// <summary>
    /// Order equals the enum value for every member.
    /// </summary>
    [EnumOrderAttribute(Order = 0)]
    None = 0,
    [EnumOrderAttribute(Order = 1)]
    /// <summary> 版本：研發測試 </summary>
    TSM_Debug = 1,
    [EnumOrderAttribute(Order = 2)]
    /// <summary> Quality Assurance </summary>
    QA = 2,    
    [EnumOrderAttribute(Order = 3)]
    /// <summary> 版本：公司的發行版 </summary>
    Release = 3,        
    /// <summary>
    /// All means every folder's files are processed without distinction.
    /// </summary>
    [EnumOrderAttribute(Order = 4)]
    /// <summary> 所有資料夾的File都需要處理(無差別) </summary>
    All = 4,
};
//Enum End
