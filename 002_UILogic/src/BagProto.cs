public enum BagProto
{
    TOS_BagUse,
    TOS_BagDelProp,
    TOS_WearEquite,
    TOS_EquitUse,
    TOS_StrengthUseNth,
    TOS_PetUseSkillBook,
}
