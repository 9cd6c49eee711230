/// <summary>
/// Read-only check code, add and auth URLs, and a sandbox mode flag.
/// </summary>
public interface IMyCardData
{
    string CheckCode { get; }

    string MyCardAddUrl { get; }

    string MyCardAuthUrl { get; }

    bool SandBoxMode { get; }
}
