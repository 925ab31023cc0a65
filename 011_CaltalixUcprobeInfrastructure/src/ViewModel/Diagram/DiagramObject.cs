/*
 * Declares what every diagram item offers to the editors: look, label text and typeface, label
 * placement, lock state and four queries for which editors may open. Because it extends
 * INotifyPropertyChanged, implementers such as ConnectorVM and LabelVM raise a change for each
 * property so bound views update.
 */
namespace Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media;
    using Syncfusion.UI.Xaml.Diagram.Controls;

    /// <summary>
    /// An item of a screen diagram (node, connector, group or label): its look, its label, whether
    /// it is locked, and which editors the selection may open for it.
    /// </summary>
    public interface DiagramObject : INotifyPropertyChanged
    {
        double RotateAngle { get; set; }

        Brush Stroke { get; set; }

        double Thickness { get; set; }

        string DashDot { get; set; }

        Style Style { get; set; }

        double Opacity { get; set; }

        string Label { get; set; }

        ContentEditorMode LabelMode { get; set; }

        FontFamily Font { get; set; }

        int FontSize { get; set; }

        FontWeight FontWeight { get; set; }

        TextDecorationCollection Decoration { get; set; }

        FontStyle FontStyle { get; set; }

        /// <summary>
        /// Bold, UnderLine, Strike and Italic sit beside FontWeight, Decoration and FontStyle; the
        /// implementations shown store each apart and keep no link between them.
        /// </summary>
        bool Bold { get; set; }

        bool UnderLine { get; set; }

        bool Strike { get; set; }

        bool Italic { get; set; }

        TextAlignment TextAlignment { get; set; }

        HorizontalAlignment LabelHAlign { get; set; }

        VerticalAlignment LabelVAlign { get; set; }

        Thickness LabelMargin { get; set; }

        Brush LabelBackground { get; set; }

        Brush LabelForeground { get; set; }

        string Name { get; set; }

        Visibility Visibility { get; set; }

        Brush Fill { get; set; }

        /// <summary>
        /// In ConnectorVM and LabelVM, setting this calls SetLock before the change is raised.
        /// </summary>
        bool IsLocked { get; set; }

        bool IsSymbolsManager_Allowed();

        bool IsPropertiesEditor_Allowed();

        bool IsRangeAndColors_Allowed();

        bool IsGraphSeries_Allowed();
    }
}
