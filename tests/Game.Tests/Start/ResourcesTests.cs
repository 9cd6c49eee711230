using Xunit;

namespace Game.Tests.Start
{
    /// <summary>Resources: the DES text helpers RMSData uses for its bundle names.</summary>
    public class ResourcesTests
    {
        [Fact]
        public void DesTextHelpersRoundTrip()
        {
            string text = "Bundle/ui_001.unity3d 資源";
            string sealedText = RMSGlobal.DEScrypt(text);
            Assert.NotEqual(text, sealedText);
            Assert.Equal(text, RMSGlobal.DESdecrypt(sealedText));
        }
    }
}
