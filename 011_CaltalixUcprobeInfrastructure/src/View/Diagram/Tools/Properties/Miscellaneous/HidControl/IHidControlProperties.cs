namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.HidControl
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The properties a HID control shows in its properties panel.
    /// </summary>
    public interface IHidControlProperties
    {
        List<HidSymbol> AddedSymbols { get; set; }
        int DelayToWaitInMillisecondsPerWrite { get; set; }
        Guid DeviceGuid { get; set; }
        Dictionary<string, HidSymbol> Mappings { get; set; }
        int MaxQueueSize { get; set; }
        string NameOfHidControl { get; set; }
    }
}
