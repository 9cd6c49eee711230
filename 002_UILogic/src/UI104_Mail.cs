/*
 * Drives the mail window with three list tabs (System, Mail, GM), a detail panel, reward grids, a
 * compose form and a friend picker, all reading their rows from the shared MailSys singleton.
 * NowStage selects the active tab or sub-mode, and GetMailIdx holds the selected row; most methods
 * branch on both. Opening the window runs OnShow, then ReSCRsys, then Button_ChangeMissionOnClick,
 * then UpdateHelper, which ends in Button_Menu(0) to select the first row. Scroll lists call back
 * into UpdateUnit to fill each visible cell. Send and claim actions push fields into TPacket and
 * send them through GSocket on message group 0x08.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI104_Mail : BaseUGUI
{

    /// <summary>
    /// One tab button's visuals: background and text recolored for the active tab, Image_now as the
    /// active marker, BtnObj as the tab's action buttons, and DotObj as the unread dot.
    /// </summary>
    [Serializable]
    public struct UI_MailButton
    {
        public Image Image_BG;
        public Image Image_now;
        public Text Text;
        public GameObject BtnObj;
        public GameObject DotObj;
    }

    public GameObject SendMailObj;
    public GameObject FriendGObj;
    public GameObject DateObj;
    public GameObject DelAllBtnObj;
    public GameObject SendMailBtn;

    /// <summary>
    /// Number of reward cells in the System prize grid, recounted by SetPrize_Grid for each
    /// selected mail.
    /// </summary>
    private ushort PrizeCount = 0;
    public InfiniteScrollSys Prize_GridSCRsys;
    public sGMMail GmPrize_GridAy = default(sGMMail);
    /// <summary>
    /// Same count for the GM prize grid, also recomputed in SetPrize_Grid.
    /// </summary>
    private ushort GmPrizeCount = 0;
    public InfiniteScrollSys GmPrize_GridSCRsys;

    public InfiniteScrollSys SystemSCRsys;
    public InfiniteScrollSys MailSCRsys;
    public InfiniteScrollSys FriendSCRsys;
    public InfiniteScrollSys GMSCRsys;


    public Text MailTitleText;
    public Text MailContent;
    public InputField SendName;
    public InputField SendText;
    private string SendNameStr = string.Empty;
    public Text MailTimeStr;
    /// <summary>
    /// Indexed by tab: UpdateHelper uses 0 for System, 1 for Mail and 2 for GM, and
    /// UpdateButtonColor treats entry i as stage i + 1.
    /// </summary>
    public UI_MailButton[] ButtonAy = new UI_MailButton[3];
    /// <summary>
    /// Set when a Mail-tab message of Kind 4 is shown, before the faction inquiry is sent.
    /// </summary>
    public uint GuildMsgID;

    /// <summary>
    /// Selected row in the active list; in the friend picker it holds the friend index from the
    /// last toggle. For System and GM it counts across both lists, so rows past the first list's
    /// Count map into the item list.
    /// </summary>
    public int GetMailIdx = 0;
    /// <summary>
    /// Cached row total for the current tab from GetMailCount; refreshed before it is tested in
    /// UpdateHelper, DelMailHandler and DelAllHandler.
    /// </summary>
    private uint MailCount = 0;

    public Text ShowMes;

    /// <summary>
    /// Channels are given on a 0–255 scale and divided by 255 into Unity's 0–1 range.
    /// </summary>
    public static Color TIME_REMAIN_COLOR = new Color(252f, 248f, 137f, 255f) / 255f;
    public static Color TIME_REMAIN_RED_COLOR = new Color(255f, 53f, 53f, 255f) / 255f;

    [SerializeField]
    public EMail NowStage = EMail.System;

    /// <summary>
    /// Per-friend checkbox state, reallocated to FriendsList.Count whenever the picker opens, and
    /// read by UpdateUnit to restore toggles on recycled cells.
    /// </summary>
    private bool[] isSelect;
    private const int MAX_SEND_TEXT_CHAR = 100;
    /// <summary>
    /// Recipient names: filled by the picker toggles, then rebuilt from the recipient field by
    /// Send008_010Handler before sending.
    /// </summary>
    private List<string> SelcetFrAry = new List<string>();
    private List<Friend> FriendsList;
    public ArrayList mFrListAy;

    /// <summary>
    /// Flips on every selectALL call, so alternate calls check and then uncheck every friend.
    /// </summary>
    private bool showAllSelect = true;

    /// <summary>
    /// The byte cast turns the UI's int argument into a stage; buttons are recolored before
    /// UpdateHelper so the tab state already reflects the new stage.
    /// </summary>
    public void Button_ChangeMissionOnClick(int MailKind)
    {
        this.NowStage = (EMail)((byte)MailKind);
        this.UpdateButtonColor();
        this.UpdateHelper();
    }

    /// <summary>
    /// Empty tabs go only through SetNoteHandler(false) and return early, so Button_Menu is never
    /// called with no rows. Otherwise the tab's list is shown, sized to the combined row count,
    /// refreshed and scrolled back to its first page, and row 0 is then selected.
    /// </summary>
    public void UpdateHelper()
    {
        this.MailCount = this.GetMailCount();
        if (this.MailCount == 0u)
        {
            this.SetNoteHandler(false);
            return;
        }
        switch (NowStage)
        {

            case EMail.System:
                if (this.MailCount > 0u)
                {
                    this.SystemSCRsys.gameObject.SetActive(true);
                    this.SystemSCRsys.CommonExpand(Singleton<MailSys>.Inst.mSystemItemList.Count + Singleton<MailSys>.Inst.mSystemList.Count);
                    this.SystemSCRsys.RefreshData();
                    this.SystemSCRsys.ResetPage();
                    this.ButtonAy[0].BtnObj.SetActive(true);
                    SetNoteHandler(true);
                }
                else
                {
                    Singleton<MailSys>.Inst.CheckMainRedDoc();
                }
                break;
            case EMail.Mail:
                if (this.MailCount > 0u)
                {
                    this.MailSCRsys.gameObject.SetActive(true);
                    this.MailSCRsys.CommonExpand(Singleton<MailSys>.Inst.mMailList.Count);
                    this.MailSCRsys.RefreshData();
                    this.MailSCRsys.ResetPage();
                    this.ButtonAy[1].BtnObj.SetActive(true);
                    this.SetNoteHandler(true);
                }
                break;
            case EMail.GM:
                if (this.MailCount > 0u)
                {
                    this.GMSCRsys.gameObject.SetActive(true);
                    this.GMSCRsys.CommonExpand(Singleton<MailSys>.Inst.mGmItemList.Count + Singleton<MailSys>.Inst.mGMList.Count);
                    this.GMSCRsys.RefreshData();
                    this.GMSCRsys.ResetPage();
                    this.ButtonAy[2].BtnObj.SetActive(true);
                    this.SetNoteHandler(true);
                }
                break;
        }
        Button_Menu(0);
    }


    /// <summary>
    /// In RePly mode only the Mail tab's action buttons change. In the other modes each tab is
    /// highlighted or dimmed, action buttons are shown only on the active tab and only when it has
    /// rows, and the unread dot is recomputed.
    /// </summary>
    private void UpdateButtonColor()
    {
        if (this.NowStage == EMail.RePly)
        {
            if (this.MailCount == 0u)
                this.ButtonAy[1].BtnObj.SetActive(false);
            else
                this.ButtonAy[1].BtnObj.SetActive(true);
        }
        else
        {
            for (int i = 0; i < this.ButtonAy.Length; i++)
            {
                // Entry i matches the stage whose value is i + 1; e.g. i = 2 matches GM, which
                // UpdateHelper pairs with ButtonAy[2].
                if (i + 1 == (int)this.NowStage)
                {
                    this.ButtonAy[i].Image_BG.color = GColor.Game_Color_1;
                    this.ButtonAy[i].Text.color = GColor.Game_Color_1;
                    this.ButtonAy[i].Image_now.gameObject.SetActive(true);
                    if (this.MailCount == 0u)
                        this.ButtonAy[i].BtnObj.SetActive(false);
                    else
                        this.ButtonAy[i].BtnObj.SetActive(true);
                }
                else
                {
                    this.ButtonAy[i].Image_BG.color = GColor.Game_Color_91;
                    this.ButtonAy[i].Text.color = GColor.Game_Color_91;
                    this.ButtonAy[i].Image_now.gameObject.SetActive(false);
                    this.ButtonAy[i].BtnObj.SetActive(false);
                }
                // The dot lights when any mail in the scanned list has MailFlag false. For System
                // and GM only the item lists are scanned, not mSystemList or mGMList.
                bool on = false;
                switch ((EMail)((byte)(i + 1)))
                {
                    case EMail.System:
                        for (int j = 0; j < Singleton<MailSys>.Inst.mSystemItemList.Count; j++)
                        {
                            if (!Singleton<MailSys>.Inst.mSystemItemList[j].MailFlag)
                            {
                                on = true;
                                break;
                            }
                        }
                        break;
                    case EMail.Mail:
                        for (int j = 0; j < Singleton<MailSys>.Inst.mMailList.Count; j++)
                        {
                            if (!Singleton<MailSys>.Inst.mMailList[j].MailFlag)
                            {
                                on = true;
                                break;
                            }
                        }
                        break;
                    case EMail.GM:
                        for (int j = 0; j < Singleton<MailSys>.Inst.mGmItemList.Count; j++)
                        {
                            if (!Singleton<MailSys>.Inst.mGmItemList[j].MailFlag)
                            {
                                on = true;
                                break;
                            }
                        }
                        break;
                }
                this.ButtonAy[i].DotObj.SetActive(on);
            }
        }
    }

    /// <summary>
    /// Fills one recycled cell. The same callback serves both the mail lists and the prize grids,
    /// and the cell's ChapterObj name tells them apart: "BG_Prize" cells show reward count of the
    /// mail at GetMailIdx, and others show mail row count.
    /// </summary>
    public void UpdateUnit(int count, ref MailUnit.MailItem unit)
    {
        // Used only by the Friends branch; the byte cast keeps the low 8 bits, so row 300 would
        // read index 44.
        byte idx = (byte)count;
        switch (NowStage)
        {

            case EMail.System:
                // Rows are numbered across mSystemList and then mSystemItemList. Subtracting the
                // first list's Count gives the item index, e.g. row 5 with 2 plain entries reads
                // item 3. Rows inside the first list fail CheckIndex and are left unfilled.
                if (unit.ChapterObj.name != "BG_Prize")
                {
                    if (GUtil.CheckIndex(Singleton<MailSys>.Inst.mSystemItemList, count - Singleton<MailSys>.Inst.mSystemList.Count))
                    {
                        this.SetLeftTime(Singleton<MailSys>.Inst.mSystemItemList[(int)((ushort)count - Singleton<MailSys>.Inst.mSystemList.Count)].ItemData.MailDate, unit.Text_Time);
                        unit.Text_Chapter.text = GText.Get(Singleton<MailSys>.Inst.mSystemItemList[(int)((ushort)count - Singleton<MailSys>.Inst.mSystemList.Count)].ItemData.Msg.TitleID);
                        unit.NewObj.SetActive(!Singleton<MailSys>.Inst.mSystemItemList[(int)((ushort)count - Singleton<MailSys>.Inst.mSystemList.Count)].MailFlag);
                        this.DelAllBtnObj.SetActive(true);
                    }
                }
                else
                {
                    // Reward cell: Kind 0 stores items directly in sAddItemAy, and any other Kind
                    // uses sAddItemAy[0].ID as a prize ID whose Reward table lists the items. In
                    // both cases cell count shows entry count.
                    sItemMail sitemMail = new sItemMail(true);
                    if (GUtil.CheckIndex(Singleton<MailSys>.Inst.mSystemItemList, this.GetMailIdx - Singleton<MailSys>.Inst.mSystemList.Count))
                        sitemMail = Singleton<MailSys>.Inst.mSystemItemList[this.GetMailIdx - Singleton<MailSys>.Inst.mSystemList.Count].ItemData;
                    if (sitemMail.sAddItemAy.Length > 0)
                    {
                        ushort itemid = 0;
                        uint itemnum = 0;
                        if (sitemMail.Kind == 0)
                        {
                            itemid = sitemMail.sAddItemAy[count].ID;
                            itemnum = sitemMail.sAddItemAy[count].Num;
                        }
                        else
                        {
                            itemid = Singleton<GData>.Inst.GetPrize(sitemMail.sAddItemAy[0].ID).Reward[count].ItemID;
                            itemnum = Singleton<GData>.Inst.GetPrize(sitemMail.sAddItemAy[0].ID).Reward[count].Num;
                        }

                        // An item ID of 0 means there is nothing to show, and the whole prize grid
                        // is hidden.
                        if (itemid != 0)
                        {
                            unit.Button_Chapter.transform.Find("Image_Prize").GetComponent<Image>().sprite = GFunction.GetItemIcon(itemid);
                            unit.Text_Chapter.text = GFunction.GetShortenerNumber(itemnum, true);
                            unit.Button_Chapter.transform.Find("S03").GetComponent<Image>().sprite = GFunction.GetColorLvIcon(GFunction.GetItemColor(itemid));
                            sItemType itemType = Singleton<GData>.Inst.GetItemType(itemid);
                            // A type ID of 0 is treated as no type, so the multi-image and star
                            // overlays are hidden instead of set.
                            if (itemType.ID == 0)
                            {
                                unit.MuitlImage.gameObject.SetActive(false);
                                unit.StarLv.gameObject.SetActive(false);
                            }
                            else
                            {
                                ItemIconManager.SetMuitlImage(itemType.Kind, ref unit.MuitlImage);
                                ItemIconManager.SetStarLv(new ItemInfo(itemid, 0), ref unit.StarLv);
                            }
                            SetItemInfoDisplay(ref unit.Button_Chapter, itemid);
                        }
                        else
                        {
                            this.Prize_GridSCRsys.gameObject.SetActive(false);
                        }
                    }
                }
                break;
            case EMail.Mail:
                if (Singleton<MailSys>.Inst.mMailList.Count > 0)
                {
                    {
                        // Kind 1 is a player-written mail, titled with the sender's name; other
                        // kinds take a localized title from TitleID.
                        if (Singleton<MailSys>.Inst.mMailList[count].MailData.Msg.Kind == 1)
                            unit.Text_Chapter.text = Singleton<MailSys>.Inst.mMailList[count].SendName;
                        else
                            unit.Text_Chapter.text = GText.Get(Singleton<MailSys>.Inst.mMailList[count].MailData.Msg.TitleID);
                        this.SetLeftTime(Singleton<MailSys>.Inst.mMailList[count].MailData.MailDate, unit.Text_Time);
                        unit.NewObj.SetActive(!Singleton<MailSys>.Inst.mMailList[count].MailFlag);
                        this.DelAllBtnObj.SetActive(true);
                    }
                }
                break;
            case EMail.GM:
                // Same row-offset scheme as System, using mGMList.Count as the offset. GM rows use
                // raw TitleMsg text instead of a text ID, and they hide the delete-all button.
                if (unit.ChapterObj.name != "BG_Prize")
                {
                    if (GUtil.CheckIndex(Singleton<MailSys>.Inst.mGmItemList, count - Singleton<MailSys>.Inst.mGMList.Count))
                    {
                        this.SetLeftTime(Singleton<MailSys>.Inst.mGmItemList[(int)((ushort)count - Singleton<MailSys>.Inst.mGMList.Count)].gmData.MailDate, unit.Text_Time);
                        unit.Text_Chapter.text = Singleton<MailSys>.Inst.mGmItemList[(int)((ushort)count - Singleton<MailSys>.Inst.mGMList.Count)].gmData.TitleMsg;
                        unit.NewObj.SetActive(!Singleton<MailSys>.Inst.mGmItemList[(int)((ushort)count - Singleton<MailSys>.Inst.mGMList.Count)].MailFlag);
                        this.DelAllBtnObj.SetActive(false);
                    }
                }
                else
                {

                    // GM reward cells always read sAddItemAy directly; there is no prize-table
                    // indirection here.
                    sGMMail sgmMail = new sGMMail(true);
                    if (GUtil.CheckIndex(Singleton<MailSys>.Inst.mGmItemList, this.GetMailIdx - Singleton<MailSys>.Inst.mGMList.Count))
                        sgmMail = Singleton<MailSys>.Inst.mGmItemList[this.GetMailIdx - Singleton<MailSys>.Inst.mGMList.Count].gmData;
                    if (sgmMail.sAddItemAy.Length > 0)
                    {
                        ushort itemid = 0;
                        uint itemnum = 0;
                        itemid = sgmMail.sAddItemAy[count].ID;
                        itemnum = sgmMail.sAddItemAy[count].Num;
                        if (itemid != 0)
                        {
                            unit.Button_Chapter.transform.Find("Image_Prize").GetComponent<Image>().sprite = GFunction.GetItemIcon(itemid);
                            unit.Text_Chapter.text = GFunction.GetShortenerNumber(itemnum, true);
                            unit.Button_Chapter.transform.Find("S03").GetComponent<Image>().sprite = GFunction.GetColorLvIcon(GFunction.GetItemColor(itemid));
                            sItemType itemType = Singleton<GData>.Inst.GetItemType(itemid);
                            if (itemType.ID == 0)
                            {
                                unit.MuitlImage.gameObject.SetActive(false);
                                unit.StarLv.gameObject.SetActive(false);
                            }
                            else
                            {
                                ItemIconManager.SetMuitlImage(itemType.Kind, ref unit.MuitlImage);
                                ItemIconManager.SetStarLv(new ItemInfo(itemid, 0), ref unit.StarLv);
                            }
                            SetItemInfoDisplay(ref unit.Button_Chapter, itemid);
                        }
                        else
                        {
                            this.GmPrize_GridSCRsys.gameObject.SetActive(false);
                        }
                    }
                }
                break;
            // Name comes from MailSys.FriendInfoAy, while the toggle state comes from isSelect,
            // which is sized by FriendsList.Count.
            case EMail.Friends:
                unit.Text_Chapter.text = Singleton<MailSys>.Inst.FriendInfoAy[idx].manName;
                unit.toggle.isOn = this.isSelect[idx];
                break;
        }
        // The highlight tracks GetMailIdx, so refreshing the list after a selection moves the
        // highlight to the new row.
        if (unit.SelectObj != null)
        {
            if (count == this.GetMailIdx)
                unit.SelectObj.SetActive(true);
            else
                unit.SelectObj.SetActive(false);
        }
        // Prize cells get their click handler from SetItemInfoDisplay instead, so only list rows
        // are wired to Button_Menu.
        if (unit.Button_Chapter != null && unit.ChapterObj.name != "BG_Prize")
            this.SetButtonListen(ref unit.Button_Chapter, new Action<int>(this.Button_Menu), count);
    }

    /// <summary>
    /// Detail-panel version of the countdown. Whole days left from MailSys.SetTime are capped at 7
    /// and floored at "&lt;1", e.g. 10 days shows 7, 3.5 days shows 3 and 20 hours shows &lt;1 in
    /// red. It differs from SetLeftTime only in the format text ID.
    /// </summary>
    private void SetTime(double time, Text Lbl)
    {
        TimeSpan ts = Singleton<MailSys>.Inst.SetTime(time);
        if (ts.Days > 0)
            Lbl.color = UI104_Mail.TIME_REMAIN_COLOR;
        else
            Lbl.color = UI104_Mail.TIME_REMAIN_RED_COLOR;
        if (ts.Days >= 7)
            Lbl.text = string.Format(GText.Get(20590), "7");
        else if (ts.Days <= 0)
            Lbl.text = string.Format(GText.Get(20590), "<1");
        else
            Lbl.text = string.Format(GText.Get(20590), ts.Days.ToString());
    }

    /// <summary>
    /// List-row version of SetTime with the same thresholds and colors, formatted with text 210591.
    /// </summary>
    private void SetLeftTime(double time, Text Lbl)
    {
        TimeSpan ts = Singleton<MailSys>.Inst.SetTime(time);
        if (ts.Days > 0)
            Lbl.color = UI104_Mail.TIME_REMAIN_COLOR;
        else
            Lbl.color = UI104_Mail.TIME_REMAIN_RED_COLOR;
        if (ts.Days >= 7)
            Lbl.text = string.Format(GText.Get(210591), "7");
        else if (ts.Days <= 0)
            Lbl.text = string.Format(GText.Get(210591), "<1");
        else
            Lbl.text = string.Format(GText.Get(210591), ts.Days.ToString());
    }

    /// <summary>
    /// Cells are recycled by the scroll lists, so old listeners are removed first; otherwise a
    /// reused cell would call Button_Menu once for every row it had shown. The lambda captures this
    /// call's index.
    /// </summary>
    private void SetButtonListen(ref Button btn, Action<int> CallBtnFun, int index)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            CallBtnFun(index);
        });
    }

    /// <summary>
    /// Selects a row and fills the detail panel from it. Everything runs inside a catch-all that
    /// discards exceptions, so if a lookup fails partway the panel keeps whatever was already
    /// written and UpdateButtonColor is skipped.
    /// </summary>
    public void Button_Menu(int index)
    {
        this.GetMailIdx = index;
        try
        {
            switch (NowStage)
            {
                case EMail.System:
                    // Counts are summed and cast to ushort before the test; an index pointing into
                    // mSystemList passes but shows no details, since only item-list mails are
                    // rendered.
                    if ((ushort)(Singleton<MailSys>.Inst.mSystemList.Count + Singleton<MailSys>.Inst.mSystemItemList.Count) > 0)
                    {
                        if (GUtil.CheckIndex(Singleton<MailSys>.Inst.mSystemItemList, index - Singleton<MailSys>.Inst.mSystemList.Count))
                        {
                            // Converts the row to an item list index, for example row 4 with 1
                            // mSystemList entry gives item 3.
                            ushort ItemIdx = (ushort)(index - Singleton<MailSys>.Inst.mSystemList.Count);
                            this.SetTime(Singleton<MailSys>.Inst.mSystemItemList[(int)ItemIdx].ItemData.MailDate, MailTimeStr);
                            MailTitleText.text = GText.Get(Singleton<MailSys>.Inst.mSystemItemList[(int)ItemIdx].ItemData.Msg.TitleID);
                            // Kind 0 uses the message text as is; Kind 5 inserts ValuseAy[0] into
                            // it. Other kinds leave the previous content text in place.
                            switch (Singleton<MailSys>.Inst.mSystemItemList[(int)ItemIdx].ItemData.Msg.Kind)
                            {
                                case 0:
                                    MailContent.text = GText.Get(Singleton<MailSys>.Inst.mSystemItemList[(int)ItemIdx].ItemData.Msg.MsgID);
                                    break;
                                case 5:
                                    MailContent.text = string.Format(GText.Get(Singleton<MailSys>.Inst.mSystemItemList[(int)ItemIdx].ItemData.Msg.MsgID),
                                        Singleton<MailSys>.Inst.mSystemItemList[(int)ItemIdx].ItemData.Msg.ValuseAy[0]);
                                    break;
                            }
                            // The reward grid is rebuilt for every item mail that is selected.
                            this.SetPrize_Grid(ItemIdx);
                        }
                        this.SystemSCRsys.RefreshData();
                    }
                    break;

                case EMail.Mail:
                    if (Singleton<MailSys>.Inst.mMailList.Count > 0)
                    {
                        this.SetTime(Singleton<MailSys>.Inst.mMailList[index].MailData.MailDate, MailTimeStr);
                        // Btn_1 is shown only for Kind 1 player mail, the only kind whose title is
                        // a sender name.
                        switch (Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.Kind)
                        {
                            case 0:
                                MailTitleText.text = GText.Get(Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.TitleID);
                                MailContent.text = GText.Get(Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.MsgID);
                                ButtonAy[1].BtnObj.transform.Find("Btn_1").gameObject.SetActive(false);
                                break;
                            case 1:
                                this.MailTitleText.text = Singleton<MailSys>.Inst.mMailList[index].SendName;
                                this.MailContent.text = GText.GetRealString(Singleton<MailSys>.Inst.mMailList[index].MailData.MailText);
                                this.ButtonAy[1].BtnObj.transform.Find("Btn_1").gameObject.SetActive(true);
                                break;
                            case 2:
                                this.MailTitleText.text = GText.Get(Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.TitleID);
                                string _itemname = GFunction.GetItemName((ushort)Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.ValuseAy[0]);
                                uint _itemNum = Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.ValuseAy[1];
                                // A non-zero count adds a "+N" suffix, e.g. 5 gives "+5"; zero
                                // gives no suffix.
                                string _plus = _itemNum > 0u ? string.Format("+{0}", _itemNum) : string.Empty;
                                this.MailContent.text = string.Format(GText.Get(Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.MsgID), _itemname, _plus);
                                this.ButtonAy[1].BtnObj.transform.Find("Btn_1").gameObject.SetActive(false);
                                break;
                            case 3:
                                this.MailTitleText.text = GText.Get(Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.TitleID);
                                string _itemname1 = GFunction.GetItemName((ushort)Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.ValuseAy[0]);
                                // Kind 3 takes the suffix from ValuseAy[2] and passes ValuseAy[1]
                                // as a third format argument.
                                uint _itemNum2 = Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.ValuseAy[2];
                                string _plus2 = _itemNum2 > 0u ? string.Format("+{0}", _itemNum2) : string.Empty;
                                this.MailContent.text = string.Format(GText.Get(Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.MsgID),
                                    _itemname1, _plus2, Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.ValuseAy[1]);
                                this.ButtonAy[1].BtnObj.transform.Find("Btn_1").gameObject.SetActive(false);
                                break;
                            case 4:
                                this.MailTitleText.text = GText.Get(Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.TitleID);
                                // Kind 4 sets no content text here; it sends a faction inquiry
                                // keyed by ValuseAy[0] as a string.
                                this.GuildMsgID = Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.MsgID;
                                Singleton<FactionSys>.Inst.SendInquiryFaction(1, Singleton<MailSys>.Inst.mMailList[index].MailData.Msg.ValuseAy[0].ToString());

                                this.ButtonAy[1].BtnObj.transform.Find("Btn_1").gameObject.SetActive(false);
                                break;
                        }
                        // Only unread mail triggers ReadMailHandler, so reselecting a read mail
                        // sends nothing.
                        if (GUtil.CheckIndex(Singleton<MailSys>.Inst.mMailList, this.GetMailIdx) &&
                            !Singleton<MailSys>.Inst.mMailList[this.GetMailIdx].MailFlag)
                            Singleton<MailSys>.Inst.ReadMailHandler(Singleton<MailSys>.Inst.mMailList[this.GetMailIdx].ID);

                        // Refreshing redraws the rows so the selection highlight and the New
                        // marker follow the new state.
                        MailSCRsys.RefreshData();
                    }
                    break;
                case EMail.GM:
                    if ((ushort)(Singleton<MailSys>.Inst.mGMList.Count + Singleton<MailSys>.Inst.mGmItemList.Count) > 0)
                    {
                        if (GUtil.CheckIndex(Singleton<MailSys>.Inst.mGmItemList, index - Singleton<MailSys>.Inst.mGMList.Count))
                        {
                            // GM mails carry raw title and body strings, so no text lookup is
                            // needed.
                            this.SetTime(Singleton<MailSys>.Inst.mGmItemList[(int)((ushort)index - Singleton<MailSys>.Inst.mGMList.Count)].gmData.MailDate, MailTimeStr);
                            MailTitleText.text = Singleton<MailSys>.Inst.mGmItemList[(int)((ushort)index - Singleton<MailSys>.Inst.mGMList.Count)].gmData.TitleMsg;
                            MailContent.text = Singleton<MailSys>.Inst.mGmItemList[(int)((ushort)index - Singleton<MailSys>.Inst.mGMList.Count)].gmData.MailMsg;
                            ushort ItemIdx = (ushort)(index - Singleton<MailSys>.Inst.mGMList.Count);
                            this.SetPrize_Grid(ItemIdx);
                        }
                        GMSCRsys.RefreshData();
                    }
                    break;
                default:
                    break;
            }

            // Recomputes the unread dots after a mail may have been marked read.
            UpdateButtonColor();
        }
        catch { }
    }


    /// <summary>
    /// Counts displayable rewards for the selected item mail, then sizes that tab's prize grid to
    /// the count, or hides the grid when it is zero. ItemIdx must already be an item-list index;
    /// Button_Menu checks it before calling.
    /// </summary>
    private void SetPrize_Grid(ushort ItemIdx)
    {
        switch (NowStage)
        {
            case EMail.System:
                this.PrizeCount = 0;
                sItemMail sitemMail = new sItemMail(true);
                {
                    sitemMail = Singleton<MailSys>.Inst.mSystemItemList[(int)ItemIdx].ItemData;
                    // Kind 1 counts prize-table rewards that have both an item ID and a quantity;
                    // other kinds count sAddItemAy entries with a non-zero ID.
                    if (Singleton<MailSys>.Inst.mSystemItemList[(int)ItemIdx].ItemData.Kind == 1)
                    {
                        sPrizeReward[] reward = new sPrizeReward[Singleton<GData>.Inst.GetPrize(sitemMail.sAddItemAy[0].ID).Reward.Length];
                        for (int i = 0; i < Singleton<GData>.Inst.GetPrize(sitemMail.sAddItemAy[0].ID).Reward.Length; i++)
                        {
                            reward[i].ItemID = Singleton<GData>.Inst.GetPrize(sitemMail.sAddItemAy[0].ID).Reward[i].ItemID;
                            reward[i].Num = Singleton<GData>.Inst.GetPrize(sitemMail.sAddItemAy[0].ID).Reward[i].Num;
                            if (reward[i].ItemID > 0 && reward[i].Num > 0u)
                                this.PrizeCount += 1;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < sitemMail.sAddItemAy.Length; i++)
                        {
                            if (sitemMail.sAddItemAy[i].ID > 0)
                                this.PrizeCount += 1;
                        }
                    }
                }

                if (this.PrizeCount > 0)
                {
                    this.Prize_GridSCRsys.gameObject.SetActive(true);
                    // Init runs before CommonExpand so the grid starts over for the newly selected
                    // mail.
                    this.Prize_GridSCRsys.Init();
                    this.Prize_GridSCRsys.CommonExpand(this.PrizeCount);
                    Prize_GridSCRsys.RefreshData();
                }
                else
                {
                    this.Prize_GridSCRsys.gameObject.SetActive(false);
                }
                break;
            case EMail.GM:
                GmPrizeCount = 0;
                sGMMail sgmMail = new sGMMail(true);
                {
                    sgmMail = Singleton<MailSys>.Inst.mGmItemList[(int)ItemIdx].gmData;
                    for (int i = 0; i < sgmMail.sAddItemAy.Length; i++)
                    {
                        if (sgmMail.sAddItemAy[i].ID > 0)
                            this.GmPrizeCount += 1;
                    }
                }
                if (this.GmPrizeCount > 0)
                {
                    this.GmPrize_GridSCRsys.gameObject.SetActive(true);
                    this.GmPrize_GridSCRsys.Init();
                    this.GmPrize_GridSCRsys.CommonExpand(this.GmPrizeCount);
                    this.GmPrize_GridSCRsys.RefreshData();

                    // With rewards, the GM tab shows ArrowBtn and Button_System and hides Btn_2;
                    // without rewards it does the reverse.
                    ButtonAy[2].BtnObj.transform.Find("ArrowBtn").gameObject.SetActive(true);
                    ButtonAy[2].BtnObj.transform.Find("Button_System").gameObject.SetActive(true);
                    ButtonAy[2].BtnObj.transform.Find("Btn_2").gameObject.SetActive(false);
                }
                else
                {
                    this.GmPrize_GridSCRsys.gameObject.SetActive(false);

                    ButtonAy[2].BtnObj.transform.Find("ArrowBtn").gameObject.SetActive(false);
                    ButtonAy[2].BtnObj.transform.Find("Button_System").gameObject.SetActive(false);
                    ButtonAy[2].BtnObj.transform.Find("Btn_2").gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Prize cells are recycled too, so listeners are cleared before the item-hint handler is bound
    /// to Idx.
    /// </summary>
    void SetItemInfoDisplay(ref Button Btn, ushort Idx)
    {
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(() =>
        {
            GFunction.ItemHint(Idx);
        });
    }

    /// <summary>
    /// Shows or hides the active tab's list and prize grid, and always hides the prize grid of the
    /// other tab. For list tabs it also switches the right panel between the empty-state message
    /// and the detail view.
    /// </summary>
    private void SetNoteHandler(bool checkB)
    {
        switch (NowStage)
        {
            case EMail.System:
                this.SystemSCRsys.gameObject.SetActive(checkB);
                this.Prize_GridSCRsys.gameObject.SetActive(checkB);
                this.GmPrize_GridSCRsys.gameObject.SetActive(false);
                break;
            case EMail.Mail:
                this.MailSCRsys.gameObject.SetActive(checkB);
                this.Prize_GridSCRsys.gameObject.SetActive(false);
                this.GmPrize_GridSCRsys.gameObject.SetActive(false);
                break;
            case EMail.GM:
                this.GMSCRsys.gameObject.SetActive(checkB);
                this.Prize_GridSCRsys.gameObject.SetActive(false);
                this.GmPrize_GridSCRsys.gameObject.SetActive(checkB);
                break;
        }

        // Only stages ordered before RePly are list tabs; RePly and later sub-modes skip the
        // detail-panel update.
        if (NowStage < EMail.RePly)
        {
            if (this.MailCount == 0u)
            {
                this.MailTitleText.text = string.Empty;
                this.MailContent.text = string.Empty;
                this.MailTimeStr.text = string.Empty;
                this.DateObj.SetActive(false);
                this.DelAllBtnObj.SetActive(false);
                // Panel_Right is found by name under this window on each call.
                GameObjectUtil.FindChildGameObjectByName(gameObject, "Panel_Right").SetActive(false);
                this.ShowMes.text = GText.Get(20843);
            }
            else
            {
                GameObjectUtil.FindChildGameObjectByName(gameObject, "Panel_Right").SetActive(true);
                this.ShowMes.text = string.Empty;
                this.DateObj.SetActive(checkB);
                this.DelAllBtnObj.SetActive(checkB);
            }
        }
        this.UpdateButtonColor();
    }

    /// <summary>
    /// The friend index is parsed from the toggle's parent object name, so each cell's parent must
    /// be named with its numeric index. An index outside FriendInfoAy is ignored. Checking adds the
    /// friend's name to SelcetFrAry and unchecking removes one copy of it.
    /// </summary>
    public void selectUpdate(Toggle toggle)
    {
        this.SendName.text = string.Empty;
        int frIdx = int.Parse(toggle.transform.parent.name);
        if (!GUtil.CheckIndex(Singleton<MailSys>.Inst.FriendInfoAy, frIdx))
            return;
        GetMailIdx = frIdx;
        if (toggle.isOn)
        {
            this.isSelect[GetMailIdx] = true;
            this.SelcetFrAry.Add(Singleton<MailSys>.Inst.FriendInfoAy[GetMailIdx].manName);
        }
        else
        {
            this.isSelect[GetMailIdx] = false;
            this.SelcetFrAry.Remove(Singleton<MailSys>.Inst.FriendInfoAy[GetMailIdx].manName);
        }
    }

    /// <summary>
    /// Sets every checkbox flag to the current showAllSelect value and empties the name list. Only
    /// the flags change here; names are added through selectUpdate.
    /// </summary>
    public void selectALL()
    {
        this.SelcetFrAry.Clear();
        for (ushort i = 0; i < this.FriendsList.Count; i++)
        {
            this.isSelect[i] = this.showAllSelect;
        }
        this.showAllSelect = !this.showAllSelect;
        this.FriendSCRsys.RefreshData();
    }

    /// <summary>
    /// Joins the picked names into the recipient field with commas, e.g. ["Ann","Bob"] becomes
    /// "Ann,Bob", then closes the picker.
    /// </summary>
    public void FriendsOK()
    {
        this.SendName.text = string.Empty;
        if (this.SelcetFrAry.Count > 0)
        {
            for (int i = 0; i < this.SelcetFrAry.Count; i++)
            {
                if (this.SendName.text == string.Empty)
                    this.SendName.text = this.SelcetFrAry[i];
                else
                    this.SendName.text = GText.GetRealString(this.SendName.text) + "," + this.SelcetFrAry[i];
            }
        }
        this.NowStage = EMail.Friends;
        this.FriendGObj.SetActive(false);
    }

    /// <summary>
    /// ListID 1 opens an empty compose form with an editable recipient. ListID 2 loads accepted
    /// friends and opens the picker only if there are any. ListID 3 replies to the selected
    /// Mail-tab mail, which has to be a valid index.
    /// </summary>
    public void ShowSendHandler(int ListID)
    {
        switch (ListID)
        {
            case 1:
                this.SendMailObj.SetActive(true);
                this.SendMailObj.transform.Find("Button_OK").transform.Find("Text").GetComponent<Text>().text = GText.Get(20603);
                this.SendNameStr = this.SendName.transform.Find("Text").GetComponent<Text>().text;
                this.SendName.transform.Find("L01").GetComponent<Text>().text = GText.Get(90003);
                this.SendText.transform.Find("L01").GetComponent<Text>().text = GText.Get(90004);
                this.SendName.interactable = true;
                break;
            case 2:
                this.GetFriendsCountHandler();
                if (this.FriendsList.Count > 0)
                {
                    this.NowStage = EMail.Friends;
                    this.FriendGObj.SetActive(true);
                    this.FriendSCRsys.ResetPage();
                    this.SelcetFrAry.Clear();
                    // Selection state is reset every time the picker opens, so earlier picks do
                    // not carry over.
                    this.isSelect = new bool[this.FriendsList.Count];
                }
                else
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Tip, GText.Get(21092));
                break;
            case 3:
                if (GUtil.CheckIndex(Singleton<MailSys>.Inst.mMailList, this.GetMailIdx))
                {
                    this.NowStage = EMail.RePly;
                    this.SendMailObj.SetActive(true);
                    this.SendMailObj.transform.Find("Button_OK").transform.Find("Text").GetComponent<Text>().text = GText.Get(20603);
                    // The reply recipient is written into the L01 label and the field is locked;
                    // Send008_010Handler reads the name back from L01 while in RePly mode.
                    this.SendNameStr = GText.GetRealString(Singleton<MailSys>.Inst.mMailList[this.GetMailIdx].SendName);
                    this.SendName.transform.Find("L01").GetComponent<Text>().text = GText.GetRealString(Singleton<MailSys>.Inst.mMailList[this.GetMailIdx].SendName);
                    this.SendName.interactable = false;
                }
                break;
        }
    }

    /// <summary>
    /// Rebuilds the friend list from FriendsSys, keeping entries whose TFriendStatus is 3, and
    /// collects their ManIDs for a request of type 4. ShowFriendsList sizes the picker from the
    /// same FriendsList.
    /// </summary>
    private void GetFriendsCountHandler()
    {
        this.FriendsList = new List<Friend>();
        this.mFrListAy = new ArrayList();
        for (int i = 0; i < Singleton<FriendsSys>.Inst.FriendsInfoDicAy.Count; i++)
        {
            if (Singleton<FriendsSys>.Inst.FriendsInfoDicAy[i].TFriendStatus == 3)
            {
                this.FriendsList.Add(Singleton<FriendsSys>.Inst.FriendsInfoDicAy[i]);
                this.mFrListAy.Add(Singleton<FriendsSys>.Inst.FriendsInfoDicAy[i].ManID);
            }
        }

        Singleton<FriendsSys>.Inst.SendFriendsHandler(4, this.mFrListAy);
    }

    public void ShowFriendsList()
    {
        this.FriendSCRsys.Init();
        this.FriendSCRsys.CommonExpand(this.FriendsList.Count);
        this.FriendSCRsys.RefreshData();
    }

    /// <summary>
    /// Deletes the selected mail through MailSys using the row-to-list mapping of the current tab;
    /// when nothing can be deleted it shows the empty state.
    /// </summary>
    public void DelMailHandler()
    {
        //記錄刪除前數量
        this.MailCount = this.GetMailCount();
        switch (NowStage)
        {
            case EMail.Mail:
                if (this.GetMailIdx <= Singleton<MailSys>.Inst.mMailList.Count && this.MailCount > 0u)
                {
                    Singleton<MailSys>.Inst.DeleteMailHandler(Singleton<MailSys>.Inst.mMailList[this.GetMailIdx].ID);
                }
                else
                {
                    this.SetNoteHandler(false);
                }
                break;

            case EMail.System:
                // For System, rows below mSystemList.Count are deleted from that list, and later
                // rows from mSystemItemList with the offset subtracted.
                if (this.GetMailIdx < this.MailCount && this.MailCount > 0u)
                {
                    if (GUtil.CheckIndex(Singleton<MailSys>.Inst.mSystemList, this.GetMailIdx))
                        Singleton<MailSys>.Inst.DeleteMailHandler(Singleton<MailSys>.Inst.mSystemList[this.GetMailIdx].ID);
                    else if (Singleton<MailSys>.Inst.mSystemItemList.Count > 0)
                        Singleton<MailSys>.Inst.DeleteMailHandler(Singleton<MailSys>.Inst.mSystemItemList[(ushort)this.GetMailIdx - Singleton<MailSys>.Inst.mSystemList.Count].ID);
                }
                else
                {
                    this.SetNoteHandler(false);
                }
                break;

            case EMail.GM:
                if (GUtil.CheckIndex(Singleton<MailSys>.Inst.mGMList, this.GetMailIdx))
                {
                    if (GUtil.CheckIndex(Singleton<MailSys>.Inst.mGMList, this.GetMailIdx))
                        Singleton<MailSys>.Inst.DeleteMailHandler(Singleton<MailSys>.Inst.mGMList[this.GetMailIdx].ID);
                }
                else if (Singleton<MailSys>.Inst.mGmItemList.Count > 0)
                {
                    // GM rows past mGMList map into mGmItemList, e.g. row 4 with 3 plain GM mails
                    // deletes item 1.
                    int tempidx = this.GetMailIdx - Singleton<MailSys>.Inst.mGMList.Count;
                    if (GUtil.CheckIndex(Singleton<MailSys>.Inst.mGmItemList, tempidx))
                        Singleton<MailSys>.Inst.DeleteMailHandler(Singleton<MailSys>.Inst.mGmItemList[tempidx].ID);
                }
                else
                {
                    this.SetNoteHandler(false);
                }
                break;
        }
    }

    /// <summary>
    /// The GM tab uses its own delete-all call; the others delete only when the tab has rows.
    /// Button_Menu(0) then reselects the first row in every case.
    /// </summary>
    public void DelAllHandler()
    {
        if (NowStage == EMail.GM)
            Singleton<MailSys>.Inst.DelGMAllHandler();
        else
        {
            this.MailCount = this.GetMailCount();
            if (this.MailCount > 0u)
                Singleton<MailSys>.Inst.DelAllHandler();
            else
            {
                this.GetMailIdx = 0;
                this.SetNoteHandler(false);
            }
        }
        Button_Menu(0);
    }

    /// <summary>
    /// Returns 0 for stages other than System, Mail and GM, which UpdateHelper treats as an empty
    /// tab.
    /// </summary>
    private uint GetMailCount()
    {
        uint count = 0u;
        switch (NowStage)
        {
            case EMail.System:
                count = (uint)(Singleton<MailSys>.Inst.mSystemItemList.Count + Singleton<MailSys>.Inst.mSystemList.Count);
                break;
            case EMail.Mail:
                count = (uint)Singleton<MailSys>.Inst.mMailList.Count;
                break;
            case EMail.GM:
                count = (uint)(Singleton<MailSys>.Inst.mGmItemList.Count + Singleton<MailSys>.Inst.mGMList.Count);
                break;
        }
        return count;
    }

    /// <summary>
    /// ListID 1 closes the compose form and clears its fields, returning to the Mail stage unless
    /// the System tab was active, and reselects row 0. ListID 2 closes the friend picker and
    /// returns to the Mail stage.
    /// </summary>
    public void CloseSendHandler(int ListID)
    {
        switch (ListID)
        {
            case 1:
                this.SendMailObj.SetActive(false);
                SendName.text = string.Empty;
                this.SendText.text = string.Empty;
                this.SendNameStr = string.Empty;
                if (NowStage != EMail.System)
                    this.NowStage = EMail.Mail;
                this.GetMailIdx = 0;
                this.Button_Menu(GetMailIdx);
                break;
            case 2:
                this.NowStage = EMail.Mail;
                this.FriendSCRsys.ResetPage();
                this.FriendGObj.SetActive(false);
                break;
        }
    }

    //郵件
    public void Send008_010Handler()
    {
        // In reply mode the recipient comes from the locked L01 label set by ShowSendHandler;
        // otherwise from the typed field.
        if (NowStage == EMail.RePly)
            SendNameStr = SendName.transform.Find("L01").GetComponent<Text>().text;
        else
            SendNameStr = GText.GetRealString(SendName.text);

        if (SendNameStr == string.Empty)
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Tip, GText.Get(90003));
            return;
        }
        if (string.IsNullOrEmpty(SendText.text))
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Tip, GText.Get(90004));
            return;
        }
        // The length is measured after GetRealString, and the message text is cleared when it has
        // more than 100 characters.
        if (GText.GetRealString(SendText.text).Length > MAX_SEND_TEXT_CHAR)
        {
            SendText.text = string.Empty;
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Tip, GText.Get(90005));
            return;
        }

        string sendNameStr = string.Empty;
        if (SendNameStr != string.Empty && !string.IsNullOrEmpty(SendText.text))
        {
            SelcetFrAry.Clear();         //清除前選玩家名單
            // Splits the recipient string on commas, e.g. "Ann,Bob" gives Ann and Bob. A trailing
            // comma adds no extra name, while ",," adds an empty name. Each character is passed
            // through GetRealString as it is appended.
            for (int i = 0; i < SendNameStr.Length; ++i)
            {
                if (SendNameStr[i].ToString() != ",")
                {
                    sendNameStr += GText.GetRealString(SendNameStr[i].ToString());
                    if (i == SendNameStr.Length - 1)
                    {
                        SelcetFrAry.Add(sendNameStr);
                    }
                }
                else
                {
                    SelcetFrAry.Add(sendNameStr);
                    sendNameStr = string.Empty;
                }
            }
        }

        // Sends one 0x08/0x0A message per recipient, each carrying the name and the same converted
        // text.
        for (int i = 0; i < SelcetFrAry.Count; i++)
        {
            sendNameStr = SelcetFrAry[i];
            TPacket.PushString(sendNameStr);
            TPacket.PushString(GText.GetRealString(SendText.text));
            GSocket.SendMsg(0x08, 0x0A);
        }
    }

    //郵件功能
    public void Send008_011Handler()
    {
        // When the bag is full, a message box is shown and nothing is sent.
        if (GFunction.CheckBagIsFull())
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(28097), GText.Get(28009), null, 0, null, 0, GText.Get(20001), TextAnchor.MiddleCenter);
            return;
        }
        if (NowStage == EMail.System)
        {
            if (!GUtil.CheckIndex(Singleton<MailSys>.Inst.mSystemItemList, GetMailIdx - Singleton<MailSys>.Inst.mSystemList.Count))
                return;

            // The first byte depends on the tab: 0x02 for System and 0x04 for GM. The mail is
            // identified by its SN, looked up with GetMailIdx minus the first list's count as the
            // item list index.
            TPacket.PushByte(0x02);
            TPacket.PushByte(0x01);
            TPacket.PushDWord(Singleton<MailSys>.Inst.mSystemItemList[GetMailIdx - Singleton<MailSys>.Inst.mSystemList.Count].ItemData.SN);
            GSocket.SendMsg(0x08, 0x0B);
        }
        else if (NowStage == EMail.GM)
        {
            // Same packet as the System branch, with 0x04 and the SN of the GM item mail at the
            // offset index.
            if (!GUtil.CheckIndex(Singleton<MailSys>.Inst.mGmItemList, GetMailIdx - Singleton<MailSys>.Inst.mGMList.Count))
                return;

            TPacket.PushByte(0x04);
            TPacket.PushByte(0x01);
            TPacket.PushDWord(Singleton<MailSys>.Inst.mGmItemList[GetMailIdx - Singleton<MailSys>.Inst.mGMList.Count].gmData.SN);
            GSocket.SendMsg(0x08, 0x0B);
        }
    }

    /// <summary>
    /// Sends the same GM packet as the GM branch of Send008_011Handler, without the bag-full check
    /// or the stage test.
    /// </summary>
    public void Send008_011DelHandler()
    {
        if (!GUtil.CheckIndex(Singleton<MailSys>.Inst.mGmItemList, GetMailIdx - Singleton<MailSys>.Inst.mGMList.Count))
            return;
        TPacket.PushByte(0x04);
        TPacket.PushByte(0x01);
        TPacket.PushDWord(Singleton<MailSys>.Inst.mGmItemList[GetMailIdx - Singleton<MailSys>.Inst.mGMList.Count].gmData.SN);
        GSocket.SendMsg(0x08, 0x0B);
    }

    /// <summary>
    /// Resizes only the Mail tab's list; the other lists are not touched.
    /// </summary>
    public void RefreshCell(int count)
    {
        this.MailSCRsys.CommonExpand(count);
    }

    /// <summary>
    /// Each time the window opens it resets to the System tab, hides the compose form, friend
    /// picker and prize grids, and clears the detail panel. MailSys.Load runs before the lists are
    /// sized so they use the loaded counts.
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            this.NowStage = EMail.System;
            this.SelcetFrAry.Clear();
            this.UpdateButtonColor();
            this.SendMailObj.SetActive(false);
            this.FriendGObj.SetActive(false);
            this.Prize_GridSCRsys.gameObject.SetActive(false);
            this.GmPrize_GridSCRsys.gameObject.SetActive(false);

            this.MailTitleText.text = string.Empty;
            this.MailContent.text = string.Empty;
            this.MailTimeStr.text = string.Empty;
            this.DateObj.SetActive(false);
            this.DelAllBtnObj.SetActive(false);
            this.FriendGObj.SetActive(false);

            Singleton<MailSys>.Inst.Load();
            this.ReSCRsys();
        }
    }

    /// <summary>
    /// System and GM lists are initialized only when they have rows, while the Mail list is always
    /// initialized. The closing call reapplies the current stage, which reaches UpdateHelper and
    /// the first-row selection.
    /// </summary>
    public void ReSCRsys()
    {
        if (Singleton<MailSys>.Inst.mSystemItemList.Count + Singleton<MailSys>.Inst.mSystemList.Count > 0)
        {
            this.SystemSCRsys.Init();
            this.SystemSCRsys.CommonExpand(Singleton<MailSys>.Inst.mSystemItemList.Count + Singleton<MailSys>.Inst.mSystemList.Count);
        }


        this.MailSCRsys.Init();
        this.MailSCRsys.CommonExpand(Singleton<MailSys>.Inst.mMailList.Count);

        if (Singleton<MailSys>.Inst.mGmItemList.Count + Singleton<MailSys>.Inst.mGMList.Count > 0)
        {
            this.GMSCRsys.Init();
            this.GMSCRsys.CommonExpand(Singleton<MailSys>.Inst.mGmItemList.Count + Singleton<MailSys>.Inst.mGMList.Count);
        }

        Button_ChangeMissionOnClick((int)NowStage);
    }

    /// <summary>
    /// Refreshes the red-dot state through MailSys before the UI manager returns to the previous
    /// page.
    /// </summary>
    public void Button_CloseOnClick()
    {
        Singleton<MailSys>.Inst.CheckMainRedDoc();
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    /// <summary>
    /// Resource name that identifies this window's UI asset.
    /// </summary>
    public override string ResName
    {
        get
        {
            return "UI104";
        }
    }
}
