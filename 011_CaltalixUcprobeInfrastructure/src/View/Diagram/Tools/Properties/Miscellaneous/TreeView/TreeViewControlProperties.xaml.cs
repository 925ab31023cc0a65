/*
 * Provides a WPF panel that edits how a tree view control formats numbers. The panel offers three
 * notation flags (numeric, scientific, engineering), each with its own decimal-place count. Every
 * property forwards to the ITreeViewControlProperties given to the constructor, and the
 * DataContext is the panel itself, so bindings edit that object directly.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TreeView
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TreeViewControlProperties.xaml
    /// </summary>
    public partial class TreeViewControlProperties : UserControl, ITreeViewControlProperties
    {
        #region Constructor
        /// <summary>
        /// Properties is assigned before Init sets the DataContext, so the first binding pass can
        /// already read the wrapped values.
        /// </summary>
        public TreeViewControlProperties(ITreeViewControlProperties properties)
        {
            this.InitializeComponent();
            this.Properties = properties;
            this.Init();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Unlike the other property panels, this exposes the wrapped object publicly, so callers
        /// can reach it or replace it after construction.
        /// </summary>
        public ITreeViewControlProperties Properties { get; set; }
        /// <summary>
        /// The three option flags are stored independently; setting one here does not clear the
        /// others.
        /// </summary>
        public bool NumericOptionChecked 
        {
            get
            {
                return this.Properties.NumericOptionChecked;
            }
            set
            {
                this.Properties.NumericOptionChecked = value;
            }
        }

        public bool ScientificOptionChecked
        {
            get
            {
                return this.Properties.ScientificOptionChecked;
            }
            set
            {
                this.Properties.ScientificOptionChecked = value;
            }
        }

        public bool EngineeringOptionChecked
        {
            get
            {
                return this.Properties.EngineeringOptionChecked;
            }
            set
            {
                this.Properties.EngineeringOptionChecked = value;
            }
        }

        /// <summary>
        /// Each notation keeps its own decimal-place count, so switching the chosen notation does
        /// not lose the count entered for another one.
        /// </summary>
        public int DecimalPlacesForNumericNotation
        {
            get
            {
                return this.Properties.DecimalPlacesForNumericNotation;
            }
            set
            {
                this.Properties.DecimalPlacesForNumericNotation = value;
            }
        }

        public int DecimalPlacesForScientificNotation
        {
            get
            {
                return this.Properties.DecimalPlacesForScientificNotation;
            }
            set
            {
                this.Properties.DecimalPlacesForScientificNotation = value;
            }
        }

        public int DecimalPlacesForEngineeringNotation
        {
            get
            {
                return this.Properties.DecimalPlacesForEngineeringNotation;
            }
            set
            {
                this.Properties.DecimalPlacesForEngineeringNotation = value;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Points the XAML bindings at this panel's forwarding properties.
        /// </summary>
        private void Init()
        {
            this.DataContext = this;
        }
        #endregion
    }
}
