/// <summary>
/// Fills one list row, passed by ref so changes reach the caller's variable.
/// </summary>
public interface IMeltingLeftDrag
{
    void UpdateForgeLeftDrag(int count, ref WarriorListUnit.sWarriorListUnit Unit);
}
