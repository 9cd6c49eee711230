using System;
using UnityEngine;

//Enum Start
[Flags]
public enum eComplexSelect
{
	/// <summary>
	/// A bit set. MyCard | Google is 9, and None (0) means nothing is selected.
	/// </summary>
	None = 0,
	MyCard = (1 << 0),
    Alipay = (1 << 1),
    NineCard = (1 << 2),
    Google = (1 << 3)
};
//Enum End
