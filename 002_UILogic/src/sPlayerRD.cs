/// <summary>
/// Three bytes, rdIndex, rdPage and rdRange, each 0 to 255.
/// </summary>
public struct sPlayerRD
{
    public byte rdIndex;
    public byte rdPage;
    public byte rdRange;
}
