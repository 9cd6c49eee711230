/// <summary>
/// The class change screen's 4-135 answer: no fields.
/// </summary>
public partial class UI132_ChangeClass
{
    public static void RecMsg_ChangeClass(ref TNetMsg Msg)
    {
        UI132_ChangeClass ui = MonoSingleton<UGUIManager>.Inst.GetUIComponent(132) as UI132_ChangeClass;
        if (ui != null)
        {
            ui.Rec_RemoveWeapan();
        }
    }
}
