/// <summary> 有索引的物件 </summary>
public interface ICanIndex
{
    /// <summary>
    /// Settable, so the holder's array position can be updated when it moves.
    /// </summary>
    int AryIndex { get; set; }
}
