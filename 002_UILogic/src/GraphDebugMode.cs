using System;
using UnityEngine;

//Enum Start
public enum GraphDebugMode 
{
	/// <summary>
	/// Implicit values 0 to 6 in order.
	/// </summary>
	Areas,
	G,
	H,
	F,
	Penalty,
	Connections,
	Tags,
};
//Enum End
