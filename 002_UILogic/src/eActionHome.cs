/// <summary>
/// Home action code. UPDATE_BATTLE_TAKE carries the fixed value 54.
/// </summary>
public enum eActionHome
{
    UPDATE_BATTLE_TAKE = 54,
}
