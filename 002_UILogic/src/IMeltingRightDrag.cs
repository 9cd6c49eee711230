/// <summary>
/// Updates a row of selection units; the ref lets the callee replace the caller's array.
/// </summary>
public interface IMeltingRightDrag
{
    void UpdateForgeRightDrag(int count, ref WarriorSelectUnit.sWarriorSelectUnit[] Unit);
}
