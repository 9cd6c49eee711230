using System;
using UnityEngine;

//Enum Start
public enum GraphUpdateThreading
{
    /// <summary>
    /// unity线程,主线程
    /// </summary>
    UnityThread,
    /// <summary>
    /// 独立线程
    /// </summary>
    SeparateThread,
    /// <summary>
    /// 独立线程，并在unity线程初始化
    /// </summary>
    SeparateAndUnityInit,
};
//Enum End
