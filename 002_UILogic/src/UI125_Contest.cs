/*
 * Drives the contest screen: three rival slots, each with a rendered model, name, fight value and
 * points, plus a random-rival button and fields for attack power, win streak, refresh cost and own
 * rank. Showing the page runs ReflashUI, which registers ContestSys notifications and loads three
 * textures. Once all three are loaded, it requests own leaderboard data, the rival list and
 * counts. Hiding the page unregisters and hides every render-texture model. The selected slot is
 * ContestSys.NowChoose, and UpdateChoose redraws highlight, animation and marker from it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class UI125_Contest : BaseUGUI
{
    #region Interface
    public override string ResName
    {
        get
        {
            return "UI125";
        }
    }
    #endregion

    #region Field
    #region inspector
    public GameObject RandRoot;

    [Serializable]
    public struct sRivalUIInfo
    {
        public Transform ModelTr;
        public Button Btn;
        public Text Name;
        public Text Fight;
        public Text Point;
    }

    [SerializeField]
    public sRivalUIInfo[] RivaUIAy = new sRivalUIInfo[3];

    public GameObject SelectObj;
    public GameObject PowerStrObj;
    public Button RandRivalBtn;
    public Text AtkText;
    public Text SelectTeamText;
    public Text AtkCount;
    public Text WinStreak;
    public Text ExPoint;
    public Text SelfPoint;
    public Text SelfRank;
    public Text SelfFight;
    public Text RefreshFree;
    public Text RefreshCast;
    public Image AtkPower;
    public RawImage BG;
    public RawImage RandPic;
    public RawImage PlayerLight;

    #endregion

private readonly Vector3 SelectPos = new Vector3(0, 30, -100);
    private byte mTextureCount;
    private readonly Vector3 LightPos = new Vector3(0, 1, 1000);
    #endregion

    #region PrivateMethod
    public IEnumerator ReflashUI()
    {
        Singleton<ContestSys>.Inst.ResgisterNotify();
        RenderTextureManager.HideAll();
        // Textures are requested only while the count is zero. The count is reset to 0 after the
        // wait, so every showing requests them again.
        if (mTextureCount == 0)
        {
            TextureManager.Load("T_015",BG,true, delegate () {
                mTextureCount++;
            });
            TextureManager.Load("T_002", PlayerLight, true, delegate () {
                mTextureCount++;
            });
            TextureManager.Load("T_Ch_006", RandPic, true, delegate () {
                mTextureCount++;
            });
        }
        // Continues once all three load callbacks have incremented the count, so it reaches 3.
        yield return CoroutineUtil.WaitBool(() => mTextureCount > 2);
        mTextureCount = 0;
        Singleton<LeaderboardSys>.Inst.SendGetSelfData(2, 4);
        Singleton<ContestSys>.Inst.SendGetRivals();
        Singleton<ContestSys>.Inst.SetCount();

    }

    public IEnumerator ShowRival(byte index, sPKRival rival)
    {
        // Text is filled only after the model coroutine finishes; the points come from
        // ContestSys.PointsAy at the same index, not from the rival record.
        yield return CoroutineMgr.StartCoroutineEx(ShowRivalModel(index, rival.WarriorID, rival.EvoLv)).coroutine;
        ShowRivalData(index, rival.Name, rival.Fight, Singleton<ContestSys>.Inst.PointsAy[index]);
    }

    public IEnumerator ShowRivalModel(byte index, ushort warriorID, byte lv)
    {
        // A rival with a zero id or zero level gets no model. Returning here also keeps lv - 1
        // from indexing EvoModule at -1.
        if(warriorID == 0 || lv == 0)
        {
            yield break;
        }

        var war = Singleton<GData>.Inst.GetWarriorData(warriorID);
        // Evolution level is 1-based: level 3 reads EvoModule[2] and passes 2 to Appearance.
        ushort id = war.EvoModule[lv - 1];
        Appearance apperance;
        if (id != 0)
        {

            apperance = new Appearance(id, war, (byte)(lv - 1));

        }
        else
        {
            // A zero module id falls back to a default appearance built only from the warrior's
            // sex, with the General career.
            apperance = new Appearance(0, (EGender)war.Sex, ECareer.General);
        }
        yield return CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(index, RivaUIAy[index].ModelTr, apperance)).coroutine;
    }

    public void ShowRivalData(byte index,string name,uint fight,ushort points)
    {
        if(index >= RivaUIAy.Length)
        {
            return;
        }
        RivaUIAy[index].Name.text = name;
        RivaUIAy[index].Fight.text = string.Format(GText.Get(21108), fight);
        RivaUIAy[index].Point.text = string.Format(GText.Get(20726), points);
    }

    public void UpdateChoose()
    {
        if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(125))
        {
            return;
        }
        for (int i = 0; i < RivaUIAy.Length; i++)
        {
            RenderTextureManager.AppearModel(i);
            // At most one slot matches NowChoose. It plays Ready with one colour, while the others
            // play Idle with another.
            bool isSelect = (i == Singleton<ContestSys>.Inst.NowChoose);
            if (isSelect)
            {
                SelectObj.transform.SetParent(RivaUIAy[i].Btn.transform);

                PlayerLight.transform.SetParent(RivaUIAy[i].ModelTr.parent);

                RenderTextureManager.PlayAni(i, EPlayAniType.Ready);
                RenderTextureManager.SetModelColor(i, GColor.Game_Color_92);
            }
            else
            {
                RenderTextureManager.PlayAni(i, EPlayAniType.Idle);
                RenderTextureManager.SetModelColor(i, GColor.Game_Color_93);
            }
        }
        // The random button sets NowChoose to byte.MaxValue, so a value above 2 matches no slot
        // and all three stay idle. The marker then moves to the random button and the light to
        // RandRoot, placed first among its siblings so it draws behind them.
        if (Singleton<ContestSys>.Inst.NowChoose > 2)
        {
            SelectObj.transform.SetParent(RandRivalBtn.transform);
            PlayerLight.transform.SetParent(RandRoot.transform);
            PlayerLight.transform.SetSiblingIndex(0);
        }
        // SetParent keeps world position by default, so the fixed local offsets are reapplied
        // after every reparent.
        SelectObj.GetComponent<RectTransform>().anchoredPosition3D = SelectPos;
        PlayerLight.rectTransform.anchoredPosition3D = LightPos;
    }

    void ShowSelectTeam()
    {
        // Team text ids are consecutive: team index 2 gives text 20072.
        SelectTeamText.text = GText.Get(20070u + Singleton<GPlayerData>.Inst.GetNowTeam());
    }
    #endregion

    #region ExposeMethod

    public void ShowAtkCount(string str)
    {
        AtkCount.text = str;
    }

    public void ShowAtckPower(float amount)
    {
        AtkPower.fillAmount = amount;
        // A full bar (fill of 1 or more) switches the label text and shows PowerStrObj; anything
        // below hides it.
        if (amount >= 1)
        {
            AtkText.text = GText.Get(20729);
            PowerStrObj.SetActive(true);
        }
        else
        {
            AtkText.text = GText.Get(20554);
            PowerStrObj.SetActive(false);
        }
    }

    public void ShowWinStreak(byte value)
    {
        WinStreak.text = value.ToString();
        ExPoint.text = string.Format(GText.Get(20733), value);
        
    }

    public void ShowRefreshStr(bool isFree,string str)
    {
        // Exactly one of the free and cost labels is visible, and only that one receives the
        // string.
        if (isFree)
        {
            RefreshFree.gameObject.SetActive(true);
            RefreshCast.gameObject.SetActive(false);
            RefreshFree.text = str;
        }
        else
        {
            RefreshFree.gameObject.SetActive(false);
            RefreshCast.gameObject.SetActive(true);
            RefreshCast.text = str;
        }
    }

    public void ChooseRival(byte index)
    {
        // Input is ignored until ContestSys reports its models loaded. The same guard sits on
        // attack, team change, leaderboard, refresh, close and back, but not on OpenStore.
        if (!Singleton<ContestSys>.Inst.LoadModelEnd)
        {
            return;
        }
        if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(125))
        {
            return;
        }
        
        Singleton<ContestSys>.Inst.NowChoose = index;
        UpdateChoose();
    }

    public void Attack()
    {
        if (!Singleton<ContestSys>.Inst.LoadModelEnd)
        {
            return;
        }
        Singleton<ContestSys>.Inst.ContestPlay();
    }

    public void ChangeTeam()
    {
        if (!Singleton<ContestSys>.Inst.LoadModelEnd)
        {
            return;
        }
        MonoSingleton<UGUIManager>.Inst.NextPage(13, new int[] { 1, 0 } );

    }
    public void OpenLeaderboardUI()
    {
        if (!Singleton<ContestSys>.Inst.LoadModelEnd)
        {
            return;
        }
        MonoSingleton<UGUIManager>.Inst.NextPage(106, new int[] {1, 52});
    }
    public void ReFreshRival()
    {
        if (!Singleton<ContestSys>.Inst.LoadModelEnd)
        {
            return;
        }
        Singleton<ContestSys>.Inst.SendReFreshRival();
    }

    public void OpenStore()
    {
        Singleton<StoreSys>.Inst.OpenStoreUI<StoreSys.eMilitantNum>(StoreSys.eStoreUI.Militant, StoreSys.eMilitantNum.Product);
    }

    public void CloseUI()
    {
        if (!Singleton<ContestSys>.Inst.LoadModelEnd)
        {
            return;
        }
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }

    public void LastPage()
    {
        if (!Singleton<ContestSys>.Inst.LoadModelEnd)
        {
            return;
        }
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }
    #endregion

    #region Callback
    protected override void OnLoadComplete()
    {
        for (byte i = 0; i < RivaUIAy.Length; i++)
        {
            // Each closure captures its own copy; capturing the loop variable i would give every
            // button the value i has after the loop ends.
            byte index = i;
            RivaUIAy[i].Btn.onClick.AddListener(delegate () {
                ChooseRival(index);
            });
        }
        RandRivalBtn.onClick.AddListener(delegate () {
            // byte.MaxValue marks the random-rival choice, which UpdateChoose handles as any value
            // above 2.
            ChooseRival(byte.MaxValue);
        });
        mTextureCount = 0;
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            CoroutineMgr.StartCoroutineEx(ReflashUI());
        }
        else
        {
            // Undoes the notification registration and model display done by ReflashUI.
            Singleton<ContestSys>.Inst.UnResgisterNotify();
            RenderTextureManager.HideAll();
        }
    }

    protected override void OnShow(int[] pageAy)
    {
        CoroutineMgr.StartCoroutineEx(ReflashUI());
    }

    #endregion
}
