/// <summary>
/// Eleven card error codes numbered 0 to 10 in declaration order, starting with GCCardErr_Pid.
/// </summary>
public enum ENUM_GCCard_Err
{
    GCCardErr_Pid,
    GCCardErr_CardIdx,
    GCCardErr_ThisCard,
    GCCardErr_Item,
    GCCardErr_MaxExp,
    GCCardErr_Num,
    GCCardErr_Lv,
    GCCardErr_DelItem,
    GCCardErr_Combin,
    GCCardErr_CombinLv,
    GCCardErr_Equiped,
}
