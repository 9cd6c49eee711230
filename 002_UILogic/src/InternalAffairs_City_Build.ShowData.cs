public partial class InternalAffairs_City_Build
{
    /// <summary>
    /// Fills this page's nine slots: slot i of page iCount is building iCount * 9 + i + 1
    /// (GetSelectID's numbering) at level 1. A slot with no building data is hidden.
    /// </summary>
    private void ShowData(int iCount)
    {
        for (int i = 0; i < m_DataAy.Length; i++)
        {
            byte buildID = (byte)(iCount * 9 + i + 1);
            sInternalAffairsLandData land = Singleton<GData>.Inst.GetInternalAffairsLandData(buildID);
            bool have = land.mBuildNum != 0;
            m_DataAy[i].m_ThisObj.SetActive(have);
            if (!have)
            {
                continue;
            }
            m_DataAy[i].m_BuildName.text = land.GetLandName;
            TextureManager.Load(Singleton<InternalAffairsSys>.Inst.GetTextureName(buildID), m_DataAy[i].m_BuildTexture, true);
        }
    }
}
