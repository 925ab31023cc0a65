using System.Linq;
using System.Xml.Linq;
using Xunit;
using Language = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;

namespace Caltalix.Ucprobe.Tests.Modules
{
    /// <summary>
    /// The toolbox parses this resource at start-up (its parser also loads WPF icons, so the
    /// test reads the document the same way without them): a controls root, categories with a
    /// type, and controls whose isCollapsed/isDrawing values bool.Parse accepts.
    /// </summary>
    public class ToolboxControlsDocumentTests
    {
        [Fact]
        public void FullVersionDocumentYieldsTheControls()
        {
            var categories = XDocument.Parse(Language.uCProbe_Controls_FullVersion).Element("controls").Elements("category").ToList();

            Assert.NotEmpty(categories);
            Assert.All(categories, c => bool.Parse(c.Attribute("isCollapsed").Value));
            var controls = categories.SelectMany(c => c.Elements("control")).ToList();
            Assert.Contains(controls, c => c.Attribute("type").Value == "Linear1");
            Assert.All(controls, c => bool.Parse(c.Attribute("isDrawing").Value));
        }
    }
}
