/*
 * Drives the system settings window: each toggle in SwitchAy maps by index to an ESettingSwitch
 * flag on the SettingSys singleton, and each button index maps to an ESettingBtn action.
 * OnLoadComplete has to run before anything else, because it allocates checkChange and records
 * each toggle's original local position in tagPosAy. ReSetInfo then lays the window out for Normal
 * or Simple mode, shifts the toggles from those stored positions and syncs their isOn state, with
 * isSetting making OnClick_Switch ignore the callbacks this raises. Each successful toggle flips a
 * checkChange flag, and OnClick_Close calls ClearChange to decide whether to show a message box
 * before going back a page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 界面：系统设置
/// </summary>
public class UI053_SysSetting : BaseUGUI
{
    /// <summary>
    /// BG, TitleObj and BtnObj are shown only in Normal mode, and SimpleExitBtn only in Simple
    /// mode, as ReSetInfo sets them.
    /// </summary>
    public GameObject BG;
    public GameObject TitleObj;
    public GameObject BtnObj;
    public GameObject SimpleExitBtn;
    /// <summary>
    /// ReSetInfo sizes this to 950x466 in Normal mode and 716x466 in Simple mode.
    /// </summary>
    public RectTransform ShowBG;
    /// <summary>
    /// ReSetInfo gives LeftGroup an anchored x of -288 and RightGroup an x of 52 in Normal mode; in
    /// Simple mode both shift right by 118, to -170 and 170.
    /// </summary>
    public RectTransform LeftGroup;
    public RectTransform RightGroup;
    // 切换UI
    public Toggle[] SwitchAy;

    // 审核相关设置(苹果等)
    public GameObject[] IOSCheckBtnAy;
    /// <summary>
    /// ReSetInfo shows or hides this according to SettingSys.ShowFbBindBtn.
    /// </summary>
    public GameObject FbBindBtn;
    public GameObject UserCentreBtn;

    // 显示界面时参数传递
    //page[0] = 0: page[0] 类型 0：普通界面 1：左上角按钮退出界面
    private enum ESettingShowKind
    {
        /// <summary>
        /// OnShow picks Simple only when it receives exactly one page value and that value is 1;
        /// every other case picks Normal.
        /// </summary>
        Normal = 0,
        Simple = 1,
    }

    // 记录点击标记的次数 (每次都置反)
    private bool isSetting;
    /// <summary>
    /// Holds one flag per SwitchAy entry, and each successful SetSwitch flips its flag. Toggling
    /// the same switch twice therefore returns the flag to false, and ClearChange then reports no
    /// change.
    /// </summary>
    private bool[] checkChange;

    // 显示时图片可能有偏移,记录按钮原始位置
    private Vector3[] tagPosAy;

    /// <summary>
    /// ReSetInfo sets this and uses it to pick the layout.
    /// </summary>
    private ESettingShowKind showKind;

    /// <summary>
    /// 点击收起界面(左上角按钮)
    /// </summary>
    public void OnClick_SimpleClose()
    {
        // This path closes the window without calling ClearChange, so the checkChange flags are
        // left as they are.
        MonoSingleton<UGUIManager>.Inst.CloseUI(UIID.SYSSETTING);
    }

    /// <summary>
    /// 点击界面(关闭返回)
    /// </summary>
    public void OnClick_Close()
    {
        // 修改数据未保存
        if (ClearChange())
        {
            // ClearChange both reports and resets the flags, so the next close goes straight back.
            // Both callbacks go back a page, so the box delays the return and does not cancel it.
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(
                GText.Get(20395),
                GText.Get(21527),
                (GameObject a, int b) => { MonoSingleton<UGUIManager>.Inst.LastPage(); },
                0,
                (GameObject a, int b) => { MonoSingleton<UGUIManager>.Inst.LastPage(); },
                0,
                string.Empty,
                TextAnchor.MiddleCenter
                );
            // This hides the message box's close button, leaving the box's own button as the way
            // out.
            Singleton<GMessage>.Inst.InquiryUICloseBtnHide();
        }
        else
        {
            MonoSingleton<UGUIManager>.Inst.LastPage();
        }
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    public void OnClick_Btn(int idx)
    {
        // Values with no matching case fall to default and show text 20541. None and UserCentre do
        // nothing.
        ESettingBtn typeEnum = EnumUtil.IntToEnum<ESettingBtn>(idx);
        switch (typeEnum)
        {
            case ESettingBtn.None:
                break;
            case ESettingBtn.Logout:
                Btn_Logout();
                break;
            case ESettingBtn.Announce:
                MonoSingleton<UGUIManager>.Inst.NextPage(58);
                break;
            case ESettingBtn.NewHandBook:
                Btn_NewHandBook();
                break;
            case ESettingBtn.ChangePrize:

                // If the bag is full, redeeming is refused before the serial number input opens.
                if (GFunction.CheckBagIsFull())
                {
                    Singleton<GMessage>.Inst.ShowMessage(EMessageType.SystemInfo, GText.Get(230675));
                    return;
                }

                Singleton<SerialNumberInputSys>.Inst.OpenUI(SerialNumberInputSys.eSNKind.ChangePrize);
                break;
            case ESettingBtn.ChangeBranch:
                Btn_Changeranch();
                break;
            case ESettingBtn.Quality:
                Btn_Quality();
                break;
            case ESettingBtn.Mail:
                Btn_Mail();
                break;
            case ESettingBtn.BindingFB:
                Btn_BindingFB();
                break;
            case ESettingBtn.UserCentre:
                break;
            default:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.SystemInfo, GText.Get(20541));
                break;
        }
    }

    /// <summary>
    /// 点击切换
    /// </summary>
    public void OnClick_Switch(int idx)
    {
        // ReSetInfo sets isSetting while it writes isOn. Without this guard, the toggle callbacks
        // raised by those writes would flip the settings again.
        if (isSetting)
        {
            return;
        }

        // An index outside SwitchAy is ignored.
        if (!GUtil.CheckIndex(SwitchAy, idx))
        {
            return;
        }

        // The new value is the inverse of SettingSys's current value, not of the toggle's isOn. If
        // the switch has no handled case, the toggle is forced off and text 20541 is shown.
        if (!SetSwitch((byte)idx, !GetSwitch((byte)idx)))
        {
            SwitchAy[idx].isOn = false;
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.SystemInfo, GText.Get(20541));
        }
    }

    /// <summary>
    /// 点击注销(切换账号)
    /// </summary>
    private void Btn_Logout()
    {
        Singleton<SettingSys>.Inst.Logout();
    }

    /// <summary>
    /// 点击新手指南
    /// </summary>
    private void Btn_NewHandBook()
    {
        MonoSingleton<UGUIManager>.Inst.NextPage(57);
    }

    /// <summary>
    /// 点击换线
    /// </summary>
    public void Btn_Changeranch()
    {
        // This only sends the request for branch info; this method does nothing further.
        MonoSingleton<SceneSys>.Inst.SendGetBranchInfo();

    }


    /// <summary>
    /// 点击高画质
    /// </summary>
    private void Btn_Quality()
    {
        // Shadows and effects are each inverted on their own, so if they differ before the click
        // they still differ after it. Quality follows the new shadow state.
        Singleton<SettingSys>.Inst.shadowsEnable = !Singleton<SettingSys>.Inst.shadowsEnable;
        Singleton<SettingSys>.Inst.effectEnable = !Singleton<SettingSys>.Inst.effectEnable;
        Singleton<SettingSys>.Inst.quality = Singleton<SettingSys>.Inst.shadowsEnable? EQuality.High:EQuality.Low;
        MonoSingleton<SceneSys>.Inst.SetLightShadows(Singleton<SettingSys>.Inst.shadowsEnable);
    }

    /// <summary>
    /// 点击邮箱
    /// </summary>
    private void Btn_Mail()
    {
        // The address and subject are URL-escaped so they can go into the mailto query string.
        string email = WWW.EscapeURL(GConst.Project_Email);
        string title = WWW.EscapeURL(GText.Get(230677));
        // 获得系统时间
        string data = string.Format(@"{0:yyyy/MM/dd tt hh:mm:ss}", System.DateTime.Now);
        // 获得系统信息
        string body = string.Format(GText.Get(230676),
            SystemInfo.deviceModel, SystemInfo.operatingSystem,
            Singleton<GPlayerData>.Inst.LastServerName, Singleton<GPlayerData>.Inst.ManID,
            Singleton<GPlayerData>.Inst.Name, data
        );
        body = WWW.EscapeURL(body);
        body = body.Replace("+", " ");

        string url = "mailto:" + email + "?subject=" + title + "&body=" + body;
        // This hands the mailto URL to the platform, which opens its mail client.
        Application.OpenURL(url);
    }

    /// <summary>
    /// 点击绑定FB
    /// </summary>
    private void Btn_BindingFB()
    {
        Singleton<SettingSys>.Inst.BindingFB();
    }

    /// <summary>
    /// 设置开关
    /// </summary>
    private bool SetSwitch(byte idx, bool value)
    {
        // Any index without a case returns false, including None, and then checkChange is left
        // untouched.
        bool ret = true;
        ESettingSwitch typeEnum = EnumUtil.IntToEnum<ESettingSwitch>(idx);
        switch (typeEnum)
        {
            case ESettingSwitch.Music:
                Singleton<SettingSys>.Inst.musicEnable = value;
                // Turning music on restarts the scene's audio through SceneSys; turning it off
                // stops the music.
                if (value)
                {
                    MonoSingleton<SceneSys>.Inst.PlaySceneAudio();
                }
                else
                {
                    MonoSingleton<MultimediaSys>.Inst.StopMusic();
                }
                break;
            case ESettingSwitch.Sound:
                Singleton<SettingSys>.Inst.soundEnable = value;
                break;
            case ESettingSwitch.Shadows:
                Singleton<SettingSys>.Inst.shadowsEnable = value;
                // Quality is tied to the shadow flag: High when shadows are on, Low when they are
                // off.
                Singleton<SettingSys>.Inst.quality = Singleton<SettingSys>.Inst.shadowsEnable? EQuality.High:EQuality.Low;
                MonoSingleton<SceneSys>.Inst.SetLightShadows(Singleton<SettingSys>.Inst.shadowsEnable);
                break;
            case ESettingSwitch.Effect:
                Singleton<SettingSys>.Inst.effectEnable = value;
                break;
            case ESettingSwitch.PlayerTitle:
                Singleton<SettingSys>.Inst.showPlayerTitle = value;
                break;
            case ESettingSwitch.PlayerGuild:
                Singleton<SettingSys>.Inst.showPlayerGuild = value;
                break;
            case ESettingSwitch.PlayerAsk:
                Singleton<SettingSys>.Inst.showPlayerAsk = value;
                break;
            case ESettingSwitch.Notify:
                Singleton<SettingSys>.Inst.Notify = value;
                break;
            case ESettingSwitch.PlayerShowWarrior:
                Singleton<SettingSys>.Inst.showPlayerWarrior = value;
                break;
            default:
                ret = false;
                break;
        }

        if (ret)
        {
            // Only handled switches flip their flag. checkChange has the length of SwitchAy, so
            // any index that passed the check in OnClick_Switch fits.
            checkChange[idx] = !checkChange[idx];
        }

        return ret;
    }


    private bool GetSwitch(byte idx)
    {
        // None returns false silently. Any unhandled value also returns false and shows text
        // 20541.
        bool ret = false;

        ESettingSwitch typeEnum = EnumUtil.IntToEnum<ESettingSwitch>(idx);
        switch (typeEnum)
        {
            case ESettingSwitch.None:
                break;
            case ESettingSwitch.Music:
                ret = Singleton<SettingSys>.Inst.musicEnable;
                break;
            case ESettingSwitch.Sound:
                ret = Singleton<SettingSys>.Inst.soundEnable;
                break;
            case ESettingSwitch.Shadows:
                ret = Singleton<SettingSys>.Inst.shadowsEnable;
                break;
            case ESettingSwitch.Effect:
                ret = Singleton<SettingSys>.Inst.effectEnable;
                break;
            case ESettingSwitch.PlayerTitle:
                ret = Singleton<SettingSys>.Inst.showPlayerTitle;
                break;
            case ESettingSwitch.PlayerGuild:
                ret = Singleton<SettingSys>.Inst.showPlayerGuild;
                break;
            case ESettingSwitch.PlayerAsk:
                ret = Singleton<SettingSys>.Inst.showPlayerAsk;
                break;
            case ESettingSwitch.Notify:
                ret = Singleton<SettingSys>.Inst.Notify;
                break;
            case ESettingSwitch.PlayerShowWarrior:
                ret = Singleton<SettingSys>.Inst.showPlayerWarrior;
                break;
            default:
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.SystemInfo, GText.Get(20541));
                break;
        }

        return ret;
    }

    /// <summary>
    /// 重置窗口信息
    /// </summary>
    private void ReSetInfo(ESettingShowKind kind)
    {
        showKind = kind;
        BG.SetActive(showKind == ESettingShowKind.Normal);
        TitleObj.SetActive(showKind == ESettingShowKind.Normal);
        BtnObj.SetActive(showKind == ESettingShowKind.Normal);
        SimpleExitBtn.SetActive(showKind == ESettingShowKind.Simple);


        // The Normal width is 950 and the Simple width is 716. The groups and toggles shift right
        // by addPos: 0 in Normal mode and 118 in Simple mode.
        ShowBG.sizeDelta = new Vector2(showKind == ESettingShowKind.Normal ? 950 : 716, 466);
        float addPos = showKind == ESettingShowKind.Normal ? 0 : 118;

        LeftGroup.anchoredPosition = new Vector2(-288 + addPos, -32);
        RightGroup.anchoredPosition = new Vector2(52 + addPos, -32);

        // This stays set until the loop ends, so OnClick_Switch ignores every isOn write below.
        isSetting = true;
        for (byte i = 0; i < SwitchAy.Length; i++)
        {
            if (SwitchAy[i])
            {
                // The offset is applied to the position stored by OnLoadComplete, so repeated
                // calls don't add up. For example, a toggle at x=100 goes to 218 in Simple mode
                // and back to 100 in Normal mode.
                SwitchAy[i].transform.localPosition = new Vector3(tagPosAy[i].x + addPos, tagPosAy[i].y, tagPosAy[i].z);
                // Null entries are skipped, and each non-null toggle takes its value from
                // SettingSys through GetSwitch.
                SwitchAy[i].isOn = GetSwitch(i);
            }
        }
        isSetting = false;

        if (null != IOSCheckBtnAy)
        {
            // These buttons are hidden while PurchaseSys.IOSSubmittal is true.
            var isShow = !Singleton<PurchaseSys>.Inst.IOSSubmittal;
            for (int i = 0; i < IOSCheckBtnAy.Length; i++)
            {
                IOSCheckBtnAy[i].SetActive(isShow);
            }
        }
        
        bool isShowFBBind = Singleton<SettingSys>.Inst.ShowFbBindBtn();
        FbBindBtn.SetActive(isShowFBBind);
    }

    /// <summary>
    /// 清除各项标记
    /// </summary>
    private bool ClearChange()
    {
        // This returns true if any flag was set, and it always resets every flag to false, so
        // calling it also consumes the changes.
        bool ret = false;

        for (int i = 0; i < checkChange.Length; i++)
        {
            if (checkChange[i])
            {
                ret = true;
            }

            checkChange[i] = false;
        }

        return ret;
    }
    private void Update()
    {
        // This pumps FBManager every frame while the component is active.
        Singleton<FBManager>.Inst.FBUpdate();
    }
    protected override void OnLoadComplete()
    {
        // 初始化用
        checkChange = new bool[SwitchAy.Length];

        tagPosAy = new Vector3[SwitchAy.Length];
        for (int i = 0; i < SwitchAy.Length; i++)
        {
            if (SwitchAy[i])
            {
                tagPosAy[i] = SwitchAy[i].transform.localPosition;
            }
            else
            {
                // Null toggle slots get zero, and ReSetInfo skips those slots.
                tagPosAy[i] = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// 窗口打开
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        // When hidden, nothing is reset. Pending checkChange flags stay until ClearChange runs.
        if (isShow)
        {
            ReSetInfo(ESettingShowKind.Normal);
        }
    }

    protected override void OnShow(int[] pageAy)
    {
        // For example, {1} gives Simple, while {0}, {1, 0} or an empty array gives Normal.
        if (pageAy.Length == 1 && pageAy[0] == 1)
        {
            ReSetInfo(ESettingShowKind.Simple);
        }
        else
        {
            ReSetInfo(ESettingShowKind.Normal);
        }
    }

    public override string ResName { get { return "UI053"; } }
}
