/*
 * Values 0 to 8 are literal thread counts, and the two negative values name automatic low and high
 * load.
 */
using System;
using UnityEngine;

//Enum Start
public enum ThreadCount 
{
    AutomaticLowLoad = -1,
	AutomaticHighLoad = -2,
	None = 0,
	One = 1,
	Two = 2,
	Three = 3,
	Four = 4,
	Five = 5,
	Six = 6,
	Seven = 7,
	Eight = 8,
};
//Enum End
