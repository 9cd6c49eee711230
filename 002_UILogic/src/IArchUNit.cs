/// <summary> 個人檔案item列表介面 </summary>
public interface IArchUnit
{
    /// <summary>
    /// Unit is passed by ref, so the implementer fills the caller's item in place.
    /// </summary>
    void UpdateUnit(int count, ref ArchUnit.ArchItem unit);
}
