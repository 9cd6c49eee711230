/*
 * SetData loads the named sprite and stores the start position, show kind, move time and end
 * callback in this singleton, then opens the view-show panel. The fields therefore hold the values
 * of the latest call.
 */
using UnityEngine;
using System;

public class ViewShowSys : Singleton<ViewShowSys>
{
    public Sprite Spriet;
    public Vector3 Begin;
    public Vector3 End;
    public Action Call;
    public float MoveTime = 1.0f;
    public EShowPosKind ShowKind;

    public void SetData(string picName, Vector3 begin, EShowPosKind kind, float movetime = 1.0f, Action EndCall = null)
    {
        Spriet = MonoSingleton<UGUIManager>.Inst.GetSprite(picName);
        Begin = begin;
        ShowKind = kind;
        MoveTime = movetime;
        Call = EndCall;

        MonoSingleton<UGUIManager>.Inst.OpenUI((int)UINameConst.UINameViewShowPanel);
    }
}
