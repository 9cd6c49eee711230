/*
 * Drives the talk screen when two characters stand at once, one on each side. It overrides the
 * TalkPipe_Base steps, each of which gets the current sTalkInfo and the one before it. Offsets
 * fall back to the left-side defaults, and both model anchors sit at front depth. The models of
 * the current and previous lines stay visible and both animate, and names are placed by the side
 * the previous line used.
 */
using UnityEngine;

public class TalkPipe_Both : TalkPipe_Base
{
    public TalkPipe_Both(UI046_Talk uiTalk) : base(uiTalk)
    {
    }

    public override void SetModelOffset(ref sTalkInfo info)
    {
        // A zero offset counts as unset and takes the left-side default, so an intended offset of
        // exactly zero can't be kept.
        if (info.OffsetX == 0)
        {
            info.OffsetX = mTalkUI.DefaultOffsetX_Left;
        }

        if (info.OffsetY == 0)
        {
            info.OffsetY = mTalkUI.DefaultOffsetY_Left;
        }
    }

    public override void SetName(ref sTalkInfo info, ref sTalkInfo lastinfo)
    {
        bool _isAppear = info.speaker != ESpeaker.None;
        // The previous line's character keeps its side and names it; a new speaker stands on the
        // other side, which names the current line's character.
        bool _leftLastAppear = lastinfo.location == EModelLocation.Left && lastinfo.ModelPos != -1 && _isAppear;
        bool _rightLastAppear = lastinfo.location == EModelLocation.Right && lastinfo.ModelPos != -1 && _isAppear;
        // Example: the last line was on the Left with ModelPos 1, and the current line has
        // ModelPos 3 and a speaker. The left label gets lastinfo's name and the right label gets
        // info's name. With ModelPos 1 again, _nowAppear is false and only the left label shows.
        bool _nowAppear = info.ModelPos != -1 && info.ModelPos != lastinfo.ModelPos && _isAppear;
        bool _leftNowAppear = _rightLastAppear && _nowAppear;
        bool _rightNowAppear = _leftLastAppear && _nowAppear;

        if (_leftLastAppear || _leftNowAppear)
        {
            mTalkUI.LeftName.text = _leftNowAppear ? info.appear.name : lastinfo.appear.name;
            mTalkUI.Leftlable.gameObject.SetActive(true);
            mTalkUI.LeftName.color = GColor.Game_Color_1;
            mTalkUI.Leftlable.color = GColor.Game_Color_1;
        }
        else
        {
            mTalkUI.Leftlable.gameObject.SetActive(false);
        }

        if (_rightLastAppear || _rightNowAppear)
        {
            mTalkUI.RightName.text = _rightNowAppear ? info.appear.name : lastinfo.appear.name;
            mTalkUI.Rightlable.gameObject.SetActive(true);
            mTalkUI.RightName.color = GColor.Game_Color_1;
            mTalkUI.Rightlable.color = GColor.Game_Color_1;
        }
        else
        {
            mTalkUI.Rightlable.gameObject.SetActive(false);
        }
    }

    public override void SetModelLocateSible(ref sTalkInfo info)
    {
        SetSible(mTalkUI.Center, EMaskSible.Front);
        SetSible(mTalkUI.Left, EMaskSible.Center);
        SetSible(mTalkUI.Right, EMaskSible.Middle);
        SetSible(mTalkUI.Mask, EMaskSible.BackGround);
        // Both anchors go to FrontPos, unlike TalkPipe_Right, which sends the left anchor to
        // BackPos.
        TransformUtil.SetLocalPositionZ(mTalkUI.ModelPosition_L, FrontPos);
        TransformUtil.SetLocalPositionZ(mTalkUI.ModelPosition_R, FrontPos);
    }

    public override void SetModelRotation(ref sTalkInfo info)
    {
        base.SetModelRotation(ref info);
    }


    public override void HideModelUnUse(ref sTalkInfo info, ref sTalkInfo lastinfo)
    {
        // Slots 0 to 5 are walked, so ModelTransAy needs at least six entries. Every slot but the
        // current and previous models is hidden, and a ModelPos of -1 matches none.
        for (int i = 0; i <= 5; i++)
        {
            if (info.ModelPos == i || lastinfo.ModelPos == i)
            {
                continue;
            }
            mTalkUI.ModelTransAy[i].gameObject.SetActive(false);
        }
    }

    public override Transform GetModelLocation(ref sTalkInfo info)
    {
        return null;
    }

    public override void PlayAni(ref sTalkInfo info, ref sTalkInfo lastinfo)
    {
        // A ModelPos of -1 means no model, so that side gets no call; both calls take the
        // animation from the current line's act.
        if (info.ModelPos != -1)
        {
            RenderTextureManager.PlayAni(info.ModelPos, GFunction.TransActToPlayAni(info.act));
        }

        if (lastinfo.ModelPos != -1)
        {
            RenderTextureManager.PlayAni(lastinfo.ModelPos, GFunction.TransActToPlayAni(info.act));
        }
    }
}
