/*
 * Plays a talk from GData. OnShow loads the talk by number, hides every model slot and shows the
 * first line, and each tap of NextBtn shows the next one. NextLine turns a line into an sTalkInfo
 * and runs it through the pipe its Location picks, always in the same seven steps. mLastInfo hands
 * the previous line to the steps that compare against it. Models loaded for a slot are kept in
 * mModelAy through LoadModelEnd and GetLoadedModel, and UI 46 closes when no line is left.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A talk (sTalk) line by line: each line picks the pipe of its side (left, right, both), which
/// places the speakers' models, names and actions; tapping goes to the next line, and the talk
/// ends at an empty line or the last one.
/// </summary>
public class UI046_Talk : BaseUGUI
{
    public float DefaultOffsetX_Left;
    public float DefaultOffsetY_Left;
    public float DefaultOffsetX_Right;
    public float DefaultOffsetY_Right;

    public Transform Center;
    public Transform Left;
    public Transform Right;
    public Transform Mask;
    public Text LeftName;
    public Text RightName;
    public Image Leftlable;
    public Image Rightlable;
    public Transform ModelPosition_L;
    public Transform ModelPosition_R;
    public Transform[] ModelTransAy;
    public Text TalkText;
    public Button NextBtn;

    /// <summary>
    /// The three pipes are made once on load. The left one is a TalkPipe_Base and also takes any
    /// Location other than Right or Both.
    /// </summary>
    private ITalkPipe mLeftPipe;
    private ITalkPipe mRightPipe;
    private ITalkPipe mBothPipe;
    private sTalk mTalk;
    /// <summary>
    /// Index of the next line to show, not of the one on screen.
    /// </summary>
    private int mLine;
    /// <summary>
    /// The line before the current one. It starts as NewInfo, so the first line is compared against
    /// no speaker and slot -1.
    /// </summary>
    private sTalkInfo mLastInfo;
    /// <summary>
    /// Maps a slot number to its loaded model. LoadModelEnd fills it, and it is never cleared here,
    /// so entries last across talks.
    /// </summary>
    private Dictionary<int, GameObject> mModelAy = new Dictionary<int, GameObject>();

    public override string ResName
    {
        get { return "UI046_Talk"; }
    }

    protected override void OnLoadComplete()
    {
        mLeftPipe = new TalkPipe_Base(this);
        mRightPipe = new TalkPipe_Right(this);
        mBothPipe = new TalkPipe_Both(this);
    }

    protected override void InitBtnFunc()
    {
        NextBtn.onClick.RemoveAllListeners();
        NextBtn.onClick.AddListener(NextLine);
    }

    /// <summary>
    /// pageAy[0] is the talk number.
    /// </summary>
    protected override void OnShow(params int[] pageAy)
    {
        // Without a talk number, nothing is reset or shown.
        if (pageAy == null || pageAy.Length == 0)
        {
            return;
        }
        // The int page number is cast to uint for GData.
        mTalk = Singleton<GData>.Inst.GetTalkData((uint)pageAy[0]);
        mLine = 0;
        mLastInfo = NewInfo();
        // Every model slot is hidden before the first line is placed.
        for (int i = 0; i < ModelTransAy.Length; i++)
        {
            ModelTransAy[i].gameObject.SetActive(false);
        }
        NextLine();
    }

    protected override void OnShow(bool isShow)
    {
        if (!isShow)
        {
            // Hiding the page hides every render texture through RenderTextureManager.
            RenderTextureManager.HideAll();
        }
    }

    public void LoadModelEnd(int pos, GameObject model)
    {
        // A second load for the same slot replaces the stored model.
        mModelAy[pos] = model;
    }

    public GameObject GetLoadedModel(int pos)
    {
        GameObject model;
        // A slot with no loaded model gives null.
        return mModelAy.TryGetValue(pos, out model) ? model : null;
    }

    private sTalkInfo NewInfo()
    {
        sTalkInfo info = new sTalkInfo();
        // -1 marks no model slot, the same value GetModelPos returns for speakers it does not map.
        info.ModelPos = -1;
        info.speaker = ESpeaker.None;
        return info;
    }

    public void NextLine()
    {
        // The talk ends when it has no lines, when it runs past the last line, or at a line whose
        // speaker is ESpeaker.Null. For example, with three lines the fourth tap closes the talk.
        if (mTalk.Speak == null || mLine >= mTalk.Speak.Length || mTalk.Speak[mLine].Speaker == ESpeaker.Null)
        {
            MonoSingleton<UGUIManager>.Inst.CloseUI(46, true);
            return;
        }
        // Post-increment: the line at mLine is used, and mLine moves on to the next one.
        sSpeak speak = mTalk.Speak[mLine++];

        sTalkInfo info = NewInfo();
        info.speaker = speak.Speaker;
        info.act = speak.Act;
        info.location = speak.Location;
        info.appear = GetAppearance(speak.Speaker);
        // GetAppearance gives an appearance only for the player, so only player lines get a slot
        // here and every other speaker gets -1.
        info.ModelPos = info.appear != null ? GetModelPos(speak.Speaker) : -1;

        // Right and Both have their own pipes, and every other Location, Left included, goes to
        // mLeftPipe.
        ITalkPipe pipe = speak.Location == EModelLocation.Right ? mRightPipe :
            (speak.Location == EModelLocation.Both ? mBothPipe : mLeftPipe);
        // The first four steps see only this line. The last three also get the previous line's
        // info by ref.
        pipe.SetModelOffset(ref info);
        pipe.SetModelLocateSible(ref info);
        pipe.ShowModelInUse(ref info);
        pipe.SetModelRotation(ref info);
        pipe.HideModelUnUse(ref info, ref mLastInfo);
        pipe.PlayAni(ref info, ref mLastInfo);
        pipe.SetName(ref info, ref mLastInfo);

        // Only the first text ID of the line is shown.
        TalkText.text = GText.Get(speak.TextID[0]);
        // Kept so the next line's pipe steps can compare against it.
        mLastInfo = info;
    }

    /// <summary>
    /// Slot 0 is the player, 1 to 5 the NPCs of the talk.
    /// </summary>
    private static int GetModelPos(ESpeaker speaker)
    {
        switch (speaker)
        {
            case ESpeaker.Player: return 0;
            case ESpeaker.NPC_1: return 1;
            case ESpeaker.NPC_2: return 2;
            case ESpeaker.NPC_3: return 3;
            case ESpeaker.NPC_4: return 4;
            case ESpeaker.NPC_5: return 5;
        }
        // Any speaker other than Player or NPC_1 to NPC_5 has no slot.
        return -1;
    }

    private static Appearance GetAppearance(ESpeaker speaker)
    {
        // Both Self and its RoleController are checked before the appearance is read, and if
        // either is missing the result is null.
        if (speaker == ESpeaker.Player && MonoSingleton<PlayerManager>.Inst.Self != null
            && MonoSingleton<PlayerManager>.Inst.Self.RoleController != null)
        {
            return MonoSingleton<PlayerManager>.Inst.Self.RoleController.appearance;
        }
        return null;
    }
}
