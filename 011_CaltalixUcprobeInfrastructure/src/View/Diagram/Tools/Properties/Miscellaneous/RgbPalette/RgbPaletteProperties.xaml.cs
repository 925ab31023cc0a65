namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.RgbPalette
{
    #region Using directives...

    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    #endregion

    /// <summary>
    /// Interaction logic for RgbPaletteProperties.xaml
    /// </summary>
    public partial class RgbPaletteProperties : UserControl, IRgbPaletteProperties, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged...

        /// <summary>
        /// Public property changed event for
        /// raising when the property has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Method OnPropertyChanged used for raising data binding event,
        /// while changing the property.
        /// </summary>
        public void OnPropertyChanged(String name)
        {
            // Raised only for Color; the wrapped object's own changes are not relayed.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region Constructors...

        /// <summary>
        /// Constructor.
        /// </summary>
        public RgbPaletteProperties(IRgbPaletteProperties properties)
        {
            // initialize object parameters
            this.Properties  = properties;

            // Properties is assigned before InitializeComponent so bindings made during load
            // already have a source to read.
            InitializeComponent();
            this.DataContext = this;
        }

        #endregion

        #region Properties...

        /// <summary>
        /// Field used for define type of object used for updation.
        /// </summary>
        private IRgbPaletteProperties Properties;

        /// <summary>
        /// Gets or sets value for indicating chosen color.
        /// </summary>
        public System.Windows.Media.Color Color { get { return this.Properties.Color; } set { this.Properties.Color = value; this.OnPropertyChanged("Color"); } }

        #endregion
    }
}
