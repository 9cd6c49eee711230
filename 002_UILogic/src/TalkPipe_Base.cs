using UnityEngine;

/// <summary>
/// The talk screen's steps for a line spoken on the left, the default side; TalkPipe_Right and
/// TalkPipe_Both change the steps that differ for their side.
/// </summary>
public class TalkPipe_Base : ITalkPipe
{
    /// <summary>
    /// Depth of the model in front and of the one behind.
    /// </summary>
    protected const float FrontPos = -200f;
    protected const float BackPos = 0f;

    protected UI046_Talk mTalkUI;

    public TalkPipe_Base(UI046_Talk uiTalk)
    {
        mTalkUI = uiTalk;
    }

    /// <summary>
    /// Puts the transform at the sibling place of the given depth.
    /// </summary>
    protected void SetSible(Transform trans, EMaskSible sible)
    {
        trans.SetSiblingIndex((int)sible);
    }

    public virtual void SetModelOffset(ref sTalkInfo info)
    {
        // Zero means unset; the screen's defaults for the left side are used.
        if (info.OffsetX == 0)
        {
            info.OffsetX = mTalkUI.DefaultOffsetX_Left;
        }
        if (info.OffsetY == 0)
        {
            info.OffsetY = mTalkUI.DefaultOffsetY_Left;
        }
    }

    public virtual void SetModelLocateSible(ref sTalkInfo info)
    {
        SetSible(mTalkUI.Center, EMaskSible.Front);
        SetSible(mTalkUI.Left, EMaskSible.Center);
        SetSible(mTalkUI.Mask, EMaskSible.Middle);
        SetSible(mTalkUI.Right, EMaskSible.BackGround);
        TransformUtil.SetLocalPositionZ(mTalkUI.ModelPosition_L, FrontPos);
        TransformUtil.SetLocalPositionZ(mTalkUI.ModelPosition_R, BackPos);
    }

    /// <summary>
    /// A model already loaded for the slot moves under the left anchor; otherwise it is loaded.
    /// </summary>
    public virtual void ShowModelInUse(ref sTalkInfo info)
    {
        if (info.ModelPos < 0 || info.ModelPos >= mTalkUI.ModelTransAy.Length)
        {
            return;
        }
        mTalkUI.ModelTransAy[info.ModelPos].gameObject.SetActive(true);
        Transform model = GetModelLocation(ref info);
        if (model != null)
        {
            model.SetParent(mTalkUI.ModelPosition_L.transform);
            model.localPosition = Vector3.zero;
            model.localRotation = Quaternion.identity;
            model.localScale = Vector3.one;
            TransformUtil.SetLocalPositionX(mTalkUI.ModelPosition_L.transform, info.OffsetX);
            TransformUtil.SetLocalPositionY(mTalkUI.ModelPosition_L.transform, info.OffsetY);
            mTalkUI.LoadModelEnd(info.ModelPos, model.gameObject);
            return;
        }
        if (info.appear != null)
        {
            CoroutineMgr.StartCoroutineEx(RenderTextureManager.ShowModel_Complete(info.ModelPos,
                mTalkUI.ModelTransAy[info.ModelPos], info.appear, mTalkUI.LoadModelEnd, true));
        }
    }

    public virtual void SetModelRotation(ref sTalkInfo info)
    {
        // The left model turns toward the right side.
        RenderTextureManager.SetEulerAngles(info.ModelPos, new Vector3(0, -30f, 0));
    }

    public virtual void HideModelUnUse(ref sTalkInfo info, ref sTalkInfo lastinfo)
    {
        for (int i = 0; i < mTalkUI.ModelTransAy.Length; i++)
        {
            if (info.ModelPos == i || lastinfo.ModelPos == i)
            {
                continue;
            }
            mTalkUI.ModelTransAy[i].gameObject.SetActive(false);
        }
        // One model a side: the last one on this side goes.
        if (lastinfo.ModelPos != -1 && lastinfo.location == info.location && lastinfo.ModelPos != info.ModelPos)
        {
            mTalkUI.ModelTransAy[lastinfo.ModelPos].gameObject.SetActive(false);
        }
    }

    public virtual void PlayAni(ref sTalkInfo info, ref sTalkInfo lastinfo)
    {
        if (info.ModelPos != -1)
        {
            RenderTextureManager.PlayAni(info.ModelPos, GFunction.TransActToPlayAni(info.act));
        }
    }

    public virtual void SetName(ref sTalkInfo info, ref sTalkInfo lastinfo)
    {
        bool isAppear = info.speaker != ESpeaker.Null;
        mTalkUI.LeftName.text = info.appear != null ? info.appear.name : string.Empty;
        mTalkUI.Leftlable.gameObject.SetActive(isAppear);
        mTalkUI.LeftName.color = GColor.Game_Color_1;
        mTalkUI.Leftlable.color = GColor.Game_Color_1;

        // The speaker of the line before stays on the right, greyed.
        bool lastAppear = lastinfo.location == EModelLocation.Right && lastinfo.ModelPos != -1 && isAppear;
        mTalkUI.Rightlable.gameObject.SetActive(lastAppear);
        mTalkUI.Rightlable.color = GColor.Game_Color_93;
        mTalkUI.RightName.color = GColor.Game_Color_93;
    }

    /// <summary>
    /// The model loaded in the line's slot, or null when there is none yet.
    /// </summary>
    public virtual Transform GetModelLocation(ref sTalkInfo info)
    {
        if (info.ModelPos < 0 || info.ModelPos >= mTalkUI.ModelTransAy.Length)
        {
            return null;
        }
        GameObject model = mTalkUI.GetLoadedModel(info.ModelPos);
        return model != null ? model.transform : null;
    }
}
