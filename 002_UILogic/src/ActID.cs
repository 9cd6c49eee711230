public enum ActID
{
    FeedBoBo,
}
