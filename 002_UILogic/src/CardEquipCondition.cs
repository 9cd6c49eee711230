/// <summary>
/// Conditions a card set puts on the warrior who equips it; 0 is no condition, so they start at 1.
/// </summary>
public enum CardEquipCondition
{
    WarNation0 = 1,
    WarNation1,
    WarNation2,
    WarNation3,
    WarSex0,
    WarSex1,
    WarJobKind0,
    WarJobKind1,
    WarArms0,
    WarArms1,
    WarArms2,
    WarArms3,
    WarArms4,
    WarJob1,
    WarJob2,
    WarJob3,
    WarJob4,
    WarJob5,
    WarJob6,
    WarJob7,
    WarJob8,
}
