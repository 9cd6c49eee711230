/*
 * Callback type that receives the AstarPath component instance.
 */
using UnityEngine;
using Pathfinding;

public delegate void OnScanDelegate(AstarPath script);
