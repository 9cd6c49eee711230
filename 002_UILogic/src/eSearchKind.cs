/// <summary>
/// What a navigation target is; the values are those GPlayerData.EndPathFind reads (1 NPC, 2 floor,
/// 4 device, 5 player, 6 picking).
/// </summary>
public enum eSearchKind
{
    SK_Npc = 1,
    SK_Trigger = 2,
    SK_Switch = 4,
    SK_Player = 5,
    SK_Picking = 6,
}
