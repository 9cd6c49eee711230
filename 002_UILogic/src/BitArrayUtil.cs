/*
Bit标记工具
*/

using System.Collections;
using UnityEngine;

public static class BitArrayUtil
{
    /// <summary>
    /// Every array from Create has this many bits, so valid indexes there run from 0 to 199.
    /// </summary>
    const int BITARRAY_SIZE = 200;

    /// <summary>
    /// 创建一个Bit标记对象
    /// </summary>
    /// <returns>返回创建的Bit</returns>
    public static BitArray Create()
    {
        // All bits start false, so Have reports false for any flag that was never set.
        BitArray bitArray = new BitArray(BITARRAY_SIZE, false);
        return bitArray;
    }

    /// <summary>
    /// 当前标记的Bit数组中是否存在T
    /// </summary>
    /// <typeparam name="T">类型,枚举,int,bool</typeparam>
    /// <param name="TData">参数</param>
    /// <returns>是否存在</returns>
    public static bool Have<T>(this BitArray bitArray, T TData)
    {
        // The flag is turned into a bit index by GUtil.ToInt; an index outside the array is logged
        // and read as false instead of throwing.
        int Value = GUtil.ToInt<T>(TData);
        if (!CheckBitArray(bitArray, Value))
        {
            return false;
        }
        return bitArray[Value];
    }

    /// <summary>
    /// 标记当前数组中Idx位置的标记
    /// </summary>
    /// <param name="Idx">位置</param>
    /// <param name="flag">是否有效</param>
    public static void SetBitArray(this BitArray bitArray, int Idx, bool flag)
    {
        if (!CheckBitArray(bitArray, Idx))
        {
            return;
        }
        // An out-of-range index leaves the array unchanged instead of letting BitArray.Set throw.
        bitArray.Set(Idx, flag);
    }

    /// <summary>
    /// 越界检查
    /// </summary>
    /// <param name="Idx">检查的位置Idx</param>
    /// <returns>是否在范围内</returns>
    static bool CheckBitArray(this System.Collections.BitArray bitArray, int Idx)
    {
        // Valid indexes are 0 to Count - 1; for example 200 on a 200-bit array fails here, logs an
        // error and returns false.
        if (Idx < 0 || bitArray.Count <= Idx)
        {
            Debug.LogError("[BitArrarEnum] CheckBitArray Out Of Range");
            return false;
        }
        return true;
    }
}
