/*
 * Runs a two-step role creation screen: a character panel for name, sex and arms, then a pet panel
 * for choosing a pet before the role is sent to LoginManager. Each click turns the toggle groups
 * into small byte kinds and passes them to the shared CreateSceneSys singleton. While its animator
 * is playing, sex and pet changes are stored in showSex and showPet, and panel switches only set
 * mWaitStateChange. Showing the UI resets every toggle, loads the create scene and opens an
 * animation window through LockTime. Update keeps BtnChangeAni disabled until server time reaches
 * that lock.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// create role ugui.
/// 创建角色UGUI
/// </summary>
public class UI102_CreateRole : BaseUGUI {
    /// <summary>
    /// TopPos is paired with DownPos by default, and with DownPos2 when pet kind 1 or 2 is
    /// selected. Each pair, with the eases and times below, goes to CreateSceneSys.SetValue.
    /// </summary>
    public Vector3 TopPos = new Vector3(-0.44f, 0.00f, -0.25f);
    public Vector3 DownPos = new Vector3(-0.44f, -5.00f, -0.25f);
    public Vector3 DownPos2 = new Vector3(-1.75f, -6.5f, -0.25f);

    public DG.Tweening.Ease ExitEase = DG.Tweening.Ease.Linear;
    public DG.Tweening.Ease InEase = DG.Tweening.Ease.Linear;
    public float SpendTime = 0.5f;
    public float ShowWaterTime = 0.75f;

    public InputField PlayerName;
    public Toggle MaleToggle;
    public Toggle FemaleToggle;

    public Toggle Arms1Toggle;
    public Toggle Arms2Toggle;
    public Toggle Arms3Toggle;
    /// <summary>
    /// A toggle's index here is the pet kind. PetInfoTxtIdAy is read with the same index, so it
    /// needs at least as many entries as this array, or the lookup throws.
    /// </summary>
    public Toggle[] PetToggleAy;

    public UnityEngine.UI.Button BtnChangeAni;

    public Text ArmsText;

    public GameObject quickLoginInfoObj;

    public Text quickLoginInfoText;

    public Text TxtPetInfo;

    public GameObject PnlChara;
    public GameObject PnlPet;

    public uint[] PetInfoTxtIdAy;
    /// <summary>
    /// GetArmsKind returns this when no arms toggle is on, and OnClick_OK then refuses to send the
    /// role.
    /// </summary>
    private const byte KIND_ERROR = 255;

    #region member method

    /// <summary>
    /// change sex.
    /// 点击 更换性别的回调
    /// </summary>
    public void OnClick_Sex() {
        // While an animation plays, the wanted sex is only recorded in showSex instead of being
        // applied at once.
        if (MonoSingleton<CreateSceneSys>.Inst.AnimatorIsPlaying)
            MonoSingleton<CreateSceneSys>.Inst.showSex = GetSexKind();
        else
            MonoSingleton<CreateSceneSys>.Inst.ChangeSex(GetSexKind());
    }
    /// <summary>
    /// 点击 更换宠物的回调
    /// </summary>
    public void OnClick_Pet() {
        byte currNum = GetPetKind();
        // For example, pet kind 2 uses DownPos2, while kinds 0 and 3 fall to the default branch
        // and use DownPos.
        switch (currNum) {
            case 1:
            case 2:
                MonoSingleton<CreateSceneSys>.Inst.SetValue(this.TopPos, this.DownPos2, ExitEase, InEase, SpendTime, ShowWaterTime);
                break;
            default: {
                    MonoSingleton<CreateSceneSys>.Inst.SetValue(this.TopPos, this.DownPos, ExitEase, InEase, SpendTime, ShowWaterTime);
                }
                break;
        }
        TxtPetInfo.text = GText.Get(PetInfoTxtIdAy[currNum]);
        if (MonoSingleton<CreateSceneSys>.Inst.AnimatorIsPlaying)
            MonoSingleton<CreateSceneSys>.Inst.showPet = currNum;
        else
            MonoSingleton<CreateSceneSys>.Inst.ChangePet(currNum);
    }

    /// <summary>
    /// random button clicked
    /// 点击随机按钮的回调
    /// </summary>
    public void OnClick_RandomName() {
        this.PlayerName.text = GFunction.GetRandomName(GetSexKind());
    }

    #region Use Anime Function

    /// <summary>
    /// Kinds map to animations as follows: Arms1 gives 0 and Attack1, Arms2 gives 2 and Attack3,
    /// Arms3 gives 1 and Attack2. KIND_ERROR matches no case, so nothing plays and ArmsText stays
    /// unchanged.
    /// </summary>
    private void ShowArmsAnime() {
        switch (GetArmsKind()) {
            case 0:
                MonoSingleton<CreateSceneSys>.Inst.PlayAni(EPlayAniType.Attack1);
                ArmsText.text = GText.Get(20539);
                break;
            case 1:
                MonoSingleton<CreateSceneSys>.Inst.PlayAni(EPlayAniType.Attack2);
                ArmsText.text = GText.Get(20538);
                break;
            case 2:
                MonoSingleton<CreateSceneSys>.Inst.PlayAni(EPlayAniType.Attack3);
                ArmsText.text = GText.Get(20540);
                break;
        }
    }

    #endregion Use Anime Function

    /// <summary>
    /// Random ANIMATION button
    /// 点击随机按钮的回调
    /// </summary>
    public void OnClick_RandomAnime() {
        // A 0.9 second lock from server time is set only when no animation window is open. Update
        // then disables BtnChangeAni until the lock passes. A random animation still plays on
        // every call.
        if (!MonoSingleton<CreateSceneSys>.Inst.isShowAni) {
            MonoSingleton<CreateSceneSys>.Inst.LockTime = Singleton<GData>.Inst.ServerDateTime.AddSeconds(0.9f);
            MonoSingleton<CreateSceneSys>.Inst.isShowAni = true;
            MonoSingleton<MultimediaSys>.Inst.PlayRandomRole(MonoSingleton<CreateSceneSys>.Inst.isShowAni);
        }
        // Random.Range with int arguments excludes the upper bound, so it yields 0 to 2 and the
        // default branch is not reached.
        switch (Random.Range(0, 3)) {
            case 0://ATK_NORMAL:
                MonoSingleton<CreateSceneSys>.Inst.PlayAni(EPlayAniType.Attack1);
                break;
            case 1://ATK_ARMS:
                MonoSingleton<CreateSceneSys>.Inst.PlayAni(EPlayAniType.Attack2);
                break;
            case 2://SPECIAL:
                MonoSingleton<CreateSceneSys>.Inst.PlayAni(EPlayAniType.Attack3);
                break;
            default:
                MonoSingleton<CreateSceneSys>.Inst.PlayAni(EPlayAniType.Attack1);
                break;
        }
    }

    /// <summary>
    /// get the kind of arms.
    /// 获得武器的类型
    /// </summary>
    /// <returns></returns>
    public byte GetArmsKind() {
        // The toggles are checked in order and the first one that is on wins. Arms2 returns 2 and
        // Arms3 returns 1, and this kind is what SendCreateRole and ShowArmsAnime receive.
        if (this.Arms1Toggle.isOn)
            return 0;
        if (this.Arms2Toggle.isOn)
            return 2;
        if (this.Arms3Toggle.isOn)
            return 1;
        return KIND_ERROR;
    }

    /// <summary>
    /// get the kind of sex.
    /// 获得性别
    /// </summary>
    private byte GetSexKind() {
        // Any state other than male being on gives 1, including when neither toggle is on.
        if (this.MaleToggle.isOn)
            return 0;
        return 1;
    }

    /// <summary>
    /// 获得宠物的类型
    /// </summary>
    public byte GetPetKind() {
        // If no pet toggle is on, kind 0 is returned; otherwise the lowest index that is on.
        byte index = 0;
        for (byte i = 0; i < this.PetToggleAy.Length; i++) {
            if (PetToggleAy[i].isOn) {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// reset to default value
    /// 重置为默认值
    /// </summary>
    private void ResetToggle() {
        // Restores the defaults: male, Arms1 and pet 0 selected, the character panel shown and the
        // pet panel hidden. TxtPetInfo is only refreshed if the first pet toggle exists.
        MonoSingleton<CreateSceneSys>.Inst.showSex = 0;
        if (MaleToggle) {
            MaleToggle.gameObject.SetActive(true);
            MaleToggle.isOn = true;
            MaleToggle.Select();
        }
        if (FemaleToggle) {
            FemaleToggle.gameObject.SetActive(true);
            FemaleToggle.isOn = false;
        }

        if (this.PnlChara != null)
        {
            this.PnlChara.SetActive(true);
        }

        if (Arms1Toggle) {
            Arms1Toggle.isOn = true;
            Arms1Toggle.Select();
        }
        if (Arms2Toggle)
            Arms2Toggle.isOn = false;
        if (Arms3Toggle)
            Arms3Toggle.isOn = false;

        for (int i = 0; i < PetToggleAy.Length; i++) {
            if (PetToggleAy[i]) {
                if (i == 0) {
                    PetToggleAy[i].isOn = true;
                    PetToggleAy[i].Select();
                    TxtPetInfo.text = GText.Get(PetInfoTxtIdAy[i]);
                }
                else
                    PetToggleAy[i].isOn = false;
            }
        }
        PnlPet.SetActive(false);
    }

    /// <summary>
    /// The login scene is cleared before the create scene loads with the default DownPos pair.
    /// </summary>
    private void ShowCreateScene()
    {
        MonoSingleton<LoginSceneSys>.Inst.Clear();
        MonoSingleton<CreateSceneSys>.Inst.SetValue(TopPos, DownPos, ExitEase, InEase, SpendTime, ShowWaterTime);
        MonoSingleton<CreateSceneSys>.Inst.LoadCreateScene();
    }

    /// <summary>
    /// OnClick_Next.
    /// 点击了下一步的回调
    /// </summary>
    public void OnClick_Next() {
        // An invalid name clears the field and keeps the player on the character panel.
        if (!GText.CheckPlayCreatName(this.PlayerName.text))
        {
            this.PlayerName.text = "";
            return;
        }

        if (MonoSingleton<CreateSceneSys>.Inst.AnimatorIsPlaying)
        {
            // While animating, the request is only flagged in mWaitStateChange; the panels are not
            // switched here.
            MonoSingleton<CreateSceneSys>.Inst.mWaitStateChange = true;
        }
        else
        {
            if (this.PnlChara != null)
            {
                this.PnlChara.SetActive(false);
            }
            if (this.PnlPet != null)
            {
                this.PnlPet.SetActive(true);
            }
            // Applies the current pet selection, with its positions and info text, as the pet
            // panel opens.
            OnClick_Pet();
            MonoSingleton<CreateSceneSys>.Inst.mState = CreateSceneSys.eState.Pet;
        }
    }
    /// <summary>
    /// 点击了宠物界面的返回按钮
    /// </summary>
    public void OnClick_Back()
    {
        if (MonoSingleton<CreateSceneSys>.Inst.AnimatorIsPlaying)
        {
            MonoSingleton<CreateSceneSys>.Inst.mWaitStateChange = true;
        }
        else
        {
            if (this.PnlChara != null)
            {
                this.PnlChara.SetActive(true);
            }
            if (this.PnlPet != null)
            {
                this.PnlPet.SetActive(false);
            }
            // The default DownPos pair is restored before the sex is reapplied, since the pet
            // panel may have switched to DownPos2.
            MonoSingleton<CreateSceneSys>.Inst.SetValue(TopPos, DownPos, ExitEase, InEase, SpendTime, ShowWaterTime);
            OnClick_Sex();
            MonoSingleton<CreateSceneSys>.Inst.mState = CreateSceneSys.eState.Sex;
        }
    }

    /// <summary>
    /// 点击了宠物界面的OK按钮
    /// </summary>
    public void OnClick_OK()
    {
        byte kindSex = GetSexKind();
        byte kindArms = GetArmsKind();
        byte kindPet = GetPetKind();

        // Arms are validated first. The name is checked again here as well as in OnClick_Next, and
        // an invalid name is cleared without sending.
        if (kindArms == KIND_ERROR) {
            Singleton<GMessage>.Inst.ShowMessage(EMessageType.ColorPrint, "Not Choose Arms");
            return;
        }
        if (!GText.CheckPlayCreatName(this.PlayerName.text))
        {
            this.PlayerName.text = "";
            return;
        }
        Singleton<LoginManager>.Inst.SendCreateRole(PlayerName.text, kindSex, kindArms, kindPet);
    }

    public void ShowQuickLoginInfo(bool isShow)
    {
        this.quickLoginInfoObj.SetActive(isShow);
        if (isShow) {
            // Builds three lines of text: a localized label with the account, a localized label
            // with the password, and a closing localized text.
            this.quickLoginInfoText.text = GText.Get(20296) + "：" + Singleton<LoginManager>.Inst.mNomalAcc + "\n" + GText.Get(20298) + "：" + Singleton<LoginManager>.Inst.mNomalPwd + "\n" +
                GText.Get(21396);
            Singleton<LoginManager>.Inst.DoTakePhoto();
        }
           
    }

    #endregion member method

    private void Update()
    {       
        // A result of zero or less means LockTime is at or before server time. isShowAni is then
        // cleared on every frame and the button is re-enabled.
        if (System.DateTime.Compare(MonoSingleton<CreateSceneSys>.Inst.LockTime, Singleton<GData>.Inst.ServerDateTime) <= 0)
        {
            MonoSingleton<CreateSceneSys>.Inst.isShowAni = false;
            if (!BtnChangeAni.enabled)
                BtnChangeAni.enabled = true;
        }
        // While a window is open, the button stays disabled, so repeated clicks cannot extend the
        // lock.
        if (MonoSingleton<CreateSceneSys>.Inst.isShowAni && BtnChangeAni.enabled)
            BtnChangeAni.enabled = false;
    }

    /// <summary>
    /// called when loaded complete the UI res.
    /// 资源加载UI完成后调用
    /// </summary>
    protected override void OnLoadComplete() {
        ResetToggle();
    }

    /// <summary>
    /// called when show or hide the UI.
    /// 显示或隐藏的时候调用
    /// </summary>
    protected override void OnShow(bool show) {
        if (show) {
            // Runs in a fixed order: clear the name, hide the quick login info, reset the toggles,
            // play the arms animation for the default Arms1, then load the scene.
            this.PlayerName.text = string.Empty;
            ShowQuickLoginInfo(false);
            ResetToggle();
            ShowArmsAnime();
            ShowCreateScene();
            MonoSingleton<MultimediaSys>.Inst.PlayAudio(4001, MultimediaSys.PlayMode.PlayOneShot, 1);

            // 创角界面显示随机一会动作
            MonoSingleton<CreateSceneSys>.Inst.LockTime = Singleton<GData>.Inst.ServerDateTime.AddSeconds(4.5);
            // Opens a 4.5 second window on show, longer than the 0.9 seconds a click sets. Until
            // it passes, OnClick_RandomAnime does not renew the lock, and Update keeps
            // BtnChangeAni disabled.
            MonoSingleton<CreateSceneSys>.Inst.isShowAni = true;
        }
    }

    public override string ResName
    {
        get
        {
            // The resource name this UI reports through the overridden ResName property.
            return "UI102";
        }
    }
}
