using Caltalix.Ucprobe.Infrastructure.License;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Infrastructure
{
    /// <summary>
    /// Until a licence's features are applied, the licence state the toolbox and screens ask
    /// grants nothing: the evaluation/educational version, no run modes and no features.
    /// </summary>
    public class UnlicensedStateTests
    {
        [Fact]
        public void NothingIsGrantedBeforeALicenceIsApplied()
        {
            var licence = new LicenseObjects(new LicenseDispatcher());

            Assert.Equal(LicenseDefinitions.Version.Evaluation_Educational, licence.Version);
            Assert.Equal(LicenseDefinitions.Modes.None, licence.Modes);
            Assert.Equal(LicenseDefinitions.TCP_AW_Features.None, licence.TCP_AW_FEATURES);
            Assert.Equal(LicenseDefinitions.WritableControl.None, licence.WritableControl);
        }
    }
}
