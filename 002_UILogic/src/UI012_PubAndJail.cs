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

    /// <summary>
    /// The seek-warrior row of the chosen hero himself (his kind and warrior): the gift's.
    /// </summary>
    public static sSeekWarrior chooseWarriorData;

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

    /// <summary>
    /// Page 2 the jail: its rooms are asked of the server (3-50, JailSys.OpenJailUI), whose answer
    /// refreshes this page (JailSys.JailUI: with none it opens the page again, page 2, 9999, which
    /// asks nothing). Any
    /// other page the pub of that kind (101 on, PubSys.nowKind).
    /// </summary>
    protected override void OnShow(params int[] pageAy)
    {
        if (pageAy != null && pageAy.Length > 0 && pageAy[0] == 2)
        {
            cur_UIStatus = EPub_And_Jail_UIStatus.OpenJail;
            Singleton<JailSys>.Inst.JailUI = this;
            Singleton<JailSys>.Inst.hasRefreshed = false;
            if (pageAy.Length > 1 && pageAy[1] == 9999)
            {
                Singleton<JailSys>.Inst.RefreshJailData(false);
            }
            else
            {
                Singleton<JailSys>.Inst.OpenJailUI();
            }
        }
        else
        {
            cur_UIStatus = EPub_And_Jail_UIStatus.OpenPub;
            Singleton<PubSys>.Inst.isOpened = true;
            OnPubKind(pageAy != null && pageAy.Length > 0 && pageAy[0] > 100 ? pageAy[0] : Singleton<PubSys>.Inst.nowKind);
        }
    }

    protected override void OnShow(bool isShow)
    {
        if (!isShow)
        {
            return;
        }
        OnShow(cur_UIStatus == EPub_And_Jail_UIStatus.OpenJail ? new int[] { 2, 9999 } : new int[] { Singleton<PubSys>.Inst.nowKind });
    }

    /// <summary>
    /// The pub of that kind: one not open yet shows its tip (PubSys.GetPubWarriorTip); an open one
    /// lists its heroes, once the pubs have come (3-21, PubSys.Send003_021).
    /// </summary>
    public void OnPubKind(int kind)
    {
        if (!Singleton<PubSys>.Inst.CheckPubFlag(kind))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Remind, Singleton<PubSys>.Inst.GetPubWarriorTip((byte)kind));
            return;
        }
        Singleton<PubSys>.Inst.nowKind = (byte)kind;
        Singleton<PubSys>.Inst.Send003_021(Singleton<PubSys>.Inst.RefreshPubData);
    }

    /// <summary>
    /// The chosen hero's favourite gift from the bag (PubSys.GetFavoritItemData) goes to him (3-22).
    /// </summary>
    public void OnGift()
    {
        System.Collections.Generic.List<sSaveItem> gifts = Singleton<PubSys>.Inst.GetFavoritItemData(chooseWarriorData);
        if (PubSys.NowSelect < 0 || gifts.Count == 0)
        {
            return;
        }
        Singleton<PubSys>.Inst.Send003_022(chooseWarriorData, gifts[0].ID, PubSys.giftCount);
    }

    /// <summary>
    /// The chosen prisoner hired (JailSys.HireByCoin) or set free (JailSys.ReleasePrisonMan).
    /// </summary>
    public void OnHire()
    {
        Singleton<JailSys>.Inst.HireByCoin(JailSys.NowSelect);
    }

    public void OnRelease()
    {
        Singleton<JailSys>.Inst.ReleasePrisonMan(JailSys.NowSelect);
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
            foreach (sSeekWarrior row in Singleton<GData>.Inst.GetAllSeekWarriorData().Values)
            {
                if (row.Kind == info.kind && row.WarriorID == info.WarriorID)
                {
                    chooseWarriorData = row;
                }
            }
            SetFellingAmount(info.Feeling, chooseSeekData.LimitValue);
            PubSCRsys.RefreshData();
        });
    }
}
