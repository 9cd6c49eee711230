/*
 * Drives the daily sign-in panel: it fills a scrolling grid of day cells and a fixed
 * monthly-target cell from the DailySignInSys singleton, and routes cell clicks into sign-in,
 * retroactive sign-in or double-reward requests. Anything that cannot be claimed opens an item
 * hint or a dialog. OnLoadComplete wires buttons and collects every day cell once. OnShow then
 * calls RefreshUIView, which caches the system reference and redraws counts, focus frame and the
 * sworn-brother section. Dialog callbacks come back through tag indices, which ClickEnter,
 * OnGoCommerceClick and AddVipLvDialogClick map to actions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI087_DailySignIn : BaseUGUI
{
    /// <summary>
    /// 月簽到達標鈕
    /// </summary>
    public Button ShowRewardDetailBtn;
    /// <summary>
    /// 關閉鈕
    /// </summary>
    public Button CloseBtn;
    /// <summary>
    /// 本月已簽到天數
    /// </summary>
    public Text MonthAlreadySignCount;
    /// <summary>
    /// 本月補簽次數
    /// </summary>
    public Text MonthRetroactiveCount;
    /// <summary>
    /// 結義進度數字百分比
    /// </summary>
    public Text AmountInfoSwornSignIn;
    /// <summary>
    /// 結義進度數字條
    /// </summary>
    public Image AmountBarSwornSignIn;
    /// <summary>
    /// 月簽號角名稱
    /// </summary>
    public Text MonthTargetName;
    /// <summary>
    /// 月簽到達固定獎勵文字標題
    /// </summary>
    public Text MonthTargetTitle;
    /// <summary>
    /// 本月已簽到天數
    /// </summary>
    public Text MonthTargetAlready;
    /// <summary>
    /// 本月商會黑卡會員再往前簽到天數
    /// </summary>
    public Text MonthTargetVIP;
    /// <summary>
    /// 本月補簽次數
    /// </summary>
    public Text MonthTargetRetroactive;
    /// <summary>
    /// 結義訊息標題
    /// </summary>
    public Text InfoSwornTitle;
    /// <summary>
    /// 結義訊息中關鍵玩家_1
    /// </summary>
    public Text InfoSwornBro1;
    /// <summary>
    /// 結義訊息中關鍵玩家_2
    /// </summary>
    public Text InfoSwornBro2;
    /// <summary>
    /// 結義訊息中關鍵玩家_3
    /// </summary>
    public Text InfoSwornBro3;
    /// <summary>
    /// 結義訊息內容
    /// </summary>
    public Text InfoSwornContent;
    /// <summary>
    /// 滑動面板
    /// </summary>
    [SerializeField]
    private InfiniteScrollSys mScroll;
    /// <summary>
    /// UI大標題
    /// </summary>
    [SerializeField]
    private Text DailySignInTitle;
    /// <summary>
    /// 月簽到號角獎勵固定物件 (設定在Prefab) (強制顯示)
    /// </summary>
    public GameObject MonthItemFixed;
    /// <summary>
    /// 月簽到號角獎勵固定物件
    /// </summary>
    private SignInUnitView _monthItemFixed;
    /// <summary>
    /// 玩家結義訊息
    /// </summary>
    private Text MakeFriendInfo;
    /// <summary>
    /// 月簽到系統參考
    /// </summary>
    DailySignInSys _dailySignInSys;

    /// <summary>
    /// Text ids read by position: OnLoadComplete uses entries 1, 3, 4, 6 through 9, 20 and 21, so
    /// reordering or inserting entries changes which label gets which string.
    /// </summary>
    uint[] TextString = new uint[] { 21018, 210152, 20707, 21020, 21021, 21022, 21023, 21024, 21025, 21026, 20007, 20146, 21027, 21028, 20206, 21029, 21030, 20181, 20110, 21048, 210150, 210151 };

    /// <summary>
    /// 當前的簽到物件資訊
    /// </summary>
    SignInData currentSignInData;

    /// <summary>
    /// Updated on refresh and on every cell click, and read only in the debug log of
    /// OnSignInItemClick.
    /// </summary>
    int currentSelectDay;
    /// <summary>
    /// Every day cell found under the scroll, in child order; RefreshUIView indexes into it by day,
    /// and SetTargetItemView loops over it to clear focus frames.
    /// </summary>
    List<SignInUnitView> ItemViewUnitList = new List<SignInUnitView>();

    protected override void OnLoadComplete()
    {

        #region  [ 初始化多語系字串 ]

        MonthTargetTitle.text = GText.Get(TextString[1]);
        MonthTargetAlready.text = GText.Get(TextString[3]);
        MonthTargetVIP.text = GText.Get(TextString[4]);
        InfoSwornTitle.text = GText.Get(TextString[6]);
        InfoSwornBro1.text = GText.Get(TextString[7]);
        InfoSwornBro2.text = GText.Get(TextString[8]);
        InfoSwornBro3.text = GText.Get(TextString[9]);
        MonthTargetRetroactive.text = GText.Get(TextString[20]);
        InfoSwornContent.text = GText.Get(TextString[21]);
        #endregion

        // Found by hierarchy path rather than serialized, so renaming any object on this path
        // makes GetComponent fail here.
        MakeFriendInfo = transform.Find("G_Down/G01/S04_04/L01").GetComponent<Text>();
        CloseBtn.onClick.AddListener(CloseUI);

        ShowRewardDetailBtn.onClick.AddListener(OnMonthTargetClick);

        mScroll.Init();
        // The scroll is initialised before its cells are expanded, called with 7 and the sign-in
        // data count, so the cell views exist before they are collected below.
        mScroll.OneRowMuitItemExpand(7, Singleton<DailySignInSys>.Inst.GetSignInDataCount());

        #region [設定強制顯示物件] [設定禁用treaSure物件] ==========================

        // The fixed monthly-target cell gets its own click handler, which opens a role card or
        // item hint, instead of the sign-in handler the grid cells use.
        _monthItemFixed = GUIViewCreater.Create<SignInUnitView>(MonthItemFixed.transform.Find("SignInUnit").gameObject);
        _monthItemFixed.OnClickAction2 = ShowItemHint;
        _monthItemFixed.isTargetMonth = true;

        #endregion

        #region [設定底部ItemView點擊 ] ======================

        ItemViewUnitList.Clear();
        // The true argument includes inactive children, so pooled or hidden cells also get the
        // click handler and a place in ItemViewUnitList.
        DailySignInUnit[] itemViews = mScroll.GetComponentsInChildren<DailySignInUnit>(true);
        foreach (var item in itemViews)
        {
            foreach (var unitView in item.signInUnitViews)
            {
                if (unitView != null)
                {
                    // Null slots in a row are skipped, so they neither receive a handler nor take
                    // up a list index.
                    unitView.OnClickAction2 = OnSignInItemClick;
                    ItemViewUnitList.Add(unitView);
                }
            }
        }
        #endregion

        #region 宝箱点击

        var effectBox = gameObject.transform.Find("G_Down").gameObject;

        int buttonCnt = 0;
        // Each child named "Button_Box" gets a numeric suffix by order of appearance; for example
        // the third match becomes "Button_Box3", and OnBoxClick later reads that digit back as the
        // box index.
        for (int i = 0, endI = effectBox.transform.childCount; i < endI; i++)
        {
            // This local shadows the component's own transform property for the rest of the loop
            // body.
            Transform transform = effectBox.transform.GetChild(i);
            if (transform.name.Equals("Button_Box"))
            {
                buttonCnt++;
                transform.name = transform.name + buttonCnt.ToString();

                // The animator starts disabled, and only ShakeBox switches it on for a timed
                // shake.
                transform.GetComponent<Animator>().enabled = false;

                // btn is declared inside the loop, so each lambda captures its own button rather
                // than the last one found.
                var btn = transform.GetComponent<Button>();
                btn.onClick.AddListener(() =>
                {
                    OnBoxClick(btn);
                });
            }
        }
        #endregion
    }

    private void ShowItemHint(SignInUnitView unit)
    {
        // Clicking the fixed monthly cell shows the role card when the target reward is a role,
        // otherwise the item hint for the cell's ItemID.
        if (_dailySignInSys.MonthTargetItem.IsRole)
        {
            OpenRewardRoleUI(_dailySignInSys.MonthTargetItem.RoleID);
        }
        else
        {
            GFunction.ItemHint(unit.Data.ItemID);
        }
    }

    private void OnBoxClick(Button btn)
    {
        string btnName = btn.name;
        // Only the last character of the name is parsed, so the index comes from a single digit:
        // "Button_Box3" gives 3.
        ShowBoxRewardHint(int.Parse(btnName[btnName.Length - 1].ToString()));
    }

    /// <summary>
    /// Plays the particle effect on the button and runs its animator for 2.5 seconds, then destroys
    /// the spawned clone child by name and resets rotation so the box comes to rest upright.
    /// </summary>
    IEnumerator ShakeBox(Button btn)
    {
        MonoSingleton<EffectSys>.Inst.Play(default(EShowParticle), 31, true, btn.transform);
        btn.GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(2.5f);
        var pa = btn.transform.Find("eu_0031(Clone)");
        if (pa != null)
            Destroy(pa.gameObject);

        btn.GetComponent<Animator>().enabled = false;
        btn.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// 打开月初豪华礼包
    /// </summary>
    /// <param name="boxIndex"></param>
    void ShowBoxRewardHint(int boxIndex)
    {
        // The two arrays are parallel and indexed by the same boxIndex; index 3, for example,
        // pairs the day count 30 with prize id 3097, and both strings are formatted with that day
        // count.
        int[] allDay = { 5, 5, 15, 30, 50, 75, 75 };
        ushort[] boxID = { 3095, 3095, 3096, 3097, 3098, 3099, 3099 };

        // The reward list is copied into a new List before being handed to RewardBoxSys.
        Singleton<RewardBoxSys>.Inst.SetRewards(new List<sPrizeReward>(Singleton<GData>.Inst.GetPrize(boxID[boxIndex]).Reward));
        Singleton<RewardBoxSys>.Inst.OpenRewardBox(string.Format(GText.Get(210053), allDay[boxIndex])
                                                 , string.Format(GText.Get(210054), allDay[boxIndex])
                                                 , GText.Get(210060));
    }

    // 由外層呼叫 做刷新
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            _dailySignInSys = Singleton<DailySignInSys>.Inst;
            RefreshUIView();
        }
    }

    public override string ResName
    {
        // The resource name is the GameObject's own name.
        get { return name; }
    }

    public void RefreshUIView()
    {
        _dailySignInSys = Singleton<DailySignInSys>.Inst;
        // The scroll is repositioned and its data refreshed before the cached list is indexed
        // below, so cell data matches the current system state.
        mScroll.MoveToSomeOneForMutil(4, 0);
        mScroll.RefreshData();
        AmountInfoSwornSignIn.text = _dailySignInSys.SwornSignInAmountInfo;
        AmountBarSwornSignIn.fillAmount = _dailySignInSys.SwornSignInAmount;
        // Shown as signed over Day, for example "12/30".
        MonthAlreadySignCount.text = string.Format("{0}/{1}", _dailySignInSys.MonthAlreadySignCount, _dailySignInSys.Day);
        MonthRetroactiveCount.text = _dailySignInSys.MonthRetroactiveCount.ToString();
        DailySignInTitle.text = _dailySignInSys.DailySignInTitle;

        SignInData newestData = _dailySignInSys.NewestItemData;

        currentSelectDay = newestData.DayIndex;

        // The list is offset by seven, so day index 0 maps to the eighth collected cell and the
        // first seven collected views are never focused here.
        SetTargetItemView(ItemViewUnitList[newestData.DayIndex + 7]);

        _monthItemFixed.ResetHintObjectShow();

        // Hidden on every refresh; OnMonthTargetClick still acts only when the target reward is a
        // role.
        ShowRewardDetailBtn.gameObject.SetActive(false);
        SwornUIView();
    }


    /// <summary>
    /// 結義訊息相關UI初始化
    /// </summary>
    private void SwornUIView()
    {
        MakeFriendInfo.text = GText.Get(210055);
        // The name colour follows the colour level of the target item.
        MonthTargetName.text = GText.Get(_dailySignInSys.MonthTargetItem.GetWarriorName);
        MonthTargetName.color = GColor.GetColorLv(_dailySignInSys.MonthTargetItem.SignInItem.ColorLv);
        AmountInfoSwornSignIn.gameObject.SetActive(_dailySignInSys.SwornSignInOpen);
        InfoSwornContent.gameObject.SetActive(_dailySignInSys.SwornSignInOpen);
        InfoSwornBro1.gameObject.transform.parent.gameObject.SetActive(_dailySignInSys.SwornSignInOpen);
        InfoSwornBro2.gameObject.transform.parent.gameObject.SetActive(_dailySignInSys.SwornSignInOpen);
        InfoSwornBro3.gameObject.transform.parent.gameObject.SetActive(_dailySignInSys.SwornSignInOpen);
        // SwornSignInOpen swaps two blocks: the sworn progress text, content and three player rows
        // show when it is true, and the parent of MakeFriendInfo shows when it is false.
        MakeFriendInfo.gameObject.transform.parent.gameObject.SetActive(!_dailySignInSys.SwornSignInOpen);
        if (_dailySignInSys.SwornSignInOpen)
        {
            // The two-argument Vector3 constructor sets z to 0; only x changes between the two
            // layouts (11.55 versus 34), and y is kept.
            InfoSwornTitle.gameObject.transform.localPosition = new Vector3(11.55f, InfoSwornTitle.gameObject.transform.localPosition.y);
        }
        else
        {
            InfoSwornTitle.gameObject.transform.localPosition = new Vector3(34f, InfoSwornTitle.gameObject.transform.localPosition.y);
        }
    }

    #region 點按鈕供調用函數===============================
    void CloseUI()
    {
        // Returns to the previous page in the UI manager's stack rather than closing only this
        // panel.
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }
    #endregion

    #region //提供外部調用方法區 ==================================

    /// <summary>
    /// 設定左側物件 ( 月簽到號角獎勵)
    /// </summary>
    /// <param name="curUnit"></param>
    public void SetTargetItemView(SignInUnitView curUnit)
    {
        currentSignInData = curUnit.Data;
        _monthItemFixed.Data = _dailySignInSys.MonthTargetItem;

        // Every cell's focus frame is cleared first, so at most one cell is focused after this
        // call.
        foreach (SignInUnitView unitView in ItemViewUnitList)
        {
            unitView.VisibleImgFocusFrame = false;
        }

        curUnit.VisibleImgFocusFrame = true;
        // When all days are signed, no retroactive sign-in is pending and today is already
        // collected, no cell shows focus.
        if (_dailySignInSys.MonthAlreadySignCount >= _dailySignInSys.Day && !_dailySignInSys.HasRetroactiveSignIn && _dailySignInSys.IsTodayAlreadyGet)
        {
            curUnit.VisibleImgFocusFrame = false;
        }
    }
    #endregion

    #region //玩家行為處理區 ====================================
    /// <summary>
    /// 玩家按下ITEM
    /// </summary>
    /// <param name="curUnit"></param>
    public void OnSignInItemClick(SignInUnitView curUnit)
    {
        if (_dailySignInSys.IsDebugMode)
        {
            if (_dailySignInSys.IsDebugMode)
                D.error("*****************last select Index = {0}  now selectIndex = {1} 7000 has Sign = {2}", currentSelectDay, curUnit.Data.DayIndex, Singleton<GPlayerData>.Inst.CheckFlagAy(7001));
            string showInfo = string.Format("第{0}天 : {1} id:{2} ", curUnit.Data.DayIndex + 1, GText.Get(Singleton<GData>.Inst.GetItemType(curUnit.Data.ItemID).Name), curUnit.Data.SignInItem.ID);//調試信息可見
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Rainmoji_O_Normal, showInfo);
        }
        // A day that is collected and has its double reward taken ends the click without updating
        // currentSelectDay.
        if (curUnit.Data.IsAlreadyGet && curUnit.Data.IsGetDoubleReward())
        {
            return;
        }
        // Branch order matters: today's cell and retroactive days are checked before the collected
        // and uncollected cases, so an uncollected retroactive day never reaches the item hint.
        if (curUnit.Data.IsCurrentSignInDay)
        {
            _dailySignInSys.SendTodaySignIn();

        }
        else if (curUnit.Data.IsRetroactiveSignInDay)
        {
            CheckRetroactiveSignIn(curUnit.Data);
        }
        else if (curUnit.Data.IsAlreadyGet && !curUnit.Data.IsGetDoubleReward())
        {

            // A collected day without its double reward sends a request with the day index cast to
            // byte when doubling is allowed; otherwise it asks the player to raise their VIP
            // level.
            if (curUnit.Data.CanGetDoubleReward)
            {
                _dailySignInSys.SendNextSignIn((byte)curUnit.Data.DayIndex);
            }
            else
            {
                AskAddVipLvDialog(3, curUnit.Data);
            }
        }
        else if (!curUnit.Data.IsAlreadyGet && !curUnit.Data.IsCurrentSignInDay)
        {
            GFunction.ItemHint(curUnit.Data.ItemID);
        }

        currentSelectDay = curUnit.Data.DayIndex;
    }

    /// <summary>
    /// 打開去商會頁面
    /// </summary>
    void OpenCommerceUI()
    {
        if (_dailySignInSys.IsDebugMode)
        {
            D.error("**************** Go 去商會瞭解 ");
        }

        MonoSingleton<UGUIManager>.Inst.NextPage(EUINum.VipUI);
    }

    #region 檢查補簽邏輯
    void CheckRetroactiveSignIn(SignInData data)
    {
        // With retroactive sign-in available, a confirmation box with the cost shows unless
        // HidePopup is set, in which case the request is sent straight away; without it, a
        // one-button box offers the VIP page.
        if (_dailySignInSys.CanRetroactiveSignIn)
        {
            if (_dailySignInSys.HidePopup == false)
            {
                Singleton<GMessage>.Inst.ShowPromptMessageBox(GText.Get(21048), GText.Get(21027), GText.Get(21167),
                                                            GFunction.GetItemIcon(1), _dailySignInSys.RetroactiveCost.ToString(), "",
                                                            null, 0, null, 0, GText.Get(110094), ClickEnter, 0, GText.Get(110093));
            }
            else
            {
                _dailySignInSys.SendRetroactiveSignIn();
            }

        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(21048), GText.Get(21028), null, 1, OnGoCommerceClick, 0, GText.Get(20206), TextAnchor.MiddleCenter);
        }
    }

    void CheckPopup(int num)
    {
        // Only a tag of 1000 sets HidePopup; any other tag clears it, so each confirmation can
        // turn the skip on or off again.
        _dailySignInSys.HidePopup = num == 1000;
    }

    /// <summary>
    /// 檢查補簽次數
    /// </summary>
    /// <param name="Obj"></param>
    /// <param name="tagIndex"></param>
    private void ClickEnter(GameObject Obj, int tagIndex)
    {
        // The popup flag is updated before the request, so it already holds when the next
        // retroactive click checks HidePopup.
        CheckPopup(tagIndex);
        _dailySignInSys.SendRetroactiveSignIn();
    }

    private void OnRetroactiveClick(GameObject Obj, int tagIndex)
    {
        if (_dailySignInSys.IsDebugMode)
        {
            D.log("#257****************OnRetroactiveClick 確認補簽  index = {0}", tagIndex);
        }
        // Only tag 0 sends the request; any other tag does nothing.
        if (tagIndex == 0)
        {
            _dailySignInSys.SendRetroactiveSignIn();
        }
    }

    /// <summary>
    /// 和去商會頁面綁定檢查
    /// </summary>
    /// <param name="Obj"></param>
    /// <param name="tagIndex"></param>
    private void OnGoCommerceClick(GameObject Obj, int tagIndex)
    {
        // Tag 0 opens the VIP page; other tags close the box with no action.
        if (tagIndex == 0)
        {
            OpenCommerceUI();
        }
    }
    #endregion

    #region VIP提升檢查邏輯
    /// <summary>
    /// 詢問是否提升VIP以取得該簽到物
    /// </summary>
    /// <param name="signInKind">簽到種類參考</param>
    /// <param name="data">數據</param>
    void AskAddVipLvDialog(int signInKind,SignInData data)
    {
        string showInfo = string.Format(GText.Get(21029), GFunction.GetVipName((byte)data.VipLimit), GFunction.GetVipName(Singleton<GPlayerData>.Inst.VipLv));

        // OnSignInItemClick always passes 3, which gives the one-button box; the other branch
        // shows two buttons tagged with signInKind and 0.
        if (signInKind == 3)
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(21048), showInfo, null, 0, AddVipLvDialogClick, 0, GText.Get(20206), TextAnchor.MiddleCenter);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(21048), showInfo, null, 99, AddVipLvDialogClick, signInKind, GText.Get(21030), AddVipLvDialogClick, 0, GText.Get(20206), TextAnchor.MiddleCenter);
        }
    }

    /// <summary>
    /// Vip提升對話框點擊
    /// </summary>
    /// <param name="Obj"></param>
    /// <param name="tagIndex"></param>
    void AddVipLvDialogClick(GameObject Obj, int tagIndex)
    {
        // Tags map to actions: 0 opens the VIP page, 1 signs in today, and 2 retries retroactive
        // sign-in for the cell last stored by SetTargetItemView.
        if (tagIndex == 0)
        {
            OpenCommerceUI();
        }
        else if (tagIndex == 1)
        {
            _dailySignInSys.SendTodaySignIn();
        }
        else if (tagIndex == 2)
        {
            CheckRetroactiveSignIn(currentSignInData);
        }
    }

    #endregion

    /// <summary>
    /// 開啟角色介紹
    /// </summary>
    /// <param name="roleID"></param>
    void OpenRewardRoleUI(ushort roleID)
    {
        Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(roleID, null);
    }

    /// <summary>
    /// 月簽到號角獎勵點擊
    /// </summary>
    void OnMonthTargetClick()
    {
        // Only a role reward reacts to this click; an item reward does nothing here.
        if(_dailySignInSys.MonthTargetItem.IsRole)
        {
            OpenRewardRoleUI(_dailySignInSys.MonthTargetItem.RoleID);
        }
    }





    #endregion
}
