/*
 * Callback type that receives a single Unity object and returns nothing.
 */
using System;
using UnityEngine;

public delegate void EndEvent(UnityEngine.Object obj);
