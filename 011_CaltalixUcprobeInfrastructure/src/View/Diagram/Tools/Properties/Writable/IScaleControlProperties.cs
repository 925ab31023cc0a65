namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls;

    /// <summary>
    /// The properties a slider and an iPhone-style slider show in their properties panel, beside
    /// the range and scale of every control.
    /// </summary>
    public interface IScaleControlProperties : IControlProperties
    {
        string FileExtension1 { get; set; }
        string FileExtension2 { get; set; }
        Brush FontColor { get; set; }
        FontFamily FontFamily { get; set; }
        double FontSize { get; set; }
        BitmapSource Image1 { get; set; }
        string Image1Path { get; set; }
        BitmapSource Image2 { get; set; }
        string Image2Path { get; set; }
        int NumberOfDecimals { get; set; }
        bool ShowImages { get; set; }
        bool ShowLabel { get; set; }
        double StepValue { get; set; }
        double TickFrequency { get; set; }
        bool UseDiscreteValues { get; set; }
    }
}
