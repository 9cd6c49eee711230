using System.Collections.Generic;

/// <summary>
/// The welfare activities (CelID): which activity (sActData.UIKind) each is, opening its screen
/// (the activity's UIID) on its page, and what follows a play, a prize or a purchase: the
/// activities are asked again so the screen shows their new state. The level-limited offer opens
/// once the player's level reaches it.
/// </summary>
public class CelebrationActiveSys : Singleton<CelebrationActiveSys>
{
    /// <summary>
    /// The level-limited offer: it opens once for each level it is reached at.
    /// </summary>
    public class LevelLimitedUIData
    {
        private ushort mShownLv;

        public void LvConditionPass()
        {
            sActData act = Singleton<CelebrationActiveSys>.Inst.GetActData((byte)CelID.LevelLimited);
            ushort lv = Singleton<GPlayerData>.Inst.Lv;
            if (act.ActID == 0 || lv < act.LvLimit || lv == mShownLv)
            {
                return;
            }
            mShownLv = lv;
            Singleton<CelebrationActiveSys>.Inst.OpenUI(CelID.LevelLimited);
        }

        public void Clear()
        {
            mShownLv = 0;
        }
    }

    public LevelLimitedUIData mLevelLimitedUIData = new LevelLimitedUIData();

    private static List<sActData> GetActList()
    {
        Dictionary<ushort, sActData> dic = Singleton<GData>.Inst.GetActData();
        return dic != null ? new List<sActData>(dic.Values) : null;
    }

    private sActData GetActData(byte celID)
    {
        List<sActData> list = GetActList();
        for (int i = 0; list != null && i < list.Count; i++)
        {
            if (list[i].UIKind == celID)
            {
                return list[i];
            }
        }
        return new sActData();
    }

    /// <summary>
    /// The activity of a welfare page.
    /// </summary>
    public ushort GetCelebrationByActID(byte celID)
    {
        return GetActData(celID).ActID;
    }

    /// <summary>
    /// Opens the welfare screen on a page; CelID.None opens it on its first open page.
    /// </summary>
    public void OpenUI(CelID celID)
    {
        sActData act = GetActData((byte)celID);
        if (act.ActID == 0 && celID == CelID.None)
        {
            List<sActData> list = GetActList();
            for (int i = 0; list != null && i < list.Count; i++)
            {
                if (list[i].UIKind != 0 && list[i].UIID != 0)
                {
                    act = list[i];
                    break;
                }
            }
        }
        if (act.UIID == 0)
        {
            return;
        }
        MonoSingleton<UGUIManager>.Inst.NextPage(act.UIID, act.UIKind);
    }

    public void RecPlayActive(ushort actID)
    {
        Singleton<ActiveSys>.Inst.Send_UpdateActive(actID);
    }

    public void RecTakeActivePrize(ushort actID)
    {
        Singleton<ActiveSys>.Inst.Send_UpdateActive(actID);
    }

    public void RefreshPurchase()
    {
        Singleton<ActiveSys>.Inst.Send_ActiveQuery();
    }

    public void Clear()
    {
        mLevelLimitedUIData.Clear();
    }
}
