// Stand-in for the party service SDK's responses (namespace GameSDK): FormationSys compares a party
// member's state with MemberState.Online.
namespace GameSDK
{
    public class Response
    {
        public class PartyGainHistoryInfo
        {
            public enum MemberState
            {
                Online,
            }
        }
    }
}
