namespace Caltalix.Ucprobe.Infrastructure.Model
{
    using Caltalix.Ucprobe.Common.Definitions;
    using Caltalix.Ucprobe.Symbols.Common.Definition;

    /// <summary>
    /// The delegates of Definitions that look symbols up.
    /// </summary>
    public partial class Definitions
    {
        /// <summary>
        /// Looks a symbol up by its path (or by its memory address).
        /// </summary>
        public delegate ProbeSymbol GetSymbolInformationDelegate(string name, bool hardCodedSymbol, bool searchByMemoryAddress);

        /// <summary>
        /// Looks a symbol up on the given device and core.
        /// </summary>
        public delegate ProbeSymbol GetSymbolInformationDelegateCore(string name, bool hardCodedSymbol, bool searchByMemoryAddress, CCES_Device_Id selected_Device, CCES_Processor_Id selected_Core);
    }
}
