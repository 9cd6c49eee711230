/// <summary>
/// Read-only source of a check code string and an add URL string.
/// </summary>
public interface IFridayData
{
    string CheckCode { get; }

    string AddUrl { get; }
}
