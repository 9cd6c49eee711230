public enum sTiesPairKindEnum
{
    FIT_EQIP_NUM,
    SUC_TIES_NUMBER,
    M_HEA,
    M_DEVELOP,
    M_TIRE,
    /// <summary>The number of kinds; sExManTemp.TiesFirstOpen holds 6.</summary>
    TIES_MAX = 6,
}
