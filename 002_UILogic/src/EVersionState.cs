using System;
using UnityEngine;

//Enum Start
public enum EVersionState
{
	/// <summary>
	/// Only Normal is 0. Every other member is a failure state.
	/// </summary>
	Normal = 0,
	/// <summary>
	/// The errors take 1 to 6 in declaration order, so reordering changes their values.
	/// </summary>
	GameVersionError,
	DataVersionError,
	FTPCheckError,
	LoadCheckError,
	LoadDataError,
	SaveDataError,
};
//Enum End
