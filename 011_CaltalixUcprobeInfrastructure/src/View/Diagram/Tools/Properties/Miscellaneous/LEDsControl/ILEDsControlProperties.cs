/*
 * Declares what a LEDs control's properties panel reads and sets: shape, rotation, border, default
 * color, a color list with a selected entry, and the commands to add and remove colors.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.LEDsControl
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Media;

    /// <summary>
    /// The properties a LEDs control shows in its properties panel.
    /// </summary>
    public interface ILEDsControlProperties
    {
        void AddColor();
        SolidColorBrush BoarderColor { get; set; }
        double BorderThickness { get; set; }
        ObservableCollection<LEDDataObject> Colors { get; set; }
        SolidColorBrush DefaultColor { get; set; }
        Boolean IsWidthAndHeightSame { get; set; }
        void RemoveColor();
        Double RotationAngle { get; set; }
        LEDDataObject SelectedColor { get; set; }
        ShapeType ShapeType { get; set; }
        /// <summary>
        /// Chooses RGB formatting over the entries of Colors.
        /// </summary>
        Boolean UseRGBFormatInsteadOfMappings { get; set; }
    }
}
