public partial class WarriorSys
{
    /// <summary>
    /// The page the role info screen opens on.
    /// </summary>
    public enum eRoleInfoOpenKind : byte
    {
        Equip,
    }
}
