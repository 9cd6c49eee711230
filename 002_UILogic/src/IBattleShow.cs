/// <summary>
/// 參戰武力值更新與顯示介面
/// </summary>
public interface IBattleShow
{
    /// <summary>
    /// 加入時觸發
    /// </summary>
    /// <param name="kind">各子系統屬性</param>
    void JoinBattleShow(byte kind);

    /// <summary>
    /// 離開時觸發
    /// </summary>
    /// <param name="kind">各子系統屬性</param>
    void LeaveBattleShow(byte kind);
}
