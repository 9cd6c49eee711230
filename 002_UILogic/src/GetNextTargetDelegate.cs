/*
 * Maps a Pathfinding path and the current position to an array of Vector3 points.
 */
using UnityEngine;

public delegate Vector3[] GetNextTargetDelegate(Pathfinding.Path p, Vector3 currentPosition);
