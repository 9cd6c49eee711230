using UnityEngine;

/// <summary> 列表單元更新介面 </summary>
public interface IUnitSetup
{
    /// <summary>
    /// Count is the index of the unit to refresh.
    /// </summary>
    void UpdateUnit(int Count);

    GameObject Unit { get; }
}
