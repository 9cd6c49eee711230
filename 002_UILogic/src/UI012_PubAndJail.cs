using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tavern (PubSys) and the jail (JailSys) share this screen: page 1 opens the tavern, page 2
/// the jail. The two systems fill the header and lists; the cells call back into UpdateUnit.
/// </summary>
public class UI012_PubAndJail : BaseUGUI
{
    /// <summary>
    /// The seek-warrior row of the tavern warrior chosen last.
    /// </summary>
    public static sSeekWarrior chooseSeekData;

    public EPub_And_Jail_UIStatus cur_UIStatus = EPub_And_Jail_UIStatus.NoOpen;

    public GameObject G_ENTER;
    public Text G_top_Lbl_Title;
    public Image spritePubBG;
    public Image spriteJailBG;
    public GameObject G_left_G01;
    public GameObject G_left_G02;
    public InfiniteScrollSys JailSCRsys;
    public InfiniteScrollSys PubSCRsys;
    public Text MoneyText;
    public Text CoinText;
    public Slider FeelingBar;
    public Text FeelingText;
    public Button CloseBtn;

    public override string ResName
    {
        get { return "UI012_PubAndJail"; }
    }

    protected override void OnLoadComplete()
    {
        JailSCRsys.Init();
        PubSCRsys.Init();
    }

    protected override void InitBtnFunc()
    {
        CloseBtn.onClick.RemoveAllListeners();
        CloseBtn.onClick.AddListener(() =>
        {
            cur_UIStatus = EPub_And_Jail_UIStatus.NoOpen;
            Singleton<PubSys>.Inst.isOpened = false;
            MonoSingleton<UGUIManager>.Inst.LastPage();
        });
    }

    protected override void OnShow(params int[] pageAy)
    {
        if (pageAy != null && pageAy.Length > 0 && pageAy[0] == 2)
        {
            cur_UIStatus = EPub_And_Jail_UIStatus.OpenJail;
            Singleton<JailSys>.Inst.hasRefreshed = false;
            Singleton<JailSys>.Inst.RefreshJailData(false);
        }
        else
        {
            cur_UIStatus = EPub_And_Jail_UIStatus.OpenPub;
            Singleton<PubSys>.Inst.isOpened = true;
            Singleton<PubSys>.Inst.RefreshPubData();
        }
    }

    protected override void OnShow(bool isShow)
    {
        if (!isShow)
        {
            return;
        }
        OnShow(cur_UIStatus == EPub_And_Jail_UIStatus.OpenJail ? 2 : 1);
    }

    /// <summary>
    /// The jail list: one cell for each room.
    /// </summary>
    public void ShowJailWarrior()
    {
        G_left_G01.SetActive(true);
        G_left_G02.SetActive(false);
        JailSCRsys.CommonExpand(JailSys.MAX_JAIL_ROOM);
    }

    public void ShowPubWarrior()
    {
        G_left_G01.SetActive(false);
        G_left_G02.SetActive(true);
    }

    public void RefreshCurMoneyInfo()
    {
        MoneyText.text = Singleton<GPlayerData>.Inst.GoldMoney.ToString();
        CoinText.text = Singleton<GPlayerData>.Inst.Money.ToString();
    }

    public void SetFellingAmount(ushort now, ushort max)
    {
        FeelingBar.value = max == 0 ? 0f : (float)now / max;
        FeelingText.text = string.Format("{0}/{1}", now, max);
    }

    public void UpdateUnit(int count, JailUnit.SJailUnit unit)
    {
        sJailRoomInfo info = Singleton<JailSys>.Inst.GetJailRoomInfo(count);
        unit.LockIcon.gameObject.SetActive(info.lockStatus != JailSys.EJailRoomState.Unlock);
        unit.AddIcon.gameObject.SetActive(info.lockStatus == JailSys.EJailRoomState.CanUnlock);
        unit.SetIcon(info.PrisonMan.WarriorID);
        unit.SetSelect(count, info);
        unit.Btn.onClick.RemoveAllListeners();
        unit.Btn.onClick.AddListener(() =>
        {
            JailSys.NowSelect = count;
            JailSCRsys.RefreshData();
        });
    }

    public void UpdateUnit(int count, PubUnit.SPubUnit unit)
    {
        if (count >= Singleton<PubSys>.Inst.mPubInfoList.Count)
        {
            unit.PubObj.SetActive(false);
            return;
        }
        unit.PubObj.SetActive(true);
        sPubInfo info = Singleton<PubSys>.Inst.GetPubInfo(count);
        unit.SetIcon(info.WarriorID);
        unit.SetBtn(info.kind);
        unit.SetSelect(count);
        System.TimeSpan remain = Singleton<PubSys>.Inst.GetTimeSpan(info.EndingTime);
        unit.RemainTime.text = string.Format("{0:00}:{1:00}:{2:00}", (int)remain.TotalHours, remain.Minutes, remain.Seconds);
        unit.Btn.onClick.RemoveAllListeners();
        unit.Btn.onClick.AddListener(() =>
        {
            PubSys.NowSelect = count;
            chooseSeekData = Singleton<GData>.Inst.GetSeekWarriorSetData(info.kind);
            SetFellingAmount(info.Feeling, chooseSeekData.LimitValue);
            PubSCRsys.RefreshData();
        });
    }
}
