namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.RadioButtonsControl
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// The properties a radio buttons control shows in its properties panel.
    /// </summary>
    public interface IRadioButtonsControlProperties
    {
        int ColumnWidth { get; set; }
        double FontSize { get; set; }
        string RadioButtonGroup { get; set; }
        ObservableCollection<RadioOption> RadioButtons { get; set; }
        String Title { get; set; }
    }
}
