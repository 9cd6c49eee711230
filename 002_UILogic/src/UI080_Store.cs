/*
 * Drives a multi-store shop panel. One UI hosts every store kind and hands the store-specific
 * behaviour to an IStore controller kept in SwitchStoreUI. OnShow(int[]) passes the page array to
 * UISwitch. UISwitch records the store kind in StoreSys, picks the matching controller, then runs
 * SwitchStoreSetup, SetScroll, RefreshCurrencyInfo and, when asked, UseProtocal, in that order.
 * Optional store features are found by interface checks (IStoreMainPage, IStoreSecondaryPage,
 * IStoreSoldOut, IStoreUseProtocal). The many public setters only forward to nested serializable
 * groups that hold the inspector-wired widgets. State is shared through Singleton<StoreSys>, whose
 * timers Update advances every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI080_Store : BaseUGUI
{
    #region --- 參數 ---
    /// <summary>
    /// Pairs an NPC portrait with its speech text for the bottom panel.
    /// </summary>
    [Serializable]
    private class sNpcTalk
    {
        public Image HeadIcon;
        public Text Talk;
    }
    /// <summary>
    /// One currency display. SetCoinValueAndSelect writes ValueText only while Self is active, so
    /// the visibility chosen in SetCoinGroup also decides which values get written.
    /// </summary>
    [Serializable]
    private class sCoinGroup
    {
        public GameObject Self;
        public Image CoinIcon;
        public Text ValueText;
    }
    /// <summary>
    /// One selection button with its label. The array of these in sMID04 is indexed by
    /// StoreSys.eMID04BtnKind.
    /// </summary>
    [Serializable]
    private class sSoldoutSelectBtn
    {
        public Button Btn;
        public Text BtnName;
    }
    /// <summary>
    /// Bottom panel with NPC talk, two currency slots, selection buttons and a selected-count text.
    /// CoinGroup is read at indices 0 and 1, so it needs two entries.
    /// </summary>
    [Serializable]
    private class sMID04
    {
        public GameObject Self;
        public sNpcTalk NpcTalk;
        public sCoinGroup[] CoinGroup;//[0] 第一種[金錠(14,254)武分(17,0)]  [1] 第2種[武魂(255,1)榮譽值(22,0)]
        public sSoldoutSelectBtn[] BtnGroup;
        public Text SelectNum;
        public Text FadeOut;

        public void SetFadeOut(string nowState)
        {
            FadeOut.text = nowState;
        }
        public void SetNpcTalk(short headIcon, uint talk)
        {
            // The sprite key is "H_" followed by the number, e.g. headIcon 5 gives "H_5".
            // overrideSprite replaces what is drawn without touching the Image's assigned sprite.
            NpcTalk.HeadIcon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("H_" + headIcon);
            NpcTalk.Talk.text = GText.Get(talk);
        }
        /// <summary>
        /// 設定第一個貨幣名稱和第二個貨幣名稱 給予icon
        /// </summary>
        public void SetCoinGroup(bool type01, bool type02, ushort icon01, ushort icon02)
        {
            // Both slots get their visibility first. An icon is loaded only for a shown slot, so a
            // hidden slot keeps whatever icon it had before.
            CoinGroup[0].Self.SetActive(type01);
            CoinGroup[1].Self.SetActive(type02);
            if (type01)
                CoinGroup[0].CoinIcon.overrideSprite = GFunction.GetItemIcon(icon01);
            if (type02)
                CoinGroup[1].CoinIcon.overrideSprite = GFunction.GetItemIcon(icon02);
        }
        /// <summary>
        /// 設定數量和選擇欄的數量值
        /// </summary>
        public void SetCoinValueAndSelect(string type01, string type02, string selectNum)
        {
            // Checks activeSelf, so SetCoinGroup has to run first. A value meant for a hidden slot
            // is dropped.
            if (CoinGroup[0].Self.activeSelf)
                CoinGroup[0].ValueText.text = type01;
            if (CoinGroup[1].Self.activeSelf)
                CoinGroup[1].ValueText.text = type02;

            SelectNum.text = selectNum;
        }
        /// <summary>
        /// 設定按鈕名稱
        /// </summary>
        public void SetBtnName(uint[] BtnName)
        {
            // The loop length comes from BtnGroup, so BtnName must have at least as many text keys
            // as there are buttons.
            for (int i = 0; i < BtnGroup.Length; ++i)
            {
                BtnGroup[i].BtnName.text = GText.Get(BtnName[i]);
            }
        }
        /// <summary>
        /// 設定按鈕功能
        /// </summary>
        public void SetBtnFun(StoreSys.eMID04BtnKind Kind, UnityEngine.Events.UnityAction clickFun)
        {
            // RemoveAllListeners clears listeners added at runtime before adding the new one, so
            // running setup again does not stack handlers.
            BtnGroup[(int)Kind.ToByte()].Btn.onClick.RemoveAllListeners();
            BtnGroup[(int)Kind.ToByte()].Btn.onClick.AddListener(clickFun);
        }
        /// <summary>
        /// 設定按鈕顏色
        /// </summary>
        public void SetBtnColor(StoreSys.eMID04BtnKind Kind, BagSys.eSelectionKind kind)
        {
            // Single selection gets the highlight pair (Game_Color_1 on the button image,
            // Game_Color_21 on the label). Every other selection kind dims both to Game_Color_91.
            if (kind == BagSys.eSelectionKind.Single)
            {
                BtnGroup[(int)Kind.ToByte()].Btn.image.color = GColor.Game_Color_1;
                BtnGroup[(int)Kind.ToByte()].BtnName.color = GColor.Game_Color_21;
            }
            else
            {
                BtnGroup[(int)Kind.ToByte()].Btn.image.color = GColor.Game_Color_91;
                BtnGroup[(int)Kind.ToByte()].BtnName.color = GColor.Game_Color_91;
            }
        }
    }
    /// <summary>
    /// One slot in the top bar's info strip: an icon, a shortened value, and a button that only
    /// some icon ids show.
    /// </summary>
    [Serializable]
    private class sPlayerValue
    {
        public GameObject Self;
        public Image Icon;
        public Text Value;
        public Button Btn;
    }
    /// <summary>
    /// One main-tab button. Hit is the marker that SetMainPageColor turns on only for the selected
    /// tab.
    /// </summary>
    [Serializable]
    private class sMainPage
    {
        public GameObject Self;
        public Image Btn;
        public GameObject Hit;
        public Text Name;
    }
    /// <summary>
    /// Top-bar layout with a title, an info strip and main tabs. Both mTopType01 and mTopType02 use
    /// this type.
    /// </summary>
    [Serializable]
    private class sTopType01
    {
        /// <summary>
        /// Together these fix the arrow's x position after the title is resized in SetTitle.
        /// </summary>
        private const short TitleRectPos = -308;
        private const byte Displacement = 20;

        public GameObject Self;
        public GameObject TitleGroup;
        public GameObject MainPageGroup;
        public Text Title;
        public RectTransform TitleRect;
        public RectTransform ArrowRect;
        public sPlayerValue[] Info;
        public sMainPage[] MainPage;

        /// <summary>
        /// 設定Title是否顯示
        /// </summary>
        public void SetTitleActive(bool Flag)
        {
            TitleGroup.SetActive(Flag);
        }
        /// <summary>
        /// 設定Title文字
        /// </summary>
        public void SetTitle(uint title)
        {
            Title.text = GText.Get(title);
            // The rect is resized to the text's preferred width, then the arrow is placed just
            // past it. For example, width 120 gives x = -308 + 120 + 20 = -168. y keeps its
            // current value.
            TitleRect.sizeDelta = new Vector2(Title.preferredWidth, TitleRect.sizeDelta.y);
            ArrowRect.anchoredPosition = new Vector2(TitleRectPos + TitleRect.sizeDelta.x + Displacement, ArrowRect.anchoredPosition3D.y);
        }
        /// <summary>
        /// info區塊的icon
        /// </summary>
        public void SetInfoIcon(ushort[] IconID)
        {
            // IconID needs at least Info.Length entries. Id 0 hides the slot and skips the rest of
            // the loop body, so a hidden slot keeps its old icon and button state.
            for (int i = 0; i < Info.Length; ++i)
            {
                if (IconID[i] == 0)
                {
                    Info[i].Self.SetActive(false);
                    continue;
                }
                if (IconID[i] == 2) //2 是鑽鈴 直接進入儲值頁面
                {
                    Info[i].Btn.gameObject.SetActive(true);
                    Info[i].Btn.onClick.RemoveAllListeners();
                    // The lambda looks up StoreSys when clicked, not when the listener is added.
                    Info[i].Btn.onClick.AddListener(() => Singleton<StoreSys>.Inst.GotoPurchase());
                }
                else
                    Info[i].Btn.gameObject.SetActive(false);

                Info[i].Self.SetActive(true);
                Info[i].Icon.overrideSprite = GFunction.GetItemIcon(IconID[i]);
            }
        }
        /// <summary>
        /// info區塊的value
        /// </summary>
        public void SetInfoValue(uint[] Values)
        {
            for (int i = 0; i < Info.Length; ++i)
            {
                // Values are written even into hidden slots, so Values also needs at least
                // Info.Length entries.
                Info[i].Value.text = GFunction.GetShortenerNumber(Values[i]);
            }
        }
    }
    /// <summary>
    /// 中央0號group，顯示進度條和說明
    /// </summary>
    [Serializable]
    public class sMIDTop01
    {
        /// <summary>
        /// 單位本身
        /// </summary>
        public GameObject Self;
        /// <summary>
        /// 填充用圖片
        /// </summary>
        public Image SliderFill;
        /// <summary>
        /// 填充用文字
        /// </summary>
        public Text SliderText;
        /// <summary>
        /// 填充區文字標題
        /// </summary>
        public Text SliderTitle;
        /// <summary>
        /// 按鈕行為
        /// </summary>
        public Button Btn;
        /// <summary>
        /// 按鈕名稱
        /// </summary>
        public Text BtnName;
        /// <summary>
        /// 填充區域
        /// </summary>
        public Text Info;
        /// <summary>
        /// 回饋取得文字
        /// </summary>
        public Text Feedback;
        /// <summary>
        /// 回饋標題文字
        /// </summary>
        public Text FeedBackTitle;
        /// <summary>
        /// 人物頭像
        /// </summary>
        public RawImage Character;
    }

    /// <summary>
    /// 中央單位第二個版面 給予頭像跟說明
    /// </summary>
    [Serializable]
    public class sMIDTop02
    {
        /// <summary>
        /// 單位本身
        /// </summary>
        public GameObject Self;
        /// <summary>
        /// 使用的圖片
        /// </summary>
        public Image HeadIcon;
        /// <summary>
        /// 說明
        /// </summary>
        public Text Info;
        /// <summary>
        /// 給予頭像以及說明內容
        /// </summary>
        public void SeMidInfo(short headIcon, uint info)
        {
            // Uses the same "H_" + number sprite key as sMID04.SetNpcTalk.
            HeadIcon.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite("H_" + headIcon);
            Info.text = GText.Get(info);
        }
    }

    /// <summary>
    /// 中央單位第三個版面 只給予說明
    /// </summary>
    [Serializable]
    public class sMIDTop03
    {
        /// <summary>
        /// 單位本身
        /// </summary>
        public GameObject Self;
        /// <summary>
        /// 說明
        /// </summary>
        public Text Info;
    }

    /// <summary>
    /// 中央單位第四個版面 給予說明和 時間還有按鈕
    /// </summary>
    [Serializable]
    public class sMIDTop04
    {
        /// <summary>
        /// 單位本身
        /// </summary>
        public GameObject Self;
        /// <summary>
        /// 說明
        /// </summary>
        public Text Info;
        /// <summary>
        /// 目前時間
        /// </summary>
        public Text Time;
        /// <summary>
        /// 按鈕行為
        /// </summary>
        public Button Btn;
        /// <summary>
        /// 按鈕名稱
        /// </summary>
        public Text BtnName;
    }



    /// <summary>
    /// Two instances of one layout. Main-page names and colours go to mTopType02 only when
    /// StoreUIKind is Exchange, and to mTopType01 otherwise.
    /// </summary>
    [SerializeField] private sTopType01 mTopType01;
    [SerializeField] private sTopType01 mTopType02;

    /// <summary>
    /// AdjustUIDisplay shows or hides each of these by its own flag in StoreSys.eStoreGroup.
    /// </summary>
    [SerializeField] private sMIDTop01 mMidTop01;
    [SerializeField] private sMIDTop02 mMidTop02;
    [SerializeField] private sMIDTop03 mMidTop03;
    [SerializeField] private sMIDTop04 mMidTop04;

    /// <summary>
    /// SetScroll returns at once while mMid01 is inactive, so scroll sizing depends on this object
    /// being shown.
    /// </summary>
    [SerializeField] private GameObject mMid01;
    [SerializeField] private GameObject mMid02;
    [SerializeField] private GameObject mMid03;
    [SerializeField] private sMID04 mMid04;

    /// <summary>
    /// mMidTopGroupObj is moved under the scroll unit named "0" at load, so it scrolls along with
    /// the list.
    /// </summary>
    [SerializeField] private GameObject mPageKindObj;
    [SerializeField] private GameObject mMidTopGroupObj;

    /// <summary>
    /// mPageKind entries line up by index with the names given to SetPageName and with the enum
    /// index in SetSecondaryPageColor. FlagshipIcon uses the same type for one separate button.
    /// </summary>
    [SerializeField] private UI071_Bag.sPageKind[] mPageKind;
    [SerializeField]
    private UI071_Bag.sPageKind FlagshipIcon;
    /// <summary>
    /// Every call to this list here passes 2 as the first argument of its move and expand methods.
    /// </summary>
    [SerializeField]
    private InfiniteScrollSys mScrollSysG01;
    /// <summary>
    /// Indicator objects reached by index through GUtil.CheckIndex. An out-of-range index logs an
    /// error and changes nothing.
    /// </summary>
    [SerializeField] private GameObject[] mPageDot;
    [SerializeField] private GameObject[] mMainpageDot;

    /// <summary>
    /// The controller picked by UISwitch. CloseUI, Return, RefreshCurrencyInfo and SwitchStoreSetup
    /// call it with no null check, so they expect UISwitch to have run.
    /// </summary>
    public IStore SwitchStoreUI;

    #region --- 商店UI ---
    /// <summary>金錠商店</summary>
    private GoldIngotStore mGoldIngotStore;
    /// <summary>鍛造商店</summary>
    private SmithyStore mSmithyStore;
    /// <summary>雜貨商店 開專用</summary>
    private GroceryStore mGroceryStore;
    /// <summary>雜貨商店 綜合</summary>
    private ComplexStore mComplexStore;
    /// <summary>交換商店</summary>
    private ExchangeStore mExchangeStore;
    /// <summary>武允商店</summary>
    private MeritStore mMeritStore;
    /// <summary>武魂商店</summary>
    private MilitantStore mMilitantStore;
    /// <summary>榮譽商店</summary>
    private HonorStore mHonorStore;
    /// <summary>軍團商店</summary>
    private LegionStore mLegionStore;
    /// <summary>常態限時商店</summary>
    private PortableStore mPortableStore;
    #endregion
    /// <summary>
    /// Activity id passed to GData.GetFirstMatchedActData when checking whether the flagship
    /// feature is on.
    /// </summary>
    private const ushort FLAGSHIP_EVENT_ID = 138;
    #endregion

    /// <summary>
    /// 設定主頁面Title是否顯示
    /// </summary>
    public void SetTopType01TitleActive(bool Flag)
    {
        mTopType01.SetTitleActive(Flag);
    }
    public void SetTopType01Title(uint titleID)
    {
        mTopType01.SetTitle(titleID);
    }
    public void SetTopType01Icon(ushort[] iconID)
    {
        mTopType01.SetInfoIcon(iconID);
    }
    public void SetTopType01Value(uint[] values)
    {
        mTopType01.SetInfoValue(values);
    }
    public void SetTopType01Dot(int Idx, bool Flag)
    {
        GameObject obj = null;
        // Only the main-page dots have this setter. The second top bar has no dot equivalent.
        if (!GUtil.CheckIndex(mMainpageDot, Idx, ref obj))
        {
            D.error("SetTopType01Dot Out Of Ragne");
            return;
        }

        obj.SetActive(Flag);
    }

    public void SetTopType02TitleActive(bool Flag)
    {
        mTopType02.SetTitleActive(Flag);
    }
    public void SetTopType02Title(uint titleID)
    {
        mTopType02.SetTitle(titleID);
    }
    public void SetTopType02Icon(ushort[] iconID)
    {
        mTopType02.SetInfoIcon(iconID);
    }
    public void SetTopType02Value(uint[] values)
    {
        mTopType02.SetInfoValue(values);
    }
    public void MainPageSwitch(GameObject Obj)
    {
        // Stores that don't implement IStoreMainPage ignore the tab press. The object is handed
        // over by ref.
        if (SwitchStoreUI is IStoreMainPage)
            (SwitchStoreUI as IStoreMainPage).SwitchMainPage(ref Obj);
    }
    public void SetMainPageName(uint[] Name)
    {

        // A text key of 0 hides that tab. Name needs at least as many entries as the chosen bar
        // has tabs.
        if (Singleton<StoreSys>.Inst.StoreUIKind == StoreSys.eStoreUI.Exchange)//目前只有交換使用第二
        {
            for (int i = 0; i < mTopType02.MainPage.Length; ++i)
            {
                if (Name[i] != 0)
                {
                    mTopType02.MainPage[i].Btn.gameObject.SetActive(true);
                    mTopType02.MainPage[i].Name.text = GText.Get(Name[i]);
                }
                else
                    mTopType02.MainPage[i].Btn.gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < mTopType01.MainPage.Length; ++i)
            {
                if (Name[i] != 0)
                {
                    mTopType01.MainPage[i].Btn.gameObject.SetActive(true);
                    mTopType01.MainPage[i].Name.text = GText.Get(Name[i]);
                }
                else
                    mTopType01.MainPage[i].Btn.gameObject.SetActive(false);
            }
        }
    }

    public void SetMainPageColor<T>(T NowPage)
    {
        // The enum value is turned into a tab index. Every tab is first dimmed with Hit off, then
        // the one at that index is highlighted, so exactly one tab shows as selected. The index
        // must be within MainPage.
        int id = EnumUtil.AutoSelectConverToIdx(NowPage);
        if (Singleton<StoreSys>.Inst.StoreUIKind == StoreSys.eStoreUI.Exchange)
        {
            for (int i = 0; i < mTopType02.MainPage.Length; ++i)
            {
                mTopType02.MainPage[i].Btn.color = GColor.Game_Color_91;
                mTopType02.MainPage[i].Name.color = GColor.Game_Color_91;
                mTopType02.MainPage[i].Hit.SetActive(false);
            }
            mTopType02.MainPage[id].Btn.color = GColor.Game_Color_1;
            mTopType02.MainPage[id].Name.color = GColor.Game_Color_21;
            mTopType02.MainPage[id].Hit.SetActive(true);
        }
        else
        {
            for (int i = 0; i < mTopType01.MainPage.Length; ++i)
            {
                mTopType01.MainPage[i].Btn.color = GColor.Game_Color_91;
                mTopType01.MainPage[i].Name.color = GColor.Game_Color_91;
                mTopType01.MainPage[i].Hit.SetActive(false);
            }
            mTopType01.MainPage[id].Btn.color = GColor.Game_Color_1;
            mTopType01.MainPage[id].Name.color = GColor.Game_Color_21;
            mTopType01.MainPage[id].Hit.SetActive(true);
        }
    }
    public void SetMidTopGroup(bool Flag)
    {
        mMidTopGroupObj.SetActive(Flag);
    }
    public void ReflashSetMidTopGroup()
    {
        // Only turns the group on when NowSelectIdx is below 3. It never turns it off;
        // SetMidTopGroup(false) does that.
        if (Singleton<StoreSys>.Inst.NowSelectIdx < 3)
        {
            SetMidTopGroup(true);
        }
    }
    /// <summary>
    /// 移動到某物之下 用於無限捲動 Bug事項 當多行物件不足 拉開某單位 則會消失 再捲動回來牠會因為不足補上
    /// 導致，該元件被向下推，MidTopGroup消失、
    /// </summary>
    private void MoveMidTopGroup()
    {
        // Scans the scroll list's IUnitSetup children and reparents the group under the first unit
        // named "0". If no unit has that name, the group stays where it is. It needs the list
        // already initialised, which OnLoadComplete does first.
        IUnitSetup[] arr = mScrollSysG01.GetComponentsInChildren<IUnitSetup>();

        for (int i = 0; i < arr.Length; ++i)
        {
            if (arr[i].Unit.name == "0")
            {
                mMidTopGroupObj.transform.SetParent(arr[i].Unit.transform);
                break;
            }
        }
    }
    public void SetSliderBarDisplay(int nowValue, int totalValue)
    {
        // nowValue is left as it is. For example, 0 of 0 is shown as 0 over 1 with an empty bar,
        // while 3 of 10 fills 0.3.
        if (totalValue == 0)//ototalValue可能會為0 防止當出現意外時候是除0
            ++totalValue;

        // The text behind key 20205 is a format string that receives the current and total values.
        mMidTop01.SliderText.text = String.Format(GText.Get(20205), nowValue, totalValue); //碎片
        mMidTop01.SliderFill.fillAmount = (float)nowValue / totalValue;
    }
    public void SetMidTop01Info(uint infokey)
    {
        mMidTop01.Info.text = GText.Get(infokey);
    }
    public void SetMidTop01Btn(UnityEngine.Events.UnityAction clickFun)
    {
        mMidTop01.Btn.onClick.RemoveAllListeners();
        mMidTop01.Btn.onClick.AddListener(clickFun);
    }
    public void SetMidTop01FeedBack(uint Name, float Value)
    {
        // The text key gives a format string, and Value fills its first placeholder.
        mMidTop01.Feedback.text = String.Format(GText.Get(Name), Value);
    }
    public void SetMidTop01FeedBackTitle(uint title)
    {
        mMidTop01.FeedBackTitle.text = GText.Get(title);
    }
    public void SetMidTop01SliderTitle(uint title)
    {
        mMidTop01.SliderTitle.text = GText.Get(title);
    }
    public void SetMidTop01Character(string Name)
    {
        // Loads the named texture into the portrait RawImage through TextureManager.
        TextureManager.Load(Name, mMidTop01.Character);
    }

    public void SetMidTop02Info(short headIcon, uint info)
    {
        mMidTop02.SeMidInfo(headIcon, info);
    }

    public void SetMidTop03Info(uint infoKey)
    {
        mMidTop03.Info.text = GText.Get(infoKey);
    }

    public void SetMidTop04Info(uint infokey)
    {
        mMidTop04.Info.text = GText.Get(infokey);
    }
    /// <summary>
    /// Unlike the other button setters, the label here is literal text, not a text key.
    /// </summary>
    public void SetMidTop04Btn(string Name, UnityEngine.Events.UnityAction clickFun)
    {
        mMidTop04.Btn.onClick.RemoveAllListeners();
        mMidTop04.Btn.onClick.AddListener(clickFun);
        mMidTop04.BtnName.text = Name;
    }
    public void SetMidTop04Time(string timeStr)
    {
        mMidTop04.Time.text = timeStr;
    }

    public void SetFadeOut(string nowState)
    {
        mMid04.SetFadeOut(nowState);
    }

    /// <summary>
    /// From here on, these setters only forward to the bottom panel and add no logic.
    /// </summary>
    public void SetMid04BtnName(uint[] BtnName)
    {
        mMid04.SetBtnName(BtnName);
    }
    public void SetMid04BtnFun(StoreSys.eMID04BtnKind Kind, UnityEngine.Events.UnityAction clickFun)
    {
        mMid04.SetBtnFun(Kind, clickFun);
    }
    public void SetMid04SetBtnColor(StoreSys.eMID04BtnKind Kind, BagSys.eSelectionKind kind)
    {
        mMid04.SetBtnColor(Kind, kind);
    }
    public void SetMid04CoinGroup(bool type01, bool type02, ushort icon01, ushort icon02)
    {
        mMid04.SetCoinGroup(type01, type02, icon01, icon02);
    }
    public void SetMid04CoinValueAndSelect(string type01, string type02, string selectNum)
    {
        mMid04.SetCoinValueAndSelect(type01, type02, selectNum);
    }
    public void SetMid04NpcTalk(short headIcon, uint talk)
    {
        mMid04.SetNpcTalk(headIcon, talk);
    }


    #region --- event ---
    /// <summary>
    /// 切換次UI配置
    /// </summary>
    public void SecondaryPageSwitch(GameObject Obj)
    {
        // Works only for stores that implement IStoreSecondaryPage; the object is handed over by
        // ref.
        if (SwitchStoreUI is IStoreSecondaryPage)
            (SwitchStoreUI as IStoreSecondaryPage).SwitchSecondaryPage(ref Obj);
    }
    #endregion

    #region --- functuin ---
    /// <summary>
    /// 設定分頁的文字
    /// </summary>
    public void SetPageName<T>(uint[] Name)
    {
        // For each tab, key 0 hides it. Otherwise the index is turned into a T enum value and
        // StoreSys is asked for that kind's data. An empty kind is hidden unless the current store
        // implements IStoreSoldOut. For example, names {101, 0, 103} always hide tab 1 and show
        // tabs 0 and 2 only if they have data.
        for (int i = 0; i < mPageKind.Length; ++i)
        {
            if (Name[i] != 0)
            {
                if (Singleton<StoreSys>.Inst.GetStoreKindData<int>(EnumUtil.AutoSelectConverToValue<T>(i)).Count == 0 && !(SwitchStoreUI is IStoreSoldOut))
                {
                    mPageKind[i].Btn.gameObject.SetActive(false);
                    continue;
                }

                mPageKind[i].Btn.gameObject.SetActive(true);
                mPageKind[i].Name.text = GText.Get(Name[i]);
            }
            else
            {
                mPageKind[i].Btn.gameObject.SetActive(false);
            }
        }

        // Runs after every tab refresh so the flagship button matches the current StoreUIKind.
        EnableFlagshipButton();
    }
    /// <summary>
    /// 设置弹出PopUpFlagshipUI
    /// </summary>
    private void PopUpFlagshipUI()
    {
        // Called only when the GoldIngot store is entered. It opens the flagship UI when the
        // feature is on and the placard's do-not-show-again toggle is off.
        if (CheckWhetherFlagshipFeatureIsEnabled() && !Singleton<PlacardSys>.Inst.DoNotDisplayFlagshipAgainToggle)
        {
            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Flagship);
        }
    }
    /// <summary>
    /// 设置激活FlagshipButton
    /// </summary>
    private void EnableFlagshipButton()
    {
        // The button appears only in the GoldIngot store with the feature on. Every other case
        // hides it. The click opens the same flagship UI as the popup.
        if (Singleton<StoreSys>.Inst.StoreUIKind == StoreSys.eStoreUI.GoldIngot)
        {
            if (CheckWhetherFlagshipFeatureIsEnabled())
            {
                FlagshipIcon.Btn.gameObject.SetActive(true);
                FlagshipIcon.Btn.onClick.RemoveAllListeners();
                FlagshipIcon.Btn.onClick.AddListener(() => MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Flagship));
                return;
            }
            else
            {
                FlagshipIcon.Btn.gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            FlagshipIcon.Btn.gameObject.SetActive(false);
            return;
        }
    }
    
    /// <summary>
    /// 检查是否启用 FLAGSHIP 功能。
    /// </summary>
    /// <returns>专题功能启用状态标记</returns>
    private bool CheckWhetherFlagshipFeatureIsEnabled()
    {
        // When ValueAy is null, the null-conditional makes the comparison false. The feature
        // counts as on only when the first value is exactly 1.
        return Singleton<GData>.Inst.GetFirstMatchedActData(FLAGSHIP_EVENT_ID).ValueAy?[0] == 1U;
    }
    /// <summary>
    /// 設定分頁顏色
    /// </summary>
    public void SetSecondaryPageColor<T>(T NowPage)
    {
        // Same highlight pattern as SetMainPageColor, applied to the secondary tabs, but without a
        // Hit marker.
        int id = EnumUtil.AutoSelectConverToIdx(NowPage);
        for (int i = 0; i < mPageKind.Length; ++i)
        {
            mPageKind[i].Btn.image.color = GColor.Game_Color_91;
            mPageKind[i].Name.color = GColor.Game_Color_91;
        }
        mPageKind[id].Btn.image.color = GColor.Game_Color_1;
        mPageKind[id].Name.color = GColor.Game_Color_21;
    }
    /// <summary>
    /// 設定標示
    /// </summary>
    public void SetPageHint(int Idx, bool Flag)
    {
        GameObject obj = null;
        // Same index guard as SetTopType01Dot, applied to the secondary-tab dots.
        if (!GUtil.CheckIndex(mPageDot, Idx, ref obj))
        {
            D.error("SetPageHint Out of Range");
            return;
        }

        obj.SetActive(Flag);
    }

    /// <summary>
    /// 規定資料必須在關閉資料之後執行
    /// </summary>
    public void CloseUI()
    {
        // The store's own close runs first. Then the bag's multi-selection is cleared and the item
        // hint and bag are closed if they are visible.
        SwitchStoreUI.CloseUI();

        Singleton<BagSys>.Inst.ClearMultiSelect();

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.ItemHint))
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.ItemHint, true);

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag, true);
    }
    public void Return()
    {
        // Same clean-up as CloseUI, except the bag closes only in two cases: Smithy on its Sold
        // page, or Portable on its Sold page when the last page isn't the store. Both casts assume
        // those stores implement IStoreSecondaryPage.
        SwitchStoreUI.Return();

        Singleton<BagSys>.Inst.ClearMultiSelect();

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.ItemHint))
            MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.ItemHint, true);

        if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))
        {
            if (SwitchStoreUI is SmithyStore)
            {
                if ((SwitchStoreUI as IStoreSecondaryPage).SecondaryPageIdx.ToEnum<StoreSys.eSmithyNum>() == StoreSys.eSmithyNum.Sold)
                    MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag, true);
            }
            else if (SwitchStoreUI is PortableStore)
            {
                if ((SwitchStoreUI as IStoreSecondaryPage).SecondaryPageIdx.ToEnum<StoreSys.ePortableNum>() == StoreSys.ePortableNum.Sold
                    && MonoSingleton<UGUIManager>.Inst.LastPageIndex() != GUtil.ToInt(EUINum.Store))
                    MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag, true);
            }
        }
    }
    #endregion


    #region --- Refresh ---
    void Update()
    {
        // Runs every frame while the panel is active, advancing StoreSys cooldown, fade-out and
        // open-time processing.
        Singleton<StoreSys>.Inst.ProcessCDTime();
        Singleton<StoreSys>.Inst.ProcessFadeOut();
        Singleton<StoreSys>.Inst.ProcessStoeOpenTime();
    }
    /// <summary>
    /// 滾輪位置歸零 && 刷新滾輪
    /// </summary>
    public void ScrollRefreshDataToZero()
    {
        // Jumps to position 0, refreshes, then lets ReflashSetMidTopGroup bring the mid-top group
        // back if NowSelectIdx is below 3.
        mScrollSysG01.MoveToSomeOneForMutil(2, 0);
        mScrollSysG01.RefreshData();
        Singleton<StoreSys>.Inst.UI.ReflashSetMidTopGroup();
    }
    /// <summary>
    /// 刷新滾輪
    /// </summary>
    public void ScrollRefreshData()
    {
        mScrollSysG01.RefreshData();
        Singleton<StoreSys>.Inst.UI.ReflashSetMidTopGroup();
    }
    /// <summary>
    /// 滾輪移動到某格位
    /// </summary>
    public void ScrollMoveToSomeOne(int someOne)
    {
        // Unlike the other refreshes, this one leaves the mid-top group alone.
        mScrollSysG01.MoveToSomeOneForMutil(2, someOne);
        mScrollSysG01.RefreshData();
    }
    /// <summary>
    /// 設置滾輪長度
    /// </summary>
    public void SetScroll()
    {
        // Cell count: Exchange uses its item count plus 2. Merit, Militant and Honor use the plain
        // StoreList count. Every other kind adds 2. For example, 10 items in a Grocery store give
        // 12 cells.
        if (!mMid01.activeSelf)//如果要關的話 就沒有要更動
            return;
        if (Singleton<StoreSys>.Inst.StoreUIKind == StoreSys.eStoreUI.Exchange)
        {
            mScrollSysG01.OneRowMuitItemExpand(2, Singleton<StoreSys>.Inst.ExchangeItemList.Count + 2); //左右空出各兩格
            ScrollRefreshDataToZero();
        }
        else
        {
            if (Singleton<StoreSys>.Inst.PreviewFlag)
            {
                // Preview path: size the list, jump to PreviewIdx, and show the mid-top group when
                // that index is below 6.
                if (Singleton<StoreSys>.Inst.StoreUIKind == StoreSys.eStoreUI.Merit 
                    || Singleton<StoreSys>.Inst.StoreUIKind == StoreSys.eStoreUI.Militant
                    || Singleton<StoreSys>.Inst.StoreUIKind == StoreSys.eStoreUI.Honor)
                {
                    mScrollSysG01.OneRowMuitItemExpand(2, Singleton<StoreSys>.Inst.StoreList.Count); //左右不留空間
                }
                else
                    mScrollSysG01.OneRowMuitItemExpand(2, Singleton<StoreSys>.Inst.StoreList.Count + 2); //左右空出各兩格
                ScrollMoveToSomeOne(Singleton<StoreSys>.Inst.PreviewIdx);
                if (Singleton<StoreSys>.Inst.PreviewIdx < 6)
                {
                    Singleton<StoreSys>.Inst.UI.SetMidTopGroup(true);
                }
                // Cleared here, so the preview jump happens once. UISwitch also reads this flag
                // earlier to skip reading the page array.
                Singleton<StoreSys>.Inst.PreviewFlag = false;
            }
            else
            {
                if (Singleton<StoreSys>.Inst.StoreUIKind == StoreSys.eStoreUI.Merit
                    || Singleton<StoreSys>.Inst.StoreUIKind == StoreSys.eStoreUI.Militant 
                    || Singleton<StoreSys>.Inst.StoreUIKind == StoreSys.eStoreUI.Honor)
                {
                    mScrollSysG01.OneRowMuitItemExpand(2, Singleton<StoreSys>.Inst.StoreList.Count); //左右不留空間
                }
                else
                    mScrollSysG01.OneRowMuitItemExpand(2, Singleton<StoreSys>.Inst.StoreList.Count + 2); //左右空出各兩格
                ScrollRefreshDataToZero();
            }

        }

    }
    /// <summary>
    /// 刷新貨幣資訊
    /// </summary>
    public void RefreshCurrencyInfo()
    {
        // Currency refresh always runs. The sold-out refresh runs only for stores that implement
        // IStoreSoldOut.
        SwitchStoreUI.RefreshCurrencyInfo();
        if (SwitchStoreUI is IStoreSoldOut)
            (SwitchStoreUI as IStoreSoldOut).RefreshSoldOut();
    }
    /// <summary>
    /// 需要貨幣資訊的UI才使用 更新顯示售出格子 必須是在服務器端回送資料以後 才需要執行此程序
    /// </summary>
    public void SetSoldOutText()
    {
        // Does nothing for stores without sold-out support.
        if (SwitchStoreUI is IStoreSoldOut)
            (SwitchStoreUI as IStoreSoldOut).SetSoldOutText();
    }

    public void ShowGetSoldOutText()
    {
        // Does nothing for stores without sold-out support.
        if (SwitchStoreUI is IStoreSoldOut)
            (SwitchStoreUI as IStoreSoldOut).ShowGetSoldOutText();
    }

    #region --- Protocol ---
    public void UseProtocal()
    {
        if (SwitchStoreUI is IStoreUseProtocal)
        {
            // Set before the store's UseProtocal runs, so the store can read it. OnShow(false)
            // clears it.
            Singleton<StoreSys>.Inst.UseProtocalFlag = true;  //true 表示是用協定進入這頁
            (SwitchStoreUI as IStoreUseProtocal).UseProtocal();
        }
    }
    public void ClearProtocal()
    {
        if (SwitchStoreUI is IStoreUseProtocal)
            (SwitchStoreUI as IStoreUseProtocal).ClearProtocal();
    }
    #endregion

    public void AdjustUIDisplay(StoreSys.eStoreGroup storeGroup)
    {
        // Each section is shown or hidden according to GUtil.Have for its flag. The first top
        // bar's title and main-page subgroups are set separately from the bar itself.
        mTopType01.Self.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.G_TOP1));
        mTopType01.TitleGroup.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.G_TOP1_TITLE));
        mTopType01.MainPageGroup.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.G_TOP1_MAIN_PAGE));

        mTopType02.Self.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.G_TOP2));

        mMidTop01.Self.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.G_MIDTOP1));
        mMidTop02.Self.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.G_MIDTOP2));
        mMidTop03.Self.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.G_MIDTOP3));
        mMidTop04.Self.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.G_MIDTOP4));

        mMid01.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.G_MID1));
        mMid02.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.G_MID2));
        mMid03.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.G_MID3));
        mMid04.Self.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.G_MID4));


        mPageKindObj.SetActive(GUtil.Have(storeGroup, StoreSys.eStoreGroup.Page));
    }

    #endregion

    #region --- UI Switch ---
    /// <summary>
    /// 此為所有進入頁面的方式都會經過的地方.已統一格式 之後如果要新增功能 必須要配合格式
    /// [0]開啟那一種商店，[1]從哪一個分頁開始，[2]通常是分的屬性標籤,[3]有需要固定到主分頁的,[4]主分頁開啟，[5]次分頁開啟,[6]假如有開啟就會使用此協議
    /// </summary>
    private void UISwitch(int[] pageAy)
    {
        //每個商店單位裡面都可使用此方式來開啟單位,所以必須讓每個單位的必要初始化，可以和平常使用一樣
        //pageAy[0] 表示 UI的主Case
        Singleton<StoreSys>.Inst.StoreUIKind = pageAy[0].ToEnum<StoreSys.eStoreUI>();
        // A kind with no case leaves SwitchStoreUI as it was.
        switch (Singleton<StoreSys>.Inst.StoreUIKind)
        {
            case StoreSys.eStoreUI.GoldIngot://金錠
                // The flagship popup is requested before the GoldIngot controller is set up.
                PopUpFlagshipUI();
                SwitchStoreUI = GFunction.GetUnit(ref mGoldIngotStore);
                break;

            case StoreSys.eStoreUI.Smithy://鍛造
                SwitchStoreUI = GFunction.GetUnit(ref mSmithyStore);
                break;

            case StoreSys.eStoreUI.Grocery://雜貨開放項目
                SwitchStoreUI = GFunction.GetUnit(ref mGroceryStore);
                break;

            case StoreSys.eStoreUI.ComplexStore://雜貨
                SwitchStoreUI = GFunction.GetUnit(ref mComplexStore);
                break;

            case StoreSys.eStoreUI.Exchange://交換
                SwitchStoreUI = GFunction.GetUnit(ref mExchangeStore);
                break;

            case StoreSys.eStoreUI.Merit://武允
                SwitchStoreUI = GFunction.GetUnit(ref mMeritStore);
                break;

            case StoreSys.eStoreUI.Militant://武魂
                SwitchStoreUI = GFunction.GetUnit(ref mMilitantStore);
                break;

            case StoreSys.eStoreUI.Honor://榮譽
                SwitchStoreUI = GFunction.GetUnit(ref mHonorStore);
                break;

            case StoreSys.eStoreUI.Legion://軍團
                SwitchStoreUI = GFunction.GetUnit(ref mLegionStore);
                break;
            case StoreSys.eStoreUI.Portable:
                SwitchStoreUI = GFunction.GetUnit(ref mPortableStore);
                break;
        }

        // While a preview is pending, entries 1 to 5 are ignored and StoreNum and StoreKind keep
        // their earlier values.
        if (!Singleton<StoreSys>.Inst.PreviewFlag)
        {
            Singleton<StoreSys>.Inst.StoreNum = pageAy[1];      //分向
            Singleton<StoreSys>.Inst.StoreKind = pageAy[2];     //要開啟的頁
            // A forced jump needs entry 3 present, nonzero and not Int32.MaxValue. When it
            // applies, entries 4 and 5 are read, so such arrays have at least six entries. For
            // example, {0,1,2,1,0,3} sets AssignFlag, main page 0, and the secondary page mapped
            // from 3.
            if (pageAy.Length > 3 && Convert.ToBoolean(pageAy[3]) && pageAy[3] != Int32.MaxValue)  //強制跳轉分向
            {
                Singleton<StoreSys>.Inst.AssignFlag = Convert.ToBoolean(pageAy[3]);
                if (SwitchStoreUI is IStoreMainPage)
                    (SwitchStoreUI as IStoreMainPage).MainPageIdx = (byte)pageAy[4];
                if (SwitchStoreUI is IStoreSecondaryPage)
                    (SwitchStoreUI as IStoreSecondaryPage).SecondaryPageIdx = Singleton<StoreSys>.Inst.GetSecodaryPageIdx(pageAy[5]);  //這個分類目前實際開啟的頁面
            }
        }

        // Setup comes before SetScroll because SetScroll sizes the list from StoreSys counts after
        // the store's InitData.
        SwitchStoreSetup();

        SetScroll();//滾輪設置

        RefreshCurrencyInfo();

        // A seventh entry, whatever its value, triggers UseProtocal.
        if (GUtil.CheckIndex(pageAy, 6))
            UseProtocal();
    }
    /// <summary>
    /// 要使用此必須先取得SwitchStoreUI的子單位 using需為Interface如(IStoreMainPage) 如果沒有則using為 GeneralStore
    /// SwitchStoreUI.InitData會替換Element的屬性 如Scroll清單等組件.必須放上自定義的資料
    /// </summary>
    private void SwitchStoreSetup()
    {
        // InitData runs before the tab names are filled, and secondary names are set before main
        // names.
        SwitchStoreUI.InitData();

        if (SwitchStoreUI is IStoreSecondaryPage)
            (SwitchStoreUI as IStoreSecondaryPage).SetSecondaryPageName();
        if (SwitchStoreUI is IStoreMainPage)
            (SwitchStoreUI as IStoreMainPage).SetMainPageName();
    }
    #endregion

    #region  --- Unity ---
    protected override void OnLoadComplete()
    {
        // The scroll list is initialised before MoveMidTopGroup searches its units. The placard's
        // flagship toggle and flag are then synced toggle-to-flag first, then flag-to-toggle.
        mScrollSysG01.Init();
        MoveMidTopGroup();
        Singleton<PlacardSys>.Inst.SyncFlagshipToggleAsFlag();
        Singleton<PlacardSys>.Inst.SyncFlagshipFlagAsToggle();
    }

    protected override void OnShow(bool isShow)
    {
        // Hiding clears the protocol-entry flag and closes the bag if it is open. Showing does
        // nothing here.
        if (!isShow)
        {
            Singleton<StoreSys>.Inst.UseProtocalFlag = false;
            if (MonoSingleton<UGUIManager>.Inst.IsUIVisible(EUINum.Bag))
                MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.Bag, true);
        }
    }

    protected override void OnShow(int[] pageAy)
    {
        // Every page-array entry into the store goes through UISwitch.
        UISwitch(pageAy);
    }

    public override string ResName
    {
        get
        {
            // Returns the GameObject's name.
            return name;
        }
    }

    #endregion
}
