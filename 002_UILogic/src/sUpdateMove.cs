/*
 * One movement step for a man ID, holding the last and current Vector3 positions.
 */
using UnityEngine;

public struct sUpdateMove
{
    public Vector3 LastPos;
    public Vector3 CurrentPos;
    public uint manID;
}
