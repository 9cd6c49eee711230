using System;
using UnityEngine;

//Enum Start
public enum eColorLv
{
    /// <summary>
    /// The numeric comments match the implicit values 1 to 5.
    /// </summary>
    None,
    Green,//1
    Blue,//2
    Purple,//3
    Gold,//4
    Red//5
};
//Enum End
