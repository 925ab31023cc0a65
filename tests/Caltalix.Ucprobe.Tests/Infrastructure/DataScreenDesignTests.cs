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
    /// the node parses from the entry's type.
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
    }
}
