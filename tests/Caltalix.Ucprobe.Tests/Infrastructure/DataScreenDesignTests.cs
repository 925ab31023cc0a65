using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Language = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;

namespace Caltalix.Ucprobe.Tests.Infrastructure
{
    /// <summary>
    /// Designing a data screen: a drawing entry dropped from the toolbox becomes a node whose shape
    /// the node parses from the entry's type, and each gauge kind the dispatchers create is one of
    /// the kinds the properties editor opens the gauge page for.
    /// </summary>
    public class DataScreenDesignTests
    {
        [Fact]
        public void EveryToolboxDrawingEntryNamesAShape()
        {
            var drawings = XDocument.Parse(Language.uCProbe_Controls_FullVersion).Descendants("control")
                .Where(c => bool.Parse(c.Attribute("isDrawing").Value)).ToList();

            Assert.NotEmpty(drawings);
            Assert.All(drawings, c => Enum.Parse(typeof(DrawingShapeType), c.Attribute("type").Value, true));
        }

        [Fact]
        public void EveryCreatedGaugeKindOpensTheGaugePage()
        {
            var pageKinds = new[] { ControlType.DataBoolean, ControlType.DataDecimal, ControlType.DataHex, ControlType.DataProgressBar,
                ControlType.DataMultipleProgressBar, ControlType.DataMultipleLEDs, ControlType.DataMultipleLEDsExt, ControlType.DataLEDs };

            Assert.All(new[] { ControlType.Radial, ControlType.Linear, ControlType.Semicircle, ControlType.Quadrant, ControlType.Thermometer },
                gauge => Assert.Contains(gauge, pageKinds));
        }
    }
}
