/// <summary>
/// MAIN_ID 50 together with EtcCharge 1 forms the slot for UIConsumeSys.RecMsg_UpdateMoney.
/// </summary>
public static class EUIConsume
{
    public const int MAIN_ID = 50;
    public const int EtcCharge = 1;
}
