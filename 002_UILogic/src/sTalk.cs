/// <summary>
/// Design-table record; StructReader.ReadsTalk fills the fields in this order and width.
/// </summary>
[System.Serializable]
public struct sTalk : GetAllTextID
{
    public uint ID;
    [ArrayLength(30)]
    public sSpeak[] Speak;

    /// <summary>
    /// The text IDs of every line spoken; empty slots (0) are left out.
    /// </summary>
    public uint[] GetAllTextID()
    {
        System.Collections.Generic.List<uint> textIds = new System.Collections.Generic.List<uint>();
        if (Speak != null)
        {
            for (int i = 0; i < Speak.Length; i++)
            {
                if (Speak[i].TextID == null)
                    continue;
                for (int j = 0; j < Speak[i].TextID.Length; j++)
                {
                    if (Speak[i].TextID[j] != 0)
                        textIds.Add(Speak[i].TextID[j]);
                }
            }
        }
        return textIds.Count > 0 ? textIds.ToArray() : null;
    }
}
