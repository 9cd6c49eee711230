/*
 * Tie table row: a general ID, a description text ID, a display kind, six prerequisite generals
 * and two bonus type and value pairs.
 */
using System.Collections.Generic;

public struct sTiesType : GetAllTextID
{
    public ushort ID;             //武將ID
    public uint Name;          //羈絆描述文字ID
    public byte Kind;               //羈絆顯示與否 0:隱藏 1:顯示 2 : 不啟動
    [ArrayLength(6)]
    public ushort[] ConditionAy;      //前置武將

    public byte AddID1;              //增益類型1
    public ushort AddValue1;          //增益1數值
    public byte AddID2;              //增益類型2
    public ushort AddValue2;          //增益2數值

    /// <summary>
    /// Allocates six prerequisite slots to match ArrayLength(6); the other fields start at zero.
    /// </summary>
    public sTiesType(bool flag)
    {
        ID = 0;
        Name = 0;
        Kind = 0;
        ConditionAy = new ushort[6];
        AddID1 = 0;
        AddValue1 = 0;
        AddID2 = 0;
        AddValue2 = 0;
    }

    // GetAllTextID 下面程式碼是為了辨識要翻譯文字用的，不在這邊會產生編譯錯誤，所以不要刪除
    public uint[] GetAllTextID()
    {
        // Only Name is a text ID here, so the result is always [Name].
        List<uint> list = new List<uint>();
        list.Add(Name);

        return (list.Count > 0) ? list.ToArray() : null;
    }
}
