/*
 * Runs the seek-warrior screen: a scrollable strip of map areas, a strip of warrior previews for
 * the chosen area, item or money seek buttons, a fame panel and a scrolling list of warriors
 * grouped by rank. OnLoadComplete sets texts, the list scroller and the money-ten button effect.
 * OnShow picks the default area on first entry, builds the cloned widgets, refreshes the area,
 * sends area requests and registers for player notifications; the Back click unregisters. Area
 * state lives in the SeekWarriorSys singleton, which this class reads and writes: selArea is the
 * area last clicked, curArea is the area seeks and requests use, and both are 1-based. Seek clicks
 * check stock or money, bag space and the warrior limit before SendSeekWarrior is called with a
 * kind from 0 to 3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class UI073_SeekWarrior : BaseUGUI, IWatcher<sFixPlayerNotify>
{
    #region  常數宣告
    private const byte AREA_DEFAULT = 0;

    /// <summary>
    /// Shown as the text of lblMoney_One_SaleCount by InitText.
    /// </summary>
    private const byte MAX_PRIZE_NUM = 10;

    /// <summary>
    /// Number of preview slots InitDragMain clones; ShowTownWarrior fills one slot per G03 warrior,
    /// so that list must not hold more entries than this.
    /// </summary>
    public const byte FREE_WARRIOR = 10;

    /// <summary>
    /// Number of rank lists UpdateUnit counts rows for; it fills indices 0 to MAX_COLORLV - 1 of
    /// its row-count array.
    /// </summary>
    public const int MAX_COLORLV = 3;

    /// <summary>
    /// Cells per row of the scrolling warrior list; GetUnitNum rounds a warrior count up to whole
    /// rows with it, so 17 warriors need 3 rows.
    /// </summary>
    public const int WARRIOR_ROW_COUNT = 8;

    public const string WARRIOR_NAME = "({0})";

    /// <summary>
    /// Sprite names fetched through UGUIManager.GetSprite: SetSeekButton uses orange for enabled
    /// item seeks, green for enabled money seeks and gray for any disabled seek; SetFamousButton
    /// uses orange or gray.
    /// </summary>
    public const string BTN_ORANGE = "but01";
    public const string BTN_GREEN = "but02";
    public const string BTN_GRAY = "but04";

    /// <summary>
    /// Loaded into spriteSuddenNPC by OpenSuddenEventUI; MAP_TEXTURE_NAME is loaded into mMap by
    /// LoadTexture.
    /// </summary>
    public const string SUDDEN_NPC_TEXTURE_NAME = "T_Ch_014";
    public const string MAP_TEXTURE_NAME = "T_004";

    /// <summary>
    /// GetIconNameString returns these five names for inputs 0 to 4.
    /// </summary>
    public const string CH1_TEXTURE_NAME = "T_006_08";
    public const string CH2_TEXTURE_NAME = "T_006_11";
    public const string CH3_TEXTURE_NAME = "T_006_12";
    public const string CH4_TEXTURE_NAME = "T_006_02";
    public const string CH5_TEXTURE_NAME = "T_006_01";
    
    /// <summary>
    /// Colour tier used by ShowWarriorInfo and ShowColorBG. In ShowColorBG, Blue hides a cell's
    /// button and background, Purple and Gold recolour it, and Red takes the default branch.
    /// </summary>
    public enum EColorLV
    {
        Blue = 0,
        Purple = 1,
        Gold = 2,
        Red = 3,
    }

    /// <summary>
    /// 只介面專用button功能列舉id
    /// </summary>
    public enum ESeekWarrior_OnClick
    {
        Back = 0,           //返回上一頁
        Seek_one = 1,       //抽一次-物品
        Seek_ten = 2,       //抽十次-物品
        Money_one = 3,      //抽一次-錢幣
        Money_ten = 4,      //抽十次-錢幣  
        Back_to_map = 5,    //返回地圖上
        Area = 6,           //世界地圖某地區按鈕
        TownInfo = 7,       //比武招親的地區按鈕
        TownWarrior = 8,    //地區武將資訊
        TownFamous = 9,     //地區知名度資訊
        Nextmap = 10,       //下一個地圖
        Lastmap = 11,       //上一個地圖
        Famouspay = 12,     //知名度精算
        Event = 13,         //活動

    }

    /// <summary>
    /// 尋訪方式
    /// </summary>
    public enum SelectSeek : byte
    {
        SeekByMoney = 0,
        SeekByItem = 1,
    }

    /// <summary>
    /// 選角世界地圖地方的拖曳範圍
    /// </summary>
    struct ScorllRange
    {
        public RectTransform mDargRange;
        public GridLayoutGroup mGrid;
    }

    /// <summary>
    /// 比武招親武將表的拖曳範圍
    /// </summary>
    struct ScorllWarriorRange
    {
        public RectTransform mWarriorDargRange;
        public GridLayoutGroup mWarriorGrid;
    }

    /// <summary>
    /// 拖移進庫的物件列
    /// </summary>
    [Serializable]
    struct DragObj
    {
        public GameObject obj;
        public Button btn;
        public RawImage areaIcon;
        public Image lockIcon;
        public Image lblBG;
        public Text area;
        public Button btnTownWarrior;
        public Button btnTownFamous;
    }

    /// <summary>
    /// 拖移武將進庫的物件(比武招親武將用)
    /// </summary>
    [Serializable]
    struct DragWarriorObj
    {
        public GameObject obj;
        public Image rare;
        public Image star;
        public RawImage light;
        public Button btnInfo;
        public Image spriteInfoBG;
        public Text warName;

        public Transform RT_Model;
        public Transform model_Position;

    }
    #endregion
    #region 變數宣告
    //地圖本身
    [SerializeField] public RawImage mMap;
    //地方物件
    private ScorllRange mTown;
    /// <summary>
    /// Template cloned once per area and then hidden, so it doesn't show up as an extra grid cell.
    /// </summary>
    public GameObject DragObjTown;
    /// <summary>
    /// Sized to MaxAreaCount but filled and read by index over GetAreaInfo().Length, so the area
    /// list must not be longer than MaxAreaCount.
    /// </summary>
    private DragObj[] mDragObj_Town;
    //武將資料
    public ScrollRect mScrollWarrior;
    /// <summary>
    /// Shown only when the area has more than 4 G03 warriors.
    /// </summary>
    public Button Btn_L_ScrollWarrior;
    public Button Btn_R_ScrollWarrior;
    private ScorllWarriorRange mWarrior;
    /// <summary>
    /// Template for the FREE_WARRIOR preview slots; it is hidden once the clones exist.
    /// </summary>
    public GameObject DragObjWarrior;
    private DragWarriorObj[] mDragObj_Warrior;
    //地圖
    public GameObject pnlArea;
    public GameObject pnlTownWarrior;
    public GameObject pnlTownFamous;
    public GameObject pnlSeekInfo;
    public GameObject pnlEvent;
    public GameObject pnlSudden;
    public GameObject pnlInfoGroup;
    public GameObject pnlSeekByItem;
    public GameObject pnlSeekByMoney;
    public Image spriteSeekByItem;
    public Image spriteSeekByMoney;
    /// <summary>
    /// Starts on money seeking; OnShow applies it through SetSelectSeek.
    /// </summary>
    public SelectSeek curSelectSeek = SelectSeek.SeekByMoney;

    #region 固定變數不會更改
    public Button btnTownWarrior;//找比武類別武將
    public Button btnTownFamous;//找招親類別武將

    public Button btnSeek_One;//尋找武將
    public Image sprite_BG_Seek_One;
    public Text lblSeek_One_ItemInfo;
    public Button btnSeek_Ten;//尋找武將
    public Image sprite_BG_Seek_Ten;
    public Text lblSeek_Ten_ItemInfo;
    public Button btnSeek_Money_One;//尋找武將
    public Image sprite_BG_Money_One;
    public Text lblMoney_One_GoldInfo;
    /// <summary>
    /// The red hint dots beside the seek buttons; GetSeekRedHint and ShowSeekInfo switch them.
    /// </summary>
    public Image sprite_RedHint;
    public Image sprite_RedHint_One;
    public Button btnSeek_Money_Ten;//尋找武將
    /// <summary>
    /// OnLoadComplete replaces this with the effect EffectSys.Play returns under
    /// sprite_BG_Money_Ten. SetSeekButton plays or hides it, and it is hidden while the town panels
    /// or role UI are open.
    /// </summary>
    public EffectData effectSeek_Money_Ten;
    public Image sprite_BG_Money_Ten;//促銷背景
    public Text lblMoney_Ten_GoldInfo;
    public Image sprite_RedHint_Ten;

    
    public Button btnBack;
    public Button btnWarriorMain;//武將類別
    public Button btnFamousMain;//知名度類別

    public Button btnNext;//下一個章節
    public Button btnLast;//上一個章節

    public Button btnEvent;//活動按鈕

    public Button btnFamousPay;//知名度完成交付
    public Image spriteFamousPay;

    /// <summary>
    /// Scroller for the rank-grouped warrior list: OnLoadComplete initialises it and RefreshCell
    /// resizes it to the row count.
    /// </summary>
    public InfiniteScrollSys SeekSCRsys;//比武招親的武將
    public Image spriteSale;//透明度為0之後不更換,跳暗
    public Text lblSale;//促銷文字
    public Text lbl_Name_BtnSeek_One;//尋找武將文字
    public Text lbl_Name_BtnSeek_Ten;//尋找武將十次文字
    public Text lbl_Name_BtnSeek_Money_One;//金錢尋找武將文字
    public Text lbl_Name_BtnSeek_Money_Ten;//金錢尋找武將十次文字
    public Text lbl_Name_BtnNext;//下一個章節(文字)
    public Text lbl_Name_BtnLast;//上一個章節(文字)

    public Text lblMoney_One_SaleCount;//促銷變成每日限購
    public Text lblMoney_One_SaleInfo;//促銷變成每日限購
    public Text lblMoney_Ten_SaleInfo;
    public Text lbl_Sale; //1元x3只有1次 
    public Text lbl_EventText;//活動文字

    public Text lbl_Name_BtnTownWarrior;
    public Text lbl_Name_BtnTownFamous;

    public Text lblTitle_TownWarrior;
    public Text lblTitle_TownFamous;
    public Text lblFamousPay; // 因為一鍵交付文字太小，故copy一個給他顯示
    #endregion

    #region 不固定

    public Text lblTownInfo1; //0.知名度等級
    public Text lblTownInfo2; //1.當前角色等級知名度 - 角色額外加分(*若當前寶物可交付則某些情況顯示)
    public Text lblTownInfo4; //2.武將知名度 - 向右對齊
    public Text lblTownInfo5; //3.寶物知名度
    public Text lblTownInfo6; //4.消耗知名度 - 向右對齊

    public Text lblItemNum; //5.寶物限量(道具 / 足夠) - 向左對齊
    
    public Text lblGoldMoneyNum; //6.元寶餘額
    public Button btnBuyMoney;  //6.購買元寶按鈕

    public Text lblSuddenTitle;
    public Text lblSuddenName;
    public Text lblSuddenContent; //此句需打兩個空白
    public RawImage spriteSuddenNPC;

    public GameObject pnlFamousItem;
    public Button btnFamousItem;
    public Image spriteFamousItem;
    public Image spriteFamousItemBG;
    public Text lblFamousItemName; 
    public Text lblFamousItemNum;//寶物數量
    
    public Text lblInfoGroupTitle;
    public Text lblTotalAdd; //額外知名度

    public Image spriteFamousRate;//值
    public Text lblFamousRate; //數值

    public Button btnWarriorInfo;
    public Image spriteWarriorInfoBG;

    public Image spriteBuyMoney;
    #endregion

    public GameObject pnlShowEvent;

    

    #endregion

    /// <summary>
    /// Set on the first OnShow so that later shows keep the chosen area instead of resetting it;
    /// the Back click clears it, so the next entry starts from the default area again.
    /// </summary>
    private bool isSeeking = false;

    /// <summary>
    /// Passed as the content hint to OpenRwardUI by OpenSuddenReward.
    /// </summary>
    public string prizeHint = string.Empty;
    /// <summary>
    /// InitDragMain clones widgets only while this is true; OnLoadComplete sets it, so widgets are
    /// built once per load and later shows just refresh icons.
    /// </summary>
    private bool isFirstShow = true;

    #region 武將個別
    /// <summary>
    /// Default colour GetEXPInfo gives lblFamousItemNum before it checks for a shortfall.
    /// </summary>
    public static UnityEngine.Color COLOR_FAMOUS = new UnityEngine.Color(1, 232f / 255f, 193f / 255f, 1); //不做變色會比較美
    //選用武將的層疊顏色
    public static UnityEngine.Color COLOR_GOLD_BG = new UnityEngine.Color(229f / 255f, 203f / 255f, 89f / 255f, 160f / 255f);
    public static UnityEngine.Color COLOR_PURPLE_BG = new UnityEngine.Color(120f / 255f, 75f / 255f, 124f / 255f, 160f / 255f);
    public static UnityEngine.Color COLOR_BLUE_BG = new UnityEngine.Color(37f / 255f, 97f / 255f, 122f / 255f, 160f / 255f);

    //文字色
    public static UnityEngine.Color COLOR_GOLD_TXT = new UnityEngine.Color(1f, 1.117647f, 0f, 1f);
    public static UnityEngine.Color COLOR_PURPLE_TXT = new UnityEngine.Color(228f / 255f, 114f / 255f, 1, 1);
    public static UnityEngine.Color COLOR_BLUE_TXT = new UnityEngine.Color(92f / 255f, 203f / 255f, 1, 1);

    #endregion

    /// <summary>
    /// Static, so all instances share it. OnShow and the Back click both reset it to 0, and
    /// CheckEventOpen shows the event button only while it is above 0.
    /// </summary>
    private static byte eventIsOn = 0;
    #region function
    /// <summary>
    /// Maps an input of 0 to 4 to one of the five CH texture names; any other value returns an
    /// empty string.
    /// </summary>
    private static string GetIconNameString(byte ch)
    {
        switch (ch)
        {
            case 0:
                return CH1_TEXTURE_NAME;
            case 1:
                return CH2_TEXTURE_NAME;
            case 2:
                return CH3_TEXTURE_NAME;
            case 3:
                return CH4_TEXTURE_NAME;
            case 4:
                return CH5_TEXTURE_NAME;
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// 初始化重複物件
    /// </summary>
    public void InitDragMain()
    {
        if (!isFirstShow)
        {
            RefreshTownIcon();
            return;
        }
        isFirstShow = false;
        // The path is built from ResName, so the component lookup depends on the prefab keeping
        // this hierarchy under "UI073".
        string mTownPath = ResName + "/ToggleArea/Drag/Mask/Scroll";
        mTown.mDargRange = ComponentUtil.GetComponent<RectTransform>(mTownPath);
        mTown.mGrid = ComponentUtil.GetComponent<GridLayoutGroup>(mTownPath);
        mDragObj_Town = new DragObj[Singleton<SeekWarriorSys>.Inst.MaxAreaCount];

        SeekWarriorSys.sAreaInfo[] areaAy = Singleton<SeekWarriorSys>.Inst.GetAreaInfo();
        for (int area = 0; area < areaAy.Length; area++)
        {
            mDragObj_Town[area].obj = Instantiate(DragObjTown);
            mDragObj_Town[area].obj.SetActive(true);
            // Passing false keeps the clone's local layout values, so the grid under the
            // template's parent lays it out like a sibling.
            mDragObj_Town[area].obj.transform.SetParent(DragObjTown.transform.parent, false);

            mDragObj_Town[area].btn = mDragObj_Town[area].obj.transform.GetComponent<Button>();
            mDragObj_Town[area].area = mDragObj_Town[area].obj.transform.Find("Text").GetComponent<Text>();
            mDragObj_Town[area].areaIcon = mDragObj_Town[area].obj.transform.Find("SpriteBuild").GetComponent<RawImage>();
            mDragObj_Town[area].lblBG = mDragObj_Town[area].obj.transform.Find("BG").GetComponent<Image>();
            mDragObj_Town[area].lockIcon = mDragObj_Town[area].obj.transform.Find("SpriteLock").GetComponent<Image>();
            mDragObj_Town[area].btnTownFamous = mDragObj_Town[area].obj.transform.Find("BtnTownFamous").GetComponent<Button>();
            mDragObj_Town[area].btnTownWarrior = mDragObj_Town[area].obj.transform.Find("BtnTownWarrior").GetComponent<Button>();
            TextureManager.Load(areaAy[area].IconName, mDragObj_Town[area].areaIcon);
            mDragObj_Town[area].area.text = areaAy[area].AreaName;


            // Areas are 1-based for OnClickArea, so array entry 0 registers area 1.
            GFunction.SetButtonListen(ref mDragObj_Town[area].btn, OnClickArea, area + 1);
        }
        DragObjTown.SetActive(false);
        // Width is one cell plus spacing per area: cells 200 wide with 10 spacing and 6 areas give
        // 1260 by 140.
        mTown.mDargRange.sizeDelta = new Vector2((mTown.mGrid.cellSize.x + mTown.mGrid.spacing.x) * Singleton<SeekWarriorSys>.Inst.MaxAreaCount, 140);
        // Moves the content right by twice the total cell width: with the numbers above, 200 * 6 *
        // 2 = 2400 is added to the current local x.
        mTown.mDargRange.SetLocalPositionX(mTown.mDargRange.localPosition.x + mTown.mGrid.cellSize.x * Singleton<SeekWarriorSys>.Inst.MaxAreaCount * 2);

        string mWarriorPath = ResName + "/PnlInfoGroup/Drag/Mask/Scroll";
        mWarrior.mWarriorDargRange = ComponentUtil.GetComponent<RectTransform>(mWarriorPath);
        mWarrior.mWarriorGrid = ComponentUtil.GetComponent<GridLayoutGroup>(mWarriorPath);
        // The slot count is fixed; ShowTownWarrior later hides the slots an area doesn't need.
        mDragObj_Warrior = new DragWarriorObj[FREE_WARRIOR];
        for (int warriorIndex = 0; warriorIndex < FREE_WARRIOR; warriorIndex++)
        {
            mDragObj_Warrior[warriorIndex].obj = Instantiate(DragObjWarrior);
            mDragObj_Warrior[warriorIndex].obj.SetActive(true);
            mDragObj_Warrior[warriorIndex].obj.transform.SetParent(DragObjWarrior.transform.parent, false);

            mDragObj_Warrior[warriorIndex].warName = mDragObj_Warrior[warriorIndex].obj.transform.Find("WarriorName").GetComponent<Text>();
            mDragObj_Warrior[warriorIndex].rare = mDragObj_Warrior[warriorIndex].obj.transform.Find("Rare").GetComponent<Image>();
            mDragObj_Warrior[warriorIndex].star = mDragObj_Warrior[warriorIndex].obj.transform.Find("Star").GetComponent<Image>();

            mDragObj_Warrior[warriorIndex].btnInfo = mDragObj_Warrior[warriorIndex].obj.transform.Find("BtnInfo").GetComponent<Button>();
            mDragObj_Warrior[warriorIndex].spriteInfoBG = mDragObj_Warrior[warriorIndex].btnInfo.transform.Find("SpriteInfoBG").GetComponent<Image>();

            mDragObj_Warrior[warriorIndex].light = mDragObj_Warrior[warriorIndex].obj.transform.Find("Light").GetComponent<RawImage>();

            mDragObj_Warrior[warriorIndex].RT_Model = mDragObj_Warrior[warriorIndex].obj.transform.Find("RT_Model").GetComponent<Transform>();
            // model_Position is looked up under RT_Model, not directly under the slot.
            mDragObj_Warrior[warriorIndex].model_Position = mDragObj_Warrior[warriorIndex].RT_Model.transform.Find("Model_Position").GetComponent<Transform>();
        }
        DragObjWarrior.SetActive(false);
        // Same sizing rule as the area strip, using FREE_WARRIOR as the count; ShowTownWarrior
        // resizes it to the real warrior count.
        mWarrior.mWarriorDargRange.sizeDelta = new Vector2((mWarrior.mWarriorGrid.cellSize.x + mWarrior.mWarriorGrid.spacing.x) * FREE_WARRIOR, 140);
        mWarrior.mWarriorDargRange.SetLocalPositionX(mWarrior.mWarriorDargRange.localPosition.x + mWarrior.mWarriorGrid.cellSize.x * FREE_WARRIOR * 2);
    }
    /// <summary>
    /// Reloads each area's icon and name and binds the click again with the 1-based area number. It
    /// relies on InitDragMain having already filled mDragObj_Town for every area GetAreaInfo
    /// returns.
    /// </summary>
    public void RefreshTownIcon()
    {
        SeekWarriorSys.sAreaInfo[] areaAy = Singleton<SeekWarriorSys>.Inst.GetAreaInfo();
        for (int area = 0; area < areaAy.Length; area++)
        {
            TextureManager.Load(areaAy[area].IconName, mDragObj_Town[area].areaIcon);
            mDragObj_Town[area].area.text = areaAy[area].AreaName;

            GFunction.SetButtonListen(ref mDragObj_Town[area].btn, OnClickArea, area + 1);
        }
    }
    /// <summary>
    /// 設定尋寶方式
    /// </summary>
    public void OnClickSelectSeek(int select)
    {
        this.curSelectSeek = (SelectSeek)select;

        this.SetSelectSeek();
    }

    /// <summary>
    /// 設定目前要顯示哪個尋寶方式
    /// </summary>
    public void SetSelectSeek()
    {
        if (curSelectSeek == SelectSeek.SeekByMoney)
        {
            this.spriteSeekByMoney.color = GColor.Game_Color_0;
            this.spriteSeekByItem.color = GColor.Game_Color_91;
          
            this.pnlSeekByItem.gameObject.SetActive(false);
            this.pnlSeekByMoney.gameObject.SetActive(true);
        }
        else
        {
            this.spriteSeekByItem.color = GColor.Game_Color_0;
            this.spriteSeekByMoney.color = GColor.Game_Color_91;
           
            this.pnlSeekByItem.gameObject.SetActive(true);
            this.pnlSeekByMoney.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 開啟地方UI
    /// </summary>
    /// <param name="area"></param>
    public void OnClickArea(int area)
    {
        if ((byte)area == Singleton<SeekWarriorSys>.Inst.selArea) return;
        this.ShowTownWarrior((byte)area);
        Singleton<SeekWarriorSys>.Inst.selArea = (byte)area;
        // The extra-fame label is visible only while the area check passes.
        this.lblTotalAdd.gameObject.SetActive(Singleton<SeekWarriorSys>.Inst.CheckCurAreaFlag());
        this.SetInfoGroup(Singleton<SeekWarriorSys>.Inst.selArea, true);

        if (!Singleton<SeekWarriorSys>.Inst.CheckCurAreaFlag())
        {
            // RefreshArea runs here before curArea is reset, so its SetSeekButton call sees the
            // curArea that was in place before this click.
            this.RefreshArea(Singleton<SeekWarriorSys>.Inst.selArea);
            Singleton<SeekWarriorSys>.Inst.ShowSeekAreaMessage();
            Singleton<SeekWarriorSys>.Inst.curArea = (byte)Singleton<SeekWarriorSys>.Inst.GetDefaultArea();
            this.GetSeekRedHint(false);
            return;
        }


        // Red hints are shown according to SeekWarriorSys.GetSeekDot for an open area.
        this.GetSeekRedHint(Singleton<SeekWarriorSys>.Inst.GetSeekDot());

        Singleton<SeekWarriorSys>.Inst.curArea = Singleton<SeekWarriorSys>.Inst.selArea;
        this.RefreshArea(Singleton<SeekWarriorSys>.Inst.curArea);
        Singleton<SeekWarriorSys>.Inst.Send_AreaFamousExpInfo(Singleton<SeekWarriorSys>.Inst.curArea, false);
        Singleton<SeekWarriorSys>.Inst.Send_AreaLVInfo(Singleton<SeekWarriorSys>.Inst.curArea);
    }
    /// <summary>
    /// Expects a 1-based area: the entry at area - 1 is used, so area 0 would read index -1. Every
    /// entry first gets a lock icon (shown when LockFlag is nonzero and the player lacks that
    /// flag), grey colours and hidden side buttons. Then only the given area turns white and shows
    /// its buttons if it is open. For example, area 3 with LockFlag 0 whitens entry 2. Finally the
    /// seek buttons follow CheckCurAreaFlag.
    /// </summary>
    public void RefreshArea(byte area)
    {
        SeekWarriorSys.sAreaInfo[] curArea = Singleton<SeekWarriorSys>.Inst.GetAreaInfo();
        for (int i = 0; i < curArea.Length; i++)
        {
            UInt16 flag = curArea[i].LockFlag;
            if (curArea[i].LockFlag == 0)
            {
                mDragObj_Town[i].lockIcon.gameObject.SetActive(false);
            }
            else
            {
                // A nonzero LockFlag is a player flag ID; the lock stays visible until GPlayerData
                // reports that flag.
                mDragObj_Town[i].lockIcon.gameObject.SetActive(!Singleton<GPlayerData>.Inst.CheckFlagAy(flag));
            }

            //未解鎖 icon 和 地名 灰色
            mDragObj_Town[i].areaIcon.color = GColor.Game_Color_93;
            mDragObj_Town[i].area.color = GColor.Game_Color_91;

            mDragObj_Town[i].btnTownFamous.gameObject.SetActive(false);
            mDragObj_Town[i].btnTownWarrior.gameObject.SetActive(false);

        }
        UInt16 nowFlag = curArea[area - 1].LockFlag;
        // A LockFlag of 0 counts as open whatever CheckFlagAy returns.
        if (Singleton<GPlayerData>.Inst.CheckFlagAy(nowFlag) || curArea[area - 1].LockFlag == 0)
        {
            //解鎖 icon 和 地名 變白色
            mDragObj_Town[area - 1].areaIcon.color = UnityEngine.Color.white;
            mDragObj_Town[area - 1].area.color = UnityEngine.Color.white;

            mDragObj_Town[area - 1].btnTownFamous.gameObject.SetActive(true);
            mDragObj_Town[area - 1].btnTownWarrior.gameObject.SetActive(true);
        }

        SetSeekButton(Singleton<SeekWarriorSys>.Inst.CheckCurAreaFlag());
    }
    /// <summary>
    /// 點擊之事件
    /// </summary>
    /// <param name="index">按鈕代號</param>
    public void OnClickEvent(int index)
    {
        switch ((ESeekWarrior_OnClick)index)
        {
            case ESeekWarrior_OnClick.Back:
                ShowMap(false);
                UI073_SeekWarrior.eventIsOn = 0;
                int total = 0;
                // Sums the model children under every slot to get how many render slots were used.
                // Three slots with one model each give total 3, so render indices 0, 1 and 2 are
                // hidden.
                for (int i = 0; i < mDragObj_Warrior.Length; i++)
                {
                    total += mDragObj_Warrior[i].model_Position.childCount;
                }
                for (int i = 0; i < total; i++)
                {
                    RenderTextureManager.HideModel(i);
                }
                // Leaves the page, then clears isSeeking so the next OnShow picks the default
                // area, and unregisters the notification that OnShow registered.
                MonoSingleton<UGUIManager>.Inst.LastPage();
                isSeeking = false;
                Singleton<NotifyManager>.Inst.UnRegister(this);

                break;
            case ESeekWarrior_OnClick.Seek_one:
                // curArea must lie from 1 to MaxAreaCount; outside that range the click returns
                // with no message.
                if (Singleton<SeekWarriorSys>.Inst.curArea <= 0 || Singleton<SeekWarriorSys>.Inst.curArea > Singleton<SeekWarriorSys>.Inst.MaxAreaCount) return;
                // Needs a single bag stack of item 6451 holding at least 1; see CheckHasSeekItem.
                if (!CheckHasSeekItem(1))
                {
                    // ShowSeekInfo refreshes the counts, hints and prices before showing the
                    // shortage tip.
                    ShowSeekInfo(true, GText.Get(28020));
                    break;
                }
                else if (GFunction.CheckBagIsFull())
                {
                    // Bag-full dialog: its two buttons open melting and the bag, and no seek is
                    // sent.
                    Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28097), GText.Get(38144), null, 0, OpenMeltingEvent, 0, GText.Get(38142), OpenBagEvent, 0, GText.Get(38143), TextAnchor.MiddleCenter);
                    break;
                }
                else if (Singleton<GPlayerData>.Inst.GetWarriorCount() >= Singleton<GPlayerData>.Inst.WarriorPossessionLimit)
                {
                    Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28010), GText.Get(28011), null, 0, OpenSeekWrriorEvent, 0, GText.Get(28013), OpenMeltingEvent, 0, GText.Get(38142), TextAnchor.MiddleCenter);
                    break;
                }
                {
                    Singleton<SeekWarriorSys>.Inst.SendSeekWarrior(Singleton<SeekWarriorSys>.Inst.curArea, 0);
                }
                break;
            // Same checks as Seek_one with 10 items and kind 1; the stock must again sit in one
            // stack.
            case ESeekWarrior_OnClick.Seek_ten:
                if (Singleton<SeekWarriorSys>.Inst.curArea <= 0 || Singleton<SeekWarriorSys>.Inst.curArea > Singleton<SeekWarriorSys>.Inst.MaxAreaCount) return;
                if (!CheckHasSeekItem(10))
                {
                    ShowSeekInfo(true, GText.Get(28020));
                    break;
                }
                else if (GFunction.CheckBagIsFull())
                {
                    Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28097), GText.Get(38144), null, 0, OpenMeltingEvent, 0, GText.Get(38142), OpenBagEvent, 0, GText.Get(38143), TextAnchor.MiddleCenter);
                    break;
                }
                else if (Singleton<GPlayerData>.Inst.GetWarriorCount() >= Singleton<GPlayerData>.Inst.WarriorPossessionLimit)
                {
                    Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28010), GText.Get(28011), null, 0, OpenSeekWrriorEvent, 1, GText.Get(28013), OpenMeltingEvent, 0, GText.Get(38142), TextAnchor.MiddleCenter);
                    break;
                }
                {
                    Singleton<SeekWarriorSys>.Inst.SendSeekWarrior(Singleton<SeekWarriorSys>.Inst.curArea, 1);
                }
                break;
            case ESeekWarrior_OnClick.Money_one:
                // Money seeks first query the current price. The callback ignores a failed reply
                // or one whose first ID isn't SeekWarriorOne. curArea, money, bag and warrior
                // limit are checked when the reply arrives, not at click time.
                Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.SeekWarriorOne,
                      (bool success, EUISell[] id) =>
                      {
                          if (!success || (id == null) || (id.Length == 0) || (id[0] != EUISell.SeekWarriorOne))
                          {
                              D.log("Money_one Warriior Error");
                          }
                          else
                          {
                              if (Singleton<SeekWarriorSys>.Inst.curArea <= 0 || Singleton<SeekWarriorSys>.Inst.curArea > Singleton<SeekWarriorSys>.Inst.MaxAreaCount) return;
                              // FakeAndGoldMoney is compared with the next price cached after the
                              // query, so a price change is seen before sending.
                              if (Singleton<GPlayerData>.Inst.FakeAndGoldMoney < Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.SeekWarriorOne))
                              {
                                  // Not enough money: the only action offered opens the purchase
                                  // page.
                                  Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28098), GText.Get(28002), null, 0, null, 0, string.Empty, OpenPurchaseEvent, 0, GText.Get(20004), TextAnchor.MiddleCenter);
                                  return;
                              }
                              if (GFunction.CheckBagIsFull())
                              {
                                  Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28097), GText.Get(38144), null, 0, OpenMeltingEvent, 0, GText.Get(38142), OpenBagEvent, 0, GText.Get(38143), TextAnchor.MiddleCenter);
                                  return;
                              }
                              if (Singleton<GPlayerData>.Inst.GetWarriorCount() >= Singleton<GPlayerData>.Inst.WarriorPossessionLimit)
                              {
                                  Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28010), GText.Get(28011), null, 0, OpenSeekWrriorEvent, 2, GText.Get(28013), OpenMeltingEvent, 0, GText.Get(38142), TextAnchor.MiddleCenter);
                                  return;
                              }

                              Singleton<SeekWarriorSys>.Inst.SendSeekWarrior(Singleton<SeekWarriorSys>.Inst.curArea, 2);
                              // After the seek request a count request for MONEY_ONE follows,
                              // presumably to refresh the per-draw counter.
                              Singleton<SeekWarriorSys>.Inst.Send_SeekCountInfo(SeekWarriorSys.ESeekWarrior_BuyKind.MONEY_ONE);
                          }
                      },
                      false,
                      0);
                break;
            case ESeekWarrior_OnClick.Money_ten:
                // Mirrors Money_one with SeekWarriorTen, kind 3 and MONEY_TEN.
                Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.SeekWarriorTen,
                      (bool success, EUISell[] id) =>
                      {
                          if (!success || (id == null) || (id.Length == 0) || (id[0] != EUISell.SeekWarriorTen))
                          {
                              D.log("Money_ten Warriior Error");
                          }
                          else
                          {
                              if (Singleton<SeekWarriorSys>.Inst.curArea <= 0 || Singleton<SeekWarriorSys>.Inst.curArea > Singleton<SeekWarriorSys>.Inst.MaxAreaCount) return;
                              if (Singleton<GPlayerData>.Inst.FakeAndGoldMoney < Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.SeekWarriorTen))
                              {
                                  Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28098), GText.Get(28002), null, 0, null, 0, string.Empty, OpenPurchaseEvent, 0, GText.Get(20004), TextAnchor.MiddleCenter);
                                  return;
                              }
                              if (GFunction.CheckBagIsFull())
                              {
                                  Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28097), GText.Get(38144), null, 0, OpenMeltingEvent, 0, GText.Get(38142), OpenBagEvent, 0, GText.Get(38143), TextAnchor.MiddleCenter);
                                  return;
                              }
                              if (Singleton<GPlayerData>.Inst.GetWarriorCount() >= Singleton<GPlayerData>.Inst.WarriorPossessionLimit)
                              {
                                  Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28010), GText.Get(28011), null, 0, OpenSeekWrriorEvent, 3, GText.Get(28013), OpenMeltingEvent, 0, GText.Get(38142), TextAnchor.MiddleCenter);
                                  return;
                              }

                              Singleton<SeekWarriorSys>.Inst.SendSeekWarrior(Singleton<SeekWarriorSys>.Inst.curArea, 3);
                              Singleton<SeekWarriorSys>.Inst.Send_SeekCountInfo(SeekWarriorSys.ESeekWarrior_BuyKind.MONEY_TEN);
                          }
                      },
                      false,
                      0);
                break;
            // Returns to the map. The info group uses selArea but the highlight uses curArea;
            // these differ after a click on a locked area, because curArea was reset to the
            // default.
            case ESeekWarrior_OnClick.Back_to_map:
                ShowMap(true);
                ShowAllTownInfo(false);
                SetInfoGroup(Singleton<SeekWarriorSys>.Inst.selArea, true);
                RefreshArea(Singleton<SeekWarriorSys>.Inst.curArea);
                break;
            // Hides the button effect and info group, then opens the warrior list panel for
            // curArea.
            case ESeekWarrior_OnClick.TownWarrior:
                effectSeek_Money_Ten.Hide();
                this.SetInfoGroup(Singleton<SeekWarriorSys>.Inst.curArea, false);
                ShowTownWarriorInfo(Singleton<SeekWarriorSys>.Inst.curArea);
                break;
            // Only sends the fame request with true; this case doesn't open pnlTownFamous itself.
            case ESeekWarrior_OnClick.TownFamous:
                effectSeek_Money_Ten.Hide();
                this.SetInfoGroup(Singleton<SeekWarriorSys>.Inst.curArea, false);
                Singleton<SeekWarriorSys>.Inst.Send_AreaFamousExpInfo(Singleton<SeekWarriorSys>.Inst.curArea, true);
                break;
            // Next and last map only log; ShowChapter keeps their buttons hidden.
            case ESeekWarrior_OnClick.Nextmap:
                D.log("ON_CLICK_NEXTMAP");
                break;
            case ESeekWarrior_OnClick.Lastmap:
                D.log("ON_CLICK_LASTMAP");
                break;

            case ESeekWarrior_OnClick.Famouspay:
                Singleton<SeekWarriorSys>.Inst.ShowFamousPay();
         
                break;
            // CheckEventOpen sets the event button's visibility and returns the same flag, which
            // decides whether pnlEvent shows.
            case ESeekWarrior_OnClick.Event:
                ShowEvent(this.CheckEventOpen());
                break;
        }



    }

    /// <summary>
    /// 取得地名的武將資訊
    /// </summary>
    /// <param name="area"></param>
    private void ShowTownWarrior(byte area)
    {
        Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy = Singleton<SeekWarriorSys>.Inst.GetSeekWarriorInfoToListAy(area);
        // Only a placeholder; every loop pass overwrites it.
        sWarriorType warrior = new sWarriorType(true);
        for (int row_fill = 0; row_fill < FREE_WARRIOR; row_fill++)
        {
            mDragObj_Warrior[row_fill].obj.SetActive(false);
        }
        for (int warriorIndex = 0; warriorIndex < Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G03].Count; warriorIndex++)
        {
            warrior = Singleton<GData>.Inst.GetWarriorData(Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G03][warriorIndex].WarriorID);
            mDragObj_Warrior[warriorIndex].obj.SetActive(true);
            mDragObj_Warrior[warriorIndex].warName.text = GFunction.GetWarName(Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G03][warriorIndex].WarriorID);
            mDragObj_Warrior[warriorIndex].warName.color = GColor.GetColorLv((byte)(warrior.Rarity + 1));
            mDragObj_Warrior[warriorIndex].star.overrideSprite = GFunction.GetRankStarIcon((byte)(warrior.Rarity + 1));
            mDragObj_Warrior[warriorIndex].rare.sprite = GFunction.GetLvRankIcon(warrior.Rank);

            GFunction.SetButtonListen(ref mDragObj_Warrior[warriorIndex].btnInfo, OpenRoleUI, warrior.ID);
            // Each slot gets its own coroutine, and the slot index is the render index that the
            // Back click later hides.
            CoroutineMgr.StartCoroutineEx(ShowModel(Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G03][warriorIndex].WarriorID, mDragObj_Warrior[warriorIndex].model_Position, warriorIndex));
        }
        bool show = false;
        // Arrows and elastic scrolling apply only above 4 warriors; at 4 or fewer the strip is
        // clamped.
        if (Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G03].Count > 4)
        {
            show = true;
        }
        Btn_L_ScrollWarrior.gameObject.SetActive(show);
        Btn_R_ScrollWarrior.gameObject.SetActive(show);
        if (!show)
        {
            mScrollWarrior.movementType = ScrollRect.MovementType.Clamped;
        }

        // Width follows the real count at height 300: 3 warriors with cells 250 wide and spacing
        // 20 give 810.
        mWarrior.mWarriorDargRange.sizeDelta = new Vector2((mWarrior.mWarriorGrid.cellSize.x + mWarrior.mWarriorGrid.spacing.x) *Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G03].Count, 300);
        // Shifts x by twice the cell width per warrior, 250 * 3 * 2 = 1500 with the numbers above;
        // the next line then resets the grid's own position.
        mWarrior.mWarriorDargRange.SetLocalPositionX(mWarrior.mWarriorDargRange.localPosition.x + mWarrior.mWarriorGrid.cellSize.x * Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G03].Count * 2);
        mWarrior.mWarriorGrid.gameObject.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Opens the role view only when SeekWarriorSys.HasOpenedArea passes, and shows tip 39125
    /// otherwise. The money-ten effect is hidden while the role UI is up, and OpenBtnEffect is
    /// passed along so it plays again afterwards.
    /// </summary>
    private void OpenRoleUI(ushort ID)
    {
        if (Singleton<SeekWarriorSys>.Inst.HasOpenedArea())
        {
            this.effectSeek_Money_Ten.Hide();
            //透過暫時事件將特效播放回來
            Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(ID, OpenBtnEffect);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Tips, GText.Get(39125));
        }
    }

    private void OpenBtnEffect()
    {
        this.effectSeek_Money_Ten.Play();
    }

    /// <summary>
    /// Expects a 1-based area, read through GetAreaInfo(area - 1). The title is set even when the
    /// group is hidden.
    /// </summary>
    private void SetInfoGroup(byte area, bool isShow)
    {
        SeekWarriorSys.sAreaInfo areaInfo = Singleton<SeekWarriorSys>.Inst.GetAreaInfo(area - 1);
        this.lblInfoGroupTitle.text = areaInfo.AreaName;
        this.pnlInfoGroup.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Hides any existing model children before loading. The warrior's first EvoModule entry picks
    /// the appearance; 0 falls back to a default appearance built from the warrior's sex with the
    /// default career. btnIdx selects the render slot.
    /// </summary>
    IEnumerator ShowModel(UInt16 warriorID, Transform trans, int btnIdx)
    {
        for (int i = 0; i < trans.transform.childCount; i++)
        {
            GameObject obj = trans.transform.GetChild(i).gameObject;
            obj.SetActive(false);
        }
        sWarriorType war = Singleton<GData>.Inst.GetWarriorData(warriorID);
        UInt16 appearanceID = war.EvoModule[0];
        Appearance mAppearance;
        if (appearanceID!=0)
        {
            mAppearance = new Appearance(appearanceID, war, 0);
        }
        else 
        {
            mAppearance = new Appearance(0,(EGender)war.Sex,ECareer.Default);
        }

        yield return CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(btnIdx,
           trans, mAppearance, null, true));
    }

    /// <summary>
    /// 第一次購買比武招親讚助費
    /// </summary>
    private void SetfirstBuy()
    {
        this.lblSale.text = Singleton<SeekWarriorSys>.Inst.GetMoneySeekCountText();
        Singleton<ActiveSys>.Inst.Send_UpdateActive(93, this.UpdateEventCallback);
    }

    /// <summary>
    /// Picks the ten-draw sale text and decides whether pnlShowEvent shows. Without flag 191, text
    /// 37003 is used in every branch. With the flag and an open activity, the remainder is
    /// ValueAy[0] minus the status of the dynamic flag named by ValueAy[1]. pnlShowEvent is shown
    /// only on a successful reply whose activity CanPlay returns true. OnStateChange also calls
    /// this.
    /// </summary>
    public void UpdateEventCallback(bool success, ActivePackage activePackage)
    {
        string str = string.Empty;
        if (success)
        {
            bool open = activePackage.CanPlay(true);
            if (open)
            {
                //活動仍開啟中
                uint max = activePackage.GetActData().ValueAy[0];
                uint getCount = Singleton<GPlayerData>.Inst.GetDynamicFlag((UInt16)activePackage.GetActData().ValueAy[1]).Status;
                // With max 3 and a status of 1, remain is 2, and text 37005 is formatted with 2; a
                // remainder of 0 uses 37004.
                uint remain = max - getCount;
                if (!Singleton<GPlayerData>.Inst.CheckFlagAy(191))
                {
                    str = string.Format(GText.Get(37003));
                }   
                else if (remain > 0)
                {
                    str = string.Format(GText.Get(37005), remain);
                }
                else//剩餘數量為0
                {
                    str = string.Format(GText.Get(37004));
                }

            }
            else//活動已關閉
            {
                if (!Singleton<GPlayerData>.Inst.CheckFlagAy(191))
                {
                    str = string.Format(GText.Get(37003));
                }
                else //剩餘數量為0
                {
                    str = string.Format(GText.Get(37004));
                }

            }
            this.lblMoney_Ten_SaleInfo.text = str;
            this.pnlShowEvent.SetActive(open);
        }
        else
        {
            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(191))
            {
                str = string.Format(GText.Get(37003));
            }
            else//剩餘數量為0
            {
                str = string.Format(GText.Get(37004));
            }
            this.lblMoney_Ten_SaleInfo.text = str;
            this.pnlShowEvent.SetActive(false);
        }
    }



    private void ShowAllTownInfo(bool show)
    {
        pnlTownFamous.gameObject.SetActive(show);
        pnlTownWarrior.gameObject.SetActive(show);
    }
    /// <summary>
    /// OnShow calls this with false, so the next and last chapter buttons stay hidden.
    /// </summary>
    private void ShowChapter(bool show)
    {
        btnNext.gameObject.SetActive(show);
        btnLast.gameObject.SetActive(show);
    }
    private void ShowMap(bool show)
    {
        pnlArea.gameObject.SetActive(show);
    }
    private void ShowSudden(bool show)
    {
        this.pnlSudden.gameObject.SetActive(show);
    }
    private void ShowEvent(bool show)
    {
        pnlEvent.gameObject.SetActive(show);
    }
    /// <summary>
    /// Requests both prices in one query. On failure both labels are cleared; on success each shows
    /// its cached next price.
    /// </summary>
    private void SetUIConsumerInfo()
    {
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(
            new EUISell[2] { EUISell.SeekWarriorOne, EUISell.SeekWarriorTen },
            (bool success, EUISell[] id) =>
            {
                this.lblMoney_One_GoldInfo.text = success ? Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.SeekWarriorOne).ToString() : string.Empty;
                this.lblMoney_Ten_GoldInfo.text = success ? Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.SeekWarriorTen).ToString() : string.Empty;
            },
            false);
    }

    /// <summary>
    /// Toggles only the direct children, not the parent or deeper descendants; a null parent is
    /// ignored.
    /// </summary>
    private void ObjSetActive(GameObject parentObj, bool isShow)
    {
        if (parentObj == null) return;
        for (int i = 0; i < parentObj.transform.childCount; i++)
        {
            GameObject Textobj = parentObj.transform.GetChild(i).gameObject;
            Textobj.SetActive(isShow);
        }
    }
    /// <summary>
    /// 比武武將資訊
    /// </summary>
    /// <param name="area">地區</param>
    public void ShowTownWarriorInfo(byte area)
    {
        this.pnlTownWarrior.gameObject.SetActive(true);
        this.lblTitle_TownWarrior.text = GText.Get(20082);

        Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy = Singleton<SeekWarriorSys>.Inst.GetSeekWarriorInfoToListAy(area);
        RefreshCell();
    }
    /// <summary>
    /// Fills the fame panel. The next level is capped at 10. The warrior bonus comes from the
    /// current level's grow data and the exp need from the next level's. The role bonus stays 0, so
    /// the total equals the warrior bonus. The pay button is enabled only for an open area where
    /// CheckCanFamouspay passes below level 10.
    /// </summary>
    public void ShowTownFamousInfo(byte area,bool show)
    {
        byte mFameLv = Singleton<SeekWarriorSys>.Inst.GetFamousLVInfo(area)[0].Now;
       
        byte mFameLvPlusOne = (byte)(mFameLv + 1);//取得下一階等級需求，不能強行超過10級
        if (mFameLvPlusOne > 10) mFameLvPlusOne = 10;
        UInt16 mFameRoleAdd = 0; //角色等級所帶加成
        // At level 10 the cap makes both lookups read the same grow entry.
        UInt16 mFameWarAdd = Singleton<GData>.Inst.GetGrowItem(mFameLv).FamousRate;     //武將所帶來加成
        UInt16 mFameExpNeed = Singleton<GData>.Inst.GetGrowItem(mFameLvPlusOne).FamousExp;//需求經驗值
        UInt16 mFameNow = Singleton<SeekWarriorSys>.Inst.GetFamousExpInfo(area)[0].Now;  //當目前之知名度
        // Progress is the current fame over the need: 150 of 600 gives 0.25. A need of 0 makes the
        // float division produce Infinity or NaN instead of throwing, unless level 10 overrides it
        // below.
        float FameRate = (float)(mFameNow / (float)mFameExpNeed);                  //取得目前這一級的進度條
       
        UInt16 mFameTotal = (UInt16)(mFameRoleAdd + mFameWarAdd);                   //知名度總量
        // The item ID is built from curArea, not the area argument: curArea 2 gives 6332.
        UInt16 mFameItem = (UInt16)(Singleton<SeekWarriorSys>.Inst.curArea+6330);//確認物品ID為何
        sItemType itemType = Singleton<GData>.Inst.GetItemType(mFameItem);    //物品資料

        // From level 10 the bar is full.
        if (mFameLv >= 10) FameRate = 1;
        pnlTownFamous.gameObject.SetActive(show);
        lblTitle_TownFamous.text = GText.Get(20105);
        lblTownInfo2.text = string.Format(GText.Get(38140),mFameTotal);
        lblTownInfo4.text = string.Format(GText.Get(21356), mFameRoleAdd);
        lblTownInfo5.text = GText.Get(38032);
        lblTownInfo6.text = string.Format(GText.Get(21358),mFameWarAdd);
        lblTotalAdd.text = string.Format(GText.Get(38140),mFameTotal);
        btnFamousItem.gameObject.SetActive(true);
        this.lblFamousItemName.text = GFunction.GetItemName(mFameItem);
        this.lblFamousItemName.color = GColor.GetColorLv(itemType.ColorLv);
        this.lblFamousItemNum.text = GFunction.GetBagItemTotalNum(mFameItem).ToString();


        // From level 10 the label adds suffix text 38137 and the numeric progress is cleared.
        if (mFameLv >= 10)
        {
            lblTownInfo1.text = "LV."+ mFameLv +GText.Get(38137);
            this.lblFamousRate.text = string.Empty;
        }
        else
        {
            lblTownInfo1.text = "LV." + mFameLv;
            this.lblFamousRate.text = string.Format("{0}/{1}", mFameNow, mFameExpNeed);
        }
        this.spriteFamousItem.overrideSprite = GFunction.GetItemIcon(mFameItem);
        this.spriteFamousItemBG.overrideSprite = GFunction.GetColorLvIcon(itemType.ColorLv);

        this.spriteFamousRate.fillAmount = FameRate;

        GFunction.SetButtonListen(ref btnFamousItem, OnClick_FamousItemHint, mFameItem);
        // Stays false for a locked area, and is forced back to false at level 10 even when paying
        // would be allowed.
        bool isActive = false;
        if (Singleton<SeekWarriorSys>.Inst.CheckCurAreaFlag())
        {
            if (Singleton<SeekWarriorSys>.Inst.CheckCanFamouspay(mFameLv))
            {
                isActive = true;
            }
            if (mFameLv >= 10)
            {
                isActive = false;
            }
        }
        SetFamousButton(isActive);

        
    }

    /// <summary>
    /// Bound to btnFamousItem with the current fame item ID.
    /// </summary>
    public void OnClick_FamousItemHint(ushort itemID)
    {
        GFunction.ItemHint(itemID);
    }
    /// <summary>
    /// Returns "have/need", where need is the Kind field of the item's first base value. It also
    /// recolours lblFamousItemNum as a side effect: COLOR_FAMOUS first, then red when short. Having
    /// 2 with a need of 5 gives "2/5" in red.
    /// </summary>
    public string GetEXPInfo(UInt16 id)
    {
        byte KindNeed = Singleton<GData>.Inst.GetItemType(id).BaseValueAy[0].Kind;
        this.lblFamousItemNum.color = COLOR_FAMOUS;

        UInt16 KindHave = GFunction.GetBagItemTotalNum(id);
        string Total = string.Format("{0}/{1}", KindHave, KindNeed);
        if (KindHave < KindNeed)
        {
            this.lblFamousItemNum.color = UnityEngine.Color.red;
        }
        return Total;
    }
    /// <summary>
    /// Appends rewards to the shared SeekWarriorSys.mPrizeRwardList, skipping IDs 0 and 17; ID 17
    /// amounts are reported by GetPrizeHint instead. The list is not cleared here; OpenRwardUI
    /// clears it.
    /// </summary>
    public void SetPrizeRwardData(sPrizeReward[] Data)
    {
        for (int i = 0; i < Data.Length; i++)
        {
            if (Data[i].ItemID != 0 && Data[i].ItemID != 17)
            {
                Singleton<SeekWarriorSys>.Inst.mPrizeRwardList.Add(Data[i]);
            }
        }
    }
    /// <summary>
    /// 講比武武將跳過來的TEXT
    /// </summary>
    /// <param name="Data"></param>
    public string GetPrizeHint(sPrizeReward[] Data)
    {
        uint Num = 0;
        for (int i = 0; i < Data.Length; i++)
        {
            if (Data[i].ItemID == 17)
            {
                Num = Data[i].Num;
            }
        }
        string Name = GText.Get(Singleton<GData>.Inst.GetItemType(17).Name);
        string fill = Num.ToString();
        return string.Format(GText.Get(20546), Name, fill);
    }
    /// <summary>
    /// Hands the accumulated list to RewardSys unsorted and opens the reward page only when the
    /// list holds entries. The list is cleared either way, so the next draw starts empty. Title is
    /// a text ID.
    /// </summary>
    public void OpenRwardUI(string contentHint, uint Title)
    {
        Singleton<RewardSys>.Inst.SetRewardData(Singleton<SeekWarriorSys>.Inst.mPrizeRwardList.ToArray(), RewardSys.eSortKind.NoSort, true);
        if (Singleton<SeekWarriorSys>.Inst.mPrizeRwardList.Count > 0)
        {
            Singleton<RewardSys>.Inst.OpenRewardUI(contentHint, GText.Get(Title), RewardSys.eOpenKind.NextPage);
        }
        else
        {
            D.log("沒領到獎勵，請確認");
        }
        Singleton<SeekWarriorSys>.Inst.mPrizeRwardList.Clear();
    }

    /// <summary>
    /// 開起意外事件
    /// </summary>
    public void OpenSuddenEventUI()
    {
        ShowSudden(true);
        TextureManager.Load(SUDDEN_NPC_TEXTURE_NAME, spriteSuddenNPC);
        lblSuddenTitle.text = GText.Get(20111);
        int randomText = UnityEngine.Random.Range(21049, 21054);
        this.lblSuddenName.text = GText.Get((uint)randomText);
        this.lblSuddenContent.text = GText.Get((uint)(randomText - 937));
    }
    /// <summary>
    /// Sets the list sorted first; OpenRwardUI then calls SetRewardData again with NoSort before
    /// opening.
    /// </summary>
    public void OpenSuddenReward()
    {
        Singleton<RewardSys>.Inst.SetRewardData(Singleton<SeekWarriorSys>.Inst.mPrizeRwardList.ToArray(), RewardSys.eSortKind.Sort, false);
        OpenRwardUI(prizeHint, 20109); //1.0.為意外事件為UI標題所以為UI標題
    }
    /// <summary>
    /// Dialog callback in which Num is the seek kind. It checks the warrior limit again and either
    /// shows the limit dialog or sends the seek.
    /// </summary>
    private void OpenCheckWarriorEvent(GameObject Obj, int Num)
    {
        if (Singleton<GPlayerData>.Inst.GetWarriorCount() >= Singleton<GPlayerData>.Inst.WarriorPossessionLimit)
        {
            Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(28010), GText.Get(28011), null, 0, OpenSeekWrriorEvent, Num, GText.Get(28013), OpenMeltingEvent, 0, GText.Get(38142), TextAnchor.MiddleCenter);
            return;
        }
        Singleton<SeekWarriorSys>.Inst.SendSeekWarrior(Singleton<SeekWarriorSys>.Inst.curArea, (byte)Num);
    }
    public void OpenPurchaseUI()//topUp
    {
        Singleton<PurchaseSys>.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
    }
    /// <summary>
    /// Dialog callbacks share the (GameObject, int) shape that ShowMessageBox takes.
    /// </summary>
    private void OpenBagEvent(GameObject Obj, int Num)
    {
        Singleton<BagSys>.Inst.OpenBagUI(BagSys.eBagKind.Bag);
    }

    private void OpenMeltingEvent(GameObject Obj, int Num)
    {
        Singleton<MeltingSys>.Inst.OpenUI(MeltingSys.eKindOfForge.Warrior);
    }
    private void OpenPurchaseEvent(GameObject Obj, int Num)
    {
        Singleton<PurchaseSys>.Inst.OpenPurchase(PurchaseSys.eOpenKind.NextPage);
    }
    /// <summary>
    /// Resets the role list index to 0 before moving to page 16.
    /// </summary>
    private void OpenWarriorEvent(GameObject Obj, int Num)
    {
        Singleton<WarriorSys>.Inst.NowRoleListIdx = 0;
        MonoSingleton<UGUIManager>.Inst.NextPage(16);
    }
    /// <summary>
    /// Confirm button of the warrior-limit dialogs: it sends the seek kind passed in Num, 0 to 3,
    /// for curArea without checking again.
    /// </summary>
    private void OpenSeekWrriorEvent(GameObject Obj, int Num)
    {
        Singleton<SeekWarriorSys>.Inst.SendSeekWarrior(Singleton<SeekWarriorSys>.Inst.curArea, (byte)Num);
    }
    /// <summary>
    /// 1 10次抽時的價格顯示
    /// </summary>
    /// <param name="usedCount"></param>
    /// <returns></returns>
    public byte SetMoneySeekCount(byte usedCount)
    {
        if (usedCount == 0) return 10;
        return (byte)(10 - (byte)(usedCount % 10));
    }
    /// <summary>
    /// When true, the general and one-draw hints show with white text, and the ten-draw hint shows
    /// only with at least 10 seek items, otherwise its count turns red. When false, every hint
    /// hides and both counts turn red.
    /// </summary>
    public void GetSeekRedHint(bool isShow)
    {
        if (isShow)
        {
            this.sprite_RedHint.gameObject.SetActive(true);
            this.sprite_RedHint_One.gameObject.SetActive(true);
            this.lblSeek_One_ItemInfo.color = UnityEngine.Color.white;
            if (Singleton<SeekWarriorSys>.Inst.GetSeekWarriorItemNum() < 10)
            {
                this.sprite_RedHint_Ten.gameObject.SetActive(false);
                this.lblSeek_Ten_ItemInfo.color = UnityEngine.Color.red;
            }
            else
            {
                this.sprite_RedHint_Ten.gameObject.SetActive(true);
                this.lblSeek_Ten_ItemInfo.color = UnityEngine.Color.white;
            }
        }
        else
        {
            this.sprite_RedHint.gameObject.SetActive(false);
            this.sprite_RedHint_One.gameObject.SetActive(false);
            this.lblSeek_One_ItemInfo.color = UnityEngine.Color.red;

            this.sprite_RedHint_Ten.gameObject.SetActive(false);
            this.lblSeek_Ten_ItemInfo.color = UnityEngine.Color.red;
        }
    }
    /// <summary>
    /// Resets the item counts to 1 and 10 and requests the MONEY_ONE count. It recomputes the red
    /// hints, then sets the ten-draw hint again from the item total. Prices come from the cached
    /// next price, and info is shown as a tip.
    /// </summary>
    public void ShowSeekInfo(bool show, string info)
    {
        this.lblSeek_One_ItemInfo.text = 1.ToString();
        Singleton<SeekWarriorSys>.Inst.Send_SeekCountInfo(SeekWarriorSys.ESeekWarrior_BuyKind.MONEY_ONE);
        this.GetSeekRedHint(Singleton<SeekWarriorSys>.Inst.GetSeekDot());

        this.lblSeek_Ten_ItemInfo.text = 10.ToString();
        if (Singleton<SeekWarriorSys>.Inst.GetSeekWarriorItemNum() < 10)
        {
            this.sprite_RedHint_Ten.gameObject.SetActive(false);
            this.lblSeek_Ten_ItemInfo.color = UnityEngine.Color.red;
        }
        else
        {
            this.sprite_RedHint_Ten.gameObject.SetActive(true);
            this.lblSeek_Ten_ItemInfo.color = UnityEngine.Color.white;
        }

        this.lblMoney_One_GoldInfo.text = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.SeekWarriorOne).ToString();
        this.lblMoney_Ten_GoldInfo.text = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.SeekWarriorTen).ToString();
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Tips, info);
    }

    /// <summary>
    /// Disabling the Button component stops clicks; the sprite switches between orange and gray.
    /// </summary>
    private void SetFamousButton(bool active)
    {
        if (active)
        {
            this.btnFamousPay.enabled = true;
            this.spriteFamousPay.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_ORANGE);
        }
        else
        {
            this.btnFamousPay.enabled = false;
            this.spriteFamousPay.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_GRAY);
        }
    }

    /// <summary>
    /// A curArea of 0 or less is replaced by the default area and the buttons are forced on, so
    /// that case never leaves them disabled. Enabled seeks play the money-ten effect; disabled ones
    /// hide it and turn gray.
    /// </summary>
    private void SetSeekButton(bool active)
    {
        if (Singleton<SeekWarriorSys>.Inst.curArea <= 0)
        {
            Singleton<SeekWarriorSys>.Inst.curArea = (byte)Singleton<SeekWarriorSys>.Inst.GetDefaultArea();
            active = true;
        }
        this.btnSeek_One.enabled = active;//尋找武將
        this.btnSeek_Ten.enabled = active;//尋找武將
        this.btnSeek_Money_One.enabled = active;//尋找武將
        this.btnSeek_Money_Ten.enabled = active;//尋找武將

        if (active)
        {
            this.effectSeek_Money_Ten.Play();
            this.sprite_BG_Seek_One.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_ORANGE);
            this.sprite_BG_Seek_Ten.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_ORANGE);
            this.sprite_BG_Money_One.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_GREEN);
            this.sprite_BG_Money_Ten.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_GREEN);
        }
        else
        {
            this.effectSeek_Money_Ten.Hide();
            this.sprite_BG_Seek_One.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_GRAY);
            this.sprite_BG_Seek_Ten.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_GRAY);
            this.sprite_BG_Money_One.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_GRAY);
            this.sprite_BG_Money_Ten.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(BTN_GRAY);
        }
    }

    /// <summary>
    /// 道具選角尋訪道具足夠與否
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private bool CheckHasSeekItem(int count)
    {
        bool hasItem = false;
        for (int i = 0; i < Singleton<GPlayerData>.Inst.GetBagItemAy.Length; i++)
        {
            if (Singleton<GPlayerData>.Inst.GetBagItemAy[i].ID == 6451)
            {
                if (Singleton<GPlayerData>.Inst.GetBagItemAy[i].NumStack >= count)
                {
                    hasItem = true;
                    break;
                }
            }
        }
        return hasItem;
    }

    /// <summary>
    /// Ceiling division by WARRIOR_ROW_COUNT: 0 gives 0, 8 gives 1 and 9 gives 2.
    /// </summary>
    private int GetUnitNum(int count)
    {
        if (count % WARRIOR_ROW_COUNT > 0)
        {
            return count / WARRIOR_ROW_COUNT + 1;
        }
        else
        {
            return count / WARRIOR_ROW_COUNT;
        }
    }

    /// <summary>
    /// Total scroll rows for curArea, and it overwrites the shared rank lists as a side effect.
    /// Counts of 9, 3 and 0 give 2 + 1 + 0 = 3 rows.
    /// </summary>
    private int GetInfoItemListCount()
    {
        Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy = Singleton<SeekWarriorSys>.Inst.GetSeekWarriorInfoToListAy(Singleton<SeekWarriorSys>.Inst.curArea);
        int total = 0;
        // Rows are counted for rank indices from G01 up to, but not including, G04. The list is
        // reloaded for curArea first.
        for (int i = (byte)CallGirl_Rank.G01; i < (byte)CallGirl_Rank.G04; i++)
        {
            total += GetUnitNum(Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[i].Count);
        }
        return total;
    }

    /// <summary>
    /// Shows or hides the event button from eventIsOn and returns whether it is shown.
    /// </summary>
    private bool CheckEventOpen()
    {
        if (UI073_SeekWarrior.eventIsOn > 0)
        {
            btnEvent.gameObject.SetActive(true);
            return true;
        }
        else
        {
            btnEvent.gameObject.SetActive(false);
            return false;
        }
    }

    /// <summary>
    /// 更新比武武將的欄位
    /// </summary>
    /// <param name="count"></param>
    /// <param name="unit"></param>
    public void UpdateUnit(int count, ref SeekWarriorInfoUnit.SeekWarriorInfoItem[] unit)
    {
        // Filled for indices 0 to MAX_COLORLV - 1 and read at the G01, G02 and G03 indices, so
        // those ranks must fall inside that range.
        int[] UnitNum = new int[MAX_COLORLV];
        for (int i = 0; i < MAX_COLORLV; i++)
        {
            UnitNum[i] = GetUnitNum(Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[i].Count);
        }
        int startPos = 0;
        int endPos = 0;
        int idx = 0;

        if (count + 1 <= UnitNum[(byte)CallGirl_Rank.G03])
        {
            idx = count;

            startPos = idx * WARRIOR_ROW_COUNT;
            endPos = Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G03].Count;
            // The selected rank's array is also stored on SeekWarriorSys for other readers.
            Singleton<SeekWarriorSys>.Inst.sSeekWarriorAy = Singleton<SeekWarriorSys>.Inst.GetSeekWarriorInfoAy((byte)CallGirl_Rank.G03);
            ShowWarriorInfo(count, ref unit, (byte)CallGirl_Rank.G03, startPos, endPos, idx);
        }
        else if (count + 1 > UnitNum[(byte)CallGirl_Rank.G03] && count + 1 <= UnitNum[(byte)CallGirl_Rank.G03] + UnitNum[(byte)CallGirl_Rank.G02])
        {
            idx = count - UnitNum[(byte)CallGirl_Rank.G03];

            startPos = idx * WARRIOR_ROW_COUNT + Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G03].Count;
            endPos = Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G03].Count + Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G02].Count;
            Singleton<SeekWarriorSys>.Inst.sSeekWarriorAy = Singleton<SeekWarriorSys>.Inst.GetSeekWarriorInfoAy((byte)CallGirl_Rank.G02);
            ShowWarriorInfo(count, ref unit, (byte)CallGirl_Rank.G02, startPos, endPos, idx);
        }
        else if (count + 1 > UnitNum[(byte)CallGirl_Rank.G03] + UnitNum[(byte)CallGirl_Rank.G02] && count + 1 <= UnitNum[(byte)CallGirl_Rank.G03] + UnitNum[(byte)CallGirl_Rank.G02] + UnitNum[(byte)CallGirl_Rank.G01])
        {
            idx = count - UnitNum[(byte)CallGirl_Rank.G03] - UnitNum[(byte)CallGirl_Rank.G02];

            startPos = idx * WARRIOR_ROW_COUNT + (Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G03].Count + Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G02].Count);
            endPos = Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G03].Count + Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G02].Count + Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy[(byte)CallGirl_Rank.G01].Count;
            Singleton<SeekWarriorSys>.Inst.sSeekWarriorAy = Singleton<SeekWarriorSys>.Inst.GetSeekWarriorInfoAy((byte)CallGirl_Rank.G01);
            ShowWarriorInfo(count, ref unit, (byte)CallGirl_Rank.G01, startPos, endPos, idx);
        }
    }
    /// <summary>
    /// 顯示色碼
    /// </summary>
    /// <param name="count"></param>
    /// <param name="unit"></param>
    /// <param name="color"></param>
    /// <param name="isShow"></param>
    public void ShowColorBG(int count, ref SeekWarriorInfoUnit.SeekWarriorInfoItem unit, EColorLV color, bool isShow)
    {
        switch (color)
        {
            case EColorLV.Blue:
                unit.BG.color = COLOR_BLUE_BG;
                unit.BG_U.color = COLOR_BLUE_BG;
                unit.BG_D.color = COLOR_BLUE_BG;
                isShow = false;
                break;
            case EColorLV.Purple:
                unit.BG.color = COLOR_PURPLE_BG;
                unit.BG_U.color = COLOR_PURPLE_BG;
                unit.BG_D.color = COLOR_PURPLE_BG;
                break;
            case EColorLV.Gold:
                unit.BG.color = COLOR_GOLD_BG;
                unit.BG_U.color = COLOR_GOLD_BG;
                unit.BG_D.color = COLOR_GOLD_BG;
                break;
            default:
                unit.BtnWarrior.gameObject.SetActive(false);
                unit.BG.gameObject.SetActive(false);
                unit.BG_U.gameObject.SetActive(false);
                unit.BG_D.gameObject.SetActive(false);
                break;
        }
        unit.BtnWarrior.gameObject.SetActive(isShow);
        unit.BG.gameObject.SetActive(isShow);
        unit.BG_U.gameObject.SetActive(false);
        unit.BG_D.gameObject.SetActive(false);
    }
    /// <summary>
    /// 設定武將的表頭
    /// </summary>
    /// <param name="count"></param>
    /// <param name="unit"></param>
    /// <param name="ColorLV"></param>
    /// <param name="nowItemStart"></param>
    /// <param name="nowItemEnd"></param>
    /// <param name="nowIdx"></param>
    public void ShowWarriorInfo(int count, ref SeekWarriorInfoUnit.SeekWarriorInfoItem[] unit, int ColorLV, int nowItemStart, int nowItemEnd, int nowIdx)
    {
        bool canClick = false;
        EColorLV mColor = EColorLV.Blue;
        for (int i = 0; i < unit.Length; i++)
        {
            SetUnit(ref unit[i], false);
            // Fetches the rank's array again on every pass; ColorLV here is a rank index, not an
            // EColorLV.
            sSeekWarrior[] mSeek = Singleton<SeekWarriorSys>.Inst.GetSeekWarriorInfoAy(ColorLV);
            ushort nowItem = (ushort)(nowItemStart + i);
            if (nowItem < nowItemEnd)
            {
                int index = i;
                if (nowItem >= nowItemStart)
                {
                    index = nowItem - nowItemStart + nowIdx * WARRIOR_ROW_COUNT;
                }
                sWarriorType warrior = Singleton<GData>.Inst.GetWarriorData(mSeek[index].WarriorID);
                // Cells stay unclickable for warrior ID 0 and for G02 rarity.
                canClick = warrior.ID > 0;
                if (warrior.Rarity == ((int)CallGirl_Rank.G02)) canClick = false;
                unit[i].WarriorName.text = GText.Get(warrior.Name);
                unit[i].WarriorIcon.overrideSprite = GFunction.GetWarriorIcon(warrior.ID);
                unit[i].WarriorValue.overrideSprite = GFunction.GetColorLvIcon((byte)(warrior.Rarity + 1));
                unit[i].WarriorStar.overrideSprite = GFunction.GetRankStarIcon((byte)(warrior.Rarity + 1));
                switch (warrior.Rarity)
                {
                    // G02 maps to Blue, and with canClick false SetUnit hides its contents, so
                    // ShowColorBG then hides its button and background as well.
                    case (byte)CallGirl_Rank.G02:
                        unit[i].BG.color = COLOR_BLUE_BG;
                        unit[i].BG_U.color = COLOR_BLUE_BG;
                        unit[i].BG_D.color = COLOR_BLUE_BG;
                        unit[i].WarriorName.color = COLOR_BLUE_TXT;
                        mColor = EColorLV.Blue;
                        break;
                    case (byte)CallGirl_Rank.G03:
                        unit[i].BG.color = COLOR_PURPLE_BG;
                        unit[i].BG_U.color = COLOR_PURPLE_BG;
                        unit[i].BG_D.color = COLOR_PURPLE_BG;
                        unit[i].WarriorName.color = COLOR_PURPLE_TXT;
                        mColor = EColorLV.Purple;
                        break;
                    case (byte)CallGirl_Rank.G04:
                        unit[i].BG.color = COLOR_GOLD_BG;
                        unit[i].BG_U.color = COLOR_GOLD_BG;
                        unit[i].BG_D.color = COLOR_GOLD_BG;
                        unit[i].WarriorName.color = COLOR_GOLD_TXT;
                        mColor = EColorLV.Gold;
                        break;

                    case (byte)CallGirl_Rank.G05:
                        unit[i].BG.color = GColor.LightRed;
                        unit[i].BG_U.color = GColor.LightRed;
                        unit[i].BG_D.color = GColor.LightRed;
                        unit[i].WarriorName.color = GColor.LightRed;
                        mColor = EColorLV.Red;
                        break;
                    // An unlisted rarity colours the cell and returns from the whole method, so
                    // the rest of this row's cells are left as they were.
                    default:
                        unit[i].BG.color = GColor.GetColorLv((byte)(warrior.Rarity + 1));
                        unit[i].BG_U.color = GColor.GetColorLv((byte)(warrior.Rarity + 1));
                        unit[i].BG_D.color = GColor.GetColorLv((byte)(warrior.Rarity + 1));
                        unit[i].WarriorName.color = GColor.GetColorLv((byte)(warrior.Rarity + 1));
                        return;
                }
                SetUnit(ref unit[i], canClick);
                unit[i].BtnWarrior.onClick.RemoveAllListeners();
                // warrior is declared inside the loop body, so each cell's listener opens its own
                // warrior.
                unit[i].BtnWarrior.onClick.AddListener(() => Singleton<WarriorSys>.Inst.OpenSimpleRoleUI(warrior.ID));
            }
            else
            {
                SetUnit(ref unit[i], false);///無物件時
                mColor = EColorLV.Blue;
            }
            // Empty cells use Blue, which hides them.
            ShowColorBG(count, ref unit[i], mColor, true);
        }
    }

    /// <summary>
    /// Shows or hides the button, name, value, icon and star together; backgrounds are left to
    /// ShowColorBG.
    /// </summary>
    private void SetUnit(ref SeekWarriorInfoUnit.SeekWarriorInfoItem unit, bool show)
    {
        unit.BtnWarrior.gameObject.SetActive(show);
        unit.WarriorName.gameObject.SetActive(show);
        unit.WarriorValue.gameObject.SetActive(show);
        unit.WarriorIcon.gameObject.SetActive(show);
        unit.WarriorStar.gameObject.SetActive(show);
    }

    /// <summary>
    /// Recounts rows for curArea, resizes the scroller, moves it back to row 0, then redraws; the
    /// resize comes before the move so the first row exists.
    /// </summary>
    public void RefreshCell()
    {
        int count = GetInfoItemListCount();
        SeekSCRsys.CommonExpand(count);
        SeekSCRsys.MoveToSomeOneForOneUnit(0);
        SeekSCRsys.RefreshData();
    }

    /// <summary>
    /// Sets the fixed labels once per load. The event text takes 23 and 59 as its format arguments,
    /// and both chapter labels use text 36205.
    /// </summary>
    private void InitText()
    {
        this.lbl_Name_BtnSeek_One.text = GText.Get(20086);
        this.lbl_Name_BtnSeek_Ten.text = GText.Get(20087);
        this.lbl_Name_BtnSeek_Money_One.text = GText.Get(20088);
        this.lbl_Name_BtnSeek_Money_Ten.text = GText.Get(20090);
        this.lbl_Name_BtnNext.text = GText.Get(36205);//下一步
        this.lbl_Name_BtnLast.text = GText.Get(36205);//上一步
        this.lblMoney_One_SaleCount.text = MAX_PRIZE_NUM.ToString();
        this.lblMoney_One_SaleInfo.text = string.Format(GText.Get(20089), string.Empty);
        this.lblMoney_Ten_SaleInfo.text = string.Empty;
        this.lbl_Sale.text = GText.Get(20091);
        this.lbl_EventText.text = string.Format(GText.Get(20099), 23, 59);

        this.lbl_Name_BtnTownWarrior.text = GText.Get(20488);
        this.lbl_Name_BtnTownFamous.text = GText.Get(20105);

        this.lblTitle_TownWarrior.text = GText.Get(20082);
        this.lblTitle_TownFamous.text = GText.Get(20105);
        this.lblFamousPay.text = GText.Get(20108);

    }

    /// <summary>
    /// Loads the map and one light texture per preview slot; it indexes mDragObj_Warrior, so
    /// InitDragMain must run first.
    /// </summary>
    private void LoadTexture()
    {
        TextureManager.Load(MAP_TEXTURE_NAME, this.mMap);
        for (int i = 0; i < mDragObj_Warrior.Length; i++)
        {
            TextureManager.Load("T_002", mDragObj_Warrior[i].light);
        }
    }
    #endregion

    #region override
    /// <summary>
    /// Marks the widgets for building on the next show, sets the labels, initialises the scroller
    /// and creates the money-ten button effect under its background.
    /// </summary>
    protected override void OnLoadComplete()
    {
        this.isFirstShow = true;
        InitText();
        SeekSCRsys.Init();
        this.effectSeek_Money_Ten = MonoSingleton<EffectSys>.Inst.Play(EShowParticle.DefaultRoot, 56, true, this.sprite_BG_Money_Ten.transform);
    }

    /// <summary>
    /// Only the show path does work. The default area is chosen on first entry. InitDragMain runs
    /// before anything that indexes the cloned widgets. The panels are reset, prices and sale text
    /// are requested, flag 1008 is added once, the rank lists for curArea are reloaded and its
    /// level and fame are requested. Registering last lets OnStateChange refresh the sale info.
    /// </summary>
    protected override void OnShow(bool show)
    {
        if (show)
        {
            if (!isSeeking)
            {
                Singleton<SeekWarriorSys>.Inst.curArea = (byte)Singleton<SeekWarriorSys>.Inst.GetDefaultArea();//等級+1>區域所需等級
                Singleton<SeekWarriorSys>.Inst.selArea = Singleton<SeekWarriorSys>.Inst.curArea;
                isSeeking = true;
            }
            InitDragMain();

            SetInfoGroup(Singleton<SeekWarriorSys>.Inst.selArea, true);
            ShowTownWarrior(Singleton<SeekWarriorSys>.Inst.selArea);  //取得目前城鎮的資訊
            RefreshArea(Singleton<SeekWarriorSys>.Inst.curArea);      //確認區域資訊
        
            LoadTexture();

            ShowAllTownInfo(false);
            ShowChapter(false);

            ShowEvent(false);
            ShowSudden(false);
            ShowMap(true);
            SetfirstBuy();
            SetUIConsumerInfo();
            ShowSeekInfo(true, string.Empty);
            SetSelectSeek();
            // Clears the event state so CheckEventOpen hides the event button on every show.
            UI073_SeekWarrior.eventIsOn = 0;
            CheckEventOpen();
            Singleton<SeekWarriorSys>.Inst.RefreshNumText();

            if (!Singleton<GPlayerData>.Inst.CheckFlagAy(1008))
            {
                Singleton<GPlayerData>.Inst.AddFlag(1008);//第一次開啟比武招親
            }
            Singleton<SeekWarriorSys>.Inst.mSeekWarriorListAy = Singleton<SeekWarriorSys>.Inst.GetSeekWarriorInfoToListAy(Singleton<SeekWarriorSys>.Inst.curArea);
            Singleton<SeekWarriorSys>.Inst.Send_AreaLVInfo(Singleton<SeekWarriorSys>.Inst.curArea);
            Singleton<SeekWarriorSys>.Inst.Send_AreaFamousExpInfo(Singleton<SeekWarriorSys>.Inst.curArea,false);
            
            Singleton<NotifyManager>.Inst.Register(this);
        }
    }
    /// <summary>
    /// Each player notification requests activity 93 again, so UpdateEventCallback refreshes the
    /// ten-draw sale text and the event panel.
    /// </summary>
    public void OnStateChange(sFixPlayerNotify state)
    {
        Singleton<ActiveSys>.Inst.Send_UpdateActive(93, UpdateEventCallback);
    }

    /// <summary>
    /// Prefix InitDragMain uses to build its component paths.
    /// </summary>
    public override string ResName
    {
        get
        {
            return "UI073";
        }
    }
    #endregion
}
