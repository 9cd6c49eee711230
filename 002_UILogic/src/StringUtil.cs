/*
 * String and byte helpers, mostly extension methods. They cover encoding, uppercase hex MD5
 * digests, zero padding, integer parsing that returns 0 on failure, substrings, and splitting
 * '@'-separated animation names such as "a12@Run".
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public static class StringUtil {

    const byte LEN_MODEL_NAME = 5;
    const byte LEN_UI_NUMBER = 2;                   // UI条码长度

    static readonly char PADDING_CHAR = '0';        // 使用左补零

    static readonly char SPLITE_CHAR_ANIMATION = '@';  //Animaion分隔符

    /// <summary>
    /// For example, (7,3) gives "007". A wider number such as (1234,2) is returned unchanged, not
    /// cut.
    /// </summary>
    public static string PadLeftZero(int num, byte totalwidth)
    {
        return num.ToString().PadLeft(totalwidth, PADDING_CHAR);
    }

    /// <summary>
    ///	用Default code page将指定string中的所有字符编码到一个字节序列中
    /// </summary>
    /// <param name="value"> UTF16 </param>
    /// <returns> 以Default方式Encode但单独的Byte数组（长度为1/2） </returns>
    /// 将String的字节单位化
    public static byte[] ToBytes(this string value)
    {
        return System.Text.Encoding.Default.GetBytes(value);
    }

    public static byte[] ToUTF8Bytes(this string value)
    {
        return System.Text.Encoding.UTF8.GetBytes(value);
    }

    public static string GetToMD5(this byte[] value)
    {
        System.Security.Cryptography.MD5 md5 = new MD5CryptoServiceProvider();
        byte[] tmpBytes = md5.ComputeHash(value);
        string md5Str = string.Empty;
        // Each hash byte becomes two uppercase hex digits, e.g. 10 gives "a", then "A", then "0A".
        // The 16-byte digest therefore always gives 32 characters.
        for (int i = 0; i < tmpBytes.Length; i++)
        {
            md5Str += System.Convert.ToString(tmpBytes[i], 16).ToUpper().PadLeft(2, '0');
        }
        return md5Str.PadLeft(32, '0');
    }

    /// <summary>
    ///  用Default code page将指定 byte[] 中的所有元素解码成一个字符串
    /// </summary>
    public static string ToString(this byte[] value, bool boolFlag)
    {
        return System.Text.Encoding.Default.GetString(value);
    }

    public static string ToUTF8String(this byte[] value)
    {
        return System.Text.Encoding.UTF8.GetString(value);
    }

    /// <summary>
    ///  [OT严禁修改] 将UTF16的原始字串翻译成MD5
    /// </summary>
    public static string GetToMD5(this string value)
    {
        // Encodes the string as UTF-8 before hashing, so its digest matches GetToMD5 applied to
        // ToUTF8Bytes.
        return GetToMD5(new System.Text.UTF8Encoding().GetBytes(value));
    }

    /// <summary>
    /// 取字串的头部八个字母
    /// </summary>
    /// <param name="value"> UTF16字串 </param>
    /// <returns> UTF16 </returns>
    public static string Get8Char(this string value)
    {
        // Throws ArgumentOutOfRangeException when the string is shorter than eight characters.
        return value.Substring(0, 8);
    }

    /// <summary>
    ///  取得自指定长度至尾端长度的字母
    /// </summary>
    /// <param name="value"> UTF16 string </param>
    public static string GetLengthCharFromEnd(this string value, int length)
    {
        // For example, ("abcdef",3) gives "def". A string shorter than length is returned whole.
        if (value.Length >= length)
            return value.Substring(value.Length - length, length);
        else
            return value.Substring(0, value.Length);
    }

    public static int ToInt(this string value)
    {
        // Non-numeric text or a value beyond Int32 range returns 0, and a null string also yields
        // 0.
        try
        {
            return Convert.ToInt32(value);
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// 取得模型或者动画条码
    /// </summary>
    public static string GetModelName(string modchar, int modid)
    {
        // For example, ("m",42) gives "m00042".
        return modchar + modid.ToString().PadLeft(LEN_MODEL_NAME, PADDING_CHAR);
    }

    /// <summary>
    /// 分离Animation名称
    /// </summary>
    public static int SplitAnimaionSkeleton(string aniname)
    {
        string[] tokenAy = aniname.Split(SPLITE_CHAR_ANIMATION);
        if (tokenAy.Length < 2) return 0;
        int idx = 0;

        // Drops the first character of the part before '@' and parses the rest, so "a12@Run" gives
        // 12. Names without '@', or with a non-numeric remainder, give 0.
        string animOrder =tokenAy[0].ToString().Remove(0,1);

        if (!int.TryParse(animOrder, out idx))
            return 0;

        return idx;
    }
    public static string SplitAnimaionName(string aniname)
    {
        string[] tokenAy = aniname.Split(SPLITE_CHAR_ANIMATION);
        if (tokenAy.Length < 2) return string.Empty;
        // Only the segment right after the first '@' is used, lowercased, so "a12@Run" gives
        // "run".
        return tokenAy[1].ToLower();
    }
}
