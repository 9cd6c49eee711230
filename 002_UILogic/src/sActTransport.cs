/*
 * Groups a selected index, an sActTransDisk array, a warrior index and an end time.
 */
using System;

public struct sActTransport
{
    public byte SelectIdx;//選擇的土方車Idx
    [myatt(3)]
    public sActTransDisk[] sActTransDiskAy;//有幾台土方車皆儲存於內
    public ushort WarriorIdx;//使用的武將
    public DateTime EndTime;//武將預計返回時間
}
