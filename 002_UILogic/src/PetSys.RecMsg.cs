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
    /// 26-5 (a pet put on or taken off a warrior: UI148's equip button, OnSelectWarrior; the layout
    /// is inferred from what the code then reads: the pets' wearers, UseId, and the battle point
    /// kept before the request): the result, then the pets changed.
    /// </summary>
    public void RecMsg_Equip(ref TNetMsg Msg)
    {
        if (TPacket.GetBufToByte(ref Msg.Value) != RESULT_OK)
        {
            return;
        }
        ReadPets(ref Msg);
        uint power = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
        if (power != mTempBattlePoint)
        {
            Singleton<ShowSys>.Inst.AddPowerStep(mTempBattlePoint, power);
            Singleton<ShowSys>.Inst.Show();
        }
        // OnSelectWarrior has gone back to UI015, which shows the warrior's pet.
        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.RoleInfo))
        {
            Singleton<WarriorSys>.Inst.RoleInfoUI.UpdateEquipData();
        }
        RefreshPetUI();
    }

    /// <summary>
    /// 26-8 (the pet's skill in use changed, UI148's skill toggles) and 3-71 (a stamina potion
    /// used on a pet, UI148's stamina button); layouts inferred: the screen reads the pet's SkillIdx
    /// and Stamina: the result, then the pets changed.
    /// </summary>
    public void RecMsg_Pets(ref TNetMsg Msg)
    {
        if (TPacket.GetBufToByte(ref Msg.Value) != RESULT_OK)
        {
            return;
        }
        ReadPets(ref Msg);
        RefreshPetUI();
    }

    /// <summary>
    /// The pets changed, as the login gives them: count byte, then slot word and sSavePet each.
    /// </summary>
    private void ReadPets(ref TNetMsg Msg)
    {
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            ushort slot = TPacket.GetBufToWord(ref Msg.Value);
            sSavePet pet = new sSavePet(true);
            TPacket.GetBufToType(ref Msg.Value, ref pet);
            byte oldUse = Singleton<GPlayerData>.Inst.GetPet(slot).UseId;
            Singleton<GPlayerData>.Inst.SetPet(slot, pet);
            // The warriors the pet leaves and goes to are counted again (their pet, ManTemp.Pet).
            if (oldUse != 255)
            {
                Singleton<GPlayerData>.Inst.CountManTemp(oldUse);
            }
            if (pet.UseId != 255)
            {
                Singleton<GPlayerData>.Inst.CountManTemp(pet.UseId);
            }
        }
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
