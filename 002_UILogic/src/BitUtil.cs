/*
 * Splits byte, ushort and uint values into high and low halves, and rebuilds a value with one half
 * replaced. GetHi shifts the top half down and GetLo masks the bottom half with 2^half - 1. SetHi
 * and SetLo keep the other half through those getters and OR the new half in.
 */
using UnityEngine;

public static class BitUtil
{
    //半长度
    const int HALF_BYTELEN = 4;
    const int HALF_USHORTLEN = 8;
    const int HALF_UINTLEN = 16;

    public static byte GetHi(this byte i)
    {
        return (byte)(i >> HALF_BYTELEN);
    }
    public static ushort GetHi(this ushort i)
    {
        return (ushort)(i >> HALF_USHORTLEN);
    }
    public static uint GetHi(this uint i)
    {
        return i >> HALF_UINTLEN;
    }

    public static byte GetLo(this byte i)
    {
        // 2^4 - 1 = 15 keeps the low four bits, so 0xAB gives 0x0B, while GetHi on the same value
        // gives 0x0A.
        byte loMask = (byte)(System.Math.Pow(2, HALF_BYTELEN) - 1);
        return (byte)(i & loMask);
    }
    public static ushort GetLo(this ushort i)
    {
        ushort loMask = (ushort)(System.Math.Pow(2, HALF_USHORTLEN) - 1);
        return (ushort)(i & loMask);
    }
    public static uint GetLo(this uint i)
    {
        uint loMask = (uint)(System.Math.Pow(2, HALF_UINTLEN) - 1);
        return i & loMask;
    }

    public static byte SetHi(this byte i, byte hi)
    {
        // The new half is not masked, so hi should fit in four bits; SetHi(0xAB, 0x3) keeps 0x0B
        // and gives 0x3B.
        return (byte)(GetLo(i) | (hi << HALF_BYTELEN));
    }
    public static ushort SetHi(this ushort i, ushort hi)
    {
        return (ushort)(GetLo(i) | (hi << HALF_USHORTLEN));
    }
    public static uint SetHi(this uint i, uint hi)
    {
        return GetLo(i) | (hi << HALF_UINTLEN);
    }

    public static byte SetLo(this byte i, byte lo)
    {
        // lo is ORed in unmasked, so any bits of lo above the low half merge with the kept high
        // half; SetLo(0xAB, 0x5) gives 0xA5.
        return (byte)((GetHi(i) << HALF_BYTELEN) | lo);
    }
    public static ushort SetLo(this ushort i, ushort lo)
    {
        return (ushort)((GetHi(i) << HALF_USHORTLEN) | lo);
    }
    public static uint SetLo(this uint i, uint lo)
    {
        return (GetHi(i) << HALF_UINTLEN) | lo;
    }
}
