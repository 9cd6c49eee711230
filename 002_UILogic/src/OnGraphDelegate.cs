/*
 * Callback type that receives one Pathfinding NavGraph.
 */
using UnityEngine;
using Pathfinding;

public delegate void OnGraphDelegate(NavGraph graph);
