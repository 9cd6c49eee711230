/// <summary>
/// Design-table record; StructReader.ReadsCelebrationType fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sCelebrationType : GetAllTextID
{
    public byte ID;
    public byte IsOpen;
    public ushort Flag;
    public uint Name;
    public byte UIKind;
    /// <summary>
    /// ArrayLength sets how many slots each array field has: 20 labels here, then 30 sprites, 8
    /// items, 5 raw images, 1 mask and 5 buttons.
    /// </summary>
    [ArrayLength(20)]
    public sCelLabel[] CelLabel;
    [ArrayLength(30)]
    public sCelSprite[] CelSprite;
    [ArrayLength(8)]
    public sCelItem[] CelItem;
    [ArrayLength(5)]
    public sCelRawImage[] CelRawImage;
    [ArrayLength(1)]
    public sCelMask[] CelMask;
    [ArrayLength(5)]
    public sCelButton[] CelButton;

    /// <summary>
    /// Returns only Name; the TextInfo numbers inside CelLabel and CelButton are not in this list.
    /// </summary>
    public uint[] GetAllTextID()
    {
        return new uint[] { Name };
    }
}
