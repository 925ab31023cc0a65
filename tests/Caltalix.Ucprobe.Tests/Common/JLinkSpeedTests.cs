using Caltalix.Ucprobe.Common.Settings.Target.JLink;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Common
{
    /// <summary>
    /// The J-Link speed comes from the saved settings or the command line and is matched against
    /// the speeds the settings offer.
    /// </summary>
    public class JLinkSpeedTests
    {
        [Fact]
        public void ASpeedNotOfferedFallsBackToTheFirstOne()
        {
            var settings = new SeggerJLinkSettings();

            settings.SetSpeed(12345);

            Assert.Equal(settings.SupportedSpeeds[0].Value, settings.SpeedValue);
        }
    }
}
