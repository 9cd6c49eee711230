public enum CallGirl_Rank
{
    G03,
    G02,
    G04,
    G01,
    G05,
}
