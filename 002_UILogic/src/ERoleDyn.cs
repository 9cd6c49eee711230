/// <summary>
/// The role's own dynamic flags (GPlayerData.CheckDynamicFlag): numbers as the server gives them
/// (the login's dynamic flag list, 18-1), none 0 (an empty slot's ID) and none in the day, week or
/// month cleared ranges (GConst.Clear_DayDynamicFlag_Start to Clear_MonthDynamicFlag_End).
/// </summary>
public enum ERoleDyn : ushort
{
    /// <summary>The player has changed class (UI132, 4-135).</summary>
    RoleChange = 9710,
}
