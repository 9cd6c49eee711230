/// <summary> 背包item列表 </summary>
public interface IItemUnit
{
    /// <summary>
    /// Number of bag rows. UpdateUnit fills the given icon row by ref.
    /// </summary>
    int BagRowNum { get; }
    void UpdateUnit(int count, ref sItemIcon[] itemUnit);
}
