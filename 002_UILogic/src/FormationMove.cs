/*
 * Callback type that takes a Vector3 target position and a float speed.
 */
using UnityEngine;

public delegate void FormationMove(Vector3 target, float speed);
