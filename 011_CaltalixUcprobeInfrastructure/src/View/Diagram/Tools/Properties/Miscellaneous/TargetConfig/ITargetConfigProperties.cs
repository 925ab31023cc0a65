namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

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
