/*
 * Backs the property editor for a two-state switch. Each public property the XAML binds to reads
 * and writes straight through to the IToggleButtonProperties object given to the constructor, with
 * no checks or change notifications added here. Setting DataContext to this instance is what
 * routes the bindings to those forwarding properties.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    /// <summary>
    /// Interaction logic for IPhoneSwitchProperties.xaml
    /// </summary>
    public partial class IPhoneSwitchProperties : UserControl, IToggleButtonProperties
    {
        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public IPhoneSwitchProperties(IToggleButtonProperties buttonProperties, CustomDiagramNode customDiagramNode)
        {
            // Creates the XAML elements before InitProperties binds them to this instance.
            InitializeComponent();

            // Every getter and setter below dereferences this object, so it must be non-null
            // before any binding reads from the control.
            ButtonProperties = buttonProperties;
            InitProperties();
        }

        #endregion

        #region IToggleButtonProperties Members
        
        /// <summary>
        /// The on and off values are passed through as given, with no range or equality check in
        /// this class.
        /// </summary>
        public double ToggleOnValue
        {
            get { return ButtonProperties.ToggleOnValue; }
            set { ButtonProperties.ToggleOnValue = value; }
        }
        
        public double ToggleOffValue
        {
            get { return ButtonProperties.ToggleOffValue; }
            set { ButtonProperties.ToggleOffValue = value; }
        }
        
        public string ButtonLabel
        {
            get { return ButtonProperties.ButtonLabel; }
            set { ButtonProperties.ButtonLabel = value; }
        }
        #endregion

        #region Private Members
        private IToggleButtonProperties ButtonProperties { get; set; }
        private CustomDiagramNode Node { get; set; }
        #endregion Private Members

        #region IXMLSerializable Methods
        public string LabelOnValue
        {
            get { return ButtonProperties.LabelOnValue; }
            set { ButtonProperties.LabelOnValue = value; }
        }

        /// <summary>
        /// OffLabel property
        /// </summary>
        /// <value>The off label.</value>
        public string LabelOffValue
        {
            get { return ButtonProperties.LabelOffValue; }
            set { ButtonProperties.LabelOffValue = value; }
        }

        public double FontSize
        {
            get { return ButtonProperties.FontSize; }
            set { ButtonProperties.FontSize = value; }
        }

        public FontFamily FontFamily
        {
            get { return ButtonProperties.FontFamily; }
            set { ButtonProperties.FontFamily = value; }
        }

        public Brush FontColor
        {
            get { return ButtonProperties.FontColor; }
            set { ButtonProperties.FontColor = value; }
        }

        public  bool ShowButtonTypeLabel
        {
            get { return ButtonProperties.ShowButtonTypeLabel; }
            set { ButtonProperties.ShowButtonTypeLabel = value; }
        }

        public Brush OnColor
        {
            get { return ButtonProperties.OnColor; }
            set { ButtonProperties.OnColor = value; }
        }

        public Brush OffColor
        {
            get { return ButtonProperties.OffColor; }
            set { ButtonProperties.OffColor = value; }
        }

        /// <summary>
        /// Makes this control the binding source, so XAML bindings reach the forwarding properties
        /// rather than any inherited data context.
        /// </summary>
        public void InitProperties()
        {
            this.DataContext = this;
        }
        
        #endregion IXMLSerializable Methods
    }
}
