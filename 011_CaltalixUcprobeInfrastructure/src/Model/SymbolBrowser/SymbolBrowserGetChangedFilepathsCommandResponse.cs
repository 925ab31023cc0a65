/*
 * Response message that reports a changed file path together with the processor, device and
 * interface selection in effect. It also carries a callback the receiver can call with a string
 * and two flags to get a ProbeSymbol. All fields have open setters and default to null or zero.
 */
using System;
using Caltalix.Ucprobe.Symbols.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher;
using System.Windows;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common;

namespace Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser
{
    public class SymbolBrowserGetChangedFilepathsCommandResponse : DispatcherCommand
    {
        public SymbolBrowserGetChangedFilepathsCommandResponse(String invokerId)
            : base(invokerId)
        { }

        public String FilepathChanged { get; set; }
        public CCES_Processor_Id Processor_Id { get; set; }
        public CCES_Device_Id Device_Id { get; set; }
        public SettingsType Selected_Interface { get; set; }
        public Func<String, Boolean, Boolean, ProbeSymbol> GetSymbolInformation { get; set; }
    }
}
