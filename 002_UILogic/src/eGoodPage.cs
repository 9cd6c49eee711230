public enum eGoodPage
{
    RoleInfo = 15,
    RoleSkill = 27,
}
