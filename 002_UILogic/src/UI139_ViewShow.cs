/*
 * Plays a one-shot picture animation whose sprite, start point, target kind, move time and
 * callback all come from ViewShowSys. Showing the UI places the picture and attaches a particle
 * effect to it. A DOTween sequence then shakes it, pauses and slides it to the target. When the
 * sequence is killed, the effect is returned, the callback runs once and is cleared, and the UI
 * closes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI139_ViewShow : BaseUGUI
{
    public Image Image_pic;
    public Vector2 Dungeon;

    private Sequence Seq;
    private Vector2 Target;
    private EffectData mEffectData;

    private float MoveTime => Singleton<ViewShowSys>.Inst.MoveTime;
    /// <summary>
    /// Stored in ViewShowSys, so clearing it here also clears it for whoever set it there.
    /// </summary>
    public Action EndCall
    {
        get => Singleton<ViewShowSys>.Inst.Call;
        set => Singleton<ViewShowSys>.Inst.Call = value;
    }


    protected override void OnLoadComplete()
    {
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            SetPic();
            ShowPic();
        }
    }

    public override string ResName => "UI139";

    private void SetPic()
    {
        Image_pic.sprite = Singleton<ViewShowSys>.Inst.Spriet;
        Image_pic.rectTransform.anchoredPosition = (Vector2)Singleton<ViewShowSys>.Inst.Begin;
        EndTargetKind(Singleton<ViewShowSys>.Inst.ShowKind);
        mEffectData=MonoSingleton<EffectSys>.Inst.Play(EShowParticle._2D, 34, true, Image_pic.transform);
    }

    private void ShowPic()
    {
        RectTransform picTrans = Image_pic.gameObject.GetComponent<RectTransform>();
        if (Seq != null)
        {
            Seq = null;
        }

        Seq = DOTween.Sequence();
        // The offset from start to target is added to the picture's current local position.
        Vector2 WillGo = Target - picTrans.anchoredPosition;
        Seq.Append(Image_pic.rectTransform.DOShakeRotation(1f,90f,10,90f));
        Seq.AppendInterval(.3f);
        Seq.Append(Image_pic.rectTransform.DOLocalMove(picTrans.localPosition + (Vector3)WillGo, MoveTime));
        // DOTween kills a finished sequence by default, so this teardown runs when the slide ends
        // as well as on an early kill.
        Seq.OnKill(() =>
        {
            Seq = null;
            
            MonoSingleton<EffectSys>.Inst.Return(mEffectData);
            if (EndCall != null)
            {
                EndCall.Invoke();
                EndCall = null;
            }

            MonoSingleton<UGUIManager>.Inst.CloseUI(139, true);
        });
    }

    /// <summary>
    /// Only Dungeon sets Target; any other kind keeps the previous value, a zero vector before the
    /// first assignment.
    /// </summary>
    private void EndTargetKind(EShowPosKind kind)
    {
        switch (kind)
        {
            case EShowPosKind.Dungeon:
                Target = Dungeon;
                break;
        }
    }
    /// <summary>
    /// Same teardown as the sequence's OnKill callback.
    /// </summary>
    void btp()
    {
        Seq = null;
        MonoSingleton<EffectSys>.Inst.Return(mEffectData);
        if (EndCall != null)
        {
            EndCall.Invoke();
            EndCall = null;
        }

        MonoSingleton<UGUIManager>.Inst.CloseUI(139, true);
    }
}
