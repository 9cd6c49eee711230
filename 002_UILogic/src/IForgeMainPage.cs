/// <summary>
/// 描述打鐵大分頁 左右兩個按鈕 共用介面
/// </summary>
public interface IForgeMainPage
{
    /// <summary>
    /// Obj is the triggering object, passed by ref.
    /// </summary>
    void SwitchMainPage(ref UnityEngine.GameObject Obj);
    void SetMainPageName();
}
