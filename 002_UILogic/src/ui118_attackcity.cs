/*
 * Runs the city-attack panel from data held by AttackCitySys. ShowUI loads the background, fills
 * in the selected city, requests the attack number and hides the camp list. The right button goes
 * through permission and ownership checks before AttackCity. Some paths run it directly; others
 * run it after a confirmation box whose callback is ClickEvent with tag 1. The left button
 * requests number info. A negative SelectIdx means no city is selected: both buttons then do
 * nothing, and ResetUI blanks the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI118_AttackCity : BaseUGUI
{
    public RawImage BG;
    public Text Title;
    public Text PrizeMsg;
    public Text GetFaction; //勢力
    public sItemIcon[] ItemAy;
    public sHeadIcon[] HeadAy;

    public Text RightBtnText;
    public Text LeftBtnText;

    public GameObject CampList;
    public Text CampShowCount;
    [SerializeField]
    private InfiniteScrollSys mScrollSys;
    [SerializeField]
    private InfiniteScrollSys mCampScrollSys;

    public void OnClick_CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    public void OnClick_CloseCampListUI()
    {
        CampList.SetActive(false);
    }

    public void OnClick_RightBtn()
    {
        // No city is selected, so nothing happens.
        if (Singleton<AttackCitySys>.Inst.SelectIdx < 0) { return; }

        // The selected city is already the target, so only a message is shown.
        if (Singleton<AttackCitySys>.Inst.CityActID == Singleton<AttackCitySys>.Inst.AttackCityNo)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.LangMessage, GText.Get(210477));
            return;
        }

        // Every attack path below needs this faction permission check to pass. Otherwise a message
        // is shown instead.
        if (Singleton<FactionSys>.Inst.CheckOperatingPermissionRank(2, 255))
        {
            if (Singleton<AttackCitySys>.Inst.CheckIsMyCity())
            {
                // For the player's own city with no current target (0), the attack runs without
                // confirmation.
                if (Singleton<AttackCitySys>.Inst.AttackCityNo == 0)
                {
                    ClickEvent(null, 1);
                }
                else if (Singleton<AttackCitySys>.Inst.AttackCityNo == Singleton<AttackCitySys>.Inst.CityActID)
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.LangMessage, GText.Get(100482));
                }
                else
                {
                    // With a different target already set, the player confirms switching before
                    // ClickEvent receives tag 1.
                    Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(210476), string.Format(GText.Get(100480), Singleton<AttackCitySys>.Inst.CityName, Singleton<AttackCitySys>.Inst.GetAttackCityName()), null, 0, null, 0, string.Empty, ClickEvent, 1, string.Empty, TextAnchor.MiddleCenter);
                }
            }
            else if (Singleton<AttackCitySys>.Inst.CheckHaveCity())
            {
                Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(210476), string.Format(GText.Get(100479), Singleton<AttackCitySys>.Inst.CityName, Singleton<AttackCitySys>.Inst.GetMyCityName()), null, 0, null, 0, string.Empty, ClickEvent, 1, string.Empty, TextAnchor.MiddleCenter);
            }
            else
            {
                if (Singleton<AttackCitySys>.Inst.AttackCityNo == 0)
                {
                    ClickEvent(null, 1);
                }
                else
                {
                    Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(210476), string.Format(GText.Get(100481), Singleton<AttackCitySys>.Inst.CityName, Singleton<AttackCitySys>.Inst.GetAttackCityName()), null, 0, null, 0, string.Empty, ClickEvent, 1, string.Empty, TextAnchor.MiddleCenter);
                }
            }
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.LangMessage, GText.Get(210038));
        }
    }

    public void OnClick_LeftBtn()
    {
        if (Singleton<AttackCitySys>.Inst.SelectIdx < 0) { return; }

        // The city ID is pushed before SendMsg so that it goes out with this request.
        TPacket.PushWord(Singleton<AttackCitySys>.Inst.CityActID);
        GSocket.SendMsg((int)p.C_PackID.E_ATTACK_CITY_NO, (int)p.C_AttackCity.E_NUMBERINFO_REQUEST, true, null);
    }

    public void OnClick_ChangeWarrior()
    {
        Singleton<AttackCitySys>.Inst.ClickChangeWarrior();
    }

    public void ClickEvent(GameObject Obj, int tagIndex)
    {
        // Only tag 1 acts; other tags are ignored.
        switch (tagIndex)
        {
            case 1:
                Singleton<AttackCitySys>.Inst.AttackCity();
                break;
        }

    }

    public void ResetImage()
    {
        TextureManager.Load("T_004", BG, true, null);
    }

    public void ResetUI()
    {
        if (Singleton<AttackCitySys>.Inst.SelectIdx >= 0)
        {
            Title.text = Singleton<AttackCitySys>.Inst.CityName;
            PrizeMsg.text = Singleton<AttackCitySys>.Inst.CityPrizeMsg;
            GetFaction.text = Singleton<AttackCitySys>.Inst.CityGetGuild;
            // The right button reads 210477 when this city is the current target. Otherwise the
            // text depends on whether the city is the player's own.
            if (Singleton<AttackCitySys>.Inst.AttackCityNo != Singleton<AttackCitySys>.Inst.CityActID)
            {
                if (Singleton<AttackCitySys>.Inst.CheckIsMyCity())
                {
                    RightBtnText.text = GText.Get(100477);
                }
                else
                {
                    RightBtnText.text = GText.Get(100476);
                }

            }
            else
            {
                RightBtnText.text = GText.Get(210477);
            }
            // The count is formatted with a fixed 0 here.
            LeftBtnText.text = string.Format(GText.Get(100478), 0);
            for (int i = 0; i < ItemAy.Length; i++)
            {
                // ref lets the system fill or replace each array element in place.
                Singleton<AttackCitySys>.Inst.SetPrizeInfo(i, ref ItemAy[i]);
            }
            for (int i = 0; i < HeadAy.Length; i++)
            {
                Singleton<AttackCitySys>.Inst.SetHeadInfo(i, ref HeadAy[i]);
            }
        }
        else
        {
            // With no selection, every text is cleared and every prize and head icon is hidden.
            Title.text = string.Empty;
            PrizeMsg.text = string.Empty;
            GetFaction.text = string.Empty;
            RightBtnText.text = string.Empty;
            LeftBtnText.text = string.Empty;
            for (int i = 0; i < ItemAy.Length; i++)
            {
                ItemAy[i].Self.SetActive(false);
            }
            for (int i = 0; i < HeadAy.Length; i++)
            {
                HeadAy[i].Obj_Head.SetActive(false);
            }
        }
        // The city list is refreshed in both branches.
        mScrollSys.RefreshData();
    }

    public void OpenCampList()
    {
        CampList.SetActive(true);
        // The camp list is sized to CityAttackCount each time it opens.
        mCampScrollSys.CommonExpand(Singleton<AttackCitySys>.Inst.CityAttackCount);
        mCampScrollSys.RefreshData();
        CampShowCount.text = string.Format(GText.Get(100484), Singleton<AttackCitySys>.Inst.CityAttackCount);
    }

    private void ShowUI()
    {
        ResetImage();
        ResetUI();
        // ResetUI runs before this request, so the panel first draws from values already held by
        // the system.
        Singleton<AttackCitySys>.Inst.SendGetAttackNo();

        CampList.SetActive(false);
    }

    protected override void OnLoadComplete()
    {
        mScrollSys.Init();
        // One city per row and MaxCity rows, sized once at load rather than on each show.
        mScrollSys.OneRowMuitItemExpand(1, Singleton<AttackCitySys>.Inst.MaxCity);
        mCampScrollSys.Init();
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            ShowUI();
        }
    }

    protected override void OnShow(int[] pageAy)
    {
        // The page values are ignored; this shows the same view as OnShow(true).
        ShowUI();
    }

    public override string ResName
    {
        get { return "UI118"; }
    }
}
