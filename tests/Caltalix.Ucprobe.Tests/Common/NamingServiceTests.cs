/*
 * Checks NamingService, which names an item by its prefix plus a count kept separately for each
 * registrable type string, and hands a deregistered name out again. Item is a minimal
 * IRegistrable: its type comes from the constructor, its prefix is always "Ch", and Name is set by
 * the test to what Register returned, which is what GetRegisteredName gives back to the service.
 */
using Caltalix.Ucprobe.Common;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Common
{
    /// <summary>
    /// Screens and controls get their names from the naming service: prefix plus a count that is
    /// kept per registrable type, and a freed name is handed out again.
    /// </summary>
    public class NamingServiceTests
    {
        class Item : IRegistrable
        {
            readonly string type;
            public string Name;
            public Item(string type) { this.type = type; }
            public string GetObjectPrefix() { return "Ch"; }
            public string GetRegistrableType() { return type; }
            public string GetRegisteredName() { return Name; }
        }

        [Fact]
        public void NamesAreNumberedPerTypeAndFreedNamesComeBack()
        {
            var service = new Caltalix.Ucprobe.Common.NamingService.NamingService();
            var first = new Item("Graph");
            var second = new Item("Graph");

            first.Name = service.Register(first);
            second.Name = service.Register(second);
            Assert.Equal("Ch1", first.Name);
            Assert.Equal("Ch2", second.Name);
            // "Gauge" has its own count, so it starts at 1 although "Graph" is already at 2.
            Assert.Equal("Ch1", service.Register(new Item("Gauge")));

            service.Deregister(second);
            // Ch2 was freed, so it is handed out again rather than Ch3.
            Assert.Equal("Ch2", service.Register(new Item("Graph")));
        }

        [Fact]
        public void FreeingTheFirstNameDoesNotHandOutOneStillInUse()
        {
            var service = new Caltalix.Ucprobe.Common.NamingService.NamingService();
            var first = new Item("Graph");
            var second = new Item("Graph");
            first.Name = service.Register(first);
            second.Name = service.Register(second);

            // Ch1 is now free while Ch2 is still held by the second item.
            service.Deregister(first);

            // Only the clash is checked: the next Graph must not get Ch2, whichever name it does
            // get.
            Assert.NotEqual(second.Name, service.Register(new Item("Graph")));
        }
    }
}
