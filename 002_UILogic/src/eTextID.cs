/// <summary>
/// Members are numbered 0 to 10 in written order, not by the numbers in their names.
/// </summary>
public enum eTextID
{
    ePetReinforce_01,
    ePetReinforce_03,
    eItemIconManager_3,
    ePetReinforce_05,
    ePetReinforce_09,
    ePetReinforce_07,
    ePetReinforce_06,
    eItemInfo_13,
    eItemInfo_14,
    ePetReinforce_15,
    ePetReinforce_14,
}
