/// <summary>
/// Groups an effect type, a hurt type, an integer battle value and status text.
/// </summary>
public struct EffectInfo
{
	public EEffectType EffectType;
    public EHurtType HurtType;
	public int BattleValue;
    public string StatusStr;
}
