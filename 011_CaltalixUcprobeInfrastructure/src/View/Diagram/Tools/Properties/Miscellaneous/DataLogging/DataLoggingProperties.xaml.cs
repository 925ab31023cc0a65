/*
 * A WPF user control that edits the DataLoggingManager taken from another IDataLoggingProperties
 * object, and sets itself as its own DataContext so the XAML binds to it. Three button handlers
 * open file dialogs owned by the main window. One imports a configuration file, one saves the
 * configuration, and one picks the CSV output file. When the user confirms, the handler passes the
 * chosen path to the manager; if the manager throws InvalidConfigurationFileException, the handler
 * resets the manager and shows an alert. PropertyChanged is raised by hand once, at the end of
 * construction, because the DataLogging auto-property raises nothing itself.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ComponentArt.Win.DataVisualization.Common;
using Syncfusion.Windows.Tools.Controls;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.PathManager;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging.Common;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging
{
    /// <summary>
    /// Interaction logic for DataLoggingProperties.xaml
    /// </summary>
    public sealed partial class DataLoggingProperties : UserControl, IDataLoggingProperties, INotifyPropertyChanged
    {
        #region --- Private Constant Variables ---

        /// <summary>
        /// Filter strings are description|pattern pairs; this one serves both importing and
        /// exporting configuration files.
        /// </summary>
        private const string SupportedFileFormats = "Data Logging Configuration File (*.dlc; *.xml)|*.dlc;*.xml";
        /// <summary>
        /// Only the output-file dialog uses this filter.
        /// </summary>
        private const string SupportedFileFormatsForOutput = "CSV File (*.csv;)|*.csv;";
        private const string FileDialogTitleImport = "Import Data Logging Configuration File";
        /// <summary>
        /// The output CSV dialog also uses this title.
        /// </summary>
        private const string FileDialogTitleExport = "Export Data Logging Configuration File";

        #endregion
   
        #region --- Public Methods ---
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DataLoggingProperties"/> class.
        /// </summary>
        public DataLoggingProperties(IDataLoggingProperties properties)
        {
            InitializeComponent();
            // Bindings in the XAML therefore resolve against this control's own properties, such
            // as DataLogging.
            DataContext = this;
            // A null properties argument throws a NullReferenceException here.
            DataLogging = properties.DataLogging;
            InitProperties();
            // The auto-property setter raises no event, so DataLogging is announced here, after
            // InitProperties has run.
            OnPropertyChanged("DataLogging");
        }

        #endregion

        #region --- Public Properties ---

        /// <summary>
        /// Gets or sets the data logging.
        /// </summary>
        /// <value>
        /// The data logging.
        /// </value>
        public DataLoggingManager DataLogging
        {
            get;
            set;
        }
        #endregion

        #region --- INotifyPropertyChanged interface ---
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This property is never set here, so it stays false, and VerifyPropertyName builds its
        /// message without throwing.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }

        /// <summary>
        /// Raises the <see cref="DataLoggingProperties.PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <exception cref="ArgumentException">If the propertyName parameter does not correspond to a valid property on the current class and the instance propertyName throwOnInvalidPropertyName value is set to true.</exception>
        private void OnPropertyChanged(string propertyName)
        {
            // In builds without DEBUG, the compiler removes this call because of the Conditional
            // attribute.
            VerifyPropertyName(propertyName);
            var handler = PropertyChanged;
            // The handler is copied to a local first, so a subscriber that unsubscribes after the
            // null check cannot cause a NullReferenceException.
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Calls compile only when DEBUG is defined, and the debugger steps over the method.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // TypeDescriptor finds "DataLogging" but returns null for any name that is not a
                // public property of this instance.
                string msg = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }

        #endregion

        #region --- Private Methods ---

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Filter = SupportedFileFormats,
                    Title = FileDialogTitleImport,
                    Multiselect = false
                };

            // The result is true only when the user confirms; cancel gives false, so nothing is
            // loaded.
            bool? result = openFileDialog.ShowDialog(Definitions.MainWindow);
            if (result == true)
            {
                // The text box shows the path before loading, so it still shows the path if
                // loading fails.
                txtOpenCfgFile.Text = openFileDialog.FileName;
                try
                {
                    DataLogging.LoadConfigurationFile(openFileDialog.FileName);
                }
                catch (InvalidConfigurationFileException exc)
                {
                    // Reset runs before the modal alert, so the manager is already cleared while
                    // the alert is open.
                    DataLogging.Reset();
                    HandleIncorrectConfigurationFileFormat(exc);
                }
            }
        }

        private void HandleIncorrectConfigurationFileFormat(InvalidConfigurationFileException exception)
        {
            // Tag hands the exception to the alert window; ShowDialog blocks until the user closes
            // it.
            new AlertWindow
                {
                    Message = "The Data Logging configuration file is in a invalid format",
                    Tag = exception,
                    Owner = Definitions.MainWindow
                }.ShowDialog();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {

            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = SupportedFileFormats,
                Title = FileDialogTitleExport
            };

            bool? result = saveFileDialog.ShowDialog(Definitions.MainWindow);
            // Cancelling returns early, leaving the text box and the manager unchanged.
            if (result != true) return;

            var path = saveFileDialog.FileName;
            txtOpenCfgFile.Text = path;
            try
            {
                DataLogging.SaveConfigurationFile(path);
            }
            catch (InvalidConfigurationFileException exc)
            {
                DataLogging.Reset();
                HandleIncorrectConfigurationFileFormat(exc);
            }
                
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var outputFile = txtOutputFile.Text;
            // The default folder comes from the LoggingDataSets path setting.
            var path = ApplicationPathManager.Instance.GetPath(AppSettings.PathType.LoggingDataSets).Path;

            if (!string.IsNullOrEmpty(outputFile))
            {
                // If the box holds C:\logs\run.csv, the dialog opens in C:\logs; a bare name such
                // as run.csv gives an empty directory.
                path = System.IO.Path.GetDirectoryName(outputFile);
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = SupportedFileFormatsForOutput,
                Title = FileDialogTitleExport,
                InitialDirectory = path
            };

            bool? result = saveFileDialog.ShowDialog(Definitions.MainWindow);
            if (result != true) return;

            var newFilePath = saveFileDialog.FileName;
            txtOutputFile.Text = newFilePath;
            try
            {
                // Unlike the other two handlers, this one only sets an output path; it loads and
                // saves no configuration.
                DataLogging.SetOutputFile(newFilePath);
            }
            catch (InvalidConfigurationFileException exc)
            {
                DataLogging.Reset();
                HandleIncorrectConfigurationFileFormat(exc);
            }
        }

        /// <summary>
        /// The constructor calls this after DataLogging is assigned and before PropertyChanged is
        /// raised; it currently does nothing.
        /// </summary>
        private void InitProperties()
        {
        }

        #endregion

    }
}
