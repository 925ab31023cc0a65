namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TreeView
{

    /// <summary>
    /// The properties a tree view control shows in its properties panel.
    /// </summary>
    public interface ITreeViewControlProperties
    {
        int DecimalPlacesForEngineeringNotation { get; set; }
        int DecimalPlacesForNumericNotation { get; set; }
        int DecimalPlacesForScientificNotation { get; set; }
        bool EngineeringOptionChecked { get; set; }
        bool NumericOptionChecked { get; set; }
        bool ScientificOptionChecked { get; set; }
    }
}
