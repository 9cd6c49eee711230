public enum sTiesPairKindEnum
{
    FIT_EQIP_NUM,
    SUC_TIES_NUMBER,
    M_HEA,
    M_DEVELOP,
    M_TIRE,
    TIES_MAX,
}
