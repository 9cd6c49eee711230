/*
 * Callback type that receives a Pathfinding Progress value.
 */
using System;
using UnityEngine;
using Pathfinding;

public delegate void OnScanStatus(Progress progress);
