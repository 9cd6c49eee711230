public partial class UI143_InternalAffairs_Build
{
    /// <summary>
    /// The city page: picture, name, the renown the next city level and the next expansion cost
    /// (their boxes hidden once at the top, as Click_CityUp / Click_BuildSpace refuse them), the
    /// land used and owned, and the city's bonus text.
    /// </summary>
    void SetCityInfo()
    {
        sFortressInfo city = m_CityData;
        sInternalAffairsTownData[] castleAy = Singleton<GData>.Inst.GetInternalAffairsTownKindAy((byte)m_AreaID);
        TextureManager.Load(Singleton<InternalAffairsSys>.Inst.m_CityTextureName[m_AreaID], m_CityTexture, true);
        m_TextCityName.text = city.GetName();

        bool canCityUp = city.Lv < castleAy.Length;
        m_CityNeedObj.SetActive(canCityUp);
        if (canCityUp)
        {
            m_TextCityUpNeed.text = castleAy[city.Lv].mTownUpNeedRenown.ToString();
        }
        bool canSpaceUp = city.ExpandCount < 5 && city.ExpandCount < castleAy.Length;
        m_SpaceNeedObj.SetActive(canSpaceUp);
        if (canSpaceUp)
        {
            m_TextBuildUpNeed.text = castleAy[city.ExpandCount].mSpaceUpNeedRenown.ToString();
        }
        m_TextUseSpace.text = city.GetUseSpace().ToString();
        m_TextMaxSpace.text = city.GetAllSpace().ToString();
        SetExplainText(Singleton<GData>.Inst.GetInternalAffairsTownID((byte)m_AreaID, city.Lv));
    }
}
