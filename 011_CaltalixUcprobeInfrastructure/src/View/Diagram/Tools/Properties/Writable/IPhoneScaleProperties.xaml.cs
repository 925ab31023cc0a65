/*
 * Backs a property editor panel for a scale-style gauge control. The panel binds to its own public
 * properties, and nearly every one of them reads and writes straight through to one of the two
 * objects passed to the constructor. Range, colour-stop and scaling values go to the
 * IControlProperties object; fonts, label, step and the two images go to the
 * IScaleControlProperties object, so edits land in those objects rather than in this control. The
 * add-image handlers let the user pick a file, load it as a bitmap and record its path and
 * extension, then update the images folder and ask for settings to be saved. Only the image,
 * image-path and extension properties raise PropertyChanged from this class.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ComponentArt.Win.DataVisualization.Gauges;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.PathManager;
using Caltalix.Ucprobe.Common.Settings;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable;
using Microsoft.Win32;
using Telerik.Windows.Controls;
using Image = System.Windows.Controls.Image;
using Path = System.IO.Path;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    /// <summary>
    /// Interaction logic for IPhoneScaleProperties.xaml
    /// </summary>
    [CLSCompliant(false)]
    public partial class IPhoneScaleProperties : UserControl, IScaleControlProperties, INotifyPropertyChanged
    {
        #region Constants
        /// <summary>
        /// Caption shown on the open-file dialog used by both add-image handlers.
        /// </summary>
        private const string FileDialogTitle = "Select an image ...";
        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public IPhoneScaleProperties(IControlProperties sliderControlProperties, IScaleControlProperties sliderScaleProperties,
                                     CustomDiagramNode customDiagramNode)
        {
            // Builds the XAML element tree first; InitProperties then points the bindings of those
            // elements at this instance.
            InitializeComponent();
            Properties = sliderControlProperties;
            SliderScaleProperties = sliderScaleProperties;
            InitProperties();
        }

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Constructor

        #region Public Properties
        /// <summary>
        /// Upper end of the value range; a new maximum is accepted only if it is strictly above the
        /// current RangeMin.
        /// </summary>
        public double RangeMax
        {
            get { return Properties.RangeMax; }
            set
            {
                // A rejected value writes the current maximum back unchanged. For example, with
                // RangeMin 0 and RangeMax 100, setting -5 or 0 leaves RangeMax at 100.
                if (value > RangeMin)
                    Properties.RangeMax = value;
                else
                    Properties.RangeMax = RangeMax;
            }
        }

        /// <summary>
        /// Lower end of the range, mirroring RangeMax: a new minimum must be strictly below the
        /// current RangeMax.
        /// </summary>
        public double RangeMin
        {
            get { return Properties.RangeMin; }
            set
            {
                // With RangeMax 100, setting 150 or 100 writes the old RangeMin back. Through
                // these two setters the minimum therefore stays strictly below the maximum, as
                // long as it was to begin with.
                if (value < RangeMax)
                    Properties.RangeMin = value;
                else
                    Properties.RangeMin = RangeMin;
            }
        }

        public bool RangeIsReversed
        {
            get { return Properties.RangeIsReversed; }
            set { Properties.RangeIsReversed = value; }
        }

        public bool RangeIsLogarithmic
        {
            get { return Properties.RangeIsLogarithmic; }
            set { Properties.RangeIsLogarithmic = value; }
        }

        /// <summary>
        /// The colour-stop members pass the collection and selection objects through as they are,
        /// so edits made to the returned collection act on the one held by the wrapped
        /// IControlProperties.
        /// </summary>
        [CLSCompliant(false)]
        public ObservableCollection<ColorStop> ColorStopsCollection
        {
            get { return Properties.ColorStopsCollection; }
            set { Properties.ColorStopsCollection = value; }
        }

        [CLSCompliant(false)]
        public ColorStopDataObject SelectedStop
        {
            get { return Properties.SelectedStop; }
            set { Properties.SelectedStop = value; }
        }

        [CLSCompliant(false)]
        public ColorStop SelectedOriginalStop
        {
            get { return Properties.SelectedOriginalStop; }
            set { Properties.SelectedOriginalStop = value; }
        }

        public ObservableCollection<ColorStopDataObject> StopsConfiguration
        {
            get { return Properties.StopsConfiguration; }
            set { Properties.StopsConfiguration = value; }
        }

        public int NumberOfRanges
        {
            get { return Properties.NumberOfRanges; }
            set { Properties.NumberOfRanges = value; }
        }

        public ColorStopMappingMode MappingMode
        {
            get { return Properties.MappingMode; }
            set { Properties.MappingMode = value; }
        }

        public ColorStopTransition Transition
        {
            get { return Properties.Transition; }
            set { Properties.Transition = value; }
        }

        public double ScalingFactor
        {
            get { return Properties.ScalingFactor; }
            set { Properties.ScalingFactor = value; }
        }

        public double ScalingOffset
        {
            get { return Properties.ScalingOffset; }
            set { Properties.ScalingOffset = value; }
        }

        /// <summary>
        /// Null or empty formats are ignored and the previous format stays in place; any other
        /// string is stored without further checking.
        /// </summary>
        public string ScalingFormat
        {
            get { return Properties.ScalingFormat; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    Properties.ScalingFormat = value;
            }
        }

        public Int32 DecimalPlaces
        {
            get { return Properties.DecimalPlaces; }
            set { Properties.DecimalPlaces = value; }
        }

        public Int32 LeadingZeroes
        {
            get { return Properties.LeadingZeroes; }
            set { Properties.LeadingZeroes = value; }
        }

        /// <summary>
        /// Unlike its neighbours, this value is kept on this control only and is not passed to
        /// either wrapped object.
        /// </summary>
        public double TickFrequency { get; set; }

        /// <summary>
        /// Each image-related setter stores the value in the scale properties object and then
        /// raises PropertyChanged with its own name, so that bound previews refresh.
        /// </summary>
        public BitmapSource Image1
        {
            get { return SliderScaleProperties.Image1; }
            set
            {
                SliderScaleProperties.Image1 = value;
                OnPropertyChanged("Image1");
            }
        }

        public BitmapSource Image2
        {
            get { return SliderScaleProperties.Image2; }
            set
            {
                SliderScaleProperties.Image2 = value;
                OnPropertyChanged("Image2");
            }
        }

        public string Image1Path
        {
            get { return SliderScaleProperties.Image1Path; }
            set
            {
                SliderScaleProperties.Image1Path = value;
                OnPropertyChanged("Image1Path");
            }
        }

        public string Image2Path
        {
            get { return SliderScaleProperties.Image2Path; }
            set
            {
                SliderScaleProperties.Image2Path = value;
                OnPropertyChanged("Image2Path");
            }
        }

        public string FileExtension1
        {
            get { return SliderScaleProperties.FileExtension1; }
            set
            {
                SliderScaleProperties.FileExtension1 = value;
                OnPropertyChanged("FileExtension1");
            }
        }

        public string FileExtension2
        {
            get { return SliderScaleProperties.FileExtension2; }
            set
            {
                SliderScaleProperties.FileExtension2 = value;
                OnPropertyChanged("FileExtension2");
            }
        }

        /// <summary>
        /// Forwarded without a change notification, unlike the image members above it.
        /// </summary>
        public bool ShowImages
        {
            get { return SliderScaleProperties.ShowImages; }
            set { SliderScaleProperties.ShowImages = value; }
        }

        #endregion Public Properties

        #region IControlProperties Members
        public int NumberOfDecimals
        {
            get { return SliderScaleProperties.NumberOfDecimals; }
            set { SliderScaleProperties.NumberOfDecimals = value; }
        }

        public double StepValue
        {
            get { return SliderScaleProperties.StepValue; }
            set { SliderScaleProperties.StepValue = value; }
        }

        #endregion

        #region IScaleControlProperties Members
        public FontFamily FontFamily
        {
            get { return SliderScaleProperties.FontFamily; }
            set { SliderScaleProperties.FontFamily = value; }
        }

        public Brush FontColor
        {
            get { return SliderScaleProperties.FontColor; }
            set { SliderScaleProperties.FontColor = value; }
        }
        public double FontSize
        {
            get { return SliderScaleProperties.FontSize; }
            set { SliderScaleProperties.FontSize = value; }
        }

        public bool ShowLabel
        {
            get { return SliderScaleProperties.ShowLabel; }
            set { SliderScaleProperties.ShowLabel = value; }
        }

        public bool UseDiscreteValues
        {
            get { return SliderScaleProperties.UseDiscreteValues; }
            set { SliderScaleProperties.UseDiscreteValues = value; }
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Receives range, colour-stop and scaling values. It is set in the constructor and must be
        /// non-null, since every forwarding getter and setter dereferences it.
        /// </summary>
        private IControlProperties Properties { get; set; }
        /// <summary>
        /// Receives font, label, step and image values; it is also set in the constructor and
        /// dereferenced by every member that forwards to it.
        /// </summary>
        private IScaleControlProperties SliderScaleProperties { get; set; }
        private CustomDiagramNode Node { get; set; }
        #endregion

        #region Private Members
        /// <summary>
        /// When this is set to true, the class will throw an exception if a bad
        /// property name is passed to OnPropertyChanged.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }
        #endregion


        #region Public Members

        /// <summary>
        /// Initializes the properties.
        /// </summary>
        public void InitProperties()
        {
            // Set data context for user controll
            this.DataContext = this;
        }

        /// <summary>
        /// Lets the user pick one image for the first slot. The dialog starts in the folder held by
        /// the path manager's images entry.
        /// </summary>
        private void BtnAddImage1_Click(object sender, RoutedEventArgs e)
        {
            // Get ucprobe images path
            ApplicationPath usersImagesPath = ApplicationPathManager.Instance.GetPath(AppSettings.PathType.Images);

            // Create file dialog
            OpenFileDialog fileDialog = new OpenFileDialog
                                            {
                                                Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png",
                                                InitialDirectory = usersImagesPath.Path,
                                                Title = FileDialogTitle,
                                                FileName = string.Empty,
                                                Multiselect = false,
                                            };

            // Show dialog and check the result
            if (fileDialog.ShowDialog() == true)
            {
                // Create a new bitmap image
                var bitmap = new BitmapImage();

                // Initialize and set the source of the bitmap image
                bitmap.BeginInit();
                // The dialog returns a full path, so RelativeOrAbsolute resolves it as an absolute
                // file URI. UriSource has to be assigned between BeginInit and EndInit.
                bitmap.UriSource = new Uri(fileDialog.FileName, UriKind.RelativeOrAbsolute);
                // EndInit completes initialization and starts loading the bitmap from the chosen
                // file.
                bitmap.EndInit();

                // Set images
                Image1 = bitmap;
                Image1Path = fileDialog.FileName;
                // The extension keeps its leading dot; for a chosen file named logo.png,
                // FileExtension1 becomes ".png".
                FileExtension1 = Path.GetExtension(fileDialog.FileName);

                // Set path to the path from open file dialog and turn off default path
                usersImagesPath.Path = Path.GetDirectoryName(fileDialog.FileName);
                // The returned images path object now holds the chosen folder and is marked as
                // non-default. The save command sent next asks for the settings, including this
                // path, to be persisted.
                usersImagesPath.IsDefaultPath = false;

                // Save previous images path in settings
                EventAggregator.SendMessage(new SaveSettingsCommand("IPhoneScaleProperties"));
            }
        }

        /// <summary>
        /// Clears the first image slot: the bitmap is set to null, and the path and extension to
        /// empty strings. Each setter raises its own notification before Image1 and Image1Path are
        /// announced again.
        /// </summary>
        private void BtnRemoveImage1_Click(object sender, RoutedEventArgs e)
        {
            Image1 = null;
            Image1Path = string.Empty;
            FileExtension1 = string.Empty;
            OnPropertyChanged("Image1");
            OnPropertyChanged("Image1Path");
        }

        /// <summary>
        /// Same flow as BtnAddImage1_Click, but it fills the second image slot. Both handlers read
        /// and update the path for PathType.Images, so a folder chosen here also becomes the start
        /// folder for the first slot.
        /// </summary>
        private void BtnAddImage2_Click(object sender, RoutedEventArgs e)
        {
            // Get ucprobe images path
            ApplicationPath usersImagesPath = ApplicationPathManager.Instance.GetPath(AppSettings.PathType.Images);

            // Create file dialog
            OpenFileDialog fileDialog = new OpenFileDialog
                                            {
                                                Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png",
                                                InitialDirectory = usersImagesPath.Path,
                                                Title = FileDialogTitle,
                                                FileName = string.Empty,
                                                Multiselect = false,
                                            };

            // Show dialog and check the result
            if (fileDialog.ShowDialog() == true)
            {
                // Create a new bitmap image
                var bitmap = new BitmapImage();

                // Initialize and set the source of the bitmap image
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(fileDialog.FileName, UriKind.RelativeOrAbsolute);
                bitmap.EndInit();

                // Set images
                Image2 = bitmap;
                Image2Path = fileDialog.FileName;
                // As with the first slot, the dot is kept, giving for example ".jpg".
                FileExtension2 = Path.GetExtension(fileDialog.FileName);

                // Set path to the path from open file dialog and turn off default path
                usersImagesPath.Path = Path.GetDirectoryName(fileDialog.FileName);
                // Marks the images path as user-chosen before the settings save is requested.
                usersImagesPath.IsDefaultPath = false;

                // Save previous images path in settings
                EventAggregator.SendMessage(new SaveSettingsCommand("IPhoneScaleProperties"));
            }
        }

        /// <summary>
        /// Clears the second image slot the same way BtnRemoveImage1_Click clears the first.
        /// </summary>
        private void BtnRemoveImage2_Click(object sender, RoutedEventArgs e)
        {
            Image2 = null;
            Image2Path = string.Empty;
            FileExtension2 = string.Empty;
            OnPropertyChanged("Image2");
            OnPropertyChanged("Image2Path");
        }
        #endregion Public Members

        #region PropertyChanged Code

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The name is checked in DEBUG builds only; the Conditional attribute removes this
            // call from other builds.
            VerifyPropertyName(propertyName);

            // Copying the delegate first means that a subscriber removed after the null check
            // cannot make the invocation hit null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // The flag defaults to false, in which case an unknown name passes without an
                // exception.
                if (ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }
        #endregion // PropertyChanged Code
    }
}
