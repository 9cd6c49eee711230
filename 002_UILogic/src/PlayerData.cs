public class PlayerData
{
}
