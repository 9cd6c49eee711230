public class ItemInfo
{
}
