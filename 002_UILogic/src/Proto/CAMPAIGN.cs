namespace Proto
{
    public enum CAMPAIGN
    {
        REQ_CAMPAIGN_BUYTIME_CHECK,
        REQ_CAMPAIGN_BUYTIME,
    }
}
