/// <summary>
/// Fills store units for count; the ref lets the callee replace the caller's array.
/// </summary>
public interface IStoreDragUnitG01
{
    void UpdateDragUnitG01(int count, ref DragUnitG01.sStoreUnitG01[] Unit);
}
