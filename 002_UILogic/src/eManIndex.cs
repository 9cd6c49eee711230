/// <summary>
/// Single member EquipNullE, which is 0 and therefore the default value.
/// </summary>
public enum eManIndex
{
    EquipNullE,
}
