using Xunit;

/// <summary>
/// The store screens pick their bonus icon by the kind's position, calling
/// AutoSelectConverToIdx on the kind itself; the position, not the value, comes back.
/// </summary>
public class EnumIndexTests
{
    [Fact]
    public void KindGivesItsPositionNotItsValue()
    {
        Assert.Equal(1, eBuildTarget.iOS.AutoSelectConverToIdx());
        Assert.Equal(2, eBuildTarget.Android.AutoSelectConverToIdx());
    }
}
