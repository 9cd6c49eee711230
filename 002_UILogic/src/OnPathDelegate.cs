/*
 * Callback type that receives a Pathfinding Path object.
 */
using UnityEngine;
using Pathfinding;

public delegate void OnPathDelegate(Path p);
