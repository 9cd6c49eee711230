public enum eGoodPage
{
    RoleInfo = 15,
    /// <summary>UI014's class button (GoClassUI): the class change, UI132.</summary>
    RoleSkill = 132,
}
