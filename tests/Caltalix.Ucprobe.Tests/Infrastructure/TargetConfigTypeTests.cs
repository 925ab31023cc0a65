/*
 * Checks the type column of a target configuration row when the value text is not recognised.
 * ExtractInfoFromSymbol.GetValueToWriteDataType is called by reflection, and its result is put on
 * a SymbolToSendToTarget row.
 */
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig.Models;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Infrastructure
{
    public class TargetConfigTypeTests
    {
        private static CfgDataType TypeOfValue(string value)
        {
            // The type is looked up by name in the assembly that holds TargetConfigViewModel.
            // Invoke is given a null target, so the method must be static.
            var parser = typeof(Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.ViewModel.TargetConfigViewModel).Assembly
                .GetType("Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.ViewModel.ExtractInfoFromSymbol");
            return (CfgDataType)parser.GetMethod("GetValueToWriteDataType").Invoke(null, new object[] { value });
        }

        [Fact]
        public void ALineWhoseValueIsNotRecognisedShowsNoType()
        {
            // "?" gives a CfgDataType for which the row's display text is "N/A".
            var row = new SymbolToSendToTarget { DataToWriteType = TypeOfValue("?") };

            Assert.Equal("N/A", row.DisplayDataToWriteType);
        }
    }
}
