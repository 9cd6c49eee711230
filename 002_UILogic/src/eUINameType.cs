public enum eUINameType
{
    WarriorGroupInfo,
}
