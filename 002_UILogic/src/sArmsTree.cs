/*
 * Flat record of one arms tree entry: ID, type, skill, level cap, cost fields, a level limit, up
 * to four required IDs each paired with a required level, and a position byte.
 */
using UnityEngine;

public struct sArmsTree
{
    public ushort ID;
    public byte ArmsType;
    public ushort SkillId;
    public byte LvMax;
    public byte costVaule;
    public byte costAdd;
    public ushort Lvlimit;
    public ushort Require01;
    public byte RequireLV01;
    public ushort Require02;
    public byte RequireLV02;
    public ushort Require03;
    public byte RequireLV03;
    public ushort Require04;
    public byte RequireLV04;
    public byte ArmsPos;
}
