using Xunit;

namespace Game.Tests.Account
{
    /// <summary>
    /// The device grade DeviceInfo works out from the engine's SystemInfo: sixteen sub-scores
    /// summed, then banded into LOW, MIDDLE or HIGH.
    /// </summary>
    public class DeviceInfoTests
    {
        [Fact]
        public void DeviceLevelFollowsTheScoreBands()
        {
            DeviceInfo info = Singleton<DeviceInfo>.Inst;
            int score = info.CalScore();
            Assert.InRange(score, 16, 75);
            DeviceInfo.Level expected = score >= 60 ? DeviceInfo.Level.HIGH : score >= 50 ? DeviceInfo.Level.MIDDLE : DeviceInfo.Level.LOW;
            Assert.Equal(expected, info.GetDeviecLevel());
            Assert.NotEqual(string.Empty, info.GetDeviceSummary());
        }
    }
}
