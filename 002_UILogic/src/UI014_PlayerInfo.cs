/*
 * Drives the player info panel: it fills in name, level with an experience percentage, UID, arms
 * and rank, loads a background texture and renders the lead warrior's model. The same panel hosts
 * one key-in page that is reused for three edits: battle win/loss talk, a paid player rename and a
 * guild rename. ShowKeyInPage stores the chosen mode in mKeyInType, and KeyInPageYes and
 * KeyInPageCancel read that field to decide what to send and how to close. So ShowKeyInPage must
 * run before either button handler. OnShow picks the entry point: page 0 or 1 opens the info view,
 * and page 2 opens the guild rename directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI014_PlayerInfo : BaseUGUI
{
    /// <summary>
    /// Passed as the second argument of GSocket.SendMsg when KeyInPageYes sends a guild rename.
    /// </summary>
    private const int GuildChangeNameSubId = 34;

    // Text
    public Text mName, mLv, mUID, mArm, mOfRank;

    // Model
    public Transform mModelPos;
    public RawImage mTexture;

    // KeyIn
    public GameObject mInfoPage, mKeyInPage, mBtnYes, mBtnCancel, mBtnRandom;
    public Text mShowText, mKeyInTitle;
    public InputField mInput1, mInput2;
    public Text mInputBaseStr1, mInputBaseStr2, mChangeTitle;
    /// <summary>
    /// Scratch reference that ShowKeyInPage reuses for three different RectTransforms in turn.
    /// </summary>
    RectTransform rc;

    // 輸入頁面類型
    private eKeyInPage mKeyInType;
    private enum eKeyInPage
    {
        BattleTalk,
        ChangeName,
        ChangeLegionName,
    }

    // 顯示輸入頁面
    void ShowKeyInPage(eKeyInPage type)
    {
        mKeyInType = type;

        mKeyInPage.SetActive(true);
        // These per-mode heights are applied after the switch to mInput1 and to both buttons. For
        // example, ChangeLegionName uses 40 and -60 because its hint text and second input are
        // hidden.
        float yes_cancel_y = 0, input_y = 0;

        switch (mKeyInType)
        {
            case eKeyInPage.BattleTalk:
                mKeyInTitle.text        = GText.Get(20821);     //攻防宣言
                mShowText.gameObject.SetActive(true);
                mShowText.fontSize      = 26;
                mShowText.rectTransform.anchoredPosition = new Vector2(0, -55);
                mShowText.rectTransform.sizeDelta        = new Vector2(360, 100);
                mShowText.text          = GText.Get(21326);     //攻防宣言:未審核的宣言將會過濾
                mChangeTitle.text       = GText.Get(20822);     //攻防宣言
                mInputBaseStr1.text     = string.Empty;
                mInputBaseStr2.text     = string.Empty;
                // This limit matches the 20-character check in KeyInPageYes. Only mInput1 gets a
                // limit here, so mInput2 is bounded only by that check.
                mInput1.characterLimit  = 20;
                mInput1.text            = Singleton<GPlayerData>.Inst.BattleWinTalk;
                mInput2.text            = Singleton<GPlayerData>.Inst.BattleLossTalk;
                mInput2.gameObject.SetActive(true);
                mBtnRandom.SetActive(false);
                input_y = 70;
                yes_cancel_y = -110;
                break;

            case eKeyInPage.ChangeName:
                mKeyInTitle.text        = GText.Get(21329);     //Change Name
                mShowText.gameObject.SetActive(true);
                mShowText.fontSize      = 26;
                mShowText.rectTransform.anchoredPosition = new Vector2(0, -20);
                mShowText.rectTransform.sizeDelta        = new Vector2(360, 100);
                {
                    // GoChangeName opens this page only after its price query succeeds, so the
                    // next price is read here from UIConsumeSys.
                    uint price  = Singleton<UIConsumeSys>.Inst.GetUIConsumerNextPrice(EUISell.ChangeName);
                    mShowText.text = string.Format(GText.Get(21327), price, Singleton<GPlayerData>.Inst.FakeMoney);//需要花費%d鑽石 目前擁有%d鑽石
                }
                mChangeTitle.text       = GText.Get(21330);     //Change Name
                mInputBaseStr1.text     = Singleton<GPlayerData>.Inst.Name;
                mInput1.characterLimit  = 7;
                mInput1.text            = string.Empty;
                mInput2.gameObject.SetActive(false);
                mBtnRandom.SetActive(true);
                input_y = 70;
                yes_cancel_y = -110;
                break;

            case eKeyInPage.ChangeLegionName:
                // This is the only mode that hides the info page, which is why cancelling it goes
                // back a page instead of just closing the key-in page.
                mInfoPage.SetActive(false);
                mKeyInTitle.text        = GText.Get(210631);    //Change Name
                mShowText.gameObject.SetActive(false);
                mChangeTitle.text       = GText.Get(210220);    //Change Name
                mInput1.characterLimit  = 7;
                mInput1.text            = MonoSingleton<PlayerManager>.Inst.Self.RoleController.GuildName;
                mInput2.gameObject.SetActive(false);
                mBtnRandom.SetActive(false);
                input_y = 40;
                yes_cancel_y = -60;
                break;
        }

        // Runs for every mode. If mKeyInType matched no case, both heights stay 0.
        rc = mInput1.GetComponent<RectTransform>();
        rc.anchoredPosition = new Vector2(rc.anchoredPosition.x, input_y);
        rc = mBtnYes.GetComponent<RectTransform>();
        rc.anchoredPosition = new Vector2(rc.anchoredPosition.x, yes_cancel_y);
        rc = mBtnCancel.GetComponent<RectTransform>();
        rc.anchoredPosition = new Vector2(rc.anchoredPosition.x, yes_cancel_y);
    }

    // 宣言
    public void SetBattleTalk()
    {
        ShowKeyInPage(eKeyInPage.BattleTalk);
    }

    // 英雄
    public void GoRoleInfoUI()
    {
        Singleton<WarriorSys>.Inst.SetNowRoleIdx(0);
        Singleton<WarriorSys>.Inst.UpdateWarriorList(WarriorSys.ShowAptKind.All, WarriorSys.ShowKind.All, WarriorSys.OutListKind.Normal);
        MonoSingleton<UGUIManager>.Inst.NextPage((int)eGoodPage.RoleInfo);
    }

    // 隊長
    public void GoClassUI()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage((int)eGoodPage.RoleSkill);
    }

    // 聯盟介紹
    public void GoSoulUI()
    {
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Hint, GText.Get(20541));
    }

    // 世界帝國
    public void GoNationUI()
    {
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Hint, GText.Get(20541));
    }

    // 更改聯盟名稱
    public void GoChangeLegionName()
    {
        ShowKeyInPage(eKeyInPage.ChangeLegionName);
    }

    // 更改名稱
    public void GoChangeName()
    {
        // Queries the rename offer first. The key-in page opens only when the callback reports
        // success, and nothing happens on failure.
        Singleton<UIConsumeSys>.Inst.Send_UIQuery(EUISell.ChangeName,
            (bool success, EUISell[] id) =>
            {
                if (success)
                    ShowKeyInPage(eKeyInPage.ChangeName);
            }, false);
    }

    // 更改名稱隨機產生一個名字
    public void GoRandomName()
    {
        mInput1.text = GFunction.GetRandomName(Singleton<GPlayerData>.Inst.Sex);
    }

    // 輸入頁面確認
    public void KeyInPageYes()
    {
        string name = string.Empty;
        string teamname = string.Empty;

        switch (mKeyInType)
        {
            case eKeyInPage.BattleTalk:
                // Reads the InputField's displayed Text component rather than InputField.text.
                name    = mInput1.textComponent.text;
                teamname= mInput2.textComponent.text;

                // Both lines must be 1 to 20 characters long. On failure a hint is shown, nothing
                // is sent and the page stays open.
                if (name.Length > 20 || string.IsNullOrEmpty(name) || teamname.Length > 20 || string.IsNullOrEmpty(teamname))
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.Hint, GText.Get(21486));     //輸入名稱的長度不對
                    break;
                }

                // If a dirty word is found, nothing is sent.
                if (GText.CheckHaveDirtyWord(name, teamname)) break;

                // Strings are queued in TPacket before SendMsg sends them, win talk first and then
                // loss talk, in the order of mInput1 and mInput2.
                TPacket.PushString(name);
                TPacket.PushString(teamname);
                GSocket.SendMsg((int)eActionHome.UPDATE_BATTLE_TAKE, (int)eResultID.UPDATE_OK, true);
                break;

            case eKeyInPage.ChangeName:
                name = mInput1.textComponent.text;
                // If CheckPlayCreatName rejects the name, nothing is sent.
                if (!GText.CheckPlayCreatName(name)) break;

                TPacket.PushString(name);
                // Moves the pushed name into TPacket.TempBuf, which becomes the payload of the
                // consume request. ChangeNameResult receives the outcome.
                TPacket.SendBufToTemp();
                Singleton<UIConsumeSys>.Inst.Send_UIConsume(EUISell.ChangeName, TPacket.TempBuf, ChangeNameResult);
                break;

            case eKeyInPage.ChangeLegionName:
                // The guild name is sent without any length or word check in this method.
                name = mInput1.textComponent.text;

                TPacket.PushString(name);
                GSocket.SendMsg((int)eActionGuild.GUILD_CHANGE_NAME, GuildChangeNameSubId, true);
                break;
        }
    }

    // 輸入頁面取消
    public void KeyInPageCancel()
    {
        // The two modes that leave the info page underneath just hide the key-in page. The guild
        // rename leaves the panel through LastPage.
        switch(mKeyInType)
        {
            case eKeyInPage.BattleTalk:
            case eKeyInPage.ChangeName:
                mKeyInPage.SetActive(false);
                break;

            case eKeyInPage.ChangeLegionName:
                MonoSingleton<UGUIManager>.Inst.LastPage();
                break;
        }
    }

    // Close
    public void CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

    // 讀取更改名稱做更動
    public void ChangeNameResult(bool success, EUISell id)
    {
        // Refreshes only when the consume succeeded and was for ChangeName, and UpdateUI also
        // closes the key-in page.
        if (success && id == EUISell.ChangeName)
            UpdateUI();
    }

    // 讀取資料並顯示
    public void UpdateUI()
    {
        mInfoPage.SetActive(true);
        mKeyInPage.SetActive(false);
        
        LoadTexture();

        // Level, experience, officer and model all come from warrior slot 0.
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(0);
        sWarriorType war = Singleton<GData>.Inst.GetWarriorData(man.ID);

        float exp = man.Level.Exp;
        float maxExp = Singleton<GData>.Inst.GetPrestigeExpData(man.Level.Lv).Prestige;
        // Truncated to an int. For example, exp 150 with a maxExp of 600 gives 25.
        int exp_per = (int)(((exp)/maxExp) * (float)100);

        mName.text  = Singleton<GPlayerData>.Inst.Name;
        mLv.text    = string.Format(GText.Get(20757), man.Level.Lv, exp_per);
        mUID.text   = Singleton<GPlayerData>.Inst.ManID.ToString();
        mArm.text   = GFunction.GetArmsStr(Singleton<GPlayerData>.Inst.Arms);
        // Officer value 1 is used as the rank key unchanged. Any other value is mapped through
        // GetWarRank with the job and a player flag.
        ushort offic = 0;
        if (man.Officer == 1)
            offic = man.Officer;
        else
            offic = GFunction.GetWarRank(war.Job, man.Officer, GFunction.CheckIsPlayer(man.ID));
        // Officer 0 shows fixed text 69510 instead of a rank lookup, even though offic was still
        // computed.
        mOfRank.text = man.Officer == 0 ? GText.Get(69510) : GText.Get(Singleton<GData>.Inst.GetRankData(offic).StringNum);

        // Renders warrior slot 0 at mModelPos using render index 0.
        CoroutineMgr.StartCoroutineEx(ShowModel(0, mModelPos, 0));
    }

    IEnumerator ShowModel(byte manIdx, Transform trans, int index)
    {
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(manIdx);
        sWarriorType war = Singleton<GData>.Inst.GetWarriorData(man.ID);
        // EvoModule is indexed by EvoLevel.Lv - 1, so evolution levels start at 1.
        ushort ID = war.EvoModule[man.EvoLevel.Lv - 1];

        Appearance apperance;
        // An ID of 0 means there is no evolution model, so a default appearance is built from the
        // warrior's sex with the Assassin career.
        if (ID != 0)
            apperance = new Appearance((uint)ID, war, man.EvoLevel.Lv - 1);
        else
            apperance = new Appearance(0, (EGender)war.Sex, ECareer.Assassin);

        // The coroutine ends only after RenderTextureManager finishes showing the model.
        yield return CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(index, trans, apperance));
    }

    protected override void OnShow(bool isShow)
    {
        // Ignores isShow and always routes to page 1, which is the info view.
        OnShow(new int[1] { 1 });
    }

    protected override void OnShow(int[] pageAy)
    {
        // Exactly one page value is expected, and anything else closes the UI. Values other than
        // 0, 1 and 2 do nothing.
        if (pageAy.Length != 1)
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(UINum, true);
            return;
        }

        switch(pageAy[0])
        {
            case 0:
            case 1:
                MonoSingleton<UGUIManager>.Inst.SetUILayer(UINum, EUILayer.High);

                UpdateUI();

                PlayAudio();
                break;

            case 2:
                // Guild rename uses a higher layer. The info page is activated here and then
                // hidden again by ShowKeyInPage.
                MonoSingleton<UGUIManager>.Inst.SetUILayer(UINum, EUILayer.Higher);

                mInfoPage.SetActive(true);
                mKeyInPage.SetActive(false);

                ShowKeyInPage(eKeyInPage.ChangeLegionName);
                break;
        }
    }

    private void LoadTexture()
    {
        // Loads texture "T_009" into mTexture. UpdateUI calls this on every refresh.
        TextureManager.Load("T_009", mTexture);
    }

    private void PlayAudio()
    {
        sSaveMan man = Singleton<GPlayerData>.Inst.GetWarrior(0);
        MonoSingleton<MultimediaSys>.Inst.PlayWarriorTalking(man.ID, 0);
    }

    public override string ResName
    {
        // Resource name "UI014" under which this UI is identified.
        get { return "UI014"; }
    }
}
