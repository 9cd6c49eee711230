/// <summary>
/// UI name type. WarriorGroupInfo carries the fixed value 97.
/// </summary>
public enum eUINameType
{
    WarriorGroupInfo = 97,
}
