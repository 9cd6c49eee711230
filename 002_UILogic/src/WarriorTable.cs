/*
 * Two general-related table types. sWarriorSupport is a support skill row with a name text ID, a
 * trigger rate, two effects, a camp and a warrior group. sWarriorAppearanceData is a general's ID
 * with its evolution and equipment levels.
 */
using System.Collections.Generic;

public struct sWarriorSupport : GetAllTextID
{
    public byte ID;        //技能編號
    public uint Name;   //技能名稱
    public byte Rate;      //技能發動機率
    [ArrayLength(2)]
    public sWarSupEffect[] Effect;  //對雙方可能造成之影響, ID = 0為沒影響
    public byte Camp;
    public ushort WarriorGroup;
    /// <summary>
    /// Returns [Name] as a one-element array.
    /// </summary>
    public uint[] GetAllTextID()
    {
        List<uint> list = new List<uint>();
        list.Add(Name);
        return (list.Count > 0) ? list.ToArray() : null;
    }
}

public struct sWarriorAppearanceData
{
    public ushort WarriorID;
    public byte EvoLv;
    public byte EquipLv;

    public sWarriorAppearanceData(bool bol)
    {
        WarriorID = 0;
        EvoLv = 0;
        EquipLv = 0;
    }

    /// <summary>
    /// Zeroes the same three fields the bool constructor does, so an instance can be reused.
    /// </summary>
    public void Clear()
    {
        WarriorID = 0;
        EvoLv = 0;
        EquipLv = 0;
    }
}
