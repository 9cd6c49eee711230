/*
 * Callback type that receives one Pathfinding GraphNode.
 */
using UnityEngine;
using Pathfinding;

public delegate void NodeDelegate(GraphNode node);
