public class BattleManData
{
}
