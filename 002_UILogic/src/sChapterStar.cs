/// <summary>
/// Two bytes, Star and StarSum, each 0 to 255.
/// </summary>
public struct sChapterStar
{
    public byte Star;
    public byte StarSum;
}
