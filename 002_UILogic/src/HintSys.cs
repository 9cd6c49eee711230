/*
 * Sets the red-dot markers on the main page. Refresh_G_DownDot polls many systems and switches
 * each dot on UI002_Main. Refresh_G_RightDot folds several flags into the single right-group dot.
 * Setting ShowFactionDot refreshes both, and MainUI is looked up from UGUIManager when unset.
 */
using UnityEngine;

public class HintSys : Singleton<HintSys>
{
    public UI002_Main MainUI;

    /// <summary>
    /// Flags set from other systems. Only the daily event, arch and friends flags, plus
    /// ShowFactionDot, feed the right-group dot.
    /// </summary>
    public bool showDailyEventDot = false, showDailySignDot = false, showArchDot = false, showFriendsDot = false, showSwornDot = false;
    private bool mShowFactionDot;
    public bool ShowFactionDot
    {
        set
        {
            mShowFactionDot = value;
            Refresh_G_DownDot();
            Refresh_G_RightDot();
        }
        get { return mShowFactionDot; }
    }

    public void Refresh_G_DownDot()
    {
        if (MainUI == null) MainUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Main) as UI002_Main;
        // The lookup happens first, but no dot changes while the main page is hidden.
        if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Main))
            return;

        MainUI.mBagDot.SetActive(Singleton<ItemSys>.Inst.GetBagDot());//背包
        Singleton<TrainOverviewSys>.Inst.GetTrainDot(MainUI.mTrainDot);//訓練、培訓
        MainUI.mWarriorDot.SetActive(Singleton<WarriorSys>.Inst.GetWarriorIconDot());//武將
        // The formation flag is computed and stored in FormationSys before mFormationDotFlag is
        // read on the next line.
        Singleton<FormationSys>.Inst.SetFormatiomDot(Singleton<WarriorSys>.Inst.GetFormationDot());//陣型
        MainUI.mFormationDot.SetActive(Singleton<FormationSys>.Inst.mFormationDotFlag);//陣型替換
        MainUI.mSeekDot.SetActive(Singleton<SeekWarriorSys>.Inst.GetSeekDot());//尋訪
        MainUI.mActiveDoorDot.SetActive(Singleton<ActiveDoorSys>.Inst.GetRedDot());//每日探索紅點        
        MainUI.mChapterLevelDot.SetActive(Singleton<ChapterLevelSys>.Inst.ChapterClearDot()); //關卡紅點
        MainUI.mFactionDot.SetActive(mShowFactionDot); //阿修羅
        // The bingo dot shows when there are coins or pending inserts.
        MainUI.mBingoDot.SetActive(Singleton<BingoSys>.Inst.bingoCoin > 0 || Singleton<BingoSys>.Inst.insertCount > 0);
        MainUI.mPurchaseRewardDot.SetActive(Singleton<PurchaseSys>.Inst.PurchaseRewardActNum > 0);//充值獎勵紅點
        MainUI.mBossListDot.SetActive(Singleton<WorldBossListSys>.Inst.GetRedDot()); //世界BOSS紅點
        MainUI.mAreaBossListDot.SetActive(Singleton<AreaBossListSys>.Inst.ThereAreBossesInWorld());//地區bosslist        
    }

    /// <summary>
    /// Static, so its value carries over between calls and instances.
    /// </summary>
    static bool showG_RightDot = false;
    public void Refresh_G_RightDot()
    {
        // Recomputed before it is applied; unlike the down dots, there is no visibility check.
        GetG_RightDot();
        if (MainUI == null) MainUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Main) as UI002_Main;
        MainUI.mG_RightDot.SetActive(showG_RightDot);
    }

    public void Refresh_BtnPub()
    {
        if (MainUI == null) MainUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.Main) as UI002_Main;
        // The pub button shows only when function 33 is enabled for the main page and PubSys
        // allows it.
        MainUI.btnPub.gameObject.SetActive(GFunction.CheckMainUIShow((byte)DataBook.Tab_Func.EFunc_Idx.eFunc_Idx33) && Singleton<PubSys>.Inst.isShowPubBtn);//酒館
    }

    /// <summary>
    /// Equivalent to OR-ing the four flags; the result is also stored in showG_RightDot.
    /// </summary>
    public bool GetG_RightDot()
    {
        if (showDailyEventDot)
        {
            showG_RightDot = true;
        }
        else if (showArchDot)
        {
            showG_RightDot = true;
        }
        else if (showFriendsDot)
        {
            showG_RightDot = true;
        }
        else if (ShowFactionDot)
        {
            showG_RightDot = true;
        }
        else
        {
            showG_RightDot = false;
        }
        return showG_RightDot;
    }

}
