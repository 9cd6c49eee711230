/// <summary>
/// The kind of a tapped target as JoystickSys hands it to GPlayerData.MoveToTarget: the search
/// kinds EndPathFind reads (1 NPC, 4 device, 5 player, 6 picking).
/// </summary>
public enum TouchDeviceType
{
    Device = 4,
    Picking = 6,
    TargetNPC = 1,
    Player = 5,
}
