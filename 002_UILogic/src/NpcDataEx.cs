public class NpcDataEx
{
}
