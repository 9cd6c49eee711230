// Stand-in for the Facebook SDK for Unity's ILoginResult (namespace Facebook.Unity).
namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
    }
}
