/*
 * Describes one compound material: its slot index, item id and bag position.
 */
using System;
using UnityEngine;

public class CompoundStuff
{
    public byte StuffIndex;
    public UInt16 ItemId;
    public UInt16 BagIndex;

    public CompoundStuff()
    {
        StuffIndex = 0;
        ItemId = 0;
        BagIndex = 0;
    }
}
