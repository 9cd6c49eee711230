/*
 * Drives the talk screen when the current speaker stands on the right. It overrides the
 * TalkPipe_Base steps for the current sTalkInfo and the one before it. The right anchor is brought
 * to the front and the left one sent back, and the model is turned and attached under the right
 * anchor. The right label names the speaker, while the left label is recoloured and stays up only
 * for a left-side model from the previous line.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkPipe_Right : TalkPipe_Base
{
    public TalkPipe_Right(UI046_Talk uiTalk) : base(uiTalk)
    {
    }

    public override void SetModelOffset(ref sTalkInfo info)
    {
        // Zero means unset here, so the right-side defaults fill it in.
        if (info.OffsetX == 0)
        {
            info.OffsetX = mTalkUI.DefaultOffsetX_Right;
        }

        if (info.OffsetY == 0)
        {
            info.OffsetY = mTalkUI.DefaultOffsetY_Right;
        }
    }

    public override void SetName(ref sTalkInfo info, ref sTalkInfo lastinfo)
    {
        bool _isAppear = info.speaker != ESpeaker.None;
        mTalkUI.RightName.text = info.appear.name;
        mTalkUI.Rightlable.gameObject.SetActive(_isAppear);
        mTalkUI.RightName.color = GColor.Game_Color_1;
        mTalkUI.Rightlable.color = GColor.Game_Color_1;

        bool _lastAppear = lastinfo.location == EModelLocation.Left && lastinfo.ModelPos != -1 && _isAppear;
        // LeftName's text isn't set here, so the left label keeps whatever name it last showed.
        mTalkUI.Leftlable.gameObject.SetActive(_lastAppear);
        mTalkUI.Leftlable.color = GColor.Game_Color_93;
        mTalkUI.LeftName.color = GColor.Game_Color_93;
    }

    public override void SetModelLocateSible(ref sTalkInfo info)
    {
        SetSible(mTalkUI.Center, EMaskSible.Front);
        SetSible(mTalkUI.Right, EMaskSible.Center);
        SetSible(mTalkUI.Mask, EMaskSible.Middle);
        SetSible(mTalkUI.Left, EMaskSible.BackGround);
        TransformUtil.SetLocalPositionZ(mTalkUI.ModelPosition_R, FrontPos);
        TransformUtil.SetLocalPositionZ(mTalkUI.ModelPosition_L, BackPos);
    }

    public override void SetModelRotation(ref sTalkInfo info)
    {
        RenderTextureManager.SetEulerAngles(info.ModelPos, new Vector3(0, 30f, 0));//每个位置所显示的模型朝向不一样
    }

    public override void ShowModelInUse(ref sTalkInfo info)
    {
        Transform _transform = GetModelLocation(ref info);
        // A transform from GetModelLocation is reset under the right anchor, and the anchor itself
        // is moved by the offsets. LoadModelEnd then ends the call for a valid ModelPos; otherwise
        // the base version still runs.
        if (_transform != null)
        {
            _transform.SetParent(mTalkUI.ModelPosition_R.transform);
            _transform.localPosition = Vector3.zero;
            _transform.localRotation = Quaternion.Euler(0, 0, 0);
            _transform.localScale = Vector3.one;
            TransformUtil.SetLocalPositionX(mTalkUI.ModelPosition_R.transform, info.OffsetX);
            TransformUtil.SetLocalPositionY(mTalkUI.ModelPosition_R.transform, info.OffsetY);
            if (info.ModelPos != -1)
            {
                mTalkUI.LoadModelEnd(info.ModelPos, _transform.gameObject);
                return;
            }
        }

        base.ShowModelInUse(ref info);
    }

    public override void HideModelUnUse(ref sTalkInfo info, ref sTalkInfo lastinfo)
    {
        for (int i = 0; i <= 5; i++)
        {
            if (info.ModelPos == i || lastinfo.ModelPos == i)
            {
                continue;
            }
            mTalkUI.ModelTransAy[i].gameObject.SetActive(false);
        }

        // The loop above spares the previous model, so if it stood on this same side in a
        // different slot, it is hidden here. Example: last ModelPos 2, now 4, same location: the
        // loop hides 0, 1, 3 and 5, and this hides 2.
        if ((lastinfo.ModelPos != -1) &&
             (lastinfo.location == info.location) &&
             (lastinfo.ModelPos != info.ModelPos))
        {
            mTalkUI.ModelTransAy[lastinfo.ModelPos].gameObject.SetActive(false);
        }

    }
}
