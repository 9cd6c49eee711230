/// <summary>
/// PetSys's answers (NetNumbers.md). A result byte of RESULT_OK marks success.
/// </summary>
public partial class PetSys
{
    public const byte RESULT_OK = 1;
    public const byte INCUBATOR_GET = 1;

    /// <summary>
    /// 59-1 (an incubator command): the command's kind (1 take the pet, 2 drop the egg), the
    /// incubator's index, its new sPetIncubator and the prizes (count byte, sPrizeReward each).
    /// </summary>
    public void RecMsg_Incubator(ref TNetMsg Msg)
    {
        byte kind = TPacket.GetBufToByte(ref Msg.Value);
        byte idx = TPacket.GetBufToByte(ref Msg.Value);
        sPetIncubator data = new sPetIncubator();
        TPacket.GetBufToType(ref Msg.Value, ref data);
        sPrizeReward[] prizeAy = TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value);
        SetIncubator(idx, data);
        if (kind == INCUBATOR_GET)
        {
            ShowPetBornReward(prizeAy);
        }
        else
        {
            ShowEggAbandonReward(prizeAy);
        }
    }

    /// <summary>
    /// 26-6 (a pet refined away): the prizes.
    /// </summary>
    public void RecMsg_Refine(ref TNetMsg Msg)
    {
        ShowPetDestroyReward(TPacket.GetBufToTypeAy<sPrizeReward>(ref Msg.Value));
    }

    /// <summary>
    /// 26-7 (level up) and 58-1 (rank up, evolution): the result.
    /// </summary>
    public void RecMsg_Reinforce(ref TNetMsg Msg)
    {
        if (TPacket.GetBufToByte(ref Msg.Value) == RESULT_OK)
        {
            ShowReinforceEffect();
        }
    }
}
