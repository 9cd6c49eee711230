public partial class UI143_InternalAffairs_Build
{
    /// <summary>
    /// The plot page for building iBuildID on plot iIndex (1-based; 0 is no plot): its picture,
    /// name and text at the plot's level, its experience toward that level's need, and the
    /// level-up button and timer.
    /// </summary>
    void SetBuildUIInfo(byte iBuildID, byte iIndex)
    {
        if (iIndex == 0)
        {
            D.log("SetBuildUIInfo m_AreaIndex fail");
            return;
        }
        sFortressLandInfo land = m_CityData.LandAy[iIndex - 1];
        sInternalAffairsLandData landData = Singleton<GData>.Inst.GetInternalAffairsLandData(iBuildID, land.Lv);
        TextureManager.Load(Singleton<InternalAffairsSys>.Inst.GetTextureName(iBuildID), m_BuildTexture, true);
        m_TextBuildName.text = landData.GetLandName;
        m_StageExplain.text = landData.GetLandExplain;
        SetBuildExp(land.Exp, landData.mExp);
        SetBuildBtnStr(land);
    }
}
