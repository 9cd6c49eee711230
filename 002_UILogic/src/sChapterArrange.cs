public struct sChapterArrange
{
}
