/*
 * Converts between enum values, their positions, their integer values and their display names.
 * Positions come either from Enum.GetValues order or, when fields carry EnumOrderAttribute, from
 * the order SortEnum builds. The AutoSelect methods choose between the two by checking whether any
 * member carries that attribute. Display names come from EnumNameAttribute on each field. The
 * int-to-enum helpers scan every value for a numeric match. The failure paths shown return 0, an
 * empty string, false, null or default(T).
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Linq;

/// <summary>
/// 枚举值扩展序号属性,标记一个一一对应关系的Int值,用于枚举选择
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class EnumOrderAttribute : System.Attribute
{
    /// <summary>
    /// Sort key read by SortEnum; lower keys come first, and equal keys have no fixed relative
    /// order because Array.Sort is unstable.
    /// </summary>
    public int Order 
    {
        get;
        set;
    }
}

/// <summary>
/// 枚举值扩展枚举名称属性,标记一个一一对应关系的String值,用于枚举
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class EnumNameAttribute : System.Attribute
{
    /// <summary>
    /// Display text read by GetEnumNameAttributeAy; every field of an enum used with the name
    /// helpers needs one.
    /// </summary>
    public string Name
    {
        get;
        set;
    }
}

/// <summary>
/// 枚举值操作常用方法类
/// </summary>
public static class EnumUtil
{
    /// <summary>
    /// 根据类型,和Idx获得枚举值的命名字段
    /// </summary>
    /// <typeparam name="T">获得的枚举类型</typeparam>
    /// <param name="kind">枚举值,用于判断</param>
    /// <returns>枚举值的命名字段</returns>
    public static string GetName<T>(T kind)
    {
        if (!typeof(T).IsEnum)
        {
            D.warn(typeof(T).Name + " is not Enum! return default value.");
            return string.Empty;
        }
        // Gives the declared identifier, for example "Red" for a member Red, not the
        // EnumNameAttribute text.
        return Enum.GetName(typeof(T), kind);
    }

    /// <summary>
    /// 根据类型,和Idx获得枚举值的Idx
    /// </summary>
    /// <typeparam name="T">获得的枚举类型</typeparam>
    /// <param name="kind">枚举值,用于判断</param>
    /// <returns>枚举值的Idx</returns>
    public static int ConvertToIdx<T>(T kind)
    {
        if (!typeof(T).IsEnum)
        {
            D.warn(typeof(T).Name + " is not Enum! return default value.");
            return 0;
        }

        // Positions follow Enum.GetValues, which orders members by unsigned value rather than by
        // declaration; for A=5 and B=1, A is at index 1.
        Array pAvalues = Enum.GetValues(typeof(T));
        int t_countIndex = 0;
        foreach (object value in pAvalues)
        {
            // Boxed enum values compare by type and value, so when several members share a value
            // the first one in this order wins.
            if (object.Equals(value, kind))
                return t_countIndex;

            ++t_countIndex;
        }
        // An unknown value also yields 0, the same result as the first member.
        return 0;
    }

    /// <summary>
    /// 根据类型,和Idx获得枚举值的Idx，排序使用EnumOrderAttribute属性扩展
    /// </summary>
    /// <typeparam name="T">获得的枚举类型</typeparam>
    /// <param name="kind">枚举值,用于判断</param>
    /// <returns>枚举值的Idx</returns>
    public static int ConvertToIdxUseAttribute<T>(T kind)
    {
        if (!typeof(T).IsEnum)
        {
            D.warn(typeof(T).Name + " is not Enum! return default value.");
            return 0;
        }

        // Same scan as ConvertToIdx but over the attribute order; if SortEnum gives [B, C, A], A
        // maps to 2.
        T[] tAy = SortEnum<T>();
        int t_count = 0;

        foreach (T value in tAy)
        {
            if (object.Equals(value, kind))
                return t_count;

            ++t_count;
        }

        return 0;
    }

    /// <summary>
    /// 根据类型,和Idx获得枚举值的名字
    /// </summary>
    /// <typeparam name="T">获得的枚举类型</typeparam>
    /// <param name="kind">枚举类型判断值</param>
    /// <returns>枚举值的名字</returns>
    public static string GetAttributeName<T>(T kind) 
    {
        if (!typeof(T).IsEnum)
        {
            D.warn(typeof(T).Name + " is not Enum! return default value.");
            return string.Empty;
        }

        string[] names = GetAttributeNameAy<T>();
        // The index comes from GetValues order, which matches the GetNames order the name array is
        // built in, so names line up with values even when EnumOrderAttribute reorders them
        // elsewhere.
        int t_count = ConvertToIdx(kind);

        if (GUtil.CheckIndex<string>(names, t_count))
        {
            return names[t_count];
        }

        return string.Empty;
    }

    /// <summary>
    /// 根据类型,和Idx获得枚举值的名字数组,用于Dropdown的数据字段
    /// </summary>
    /// <typeparam name="T">获得的枚举类型</typeparam>
    /// <returns>枚举值的名字数组</returns>
    public static string[] GetAttributeNameAy<T>() 
    {
        if (!typeof(T).IsEnum)
        {
            D.warn(typeof(T).Name + " is not Enum! return default value.");
            return null;
        }

        // Element i labels the value at ConvertToIdx position i, which makes the array usable as
        // option text for a dropdown indexed the same way.
        string[] ay = GetEnumNameAttributeAy<T>();

        return ay;
    }

    /// <summary>
    /// 根据类型,和Idx获得枚举值的Idx,并且可以自适应，如果使用EnumOrderAttribute就排序，没有就不排序
    /// </summary>
    /// <typeparam name="T">获得的枚举类型</typeparam>
    /// <param name="kind">枚举值,用于判断</param>
    /// <returns>枚举值的Idx</returns>
    public static int AutoSelectConverToIdx<T>(this T kind)
    {
        int Idx = 0;

        Type MyType = typeof(T);

        // Any public member carrying EnumOrderAttribute switches the whole enum to attribute
        // order, and SortEnum then needs every field to carry it.
        MemberInfo[] members_infos = (from m in MyType.GetMembers()
                   where m.GetCustomAttributes(typeof(EnumOrderAttribute), false).Length > 0
                   select m).ToArray<MemberInfo>();

        if (members_infos.Length > 0)
        {
            Idx = ConvertToIdxUseAttribute(kind);
        }
        else
        {
            Idx = ConvertToIdx(kind);
        }

        return Idx;
    }

    /// <summary>
    /// 根据类型,和Idx获得枚举值
    /// </summary>
    /// <typeparam name="T">枚举类型</typeparam>
    /// <param name="Idx">Idx</param>
    /// <returns>获得Idx位置的枚举值</returns>
    public static int ConvertToValue<T>(int Idx)
    {
        if (!typeof(T).IsEnum)
        {
            D.warn(typeof(T).Name + " is not Enum! return default value.");
            return 0;
        }

        //class and int convert
        System.Array pAvalues = System.Enum.GetValues(typeof(T));

        if (!GUtil.CheckIndex<T>(pAvalues, Idx))
        {
            D.error("ConvertToValue Out Of Range");
            return 0;
        }

        // Convert.ToInt32 gives the underlying number; for GetValues order [B=1, A=5], index 1
        // returns 5.
        return Convert.ToInt32(pAvalues.GetValue(Idx));
    }

    /// <summary>
    /// 根据类型,和Idx获得枚举值，排序使用EnumOrderAttribute属性扩展
    /// </summary>
    /// <typeparam name="T">枚举类型</typeparam>
    /// <param name="Idx">Idx</param>
    /// <returns>获得Idx位置的枚举值</returns>
    public static int ConvertToValueUseAttribute<T>(int Idx)
    {
        if (!typeof(T).IsEnum)
        {
            D.warn(typeof(T).Name + " is not Enum! return default value.");
            return 0;
        }

        // Index 0 here means the member with the lowest Order key, not the lowest value.
        T[] tAy = SortEnum<T>();

        if (!GUtil.CheckIndex<T>(tAy, Idx))
        {
            D.error("ConvertToValue Out Of Range");
            return 0;
        }

        return Convert.ToInt32(tAy[Idx]);
    }

    /// <summary>
    /// 根据类型,和Idx获得枚举值的,并且可以自适应，如果使用EnumOrderAttribute就排序，没有就不排序
    /// </summary>
    /// <typeparam name="T">获得的枚举类型</typeparam>
    /// <param name="Idx">Idx</param>
    /// <returns>获得Idx位置的枚举值</returns>
    public static int AutoSelectConverToValue<T>(int Idx)
    {
        int t_baseValue = 0;

        Type MyType = typeof(T);

        // This is the same attribute probe as AutoSelectConverToIdx, so both directions use one
        // order. For a defined value x, passing AutoSelectConverToIdx(x) back here returns x's
        // number.
        MemberInfo[] members_infos = (from m in MyType.GetMembers()
                   where m.GetCustomAttributes(typeof(EnumOrderAttribute), false).Length > 0
                   select m).ToArray<MemberInfo>();

        if (members_infos.Length > 0)
        {
            t_baseValue = ConvertToValueUseAttribute<T>(Idx);
        }
        else
        {
            t_baseValue = ConvertToValue<T>(Idx);
        }

        return t_baseValue;
    }

    /// <summary>
    /// 将带有EnumOrderAttribute扩展属性的枚举的按照顺序排序
    /// </summary>
    /// <typeparam name="T">获得的枚举类型</typeparam>
    /// <returns>排序后的数组</returns>
    public static T[] SortEnum<T>()
    {
        //get EnumOrderAttribute and sort;
        Type myEnumType = typeof(T);

        // values and the Order keys built next are both in GetValues order, so keys[i] belongs to
        // values[i].
        T[] values = (from T value in Enum.GetValues(myEnumType) select value).ToArray<T>();
        string[] names = Enum.GetNames(myEnumType);
        int[] EnumOrderAttributeValues = names.Select(n =>
        {
            // Indexing [0] throws when a field lacks EnumOrderAttribute, so every member must be
            // tagged.
            EnumOrderAttribute attribute = (EnumOrderAttribute)myEnumType.GetField(n).GetCustomAttributes(typeof(EnumOrderAttribute), false)[0];
            return attribute.Order;
        }).ToArray<int>();

        // Sorts the values together with their keys. For A=0 (Order 2), B=1 (Order 0) and C=2
        // (Order 1), keys [2,0,1] become [0,1,2] and values become [B, C, A].
        Array.Sort(EnumOrderAttributeValues, values);
        return values;
    }

    /// <summary>
    /// int convert to class(enum)
    /// </summary>
    /// <typeparam name="T">获得的枚举类型</typeparam>
    /// <param name="i">枚举值</param>
    /// <returns>枚举值的Class类型</returns>
    public static T IntToEnum<T>(int i)
    {
        //check class T
        if (!typeof(T).IsEnum)
        {
            D.warn(typeof(T).Name + " is not Enum! return default value.");
            return default(T);
        }

        //class and int convert
        System.Array pAvalues = System.Enum.GetValues(typeof(T));

        // Values are widened to long before the comparison, so any underlying type can match its
        // int equivalent, and the first member in GetValues order with that number is returned.
        foreach (object value in pAvalues)
        {
            //get eunm_class_i
            if (Convert.ToInt64(value) == i)
            {
                return (T)value;
            }
        }

        //can not find int
        D.warn("Can not find enum value of " + i + " return default value.");

        // default(T) is the enum's zero value, so a miss cannot be told apart from a successful
        // lookup of 0.
        return default(T);
    }

    /// <summary>
    /// 判断一个int值是否属于一个枚举值
    /// </summary>
    /// <typeparam name="T">获得的枚举类型</typeparam>
    /// <param name="i">枚举值</param>
    /// <returns>判断一个int值是否属于一个枚举值</returns>
    public static bool IntCheckHaveEnum<T>(int i)
    {
        //check class T
        if (!typeof(T).IsEnum)
        {
            D.warn(typeof(T).Name + " is not Enum! return default value.");
            return false;
        }

        //class and int convert
        System.Array pAvalues = System.Enum.GetValues(typeof(T));

        // This is the same numeric scan as IntToEnum, reporting only whether a match exists; a
        // miss still logs a warning.
        foreach (object value in pAvalues)
        {
            //get eunm_class_i
            if (Convert.ToInt64(value) == i)
            {
                return true;
            }
        }

        //can not find int
        D.warn("Can not find enum value of " + i + " return default value.");

        return false;
    }

    //扩展方法
    public static bool CheckHaveEnum<T>(this int i)
    {
        // The receiver widens to int, so the ushort and byte overloads accept every value in their
        // range.
        return IntCheckHaveEnum<T>(i);
    }

    //扩展方法
    public static bool CheckHaveEnum<T>(this ushort i)
    {
        return IntCheckHaveEnum<T>(i);
    }

    //扩展方法
    public static bool CheckHaveEnum<T>(this byte i)
    {
        return IntCheckHaveEnum<T>(i);
    }

    //扩展方法
    public static T ToEnum<T>(this int i)
    {
        // Each ToEnum overload widens its receiver to int and defers to IntToEnum, so misses log a
        // warning and return default(T).
        return IntToEnum<T>(i);
    }

    //扩展方法
    public static T ToEnum<T>(this short i)
    {
        return IntToEnum<T>(i);
    }

    //扩展方法
    public static T ToEnum<T>(this ushort i)
    {
        return IntToEnum<T>(i);
    }

    //扩展方法
    public static T ToEnum<T>(this byte i)
    {
        return IntToEnum<T>(i);
    }

    //扩展方法
    public static T ToEnum<T>(this sbyte i)
    {
        return IntToEnum<T>(i);
    }

    /// <summary>
    /// get all enum 对应 value
    /// </summary>
    /// <typeparam name="T">获得的枚举类型</typeparam>
    /// <returns>执行枚举类型的枚举值字符串数组</returns>
    private static string[] GetEnumNameAttributeAy<T>()
    {
        Type myEnumType = typeof(T);

        string[] names = Enum.GetNames(myEnumType);
        string[] nameAttributes = names.Select(n =>
        {
            // Same rule as SortEnum: a field without EnumNameAttribute makes the [0] index throw.
            EnumNameAttribute attribute = (EnumNameAttribute)myEnumType.GetField(n).GetCustomAttributes(typeof(EnumNameAttribute), false)[0];
            return attribute.Name;

        }).ToArray<string>();

        return nameAttributes;
    }
}
