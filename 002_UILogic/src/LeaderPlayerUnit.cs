/*
 * Draws one leaderboard row. UpdateUnit fetches the entry at a list index, renders it through
 * SetUIData, and asks the server for the next page when that row is the last one loaded;
 * UpdateSpecialUnit renders the player's own entry or shows the empty-list text. SetUIData reads
 * the current board's settings from LeaderboardSys.CurrentLeader to choose the rank badge,
 * portrait, score lines and lineup icons, and to decide whether the second line shows a warrior
 * name, a prize title via SetTitle or a second score. On boards with linked formations, clicking
 * another player's row sends a formation request for that rank.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 排行资料
/// </summary>
public class LeaderPlayerUnit : UIBehaviour, IUnitSetup
{
    /// <summary>
    /// Channels are written as 0–255 and divided by 255 to get Unity's 0–1 range, e.g. 79/255 ≈
    /// 0.31 for red; these colors tint the badge text for ranks 1–3.
    /// </summary>
    private static readonly Color FirstColor = new Color(79, 255, 248, 255) / 255;
    private static readonly Color SecondColor = new Color(210, 225, 255, 255) / 255;
    private static readonly Color ThirdColor = new Color(255, 170, 105, 255) / 255;
    /// <summary>
    /// Anchored positions for Value2: Value2Pos1 for the plain second-score line, Value2Pos2 when
    /// it shows the leading warrior's name.
    /// </summary>
    private static readonly Vector2 Value2Pos1 = new Vector2(250, 20);
    private static readonly Vector2 Value2Pos2 = new Vector2(230, -20);


    [System.Serializable]
    public struct sLeaderPlayerUnit
    {
        public GameObject RootObj;
        public Image Icon;         //武将头像
        public Image LeaderBg;      //王者背景
        public Image Title_L;       //左边称号
        public Image Title_R;       //右边称号
        public Text LeaderText;     //王者文字
        public Text Rank;
        public Text Name;
        public Text Lv;
        public Text Title;
        public Text Value1;
        public Text Value2;
        public Button Btn;
    }

    [System.Serializable]
    public struct sWarriorPic
    {
        public Image Bg;
        public Image Head;
        public Image Rank;
    }
        
    private bool IsInit=false;

    [SerializeField]
    private sLeaderPlayerUnit mUnit;

    [SerializeField]
    private sWarriorPic[] WarriorAy = new sWarriorPic[5];


    #region IUnitSetup implementation
    public GameObject Unit
    {
        get { return this.gameObject; }
    }



    public void UpdateUnit(int Count)
    {
        sLeaderPlayer tempLeader= Singleton<LeaderboardSys>.Inst.GetLeaderPlayer(Count);
        SetUIData(tempLeader);

        //为20的倍数，且为目前最后一位时，需要向服务器讨人
        if(tempLeader.Rank != 0 && (tempLeader.Rank%20==0) && tempLeader.Rank == Singleton<LeaderboardSys>.Inst.GetLeaderUnitNum())
        {
            // With rank 40 shown and GetLeaderUnitNum() returning 40, the request starts at rank
            // 41; rank 0 is excluded because 0 % 20 is also 0.
            Singleton<LeaderboardSys>.Inst.SendGetLeaderPlayer(Singleton<LeaderboardSys>.Inst.CurrentLeader.Kind, Singleton<LeaderboardSys>.Inst.CurrentLeader.SubKind, (ushort)(tempLeader.Rank + 1));
        }
    }

    //更新自己资料
    public void UpdateSpecialUnit()
    {
        // An empty board hides this own-entry row and shows the board's empty-text object instead;
        // otherwise the text is hidden and the row shows SpecialPlayer.
        if (Singleton<LeaderboardSys>.Inst.GetLeaderUnitNum() == 0)
        {
            Unit.SetActive(false);

            Singleton<LeaderboardSys>.Inst.LeaderboardUI.EmptyTxtObj.SetActive(true);
            return;
        }

        Singleton<LeaderboardSys>.Inst.LeaderboardUI.EmptyTxtObj.SetActive(false);

        Unit.SetActive(true);

        SetUIData(Singleton<LeaderboardSys>.Inst.SpecialPlayer);
      
    }


    /// <summary>
    /// 设置资料
    /// </summary>
    /// <param name="data"></param>
    public void SetUIData(sLeaderPlayer data)
    {
        // Title widgets start hidden on every call because rows are reused; only the ShowTitle
        // branch, through SetTitle, turns them back on.
        mUnit.Title_L.gameObject.SetActive(false);
        mUnit.Title_R.gameObject.SetActive(false);
        mUnit.Title.gameObject.SetActive(false);       
        sLeaderType tempData= Singleton<LeaderboardSys>.Inst.CurrentLeader;

        // Text IDs for the two score lines come from the board settings; value1TextID may be
        // zeroed below for guild entries to blank the first line.
        uint value1TextID = tempData.ScoreNo1;
        uint value2TextID = tempData.ScoreNo2;
        mUnit.Rank.text = string.Empty;

        // Ranks 1–3 use the badge with its own number, scale (1, 0.8, 0.7) and color and leave
        // Rank empty; any other rank hides the badge and shows the formatted rank string.
        switch(data.Rank)
        {
            case 1:
                mUnit.LeaderBg.gameObject.SetActive(true);
                mUnit.LeaderText.text = "1";                           
                mUnit.LeaderText.rectTransform.localScale = Vector3.one;
                mUnit.LeaderText.color = FirstColor;
                break;
            case 2:
                mUnit.LeaderBg.gameObject.SetActive(true);
                mUnit.LeaderText.text = "2";
                mUnit.LeaderText.rectTransform.localScale = 0.8f * Vector3.one;
                mUnit.LeaderText.color = SecondColor;
                break;
            case 3:
                mUnit.LeaderBg.gameObject.SetActive(true);
                mUnit.LeaderText.text = "3";
                mUnit.LeaderText.rectTransform.localScale = 0.7f * Vector3.one;
                mUnit.LeaderText.color = ThirdColor;
                break;
            default:
                mUnit.LeaderBg.gameObject.SetActive(false);
                mUnit.Rank.text = Singleton<LeaderboardSys>.Inst.GetRankString(data.Rank);
                break;
        }




        //有连动阵营&&非自己
        mUnit.Btn.onClick.RemoveAllListeners();
        // Old listeners are cleared first since the row is recycled; a new one is added only on
        // linked-formation boards and only for entries other than the local player, so clicking
        // your own row does nothing.
        if(tempData.LinkFomation && data.ManID != Singleton<GPlayerData>.Inst.ManID)
        {
            mUnit.Btn.onClick.AddListener(() =>
                {
                    SendGetFomation(data.Rank);
                    return;
                }
            );
        }


        mUnit.Name.text = data.Name;
        mUnit.Lv.text = string.Format(  GText.Get(20008), data.Lv);


        //显示头像
        if (tempData.IsGuild)
        {
            // Guild boards use WarriorID as an icon selector: 1 and 2 pick their own sprites, and
            // any other value uses a fallback sprite and also blanks the level and the first score
            // line.
            if (data.WarriorID == 1)
            {
                mUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk280");
            }
            else if (data.WarriorID == 2)
            {
                mUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk281");
            }
            else
            {
                mUnit.Icon.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite("bk118");
                mUnit.Lv.text = string.Empty;
                value1TextID = 0;
            }
        }
        else
        {
            mUnit.Icon.sprite = GFunction.GetWarriorIcon(data.WarriorID, (int)data.EvoLv);
        }


        if (value1TextID != 0)
        {
            mUnit.Value1.text = string.Format(GText.Get(value1TextID), data.Score1);
        }
        else
        {
            mUnit.Value1.text = string.Empty; 
        }

        // Each UI slot i reads data slot i + 1 and is shown only when the array exists, that index
        // is valid and the ID is nonzero; otherwise it is hidden, which clears leftovers from the
        // previous binding.
        for (int i = 0; i < WarriorAy.Length; i++ )
        {
            if (data.WarriorAy != null && GFunction.CheckAyIdx(data.WarriorAy, i+1) && data.WarriorAy[i+1].ID !=0 )
            {
                sWarriorType temp = Singleton<GData>.Inst.GetWarriorData(data.WarriorAy[i+1].ID);
                WarriorAy[i].Head.sprite = GFunction.GetWarriorIcon(temp.ID);
                WarriorAy[i].Rank.sprite = GFunction.GetRankStarIcon(data.WarriorAy[i+1].Rank);
                WarriorAy[i].Bg.sprite = GFunction.GetColorLvIcon((byte)(temp.Rarity+1));
                WarriorAy[i].Bg.gameObject.SetActive(true);
            }
            else
            {
                WarriorAy[i].Bg.gameObject.SetActive(false);
            }      
        }
        
        
        // When the board shows a warrior name, data slot 0 overwrites UI slot 0 and Value2 becomes
        // that warrior's name colored by Rarity + 1; the early return skips the title and
        // second-score handling.
        if (tempData.ShowWarriorName && data.WarriorAy != null && data.WarriorAy[0].ID != 0)
        {
            sWarriorType temp = Singleton<GData>.Inst.GetWarriorData(data.WarriorAy[0].ID);
            WarriorAy[0].Rank.sprite = GFunction.GetRankStarIcon(data.WarriorAy[0].Rank);
            WarriorAy[0].Head.sprite = GFunction.GetWarriorIcon(temp.ID);
            WarriorAy[0].Bg.sprite = GFunction.GetColorLvIcon((byte)(temp.Rarity+1));
            WarriorAy[0].Bg.gameObject.SetActive(true);
            
            mUnit.Value2.text = GText.Get(temp.Name);
            mUnit.Value2.color = GColor.GetColorLv((byte)(temp.Rarity + 1));
            mUnit.Value2.rectTransform.anchoredPosition = Value2Pos2;
            return;
        }

        // ShowTitle boards clear Value2 and use the first prize tier, in InfoAy order, whose Value
        // is at least the rank; for example, tiers 1, 3 and 10 with rank 5 pick the tier with 10.
        // No matching tier, or rank 0, leaves the titles hidden.
        if(tempData.ShowTitle)
        {
            mUnit.Value2.text = string.Empty;
            if (tempData.ActPrize != 0 && data.Rank != 0)
            {

                sActPrize actPrize = Singleton<GData>.Inst.GetActPrize(tempData.ActPrize);
                for (int i = 0; i < actPrize.InfoAy.Length; i++)
                {
                    if (data.Rank <= actPrize.InfoAy[i].Value)
                    {
                        this.SetTitle(actPrize.InfoAy[i].PrizeFlag);

                        break;

                    }
                }

            }
            
            
        }
        else
        {
            mUnit.Title_L.gameObject.SetActive(false);
            mUnit.Title_R.gameObject.SetActive(false);
            mUnit.Title.gameObject.SetActive(false);
        
            // Otherwise Value2 shows the second score when the board defines a text ID for it,
            // placed at Value2Pos1 in the default color.
            if( value2TextID!=0)
            {
                mUnit.Value2.text = string.Format(GText.Get(value2TextID), data.Score2);
            }
            else
            {
                mUnit.Value2.text = string.Empty;
            }
            mUnit.Value2.rectTransform.anchoredPosition = Value2Pos1;
            mUnit.Value2.color = GColor.Game_Color_21;
        }
    }


    //请求目标对象的阵营资料
    void SendGetFomation(ushort rank)
    {
        // The payload is pushed into TPacket as board kind (byte), sub-kind (word), then rank
        // (word), before SendMsg is called.
        TPacket.PushByte(Singleton<LeaderboardSys>.Inst.CurrentLeader.Kind);
        TPacket.PushWord(Singleton<LeaderboardSys>.Inst.CurrentLeader.SubKind);
        TPacket.PushWord(rank);

        GSocket.SendMsg(15, 103, true, null);
    }

    /// <summary>
    /// 设定称号
    /// </summary>
    /// <param name="titleID"></param>
    void SetTitle(ushort titleID)
    {
        // Title ID 0 hides all three title widgets and stops there.
        if(titleID ==0 )
        {
            mUnit.Title_L.gameObject.SetActive(false);
            mUnit.Title_R.gameObject.SetActive(false);
            mUnit.Title.gameObject.SetActive(false);
           
            return;
        }

        sAppellation appData = Singleton<GData>.Inst.GetAppAI(titleID);
       

        //显示左右图片
        if (appData.appImgID !=0)
        {
            // The sprite key is the image ID padded to three digits, e.g. appImgID 7 gives
            // "Appe_007"; both side images use the same sprite, and each is shown only if the
            // lookup returned one.
            string appKey = string.Format("Appe_{0:000}", appData.appImgID);
            mUnit.Title_R.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(appKey);
            mUnit.Title_L.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(appKey);

            if (mUnit.Title_L.sprite != null)
            mUnit.Title_L.gameObject.SetActive(true);

            if (mUnit.Title_R.sprite != null)
            mUnit.Title_R.gameObject.SetActive(true);
        }


        // The title name comes from the appellation string table by ID and is wrapped in the
        // appellation's text color.
        mUnit.Title.text = GText.ColorText(Singleton<GData>.Inst.GetBstring(EBstringKind.AppellationName, appData.ID),GColor.GetColor(appData.textColor));
        mUnit.Title.gameObject.SetActive(true);
    }
        
      
  

    #endregion
   
}
