/*
 * Drives a warrior training screen with three parts: the left panel shows one chosen warrior's
 * five stats against caps scaled by its rank, the middle shows three training groups with rendered
 * models, and the right panel previews the stat changes of the selected group. Init fills the
 * scrollable warrior list through SetData and starts the server queries, and SetWarrior later
 * replaces the three group IDs and redraws both sides. Replies arrive in callbacks: Rcv_3_31 after
 * a training, and Rcv_4_30 after a paid refresh or a gold restore of training counts. A
 * once-per-second StartTime invoke counts down to the next free refresh. The fields mBtnState,
 * RefeshCount, mTrainCount, mMaxCount and CoinPay are written by these async callbacks and read by
 * the click handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public partial class UI025_WarriorPractice : BaseUGUI
{
    public Text[] LeftValue;
    public Text LeftAtr;
    public Text LeftWarName;
    public Text LeftWarLv;
    public Image LeftWarStar;
    public Image LeftWarImg;
    public Image LeftWarBlock;
    public Text RightCost;
    public GameObject[] RightValueObj;
    public Text[] RightValue;
    public Text[] RightAtr;
    public Image[] RightArrow;
	public Text TopCostR;
	public Text TopCostL;
    public Text TopRefeshTime;
    public GameObject[] mRestBtn;
    public Text[] mRestBtnText;
    public Button mTrainBtn;
    public Text[] MidName;
    public RawImage[] MidLight;
    public Text noSelectText;
    public GameObject RightObj;
    public GameObject mDot;
    [SerializeField]
    private InfiniteScrollSys mScrollSys;

    /// <summary>
    /// Chooses which of the three refresh buttons RefeshBtn shows; GetReciprocal sets it from the
    /// free-refresh count and the bag contents.
    /// </summary>
    private BtnState mBtnState = BtnState.free;
    /// <summary>
    /// Selected training group, 1 to 3, or 0 for none; every array lookup uses NowScelet - 1.
    /// </summary>
    private byte NowScelet = 0;
    /// <summary>
    /// Keys used both to request RoleCountSys data and to find the matching entry in the reply
    /// dictionary.
    /// </summary>
    private byte PRACTICE_REST_TIME_ID = 3;
    private byte PRACTICE_TRAIN_NUM_ID = 29;
    private byte PRACTICE_GOLD_RESTNUM = 23;
    /// <summary>
    /// Base size of a preview arrow; its width is multiplied by 1 to 3 in SetRightProp while its
    /// height stays at this value.
    /// </summary>
    private float ARROW_WIDTH = 36;
    private sRoleTimeCountInfo RoleTimer;
    /// <summary>
    /// Group IDs whose models are on screen per slot, so RefeshModel reloads only the slots whose
    /// ID changed.
    /// </summary>
    private ushort[] OldTrainingID;
    /// <summary>
    /// Three training group IDs, one per middle slot; 0 marks an empty slot that cannot be
    /// selected.
    /// </summary>
    private ushort[] TrainingID = new ushort[] { 1, 2, 3 };
    /// <summary>
    /// Used and maximum training counts, filled by the RefeshBtn reply and checked by StartTrain.
    /// </summary>
    private uint mTrainCount;
    private uint mMaxCount;
    private uint GoldPay;
    private uint CoinPay;
    /// <summary>
    /// Free refreshes currently available, 0 to 2, derived from elapsed time in GetReciprocal.
    /// </summary>
    private byte RefeshCount;
    /// <summary>
    /// Index of the warrior in the left panel, passed on as a byte to GPlayerData and in the
    /// training packet.
    /// </summary>
    private int mNowManIdx;
    /// <summary>
    /// 1-based slot whose model last played an attack animation, or 0 if none, so SelectTrain can
    /// return it to Idle.
    /// </summary>
    private byte lastAnim = 0;
    /// <summary>
    /// Lets mScrollSys.Init run only on the first Init.
    /// </summary>
    private bool mIsShow = true;
    private bool OnDot = false;
    /// <summary>
    /// Gates RefeshModel inside SetRightProp; it is set true before a redraw that may change the
    /// groups and cleared after one SetRightProp.
    /// </summary>
    private bool showModel = true;

    private uint oldPower = 0;
    private uint newPower = 0;
    private string mSuccessString = string.Empty;

    /// <summary>
    /// Keeps StartTime from counting the same refresh point twice before GetReciprocal resets it.
    /// </summary>
    private bool timeUP = false;
    private DateTime timeT;
    private TimeSpan leftTime;
    /// <summary>
    /// Countdown clock built on a fixed midnight; only its time of day is read, and only minutes
    /// and seconds are displayed.
    /// </summary>
    private DateTime remiad;

    Tween tween;
    Tween tween2;

    protected override void OnShow(int[] pageAy)
    {
		// Opening with page arguments selects the warrior from GetRoleInfoNowIdx instead of the
		// first list entry.
		Init (true);
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
			Init(false);
        }
    }

	private void Init(bool Warrior)
	{
        // mIsShow is cleared here, so re-showing the screen skips this one-time scroll setup.
        if (mIsShow)
        {
            mScrollSys.Init();
            mIsShow = false;
        }
        // A fresh zeroed array makes RefeshModel treat every non-empty slot as changed and load
        // its model again.
        OldTrainingID = new ushort[3];
        showModel = true;
        GetWarriorSys();
        RefeshBtn();
        for (byte i = 0; i < 3; i++)
        {
            TextureManager.Load("T_002", MidLight[i]);
            MidLight[i].enabled = false;
            // Alpha starts at 0 so the blinking fade in addTweenImg starts from a hidden value.
            RightValue[i].color = new Color(1, 0, 0, 0);
        }
        GetConsumePrice(EUISell.BuyPractice,RightCost);

        RightObj.SetActive(false);
        // The list must be rebuilt before the index and count lookups below, which all read it.
        Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.NoPlayer);
        if(Warrior) mNowManIdx = Singleton<WarriorSys>.Inst.GetRoleInfoNowIdx();
        else mNowManIdx = Singleton<WarriorSys>.Inst.GetWarriorDataIdx(0);
        mScrollSys.CommonExpand(Singleton<WarriorSys>.Inst.GetWarriorDataCount());
        // Scrolls so the selected warrior's cell is visible before the cells are filled through
        // SetData.
        mScrollSys.MoveToSomeOneForOneUnit(Singleton<WarriorSys>.Inst.GetIdxByWarIdx((ushort)mNowManIdx));
        mScrollSys.RefreshData();
        SetLeftWarriorBlock();
        // Starts the free-refresh query; its callback sets mBtnState and calls RefeshBtn again
        // with the result.
        GetReciprocal();
	}
    /// <summary>
    /// 設置左邊武將狀態
    /// </summary>
    private void SetLeftWarriorBlock()
	{
        // Reads the saved warrior at mNowManIdx and its template; the stat values come from
        // man.TransProp.
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior((byte)mNowManIdx);
        sWarriorType war = Singleton<GData>.Inst.GetWarriorData(man.ID);
        sManTemp nowTrueValue = Singleton<GPlayerData>.Inst.CountManTemp((byte)mNowManIdx, man);
        //伺服器端固定 5個值的順序
        ushort[] nowValue = new ushort[5];
        ushort[] maxValue = new ushort[5];
        
        nowValue[0] = man.TransProp.STR;
        nowValue[1] = man.TransProp.INT;
        nowValue[2] = man.TransProp.LED;
        nowValue[3] = man.TransProp.POL;
        nowValue[4] = man.TransProp.SEP;

        // Caps grow with rank: for example rank 3 with a rarity maximum of 6 gives 0.5, so a
        // template STR of 200 caps at 100. The ushort casts below drop the fraction.
        float temp = (float)man.Rank / (float)GConst.Warrior_Max_Rank[war.Rarity];
        
        maxValue[0] = (ushort)((float)war.TransProp.STR * temp);
        maxValue[1] = (ushort)((float)war.TransProp.INT * temp);
        maxValue[2] = (ushort)((float)war.TransProp.LED * temp);
        maxValue[3] = (ushort)((float)war.TransProp.POL * temp);
        maxValue[4] = (ushort)((float)war.TransProp.SEP * temp);

        string[] temp2;
        // Each stat row uses its own text ID, counted up from 21034, with the coloured current
        // value and the cap as arguments.
        for (byte i = 0; i < 5; i++)
        {
            temp2 = CkeckString(nowValue[i], maxValue[i]);
            LeftValue[i].text = string.Format(GText.Get((uint)(21034 + i)),temp2[0], temp2[1]);
        }
        LeftWarStar.sprite = GFunction.GetRankStarIcon(man.Rank);
        LeftWarName.text = GFunction.GetWarName(man.ID);
        LeftWarName.color = GColor.GetColorLv((byte)(war.Rarity + 1));
            LeftWarLv.text = string.Format(GText.Get(20008), man.Level.Lv);
        LeftWarImg.sprite = GFunction.GetWarriorIcon(man.ID);
        LeftWarBlock.sprite = GFunction.GetColorLvIcon((byte)(war.Rarity + 1));

        TopCostL.text = Singleton<GPlayerData>.Inst.Money.ToString();
        TopCostR.text = Singleton<GPlayerData>.Inst.FakeMoney.ToString();
        // When all five stats already equal the template's full values, training is disabled, the
        // button gets the "but04" sprite and the dot is hidden.
        if (man.TransProp.INT == war.TransProp.INT && man.TransProp.POL == war.TransProp.POL && man.TransProp.SEP == war.TransProp.SEP && man.TransProp.STR == war.TransProp.STR && man.TransProp.LED == war.TransProp.LED)
        {
            mDot.SetActive(false);
            mTrainBtn.interactable = false;
            mTrainBtn.gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but04");
        }
        else
        {
            // Otherwise the dot follows OnDot, which the RefeshBtn reply sets while trains remain.
            mDot.SetActive(OnDot);
            mTrainBtn.interactable = true;
            mTrainBtn.gameObject.GetComponent<Image>().sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("but02");
        }

    }

    /// <summary>
    /// 設置右邊三個修練隊伍訓練等級
    /// </summary>
    private void SetRightProp()
    {
        // First pass writes every slot's warrior name, coloured by rarity, whether or not a group
        // is selected.
        sTrainingWarrior trainData = new sTrainingWarrior();
        for (byte i=0; i < 3; i++)
        {
            trainData = Singleton<GData>.Inst.GetTrainingData(TrainingID[i]);
            sWarriorType _war = Singleton<GData>.Inst.GetWarriorData(trainData.WarType);
            MidName[i].text = GText.Get(_war.Name);
            MidName[i].color = GColor.GetColorLv((byte)(_war.Rarity+1));
        }

        if (NowScelet != 0)
        {
            trainData = Singleton<GData>.Inst.GetTrainingData(TrainingID[NowScelet - 1]);
            byte hasValue = GetHasValueCount(trainData);
            // Maps Arrow values 1 to 6 (index Arrow - 1) to an arrow count of 3, 2, 1, 1, 2, 3, so
            // values further from the middle show more arrows.
            byte[] countResult = new byte[]{3,2,1,1,2,3};
            String str = String.Empty;
            for(byte i = 0; i < hasValue; i++)
            {
                //因爲選擇升階選項 向下 箭頭圖片會左右翻轉  實在不知道爲何 跟Design 討論沒結果就只能來點奇怪的作法來實現了
                RightArrow[i].rectTransform.sizeDelta = new Vector2(ARROW_WIDTH * countResult[trainData.Porp[i].Arrow - 1] , ARROW_WIDTH);
                TransformUtil.SetLocalPositionX(RightArrow[i].transform, -6 + 14 * (countResult[trainData.Porp[i].Arrow - 1] - 1));
               
                // Arrow 1 to 3 is a decrease shown red, with a minus range and the arrow flipped
                // by a negative Y scale; 4 to 6 is an increase shown green and upright.
                if (trainData.Porp[i].Arrow < 4)
                {
                    // Only the RGB is replaced; alpha is kept because the blinking tweens drive
                    // it.
                    RightValue[i].color = new Color(1, 0, 0, RightValue[i].color.a);
                    RightArrow[i].color = new Color(1, 0, 0, RightArrow[i].color.a);
                    str = "-{0}~-{1}";
                    RightArrow[i].rectTransform.localScale = new Vector3(0.8f,-0.8f,0.8f);
                }
                else
                {
                    str = "+{0}~+{1}";
                    RightArrow[i].rectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    RightValue[i].color = new Color(0, 1, 0, RightValue[i].color.a);
                    RightArrow[i].color = new Color(0, 1, 0, RightArrow[i].color.a);
                }

                // Range by distance from the middle: 3 or 4 gives 1 to 3, 2 or 5 gives 4 to 6, and
                // 1 or 6 gives 8 to 10; any other value leaves the old text.
                switch (trainData.Porp[i].Arrow)
                {
                    case 3:
                    case 4:
                        RightValue[i].text = string.Format(str, 1, 3);
                        break;
                    case 2:
                    case 5:
                        RightValue[i].text = string.Format(str, 4, 6);
                        break;
                    case 1:
                    case 6:
                        RightValue[i].text = string.Format(str, 8, 10);
                        break;
                   
                    default:
                        break;
                }
                RightAtr[i].text = GFunction.ItemEffect(trainData.Porp[i].Kind);
            }
            // Shows exactly as many stat rows as the group has non-zero kinds and spaces them
            // vertically.
            ResetRightValueObj(hasValue);
        }
        else
        {
            RightObj.SetActive(false);
        }

        if (showModel)
        {
            RefeshModel();
        }

        showModel = false;
    }

    private void ResetRightValueObj(byte count)
    {
        // Rows with an index below count are shown and the rest hidden; RightAtr.Length sets how
        // many rows are walked.
        for (int i = 0; i < RightAtr.Length; i++)
        {
            var act = i < count;
            RightValueObj[i].gameObject.SetActive(act);
        }

        // Fixed Y offsets centre one, two or three rows; a count of 0 hides all rows and leaves
        // their positions alone.
        switch(count)
        {
		    case 1:
			    TransformUtil.SetLocalPositionY(RightValueObj[0].transform,  0  );
			    break;
            case 2:
			    TransformUtil.SetLocalPositionY(RightValueObj[0].transform, 25  );
			    TransformUtil.SetLocalPositionY(RightValueObj[1].transform, -25  );
			    break;
            case 3:
			    TransformUtil.SetLocalPositionY(RightValueObj[0].transform, 46  );
			    TransformUtil.SetLocalPositionY(RightValueObj[1].transform,  1  );
			    TransformUtil.SetLocalPositionY(RightValueObj[2].transform, -44  );
			    break;
        }
    }
    /// <summary>
    /// 計算3種隊伍訓練 共有幾種能力訓練
    /// </summary>
    /// <returns></returns>
    private byte GetHasValueCount(sTrainingWarrior trainData)
    {
        // Counts entries whose Kind is non-zero; SetRightProp uses this as the number of rows to
        // draw.
        byte returnAtr = 0;
        for (int i = 0; i < trainData.Porp.Length; i++)
        {
            if(trainData.Porp[i].Kind != 0) returnAtr++;
        }
        return returnAtr;
    }
    /// <summary>
    /// 設置每個武將欄位ui
    /// </summary>
    /// <param name="count"></param>
    /// <param name="unit"></param>
    public void SetData(int count, ref PracticeListUnit.SWarriorListUnit unit)
    {
        // 255 is the empty marker: if count is past the list end, manIdx stays 255 and man stays
        // default with ID 0, which hides the cell.
        byte _count = (byte)count;
        byte manIdx = 255;
        sSaveMan man = new sSaveMan();
        if (_count < Singleton<WarriorSys>.Inst.GetWarriorDataCount())
        {
            manIdx = Singleton<WarriorSys>.Inst.GetWarriorDataIdx(_count);
            if (manIdx != 255)
            {
                man = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);
            }
        }

        sWarriorType war = Singleton<GData>.Inst.GetWarriorData(man.ID);
        if (man.ID == 0)
        {
            unit.Block.gameObject.SetActive(false);
        }
        else
        {
            unit.Block.gameObject.SetActive(true);
            unit.HeadImge.sprite = GFunction.GetWarriorIcon(man.ID);
        
            unit.Block.sprite = GFunction.GetColorLvIcon((byte)(war.Rarity + 1));
            unit.Lv.text =  "Lv."+man.Level.Lv;
            // Old listeners are removed before a new one is added, so a reused cell only ever
            // selects its current warrior.
            unit.Select.onClick.RemoveAllListeners();
            unit.Select.interactable = true;
            unit.Star.sprite = GFunction.GetRankStarIcon(man.Rank);
           
            // The warrior already in the left panel gets a disabled button and no listener.
            if(manIdx ==mNowManIdx)
            {
                unit.Select.interactable = false;
            }
            else
            {
                // The lambda captures this call's manIdx, so each cell passes its own warrior
                // index to ClickBtn.
                unit.Select.onClick.AddListener(()=>{ClickBtn(manIdx);});
			}
        }
    }
    /// <summary>
    /// 設置隊伍所有資訊
    /// </summary>
    /// <param name="ary"></param>
    public void SetWarrior(ushort[] ary)
    {
        // If the selected slot is now empty, its highlight and the right panel are cleared and the
        // selection resets to none.
        TrainingID = ary;
       
        if(NowScelet != 0 && TrainingID[NowScelet - 1] == 0)
        {
            MidLight[NowScelet - 1].enabled=false;
            toggleRightObj(false);
            NowScelet = 0;
        }

        // Set so the SetRightProp below reloads models for any slot whose group ID changed.
        showModel = true;
        SetLeftWarriorBlock();
        SetRightProp();
    }

    /// <summary>
    /// 免費刷新點擊
    /// </summary>
    public void RefeshWarrior()
    {
        // A confirmation dialog is needed when any of the three current groups has a warrior of
        // rarity 2 or above.
        bool hasWarrior = false;
        for (int i = 0; i < 3; i++)
        {
            sTrainingWarrior _trainingData = Singleton<GData>.Inst.GetTrainingData(TrainingID[i]);
            if (Singleton<GData>.Inst.GetWarriorData(_trainingData.WarType).Rarity >= 2)
            {
                hasWarrior = true;
            }
        }
        // Free and item refreshes both go through tag 0; gold first queries the price and checks
        // the player's combined money before tag 1.
        switch (mBtnState)
        {
            case BtnState.free:
            case BtnState.Item:
                if (hasWarrior)
                {
                    // The dialog's confirm button calls CheackHightWarrior with tag 0, the same
                    // path as the no-confirmation branch.
                    Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(21512), GText.Get(21511), null, 0, CheackHightWarrior, 0, GText.Get(20001));
                }
                else
                {
                    CheackHightWarrior(null, 0);
                }
                break;
            case BtnState.Gold:
				Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.BuyPracticeRefresh, (success, id) => {
					if (success)
					{
						var nowPrice =Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.BuyPracticeRefresh);
					    if (Singleton<GPlayerData>.Inst.FakeAndGoldMoney < nowPrice) 
                            GFunction.NotEnoughHint(ItemSys.eItemValueKind.GoldMoney_1);
					    else
						{
						    if (hasWarrior)
						    {
							    Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(21512), GText.Get(21511), null, 0, CheackHightWarrior, 1, GText.Get(20001));
						    }
						    else
						    {
							    CheackHightWarrior(null, 1);
						    } 
					    }
				    }
			    });
                break;
        }
    }

    private void CheackHightWarrior(GameObject Obj, int tagIndex)
    {
        // Tag 0 lowers the local free count and sends the refresh message directly; tag 1 pays
        // through UIConsumeSys and ends in Rcv_4_30.
        if(tagIndex == 0)
        {
            RefeshCount--;
            GSocket.SendMsg((byte)4, (byte)30, true);
        }
        else
        {
            Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.BuyPracticeRefresh, Rcv_4_30);
        }
    }

    /// <summary>
    /// 點擊選擇隊伍訓練
    /// </summary>
    /// <param name="obj"></param>
    public void SelectTrain(GameObject obj)
    {
		// The button name carries the slot number as its third character: "B02" gives '2', index
		// 1; clicks on an empty slot are ignored.
		if (TrainingID [byte.Parse(obj.name.Substring(2, 1)) - 1] == 0)
		{
			return;
		}
		// All highlights are cleared first, so only the newly selected slot lights up.
		MidLight[0].enabled = false;
        MidLight[1].enabled = false;
        MidLight[2].enabled = false;
        switch (obj.name)
        {
            case "B01":
                NowScelet = 1;
                break;
            case "B02":
                NowScelet = 2;
                break;
            case "B03":
                NowScelet = 3;
                break;

        }

        if (!MidLight[NowScelet - 1].enabled)
        {
            MidLight[NowScelet - 1].enabled = true;

            //清除上一次動畫狀態
            if (lastAnim != 0)
            {
                // Returns the previously animated model to Idle before the new one plays.
                RenderTextureManager.PlayAni(lastAnim - 1, EPlayAniType.Idle);
            }

            //隨機三個動畫
            EPlayAniType state = EPlayAniType.Attack1;
            // Picks one of three attack animations at random, followed by Ready.
            int temp = new System.Random().Next(0, 3);
            if (temp == 0)
                state = EPlayAniType.Attack1;
            if (temp == 1)
                state = EPlayAniType.Attack2;
            if (temp == 2)
                state = EPlayAniType.Attack3;

            RenderTextureManager.PlayAni(NowScelet - 1, state);
            RenderTextureManager.PlayAni(NowScelet - 1, EPlayAniType.Ready);
            lastAnim = (byte)NowScelet;
            SetRightProp();
        }

        // Opening the panel also resets the value and arrow alphas and starts the blinking.
        if (!RightObj.activeInHierarchy)
        {
            toggleRightObj(true);
        }
    }

    /// <summary>
    /// 修煉按鈕點選
    /// </summary>
    public void StartTrain()
    {
        // Battle power before training, compared with the new value in EffectCallBack.
        this.oldPower = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
        // Having no group selected is rejected only while trains remain; at the limit the call
        // goes on to offer a gold restore.
        if (NowScelet == 0 && mTrainCount != mMaxCount )
        {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.Important,GText.Get(21039));//未選擇修練隊伍
            return;
        }
        // CoinPay comes from the last GetConsumePrice(BuyPractice) reply.
        if (Singleton<GPlayerData>.Inst.Money < CoinPay)
        {
            GFunction.NotEnoughHint(ItemSys.eItemValueKind.Money_3);
            return;
        }
        if (mTrainCount < mMaxCount)
        {
            // The packet holds the warrior index and then the 1-based slot; it is buffered and
            // sent together with the consume request.
            TPacket.PushByte((byte)mNowManIdx);
            TPacket.PushByte(NowScelet);
            TPacket.SendBufToTemp();
            Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.BuyPractice, TPacket.TempBuf, Rcv_3_31);
        }
        else
        {
            // Without a text target, GetConsumePrice takes its restore path and asks before buying
            // more trains.
            GetConsumePrice(EUISell.PracticeGoldPay);
        }
    }

    private void SendGoldRestTrain(GameObject obj, int Num)
    {
        // Restoring counts shares the Rcv_4_30 callback with the paid refresh.
        Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.PracticeGoldPay, Rcv_4_30);
    }

    public void CheckProp(sProperty old_prop, sProperty new_prop)
    {
        mSuccessString = string.Empty;
        // Stat kinds 1 to 5 are passed in the order STR, INT, POL, LED, SEP, and the text keeps
        // that order.
        Prop(old_prop.STR, new_prop.STR, 1);
        Prop(old_prop.INT, new_prop.INT, 2);
        Prop(old_prop.POL, new_prop.POL, 3);
        Prop(old_prop.LED, new_prop.LED, 4);
        Prop(old_prop.SEP, new_prop.SEP, 5);

        // Drops the trailing separator added after the last changed stat.
        if (mSuccessString.Length > 0)
            mSuccessString = mSuccessString.Remove(mSuccessString.Length - 1);
    }

    void Prop(ushort a, ushort b, byte kind, bool drawMrak = false)
    {
        string str = string.Empty;
        str += GFunction.ItemEffect(kind);
        // Both ushorts are promoted to int, so a drop stays negative: a = 50 and b = 47 give "-3"
        // in red, and an unchanged stat adds nothing.
        if (b - a > 0)
        {
            str += "+" + (b - a).ToString();
            this.mSuccessString += GText.ColorText(str, GColor.Green);
            this.mSuccessString += "、";
        }
        if (b - a < 0)
        {
            str += (b - a).ToString();
            this.mSuccessString += GText.ColorText(str, GColor.FontRed);
            this.mSuccessString += "、";
        }
    }
    /// <summary>
    /// 進行修煉回傳結果
    /// </summary>
    private void Rcv_3_31(bool success, EUISell id)
    {
        if (success)
        {
			RefeshBtn();
            // The result message and power display wait for the effect's callback; a failed reply
            // changes nothing on screen.
            MonoSingleton<EffectSys>.Inst.Play(EShowParticle.ShowPartical, 28, 0, false, this.transform, this.EffectCallBack);
            GetConsumePrice(EUISell.BuyPractice,RightCost);
            GetReciprocal();
        }
    }

    private void EffectCallBack(EffectData data)
    { 
        // Shows mSuccessString, so CheckProp must have been called before this effect finishes.
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Important, string.Format(GText.Get(21041), this.mSuccessString));
        MonoSingleton<EffectSys>.Inst.Play(EShowParticle.ShowSystem, 7, false, this.LeftWarImg.transform);
        // All warrior stats are recomputed before reading the new total power that is passed to
        // AddPowerStep.
        Singleton<GPlayerData>.Inst.CountAllManTemp();
        this.newPower = Singleton<GPlayerData>.Inst.GetTotalBattlePoint();
        Singleton<ShowSys>.Inst.AddPowerStep(this.oldPower, this.newPower);
        Singleton<ShowSys>.Inst.Show();
    }
    /// <summary>
    /// 使用金幣回復修煉次數
    /// </summary>
    /// <param name="success"></param>
    /// <param name="id"></param>
    public void Rcv_4_30(bool success, EUISell id)
    {
		// On success the money labels, the training price and the training counts are reloaded.
		if (success)
		{
			TopCostL.text = Singleton<GPlayerData>.Inst.Money.ToString();
			TopCostR.text = Singleton<GPlayerData>.Inst.FakeMoney.ToString();
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Important, GText.Get(21541));
			GetConsumePrice(EUISell.BuyPractice, RightCost);
			RefeshBtn();
		}
		else
		{
			Singleton<GMessage>.Inst.ShowMessage(EMessageType.Important, GText.Get(21541));
		}
        
        // Runs in both cases, so the refresh countdown and button state are re-synced.
        GetReciprocal();
    }
    public void Rcv_4_30(byte result)
    {
		// Every result code re-syncs the countdown; the listed cases do nothing else.
		GetReciprocal();
        switch (result)
        {
            case 1: // 成功修煉
                break;
            case 2: //當前武將不可訓練
                break;
            case 3: //該位置無武將
            case 4: //無該隊伍訓練
            default:
                break;
        }
    }

    private void StartTime()
    {
        // Called each second by InvokeRepeating; the label shows minutes and seconds only, so
        // 01:30:00 reads "30:00".
        this.remiad = this.remiad.AddSeconds(-1);
        TopRefeshTime.text = remiad.ToString("mm:ss");
        // The clock reaches 01:00:00 or 00:00:00 at a refresh point. With 30 minutes elapsed it
        // starts at 01:30:00 and hits 01:00:00 half an hour later, raising the count by one.
        if (remiad.Second == 0 && remiad.Minute == 0)
        {
            if (remiad.Hour == 1 || remiad.Hour == 0)
            {
                if (!timeUP)
                {
                    this.RefeshCount++;
                    // The tick stops here, and GetReciprocal restarts it if refreshes are still
                    // below two.
                    this.CancelInvoke("StartTime");
                    timeUP = true;
                    if (RefeshCount == 2)
                    {
                        TopRefeshTime.text = "  --";
                    }

                    GetReciprocal();
                }
            }
        }
    }
    private void GetReciprocal()
    {
        // The reply's Now is a Delphi time that is converted and subtracted from the server time
        // to get time elapsed since that point.
        Singleton<RoleCountSys>.Inst.Send_RoleTimeCountInfo(PRACTICE_REST_TIME_ID, (success, infoAy) => 
        {
            if(infoAy.ContainsKey(PRACTICE_REST_TIME_ID))
            {
                 RoleTimer = infoAy[PRACTICE_REST_TIME_ID] ;

                var dataTime = Singleton<GData>.Inst.ServerDateTime;                       
                this.timeT = GFunction.DelphiTimeToDateTime(this.RoleTimer.Now);
                this.remiad = new DateTime(1999, 01, 01, 00, 00, 00);
                this.leftTime = dataTime.Subtract(timeT);
                D.log("現在時間: " + dataTime.Hour + ":" + dataTime.Minute + ":" + dataTime.Second);
                D.log("上次時間: " + timeT.Hour + ":" + timeT.Minute + ":" + timeT.Second);
                D.log("相減時間: " + this.leftTime.Hours + ":" + this.leftTime.Minutes + ":" + this.leftTime.Seconds);
                timeUP = false;

                // A zero time or 7197 seconds or more elapsed means both free refreshes are
                // available, so the countdown stops.
                if (RoleTimer.Now == 0 || leftTime.TotalSeconds >= 7197)
                {
                    D.log("目前免費次數滿");
                    this.mBtnState = BtnState.free;
                    this.RefeshCount = 2;

                    TopRefeshTime.text = "  --";
                    this.CancelInvoke("StartTime");
                }
                else
                {
                    // The countdown is two hours minus the time elapsed: 45 minutes elapsed gives
                    // 01:15:00.
                    this.remiad = this.remiad.AddHours(2);
                    this.remiad = this.remiad.Subtract(this.leftTime);

                    // 3597 seconds or more elapsed gives one free refresh, and less gives none.
                    if (this.leftTime.TotalSeconds >= 3597)
                    {
                        this.mBtnState = BtnState.free;
                        this.RefeshCount = 1;
                    }else
                    {
                       this.RefeshCount = 0;
                    }
                }

                // The tick starts only when refreshes are below two and no tick is already
                // running, so calling this again does not double the rate.
                if (this.RefeshCount != 2 && !this.IsInvoking("StartTime"))
                { this.InvokeRepeating("StartTime", 0, 1); }
            }
            // With no free refresh, the button becomes an item refresh if the bag holds item 6556,
            // otherwise a gold refresh showing the next price.
            if (this.RefeshCount == 0)
            {
                if (GFunction.GetBagItemTotalNum((ushort)6556) > 0)
                {
                    this.mBtnState = BtnState.Item;
                    mRestBtnText[1].text = GFunction.GetBagItemTotalNum((ushort)6556).ToString();
                }
                else
                {
                    this.mBtnState = BtnState.Gold;
                    GetConsumePrice(EUISell.BuyPracticeRefresh, this.mRestBtnText[2]);
                }
            }
            else
                this.mRestBtnText[0].text = string.Format(GText.Get(21259), RefeshCount);
            this.RefeshBtn();
        });
    }

    private void RefeshBtn()
    {
        sRoleCountInfo UseNum;
        // All three buttons are hidden first, so only the one for mBtnState stays visible.
        mRestBtn[0].SetActive(false);
        mRestBtn[1].SetActive(false);
        mRestBtn[2].SetActive(false);
        switch (mBtnState)
        {
            case BtnState.free:
                mRestBtn[0].SetActive(true);
                break;
            case BtnState.Item:
                mRestBtn[1].SetActive(true);
                break;
            case BtnState.Gold:
                mRestBtn[2].SetActive(true);
                break;
        }

        // Shows 0 of 0 until the count reply arrives.
        mTrainBtn.transform.Find("L01").GetComponent<Text>().text = string.Format(GText.Get(21040), 0, 0);
        Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(PRACTICE_TRAIN_NUM_ID, (success, infoAy) =>
        {
            if(infoAy.ContainsKey(PRACTICE_TRAIN_NUM_ID))
            {
                 UseNum = infoAy[PRACTICE_TRAIN_NUM_ID] ;
                mTrainCount = UseNum.Now;
                mMaxCount = UseNum.Max;
                // Remaining trains are Max - Now: Max 5 and Now 2 show 3 of 5, and the same count
                // is stored on WarriorSys.
                mTrainBtn.transform.Find("L01").GetComponent<Text>().text = string.Format(GText.Get(21040), UseNum.Max - UseNum.Now, UseNum.Max);
                Singleton<WarriorSys>.Inst.GetWarriorPacticeNum = (byte)(UseNum.Max - UseNum.Now);
                // The dot shows while trains remain.
                OnDot = mTrainCount < UseNum.Max;
                mDot.SetActive(OnDot);
            }
        });
    }

    public void GetConsumePrice(EUISell idx, Text text = null)
    {
        sRoleCountInfo UseNum;
        // Queries the next price; for BuyPractice it also sets CoinPay, which StartTrain checks
        // before sending.
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(idx, (success, id) =>
        {
            if (success)
            {
                var nowPrice = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(idx);
                if (idx == EUISell.BuyPractice)
                {
                    CoinPay = nowPrice;
                }
                // With a label, the price is only displayed; without one, the restore count is
                // fetched and a purchase dialog is opened.
                if (text != null)
                {
                    text.text = nowPrice.ToString();
                }
                else
                {

                    Singleton<RoleCountSys>.Inst.Send_RoleCountInfo(PRACTICE_GOLD_RESTNUM, (sus, infoAy) => 
                    {
                        if (infoAy.ContainsKey(PRACTICE_GOLD_RESTNUM))
                        {
                            UseNum = infoAy[PRACTICE_GOLD_RESTNUM];
                            GoldPay = nowPrice;
                            // The dialog shows price, remaining and maximum restores; when all are
                            // used up a message is shown instead, and SendGoldRestTrain is the
                            // confirm handler.
                            if (UseNum.Now != UseNum.Max)
                                Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(21046), string.Format(GText.Get(21047), GoldPay, UseNum.Max-UseNum.Now, UseNum.Max), null, 0, null, 0, GText.Get(20002), SendGoldRestTrain, 0, GText.Get(20005));
                            else
                                Singleton<GMessage>.Inst.ShowMessage(EMessageType.Important,GText.Get(21046));
                        }
                    });
                }
            }
        }, true);
    }

    /// <summary>
    /// 開啓右邊修練預覽
    /// </summary>
    /// <param name="on"></param>
    private void toggleRightObj(bool on)
    {
        if (on)
        {
            noSelectText.enabled = false;
            RightObj.SetActive(true);
            for (byte i = 0; i < 3; i++)
            {
                // Values start hidden and arrows visible, so each blink swaps which of the two is
                // shown.
                RightValue[i].color = new Color(RightValue[i].color.r, RightValue[i].color.g, RightValue[i].color.b, 0);
                RightArrow[i].color = new Color(RightArrow[i].color.r, RightArrow[i].color.g, RightArrow[i].color.b, 1);
            }
            // A blink cycle starts every 3 seconds.
            InvokeRepeating("addTweenImg", 0, 3);
        }
        else
        {
            noSelectText.enabled = true;
            RightObj.SetActive(false);
            for (byte i = 0; i < 3; i++)
            {
                RightArrow[i].DOKill(false);
                RightValue[i].DOKill(false);
            }
            // CancelInvoke with no arguments also stops the StartTime countdown until
            // GetReciprocal restarts it.
            CancelInvoke();
        }
    }
   
    /// <summary>
    /// 提高閃爍動畫
    /// </summary>
    private void addTweenImg()
    {
        for (byte i = 0; i < 3; i++)
        {
            // Each element fades to the opposite of its current alpha over 1 second after a 1
            // second delay.
            if (RightArrow[i].color.a != 0)
                tween = RightArrow[i].DOFade(0, 1).SetDelay(1);
            else
                tween = RightArrow[i].DOFade(1, 1).SetDelay(1);
            if (RightValue[i].color.a != 0)
                tween2 = RightValue[i].DOFade(0, 1).SetDelay(1);
            else
                tween2 = RightValue[i].DOFade(1, 1).SetDelay(1);
        }
    }

    /// <summary>
    /// 變換字型顏色
    /// </summary>
    /// <param name="a">現有值</param>
    /// <param name="b">最大値</param>
    /// <returns></returns>
    private string[] CkeckString(int a, int b)
    {
        string[] str = new string[2];
        Color _color = new Color();
        // A value at or above its cap is red, a lower one green; the cap text is returned
        // uncoloured.
        _color = a >= b ? GColor.FontRed : GColor.Green;

        str[0] = GText.ColorText(a.ToString(), _color);
        str[1] = b.ToString();
        return str;
    }

    private void GetWarriorSys()
    {
        // Sends the message that requests this screen's warrior training data.
        GSocket.SendMsg((byte)4, (byte)31, true);
	}

	private void ClickBtn(int idx)
	{
		// The list is redrawn too, so the newly selected cell loses its listener and the previous
		// one becomes clickable.
		mNowManIdx = idx;
		SetLeftWarriorBlock();
		mScrollSys.RefreshData();
	}


    private IEnumerator ShowModel(ushort manIdx, Transform trans, byte pos)
    {
        var war = Singleton<GData>.Inst.GetWarriorData(manIdx);
        // The model uses the template's skeleton and its first evolution module's appearance.
        Appearance apperance = new Appearance(0, war.Skeleton, Singleton<GData>.Inst.GetSimpleAppearanceData(war.EvoModule[0]));
        yield return CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(pos, trans, apperance));
    } 

    private void RefeshModel()
    {
        for (byte i = 0; i < 3; i++)
        {
            // Empty slots hide their model; changed IDs load into the matching "Model_Position"
            // child under "G_mid".
            if (TrainingID[i] == 0)
            {
                RenderTextureManager.HideModel(i);
            }
            else if (TrainingID[i] != OldTrainingID[i])
            {
                OldTrainingID[i] = TrainingID[i];
                Transform ModelPos = transform.Find("G_mid").Find("Model_Position" + i);
                CoroutineMgr.StartCoroutineEx(ShowModel(Singleton<GData>.Inst.GetTrainingData(TrainingID[i]).WarType, ModelPos, i));
            }
        }
    }

	/// <summary>
	/// stack返回按鈕時留下最後參數
	/// </summary>
	public void Close_UI()
	{
        // Stops the countdown and the blinking before leaving the screen.
        CancelInvoke();

        toggleRightObj(false);
		MonoSingleton<UGUIManager>.Inst.ReturnToMainUI( );
		RenderTextureManager.HideAll();
        // Sets the overview dot from this feature's current training dot state.
        Singleton<TrainOverviewSys>.Inst.SetDotFlag(TrainOverviewSys.eTarget.WarriorPartice, Singleton<TrainOverviewSys>.Inst.GetTrainDot(TrainOverviewSys.eTarget.WarriorPartice));
	}
    public void Last_UI()
    {
        // Same cleanup as Close_UI, but returns to the previous page.
        CancelInvoke();

        toggleRightObj(false);
        MonoSingleton<UGUIManager>.Inst.LastPage();
        RenderTextureManager.HideAll();
        Singleton<TrainOverviewSys>.Inst.SetDotFlag(TrainOverviewSys.eTarget.WarriorPartice, Singleton<TrainOverviewSys>.Inst.GetTrainDot(TrainOverviewSys.eTarget.WarriorPartice));
    }

    private void OpenPurchaseEvent(GameObject Obj, int Num)
    {
        // Opens page 78 through UGUIManager.
        MonoSingleton<UGUIManager>.Inst.NextPage(78);
    }

    /// <summary>
    /// Which refresh button is shown: a free refresh, an item refresh, or a paid gold refresh.
    /// </summary>
    enum BtnState
    {
        free,
        Item,
        Gold
    }
    public override string ResName
    {
        // Resource name for this screen.
        get { return "UI025"; }
    }
}
