namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Spreadsheet
{
    #region Using directives...

    using Caltalix.Ucprobe.Infrastructure.ViewModel;
    using System.Windows;
    using System.Windows.Controls;

    #endregion

    /// <summary>
    /// Interaction logic for SpreadsheetProperties.xaml
    /// </summary>
    public partial class SpreadsheetProperties : UserControl, ISpreadsheetProperties
    {
        #region Constructors...

        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadsheetProperties"/> class.
        /// </summary>
        public SpreadsheetProperties(ISpreadsheetProperties properties)
        {
            this.InitializeComponent();

            // initialize class members
            this.Properties = properties;

            this.Init();
        }

        #endregion

        #region Properties...

        /// <summary>
        /// Spreadsheet properties to be modified.
        /// </summary>
        public ISpreadsheetProperties Properties { get; set; }

        /// <summary>
        /// Spreadsheet properties...
        /// </summary>
        public string SpreadsheetName { get { return this.Properties.SpreadsheetName; } set { this.Properties.SpreadsheetName = value; } }

        #endregion

        #region Methods...

        /// <summary>
        /// Function used for import spreadsheet data.
        /// </summary>
        public void Import()
        {
            // Forwards to the wrapped properties object, which does the real import.
            this.Properties.Import();
        }

        /// <summary>
        /// Function used for export spreadsheet data.
        /// </summary>
        public void Export()
        {
            this.Properties.Export();
        }

        /// <summary>
        /// Function used for hide excel window.
        /// </summary>
        public void HideExcelWindow()
        {
            // Forwards to the wrapped properties object.
            this.Properties.HideExcelWindow();
        }

        #endregion

        #region Private methods...

        /// <summary>
        /// Private method used for set data context.
        /// </summary>
        private void Init()
        {
            /* Set data context. */
            this.DataContext = this;
        }

        #endregion

        #region Event handlers...

        /// <summary>
        /// Callback method for export button click event.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // Button handlers go through the public methods, so code calls and clicks behave the
            // same.
            this.Export();
        }

        /// <summary>
        /// Callback method for import button click event.
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            this.Import();
        }

        #endregion
    }
}
