/*
 * Serializable pair of a byte kind and a ushort value.
 */
using System;
using UnityEngine;

[Serializable]
public struct sAddAttr
{
    public byte Kind;
    public ushort Value;
}
