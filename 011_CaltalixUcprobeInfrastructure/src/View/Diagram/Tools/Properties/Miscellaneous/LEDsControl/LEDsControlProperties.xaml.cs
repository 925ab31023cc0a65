namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.LEDsControl
{
    #region Using directives...

    using Caltalix.Ucprobe.Infrastructure.Model;
    using Caltalix.Ucprobe.Infrastructure.ViewModel;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    #endregion

    /// <summary>
    /// Interaction logic for LEDsControlProperties.xaml
    /// </summary>
    public partial class LEDsControlProperties : UserControl, ILEDsControlProperties, INotifyPropertyChanged
    {
        #region Constructors...

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="properties"></param>
        public LEDsControlProperties(ILEDsControlProperties properties)
        {
            this.InitializeComponent();

            // LEDProperties is set after InitializeComponent but before DataContext, so the first
            // bindings already read from the wrapped object.
            this.LEDProperties = properties;

            this.DataContext = this;
            this.Init();
        }

        #endregion

        #region Properties...

        /// <summary>
        /// Reference to the object for holding LED properties.
        /// </summary>
        private ILEDsControlProperties LEDProperties { get; set; }

        /// <summary>
        /// Gets/sets value for LED control default color.
        /// </summary>
        public SolidColorBrush DefaultColor { get { return this.LEDProperties.DefaultColor; } set { LEDProperties.DefaultColor = value; } }

        /// <summary>
        /// Gets/sets value for border thickness of ellipse.
        /// </summary>
        public double BorderThickness { get { return LEDProperties.BorderThickness; } set { LEDProperties.BorderThickness = value; } }

        /// <summary>
        /// Gets/sets value for border Color of ellipse.
        /// </summary>
        public SolidColorBrush BoarderColor { get { return LEDProperties.BoarderColor; } set { LEDProperties.BoarderColor = value; } }

        /// <summary>
        /// Gets/sets a value indicating if visible LED indicator shape width and height must be the same.
        /// </summary>
        public Boolean IsWidthAndHeightSame { get { return LEDProperties.IsWidthAndHeightSame; } set { LEDProperties.IsWidthAndHeightSame = value; } }

        /// <summary>
        /// Gets/sets a value indicating if visible LED indicator uses RGB values as mappings.
        /// </summary>
        public Boolean UseRGBFormatInsteadOfMappings { get { return LEDProperties.UseRGBFormatInsteadOfMappings; } set { LEDProperties.UseRGBFormatInsteadOfMappings = value; } }

        /// <summary>
        /// Gets/sets a value indicating LED shape type.
        /// </summary>
        public ShapeType ShapeType { get { return LEDProperties.ShapeType; } set { LEDProperties.ShapeType = value; } }

        /// <summary>
        /// Gets/sets value for LED shape rotation angle.
        /// </summary>
        public Double RotationAngle { get { return LEDProperties.RotationAngle; } set { LEDProperties.RotationAngle = value; } }

        /// <summary>
        /// Gets/sets list of LED indicator mapping colors.
        /// </summary>
        public ObservableCollection<LEDDataObject> Colors { get { return LEDProperties.Colors; } set { LEDProperties.Colors = value; } }

        /// <summary>
        /// Gets/sets value for currently selected range.
        /// </summary>
        public LEDDataObject SelectedColor { get { return LEDProperties.SelectedColor; } set { LEDProperties.SelectedColor = value; } }

        #endregion

        #region INotifyPropertyChanged...

        /// <summary>
        /// Property changed event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Method for raising property changed event.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region Private methods...

        /// <summary>
        /// Method used for initialize initial values.
        /// </summary>
        private void Init()
        {
        }

        private void btnAddImage_Click(object sender, RoutedEventArgs e)
        {
            this.AddColor();
        }

        private void btnRemoveImage_Click(object sender, RoutedEventArgs e)
        {
            this.RemoveColor();
        }

        /// <summary>
        /// Selects the list row whose colour picker took focus, so Remove acts on the row being
        /// edited.
        /// </summary>
        private void CustomColorPicker_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is Caltalix.Ucprobe.Infrastructure.View.CustomControls.CustomColorPicker)
            {
                var colorPicker = (Caltalix.Ucprobe.Infrastructure.View.CustomControls.CustomColorPicker)sender;
                // The DataContext check also filters out pickers that are not inside a mapping
                // row, such as the default-colour picker.
                if (colorPicker != null && (colorPicker.DataContext is LEDDataObject))
                {
                    var ledData = (LEDDataObject)colorPicker.DataContext;
                    lstImages.SelectedItem = ledData;
                }
            }
        }

        #endregion

        #region Manage color mapping functions...

        /// <summary>
        /// Add action.
        /// </summary>
        public void AddColor()
        {
            this.LEDProperties.AddColor();
            // The selection is synced from the wrapped object after it adds, since that object
            // decides which item is selected.
            lstImages.SelectedItem = this.LEDProperties.SelectedColor;
        }

        /// <summary>
        /// Remove action.
        /// </summary>
        public void RemoveColor()
        {
            // The wrapped object chooses what to remove and what becomes selected; the list box
            // just follows its SelectedColor.
            this.LEDProperties.RemoveColor();
            lstImages.SelectedItem = this.LEDProperties.SelectedColor;
        }

        #endregion
    }

    /// <summary>
    /// Object represents LED data.
    /// </summary>
    public class LEDDataObject : ViewModelBase
    {
        /// <summary>
        /// Delegate declaring function for setting main color.
        /// </summary>
        public delegate void SetMainColorDelegate(SolidColorBrush color);

        /// <summary>
        /// Property defines command used to set color maoin color.
        /// </summary>
        private SetMainColorDelegate SetMainColor { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public LEDDataObject(SetMainColorDelegate command)
        {
            // Must be a non-null delegate: the constructor sets Color, which invokes it straight
            // away.
            this.SetMainColor = command;

            // Defaults are a value of 0 compared with IsEqualTo, shown in light gray.
            this.ComparisonValue = 0;
            this.Color = System.Windows.Media.Brushes.LightGray;
            this.Comparison = ComparisonType.IsEqualTo;
        }

        /// <summary>
        /// Property containing value LED will be compared with.
        /// </summary>
        public Double ComparisonValue { get; set; }

        private SolidColorBrush _color;

        /// <summary>
        /// Property defines visible ellipse color.
        /// </summary>
        public SolidColorBrush Color
        {
            get
            {
                return this._color;
            }

            set
            {
                this._color = value;
                // Every colour change, including the first one in the constructor, is pushed
                // through the main-colour callback before the change notification.
                this.SetMainColor.Invoke(this._color);
                this.OnPropertyChanged("Color");
            }
        }

        /// <summary>
        /// Property containing comparison type value (equals, less or equal etc.) for comapring.
        /// </summary>
        public ComparisonType Comparison { get; set; }
    }
}
