namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// The properties a target configuration control shows in its properties panel.
    /// </summary>
    public interface ITargetConfigProperties
    {
        void InitializeSymbols(string filePath);
        string Prop_ConfigurationFIles { get; set; }
        ObservableCollection<Models.SymbolToSendToTarget> Prop_SymbolsInFiles { get; set; }
    }
}
