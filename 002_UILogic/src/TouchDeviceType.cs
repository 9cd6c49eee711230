public enum TouchDeviceType
{
    Device,
    Picking,
    TargetNPC,
    Player,
}
