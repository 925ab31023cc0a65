using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Caltalix.Ucprobe.ApplicationSystem.Application.Persistance;
using Xunit;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;

namespace Caltalix.Ucprobe.Tests.App
{
    /// <summary>
    /// The screen type a workspace saves, as the window dispatcher writes it, is the type the
    /// workspace load creates again.
    /// </summary>
    public class WorkspaceScreenTypeTests
    {
        [Theory]
        [InlineData(ScreenType.KernelAwarenessScreen)]
        [InlineData(ScreenType.USB_AwarenessScreen)]
        [InlineData(ScreenType.Lib_AwarenessScreen)]
        [InlineData(ScreenType.OsciloscopeScreen)]
        public void ASavedScreenTypeLoadsAsItself(ScreenType type)
        {
            // The window dispatcher's GetXMLStructure writes the attribute from the enum value.
            string saved = new XElement("screen", new XAttribute("ScreenType", type)).Attribute("ScreenType").Value;
            var load = typeof(PersistanceDispatcher).GetMethod("GetScreenType", BindingFlags.NonPublic | BindingFlags.Instance);

            var loaded = (ScreenType)load.Invoke(FormatterServices.GetUninitializedObject(typeof(PersistanceDispatcher)), new object[] { saved });

            Assert.Equal(type, loaded);
            Assert.Equal(ScreenType.NONE, (ScreenType)load.Invoke(FormatterServices.GetUninitializedObject(typeof(PersistanceDispatcher)), new object[] { "NoSuchScreen" }));
        }
    }
}
