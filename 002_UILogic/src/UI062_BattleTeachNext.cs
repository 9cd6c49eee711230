/*
 * Shows a confirm box for the battle tutorial. The left button runs Close, which does nothing. The
 * right button runs Next, which makes SceneSys skip the new-player battle scene. The inquiry box's
 * own close button is hidden right after the box opens, so the user must choose one of the two
 * buttons.
 */
using UnityEngine;
public class UI062_BattleTeachNext : BaseUGUI
{
    public override string ResName
    {
        get { return "UI062"; }
    }
    public void OnClick_Next()
    {
        var gMessage = Singleton<GMessage>.Inst;
        string title = GText.Get(160107u);
        string msg = GText.Get(160119u);
        string leftStr = GText.Get(21521u);
        string rightStr = GText.Get(21520u);
        // The left button text and the Close handler come before the right button text and the
        // Next handler.
        gMessage.ShowMessageBox(title, msg, null, 0, new OnClickEvent3(Close), 0, leftStr, new OnClickEvent3(Next), 0, rightStr, TextAnchor.MiddleCenter);

        Singleton<GMessage>.Inst.InquiryUICloseBtnHide();
    }

    public void Close(GameObject Obj, int tagIndex)
    {

    }

    public void Next(GameObject Obj, int tagIndex)
    {
        MonoSingleton<SceneSys>.Inst.SkipNewHandBattleScene();
    }
}
