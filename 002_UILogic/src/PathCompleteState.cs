using System;
using UnityEngine;

//Enum Start
public enum PathCompleteState
{
    /// <summary>
    /// Partial is the last value, at 3.
    /// </summary>
    NotCalculated,
    Error,
    Complete,
    Partial
};
//Enum End
