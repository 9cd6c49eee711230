/*
 * Extension helpers for growing arrays, membership and bit-mask tests, numeric conversion through
 * Convert.ChangeType, and bounds checks that can also read the element. It also reads and writes
 * 1-based bit flags and inserts or replaces dictionary values. The ushort and uint flag readers
 * split the value into bytes and reuse the byte-array reader, and the byte writer reuses the
 * byte-array writer, so all share the same FlagTrueValue masks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GUtil {
    /// <summary>
    /// Entry n-1 is the mask for flag n; FlagFalseValue holds the same masks with every other bit
    /// set, so an AND with it clears one bit.
    /// </summary>
    private static readonly ushort[] FlagTrueValue = new ushort[] { 1, 2, 4, 8, 16, 32, 64, 128 };
    private static readonly byte[] FlagFalseValue = new byte[] { 254, 253, 251, 247, 239, 223, 191, 127 };

    /// <summary>
    /// Array.Resize allocates a new array, so callers must keep the returned array; the variable
    /// they passed still refers to the old one.
    /// </summary>
    public static T[] Add<T>(this T[] originArray, T element) {
        Array.Resize(ref originArray, originArray.Length + 1);
        originArray[originArray.Length - 1] = element;
        return originArray;
    }

    public static T[] AddRange<T>(this T[] originArray, IEnumerable<T> anotherSet) {
        T[] anotherSetArray = anotherSet.ToArray();
        int originCount = originArray.Length;
        Array.Resize(ref originArray, originArray.Length + anotherSetArray.Length);
        anotherSetArray.CopyTo(originArray, originCount);
        return originArray;
    }

    /// <summary>
    /// Linear search using Equals; an empty set returns false.
    /// </summary>
    public static bool In<T>(this T element, params T[] set) {
        for (int i = 0; i < set.Length; i++) {
            if (set[i].Equals(element)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only when every bit of element is also set in set. With set 6, element 2 gives true and
    /// element 3 gives false, and element 0 always gives true.
    /// </summary>
    public static bool Have<T>(this T set, T element) {
        uint value = (uint)Convert.ChangeType(element, typeof(uint));
        uint all = (uint)Convert.ChangeType(set, typeof(uint));
        return (all & value) == value;
    }

    /// <summary>
    /// These conversions go through Convert.ChangeType, which throws OverflowException for
    /// out-of-range values, such as 300 passed to ToByte.
    /// </summary>
    public static int ToInt<T>(this T source) {
        return (int)Convert.ChangeType(source, typeof(int));
    }
    public static uint ToUint<T>(this T source) {
        return (uint)Convert.ChangeType(source, typeof(uint));
    }
    public static ushort ToUshort<T>(this T source) {
        return (ushort)Convert.ChangeType(source, typeof(ushort));
    }
    public static byte ToByte<T>(this T source) {
        return (byte)Convert.ChangeType(source, typeof(byte));
    }



    public static bool CheckIndex<T>(this T[] arr, int Index) {
        bool Result = false;
        Result = Index >= 0 && Index < arr.Length;
        return Result;
    }

    /// <summary>
    /// data is written only when Index is in range; otherwise it keeps the caller's value.
    /// </summary>
    public static bool CheckIndex<T>(this T[] arr, int Index, ref T data) {
        bool Result = false;
        Result = (Index >= 0 && Index < arr.Length);
        if (Result) {
            data = arr[Index];
        }
        return Result;
    }

    public static bool CheckIndex<T>(this List<T> list, int Index) {
        bool Result = false;
        Result = Index >= 0 && Index < list.Count;
        return Result;
    }

    public static bool CheckIndex<T>(this List<T> list, int Index, ref T data) {
        bool Result = false;
        Result = Index >= 0 && Index < list.Count;
        if (Result) {
            data = list[Index];
        }
        return Result;
    }

    /// <summary>
    /// T is not used by this overload and cannot be inferred, so callers must name it. Unlike the
    /// T[] and List overloads, a null array returns false.
    /// </summary>
    public static bool CheckIndex<T>(this Array list, int Index) {
        if (list == null) { return false; }
        bool Result = false;
        Result = Index >= 0 && Index < list.Length;
        return Result;
    }

    /// <summary>
    /// GetValue returns object, so the cast to T throws if the element is not a T.
    /// </summary>
    public static bool CheckIndex<T>(this Array list, int Index, ref T data) {
        if (list == null) { return false; }
        bool Result = false;
        Result = Index >= 0 && Index < list.Length;
        if (Result) {
            data = (T)list.GetValue(Index);
        }
        return Result;
    }

    public static bool CheckIndex(this ArrayList list, int Index) {
        if (list == null) { return false; }
        return Index >= 0 && Index < list.Count;
    }

    /// <summary>
    /// from 1~8 bit
    /// </summary> 
    public static bool GetFlag(this byte flag, int index) {
        // Flag 1 is the lowest bit. For flag 5 and index 3 the mask is 4, and 5 & 4 = 4 gives
        // true.
        if (index < 1 || index > 8) {
            return false;
        }
        return (flag & (FlagTrueValue[index - 1])) == (FlagTrueValue[index - 1]);
    }

    /// <summary>
    /// from 1~16 bit
    /// </summary> 
    public static bool GetFlag(this ushort flag, int index) {
        if (index < 1 || index > 16) {
            return false;
        }
        // BitConverter gives bytes in the platform's byte order; on little-endian platforms flag 9
        // is the lowest bit of the high byte.
        byte[] byteArray = System.BitConverter.GetBytes(flag);
        return GetFlag(byteArray, index);
    }

    /// <summary>
    /// from 1~32 bit
    /// </summary> 
    public static bool GetFlag(this uint flag, int index) {
        if (index < 1 || index > 32) {
            return false;
        }
        byte[] byteArray = System.BitConverter.GetBytes(flag);
        return GetFlag(byteArray, index);
    }

    public static bool GetFlag(this byte[] flagArray, int index) {
        if (flagArray == null) {
            return false;
        }
        if (index <= 0 || index > flagArray.Length * 8) {
            return false;
        }
        // Flag 10 falls in byte 1 at bit position 1, so the mask is 2.
        int arrayIndex = Mathf.FloorToInt((index - 1) / 8);
        int intArrayIndex = (index - 1) % 8;
        return (flagArray[arrayIndex] & (FlagTrueValue[intArrayIndex])) == (FlagTrueValue[intArrayIndex]);
    }

    /// <summary>
    /// from 1~8 bit
    /// </summary> 
    public static byte SetFlag(this byte flag, int index, bool value) {
        // Wraps the byte in a one-element array so the array writer does the work; an index
        // outside 1 to 8 returns flag unchanged.
        byte[] byteArray = new byte[1] { flag };
        byteArray = SetFlag(byteArray, index, value);
        return byteArray[0];
    }



    /// <summary>
    /// Changes flagArray in place and returns the same array. Clearing flag 1 of 5 gives 5 &amp;
    /// 254 = 4, and an index beyond the array's bits leaves it untouched.
    /// </summary>
    public static byte[] SetFlag(this byte[] flagArray, int index, bool value) {
        if (index <= 0 || index > flagArray.Length * 8) {
            return flagArray;
        }
        int arrayIndex = Mathf.FloorToInt((index - 1) / 8);
        int intArrayIndex = (index - 1) % 8;
        if (value) {
            flagArray[arrayIndex] = (byte)(flagArray[arrayIndex] | FlagTrueValue[intArrayIndex]);
        } else {
            flagArray[arrayIndex] = (byte)(flagArray[arrayIndex] & FlagFalseValue[intArrayIndex]);
        }
        return flagArray;
    }

    /// <summary>
    /// Replaces the value of an existing key instead of throwing as Add would.
    /// </summary>
    public static void AddOrSetValue<T, U>(this Dictionary<T, U> dict, T key, U value) {
        if (dict.ContainsKey(key)) {
            dict[key] = value;
        } else {
            dict.Add(key, value);
        }
    }
}
