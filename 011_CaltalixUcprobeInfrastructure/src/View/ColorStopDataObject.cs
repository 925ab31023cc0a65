namespace Caltalix.Ucprobe.Infrastructure.View
{
    using System.Windows.Media;

    using Caltalix.Ucprobe.Infrastructure.Resources;
    using Caltalix.Ucprobe.Infrastructure.ViewModel;

    /// <summary>
    /// Defines the <see cref="ColorStopDataObject" />.
    /// </summary>
    public class ColorStopDataObject : ViewModelBase
    {
        private double offset;

        /// <summary>
        /// Gets or sets the Offset.
        /// </summary>
        public double Offset
        {
            get
            {
                // The backing field holds a fraction and the property exposes a percentage.
                // Setting 25 stores 0.25 and reading returns 25.
                return offset * 100;
            }

            set
            {
                offset = value / 100;
                // Only writes through this property raise the change notification.
                OnPropertyChanged("Offset");
            }
        }

        /// <summary>
        /// Gets or sets the CurrentColor.
        /// </summary>
        public Color CurrentColor { get; set; }

        /// <summary>
        /// Gets or sets the Index.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets the Image.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource Image { get { return ResourceLocator.GetBitmapSource(Resources.Language.Infrastructure.DownLeft); } }
    }
}
