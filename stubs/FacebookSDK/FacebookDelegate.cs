// Stand-in for the Facebook SDK for Unity's FacebookDelegate<T> (namespace Facebook.Unity).
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
