/*
 * Lets the player pick one of the classes in ClassInfoAy and request a class change.
 * ClassModelNoAy maps the player's sex and a class number to a warrior, whose name, biography, job
 * icon, skill icons and model are shown. ClassStarNoAy supplies that class's star sprites.
 * OnClick_Class stores the selection in mSelClass, toggles each entry's mask and highlight, and
 * calls ResetClassInfo, which also fills mSkillNoAy for the skill hints. Confirming asks to remove
 * the weapon first when character 0's first item slot is not 65535; otherwise it sends the change
 * with mSelClass + 1.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public partial class UI132_ChangeClass : BaseUGUI
{
    [Serializable]
    public class ClassSelModel
    {
        public Text Name;
        public Image SImage;
        public Image Mask;
        public Image SLight;
    }

    #region 常數
    /// <summary>
    /// Rows are the player's sex and columns the class index, so sex 1 with class 2 gives warrior
    /// ID 9.
    /// </summary>
    private readonly ushort[,] ClassModelNoAy = new ushort[,] { { 3, 4, 5, 6 }, { 7, 8, 9, 10 } };//[性別][兵種編號]
    /// <summary>
    /// Rows are the class index and columns the star slot, and each value becomes a sprite name, so
    /// class 0, star 0 gives "bk252".
    /// </summary>
    private readonly ushort[,] ClassStarNoAy = new ushort[,]  { { 252, 257, 254, 251, 251 }, 
                                                                { 257, 252, 251, 251, 256 },
                                                                { 257, 251, 253, 251, 254 },
                                                                { 251, 252, 253, 256, 253 }}; //[兵種編號][星等]
    #endregion
    #region 顯示對象
    public Image ClassItem;
    public Text ClassName;
    public Text ClassMsg;
    public RawImage ClassLight;
    public Transform ClassModelPos;

    public Image[] StarAy;
    public Image[] SkillAy;

    public ClassSelModel[] ClassInfoAy;
    #endregion

    /// <summary>
    /// Set when this panel sends a weapon removal, so that Rec_RemoveWeapan shows its tip only for
    /// that request.
    /// </summary>
    bool mRemoveWeapan = false;

    /// <summary>
    /// -1 means no class is selected, so the first OnClick_Class call never returns early. It is
    /// set back to -1 when the panel hides.
    /// </summary>
    int mSelClass = -1;
    sWarriorType mWarrior = new sWarriorType();
    sSkillType mSkill = new sSkillType();
    /// <summary>
    /// Skill IDs behind the SkillAy icons, filled by ResetClassInfo and read by OnClick_Skill.
    /// </summary>
    ushort[] mSkillNoAy = new ushort[5];

    #region 按鈕事件
    public void OnClick_CloseUI()
    {
        MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
    }
    
    public void OnClick_Skill(int idx)
    {
        // Indexes outside mSkillNoAy are ignored.
        if (!GUtil.CheckIndex(mSkillNoAy, idx))
        {
            return;
        }
        Singleton<WarriorSys>.Inst.ShowSkillHint(0, mSkillNoAy[idx], 1);
    }

    public void OnClick_Class(int idx)
    {
        // Clicking the class that is already selected does nothing, so the model is not loaded
        // again.
        if (mSelClass == idx)
        {
            return;
        }
        mSelClass = idx;
        for (int i = 0; i < ClassInfoAy.Length; i++)
        {
            ClassInfoAy[i].Mask.gameObject.SetActive(mSelClass != i);
            ClassInfoAy[i].SLight.gameObject.SetActive(mSelClass == i);
        }
        ResetClassInfo();
    }

    public void OnClick_ChangeClass()
    {
        // When character 0's first item slot holds something other than 65535, the dialog's button
        // calls RemoveWeapan instead of SendChange.
        if (Singleton<GPlayerData>.Inst.GetManTemp(0).ItemAy[0] != 65535)
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(21495), GText.Get(21507), null, (byte)0, RemoveWeapan, 0, GText.Get(20001), TextAnchor.MiddleCenter);
        }
        else
        {
            Singleton<GMessage>.Inst.ShowMessageBoxByOneBtn(GText.Get(21495), string.Format(GText.Get(21496), GText.Get(mWarrior.Name)), null, (byte)0, SendChange, 0, GText.Get(20001), TextAnchor.MiddleCenter);
        }
    }

    void RemoveWeapan(GameObject Obj, int Num)
    {
        // The flag is set before the equipment request goes out, so the reply is recognised in
        // Rec_RemoveWeapan.
        mRemoveWeapan = true;
        sManTemp man = Singleton<GPlayerData>.Inst.GetManTemp(0);
        ItemInfo item = GFunction.GetBagItemInfoData(man.ItemAy[0]);
        Singleton<BagSys>.Inst.ReomveEquip(item.RealIdx, 0, GFunction.TransEquipIdx(item.Kind), item);
        Singleton<BagSys>.Inst.SendWearEquip();
    }

    public void Rec_RemoveWeapan()
    {
        // Shows the tip once for each removal started here, and clears the flag so later calls
        // stay silent.
        if (!mRemoveWeapan)
        {
            return;
        }
        mRemoveWeapan = false;
        Singleton<GMessage>.Inst.ShowMessage(EMessageType.Tips, GText.Get(100065));
    }

    void SendChange(GameObject Obj, int Num)
    {
        // The class is sent as a 1-based number, so mSelClass 0 is sent as 1.
        TPacket.PushByte((byte)(mSelClass + 1));
        GSocket.SendMsg(4, 135, true, null);
    }
    #endregion

    #region Other
    /// <summary>
    /// Loads the light texture, fills every class entry, then selects selectidx. Hiding sets
    /// mSelClass to -1 first, so reopening on the last class still refreshes it.
    /// </summary>
    void ResetUI(byte selectidx)
    {
        LoadTexture();
        ResetUIInfo();
        OnClick_Class(selectidx);
    }

    void ResetClassInfo()
    {
        ushort WarriorID = ClassModelNoAy[Singleton<GPlayerData>.Inst.Sex, mSelClass];
        mWarrior = Singleton<GData>.Inst.GetWarriorData(WarriorID);
        ClassName.text = GText.Get(mWarrior.Name);
        ClassMsg.text = GText.Get(mWarrior.Biography);
        ClassItem.overrideSprite = GFunction.GetJobIcon(mWarrior.Job);

        for (int i = 0; i < StarAy.Length; i++)
        {
            StarAy[i].overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(string.Format("bk{0}", ClassStarNoAy[mSelClass, i]));
        }

        // Slots 0 and 1 take the warrior's SkillAy entries. Slots 2 to 4 take the first entry of
        // SkillAy_1, SkillAy_2 and SkillAy_3.
        for (byte i = 0; i < SkillAy.Length; i++)
        {
            switch (i)
            {
                case 0:
                    mSkill = Singleton<GData>.Inst.GetSkillData(mWarrior.SkillAy[0]);
                    break;
                case 1:
                    mSkill = Singleton<GData>.Inst.GetSkillData(mWarrior.SkillAy[1]);
                    break;
                case 2:
                    mSkill = Singleton<GData>.Inst.GetSkillData(mWarrior.SkillAy_1[0]);
                    break;
                case 3:
                    mSkill = Singleton<GData>.Inst.GetSkillData(mWarrior.SkillAy_2[0]);
                    break;
                case 4:
                    mSkill = Singleton<GData>.Inst.GetSkillData(mWarrior.SkillAy_3[0]);
                    break;
            }
            mSkillNoAy[i] = mSkill.ID;
            SkillAy[i].overrideSprite = GFunction.GetSkillIcon(mSkill.Icon);
        }
        // Shows the warrior's base appearance in render model slot 1 at ClassModelPos.
        Appearance ap = new Appearance(0, mWarrior, 0);
        CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(1, ClassModelPos, ap, LoadEnd, true));
    }

    /// <summary>
    /// Completion callback for the model load; it does nothing.
    /// </summary>
    void LoadEnd(int idx, GameObject obj)
    {
    }

    void LoadTexture()
    {
        TextureManager.Load("T_002", ClassLight, true, null);
    }

    /// <summary>
    /// mWarrior is reused here, so it holds the last class's warrior until ResetClassInfo sets it
    /// again. A head icon of 12 becomes the sprite name "H_0012".
    /// </summary>
    void ResetUIInfo()
    {
        sSimpleAppearanceData SimApp = new sSimpleAppearanceData();
        for (int i = 0; i < ClassInfoAy.Length; i++)
        {
            ushort WarriorID = ClassModelNoAy[Singleton<GPlayerData>.Inst.Sex, i];
            mWarrior = Singleton<GData>.Inst.GetWarriorData(WarriorID);
            SimApp = Singleton<GData>.Inst.GetSimpleAppearanceData(mWarrior.EvoModule[0]);
            ClassInfoAy[i].Name.text = GText.Get(mWarrior.Name);
            ClassInfoAy[i].SImage.overrideSprite = MonoSingleton<UGUIManager>.Inst.GetSprite(string.Format("H_{0:0000}", SimApp.HeadIcon));
        }
    }
    #endregion

    protected override void OnLoadComplete()
    {

    }
    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            ResetUI(0);
        }
        else
        {
            mSelClass = -1;
            RenderTextureManager.HideAll();
        }
    }


    protected override void OnShow(int[] pageAy)
    {
        // Without exactly one page argument, the first class is shown; otherwise the argument is
        // the class index.
        if (pageAy.Length != 1)
        {
            ResetUI(0);
        }
        else
        {
            ResetUI((byte)pageAy[0]);
        }
    }

    public override string ResName { get { return "UI132"; } }
}
