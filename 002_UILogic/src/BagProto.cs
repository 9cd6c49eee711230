/// <summary>
/// Fixed codes 1 to 6 for bag actions, set by hand rather than by position.
/// </summary>
public enum BagProto
{
    TOS_BagUse = 1,
    TOS_BagDelProp = 2,
    TOS_WearEquite = 3,
    TOS_EquitUse = 4,
    TOS_StrengthUseNth = 5,
    TOS_PetUseSkillBook = 6,
}
