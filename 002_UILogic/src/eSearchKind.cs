public enum eSearchKind
{
    SK_Npc,
    SK_Trigger,
    SK_Switch,
    SK_Player,
    SK_Picking,
}
