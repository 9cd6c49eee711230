/*
 * Proto namespace enum: REQ_CAMPAIGN_BUYTIME_CHECK is 1, REQ_CAMPAIGN_BUYTIME is 2.
 */
namespace Proto
{
    public enum CAMPAIGN
    {
        REQ_CAMPAIGN_BUYTIME_CHECK = 1,
        REQ_CAMPAIGN_BUYTIME = 2,
    }
}
