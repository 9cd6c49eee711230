public static class EPeer
{
    public const int BattleChild = 0;
}
