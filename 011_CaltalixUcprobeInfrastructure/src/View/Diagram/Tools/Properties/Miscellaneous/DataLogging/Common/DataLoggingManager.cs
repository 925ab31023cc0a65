/*
 * Owns the data-logging setup of one diagram node: a LogRepeatBehavior, a DataOutput and a
 * DataLogger whose trigger writes through that output, all rebuilt together by InitProperties.
 * Start checks that the output file can be opened exclusively before it starts the output and then
 * the trigger. A shared isRunning flag stops Start and Pause from acting twice. GetDataLoggingInfo
 * builds a datalogging, configuration, settings XML tree from the manager's values and each part's
 * Save, and LoadConfigurationFile reads that tree back. Loading throws
 * InvalidConfigurationFileException when a required element or attribute is absent. OpenOutputFile
 * pauses logging and opens the output in Excel through COM.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.Common.Interfaces;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging.Common
{
    public sealed class DataLoggingManager : ViewModelBase, IUpdate, IRunnable
    {
        #region Fields
        /// <summary>
        /// Set only after a successful Start. Pause, Stop and LoadConfigurationFile clear it. Start
        /// returns early while it is set, and Pause returns early while it is clear.
        /// </summary>
        private bool isRunning;
        private string _currentStatusTooltip;
        private BitmapSource _currentImageStatus;
        #endregion

        #region Constructors
        /// <summary>
        /// InitProperties runs here, so the output, repeat and logger objects exist before any
        /// other member is used. The node must be non-null because ClearSymbols is called on it at
        /// once.
        /// </summary>
        public DataLoggingManager(GetSymbolInformationDelegate getSymbolInformationDelegate, CustomDiagramNode node, string workspacePath)
        {
            GetSymbolInformation = getSymbolInformationDelegate;
            ContainedNode = node;

            WorkspacePath = workspacePath;
            InitProperties(workspacePath);
        }
        #endregion

        #region Public properties

        public CustomDiagramNode ContainedNode { get; set; }
        public LogRepeatBehavior LogRepeat { get; set; }
        public DataOutput Output { get; set; }
        public DataLogger DataLogger { get; set; }
        /// <summary>
        /// Filled only by LoadSettings. GetDataLoggingInfo writes the file name it is given, not
        /// this value.
        /// </summary>
        public string CurrentCfgFile { get; set; }
        
        /// <summary>
        /// This property, MaximumFileSize and Units are written to and read from attributes on the
        /// settings element.
        /// </summary>
        public bool StopLoggingBasedOnMaximunFileSize { get; set; }        
        public int MaximumFileSize { get; set; }        
        public FileSizeUnits Units { get; set; }
        public GetSymbolInformationDelegate GetSymbolInformation { get; set; }

        /// <summary>
        /// This setter and the tooltip setter raise PropertyChanged so bound views refresh on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public BitmapSource CurrentImageStatus
        {
            get { return _currentImageStatus; }
            set
            {
                _currentImageStatus = value;
                OnPropertyChanged("CurrentImageStatus");
            }
        }

        public string CurrentStatusTooltip
        {
            get { return _currentStatusTooltip; }
            set
            {
                _currentStatusTooltip = value;
                OnPropertyChanged("CurrentStatusTooltip");
            }
        }

        public bool UpdateWhenVisible { get; set; }
        /// <summary>
        /// Kept so that Reset and LoadConfigurationFile can rebuild DataOutput for the same
        /// workspace.
        /// </summary>
        private string WorkspacePath { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the output file and creates it, overwriting any existing file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public void SetOutputFile(string filePath)
        {
            Output.OutputFile = filePath;
            // FileInfo.Create empties an existing file. The stream is closed right away; otherwise
            // Start's exclusive-open check would report this file as locked.
            var fs = new FileInfo(filePath).Create();

            fs.Close();
        }
        /// <summary>
        /// Saves the configuration file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public void SaveConfigurationFile(string fileName)
        {
            GetDataLoggingInfo(fileName).Save(fileName, SaveOptions.None);
            // Resetting the attributes to Normal clears flags such as read-only or hidden on the
            // file just written.
            File.SetAttributes(fileName, FileAttributes.Normal);
            
        }
        /// <summary>
        /// Gets the data logging info.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public XElement GetDataLoggingInfo(string fileName)
        {
            var dataLogging = new XElement("datalogging");
            var logCfg = new XElement("configuration");
            var settings = new XElement("settings");
            // Records the name being saved to, so a configuration saved under a new name refers to
            // that new file.
            settings.SetAttributeValue("CurrentCfgFile", fileName);
            settings.SetAttributeValue("StopLoggingBasedOnMaximunFileSize", StopLoggingBasedOnMaximunFileSize);
            settings.SetAttributeValue("MaximumFileSize", MaximumFileSize);
            settings.SetAttributeValue("Units", Units);
            // The loader finds these children by element name (output, repeat, dataLogger), not by
            // position, so each part's Save must keep those names.
            settings.Add(Output.Save());
            settings.Add(LogRepeat.Save());

            settings.Add(DataLogger.Save());

            logCfg.Add(settings);
            dataLogging.Add(logCfg);
            return dataLogging;
        }
        /// <summary>
        /// Loads the configuration file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void LoadConfigurationFile(string fileName)
        {
            // Rebuilds all settings objects and clears the node's symbols first, so values from
            // the previous configuration do not mix with the loaded ones. If loading then throws,
            // the manager is left with these fresh defaults. A running logger is stopped before
            // the rebuild and started again with the loaded configuration.
            bool wasRunning = isRunning;
            if (isRunning)
            {
                isRunning = false;
                Output.Stop();
                DataLogger.Stop();
            }
            InitProperties(WorkspacePath);
            // An exception here or in LoadDataLoggingConfiguration skips the restart below, so a
            // logger that was running stays stopped.
            var dataLoggingConfig = XDocument.Load(fileName);
            // Element returns null when the root has another name. LoadDataLoggingConfiguration
            // turns that into InvalidConfigurationFileException.
            var dataLoggingSection = dataLoggingConfig.Element("datalogging");
            LoadDataLoggingConfiguration(dataLoggingSection);
            // Start repeats its own lock check against the loaded output settings. A restart can
            // therefore end with status FILE LOCKED and isRunning still false.
            if (wasRunning)
                Start();
        }

        public void RemoveSymbolsToControl(IEnumerable<Caltalix.Ucprobe.Symbols.Common.Definition.ProbeSymbol> symbols)
        {
            DataLogger.RemoveSymbolsToControl(symbols);
        }

        public void AddSymbolsToControl(IEnumerable<Caltalix.Ucprobe.Symbols.Common.Definition.ProbeSymbol> symbols)
        {
            DataLogger.AddSymbolsToControl(symbols);
        }

        public void Update(ControlUpdate update)
        {
            DataLogger.Update(update);
        }

        /// <summary>
        /// Opens the file for read and write with no sharing. Any IOException counts as locked.
        /// That includes FileNotFoundException, so a missing file also returns true. Other
        /// exceptions, such as UnauthorizedAccessException, are not caught.
        /// </summary>
        private bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                // Closing in finally makes sure the probe itself does not leave the file held
                // open.
                if (stream != null)
                    stream.Close();
            }

            return false;
        }

        public void Start()
        {
            if (isRunning)
                return;

            // SetDefaultFile runs before the lock check, so the check tests whatever file name
            // Output ends up with.
            Output.SetDefaultFile();
            if (!IsFileLocked(new FileInfo(Output.OutputFile)))
            {
                // The output starts first with the trigger's symbol names. Only then does the
                // trigger start, and it writes through that output.
                Output.Start(DataLogger.Trigger.GetSymbolsNames());
                Output.SymbolsConfigured = DataLogger.Trigger.Symbols.Count;
                DataLogger.Start(Output);
                isRunning = true;
            }
            else
            {
                // isRunning stays false, so a later Start runs the whole sequence again.
                Output.Status = "FILE LOCKED";
            }
        }

        /// <summary>
        /// Clears isRunning before pausing, so resuming means calling Start. That goes through
        /// SetDefaultFile, the lock check and Output.Start again.
        /// </summary>
        public void Pause()
        {
            if (!isRunning)
                return;
            isRunning = false;
            Output.Pause();
            DataLogger.Pause();
        }

        /// <summary>
        /// Does not look at isRunning. If the file probe fails, only the status changes and the
        /// output and trigger are left as they were. Otherwise they stop only when Output.Status
        /// exactly matches one of the five strings (an ordinal, case-sensitive match). Any other
        /// status leaves everything, including isRunning, unchanged.
        /// </summary>
        public void Stop()
        {
            if (IsFileLocked(new FileInfo(Output.OutputFile)))
            {
                Output.Status = "FILE LOCKED";
            }else if (Output.Status.Equals("FILE LOCKED") 
                || Output.Status.Equals("PAUSED")
                || Output.Status.Equals("RUNNING")
                || Output.Status.Equals("WAITING FOR START CONDITIONS TO BE MET")
                || Output.Status.Equals("STOPPED"))
            {
                isRunning = false;
                Output.Stop();
                DataLogger.Stop();
            }
        }

        public void OpenOutputFile()
        {
            // Logging stays paused after Excel opens the file, until Start is called again.
            Pause();
            OpenExcelFile(Output.OutputFile);
        }

        public void ShutDown()
        {
        }

        internal void Reset()
        {
            // Rebuilds every settings object and clears the node's symbols, so all values return
            // to the defaults of freshly built objects.
            InitProperties(WorkspacePath);
        }

        private void OpenExcelFile(string outputFile)
        {
            // Does nothing when the file does not exist or the ProgID check finds no registration.
            if (File.Exists(outputFile) && CheckIfExcelIsInstalledOnHostMachine())
            {
                // Creates the COM object from a fixed class id and casts it to the Excel
                // Application interface. The window is made visible with alerts on and the start
                // dialog off.
                var excelApp = (Application) Activator.CreateInstance(
                    Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                excelApp.DisplayAlerts = true;
                excelApp.Visible = true;
                excelApp.ShowWindowsInTaskbar = true;
                excelApp.ShowStartupDialog = false;
                // Every optional Open argument is Type.Missing, so Excel applies its own default
                // for each one.
                excelApp.Workbooks.Open(outputFile, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing,
                                        Type.Missing, Type.Missing, Type.Missing);
            }
        }

        private bool CheckIfExcelIsInstalledOnHostMachine()
        {
            // This overload of GetTypeFromProgID returns null for an unregistered ProgID instead
            // of throwing.
            return Type.GetTypeFromProgID("Excel.Application") != null;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Order matters: DataOutput must exist before DataLogger, which binds to
        /// Output.WriteValueToOutput. ClearSymbols runs first so the node drops symbols tied to the
        /// old trigger.
        /// </summary>
        private void InitProperties(string workspacePath)
        {
            ContainedNode.ClearSymbols();
            LogRepeat = new LogRepeatBehavior();                
            Output = new DataOutput(workspacePath);
            DataLogger = new DataLogger(Output.WriteValueToOutput);
        }
        #endregion

        #region Methods to load configuration

        /// <summary>
        /// Walks datalogging, then configuration, then settings, and throws at the first missing
        /// level. The argument is null when the document root had another name.
        /// </summary>
        public void LoadDataLoggingConfiguration(XElement dataLoggingSection)
        {
            if (dataLoggingSection == null)
            {
                throw new InvalidConfigurationFileException();
            }

            var configurationSection = dataLoggingSection.Element("configuration");
            if (configurationSection == null)
            {
                throw new InvalidConfigurationFileException();
            }

            var settingsSection = configurationSection.Element("settings");
            if (settingsSection == null)
            {
                throw new InvalidConfigurationFileException();
            }

            LoadConfigurationSettings(settingsSection);
        }

        /// <summary>
        /// Sections are applied in this order. An exception stops partway, leaving the earlier
        /// sections applied to the freshly built objects.
        /// </summary>
        private void LoadConfigurationSettings(XElement settingsSection)
        {
            /*Settings*/
            LoadSettings(settingsSection);

            /*Output*/
            LoadOutputSettings(settingsSection);

            /*Repeat*/
            LoadRepeatBehaviorSettings(settingsSection);

            /*Data loggers*/
            LoadDataLoggers(settingsSection);
        }

        /// <summary>
        /// All four attributes are required. A malformed bool or int surfaces as FormatException
        /// from bool.Parse or int.Parse, not as InvalidConfigurationFileException.
        /// </summary>
        private void LoadSettings(XElement settingsSection)
        {
            XAttribute currentCfgFile = settingsSection.Attribute("CurrentCfgFile");
            XAttribute stopLogging = settingsSection.Attribute("StopLoggingBasedOnMaximunFileSize");
            XAttribute maximunFileSize = settingsSection.Attribute("MaximumFileSize");
            XAttribute units = settingsSection.Attribute("Units");

            if (currentCfgFile != null) CurrentCfgFile = currentCfgFile.Value;
            else throw new InvalidConfigurationFileException();

            if (stopLogging != null) StopLoggingBasedOnMaximunFileSize = bool.Parse(stopLogging.Value);
            else throw new InvalidConfigurationFileException();

            if (maximunFileSize != null) MaximumFileSize = int.Parse(maximunFileSize.Value, CultureInfo.CurrentCulture);
            else throw new InvalidConfigurationFileException();

            // Any Units value other than "MB" becomes KB.
            if (units != null) Units = units.Value.Equals("MB") ? FileSizeUnits.MB : FileSizeUnits.KB;
            else throw new InvalidConfigurationFileException();
        }

        private void LoadOutputSettings(XElement settingsSection)
        {
            XElement outputSection = settingsSection.Element("output");
            if (outputSection == null)
            {
                throw new InvalidConfigurationFileException();
            }
            else
            {
                // Attribute names are matched exactly, including the lowercase f in Outputfile.
                XAttribute outputFile = outputSection.Attribute("Outputfile");
                XAttribute showTime = outputSection.Attribute("ShowTime");
                XAttribute showDate = outputSection.Attribute("ShowDate");
                XAttribute autoIncrementFileName = outputSection.Attribute("AutoIncrementFileName");
                XAttribute reuseSameFile = outputSection.Attribute("ReuseSameFile");

                if (outputFile != null) Output.OutputFile = outputFile.Value;
                else throw new InvalidConfigurationFileException();

                if (showTime != null) Output.ShowTime = bool.Parse(showTime.Value);
                else throw new InvalidConfigurationFileException();

                if (showDate != null) Output.ShowDate = bool.Parse(showDate.Value);
                else throw new InvalidConfigurationFileException();

                // AutoIncrementFileName and ReuseSameFile are optional. When absent, DataOutput
                // keeps the values it was built with.
                if (autoIncrementFileName != null) Output.AutoIncrementFileName = bool.Parse(autoIncrementFileName.Value);

                if (reuseSameFile != null) Output.ReuseSameFile = bool.Parse(reuseSameFile.Value);
            }
        }

        private void LoadRepeatBehaviorSettings(XElement settingsSection)
        {
            XElement repeatSection = settingsSection.Element("repeat");

            if (repeatSection == null)
            {
                throw new InvalidConfigurationFileException();
            }
            else
            {
                XAttribute isEnabled = repeatSection.Attribute("IsEnabled");
                XAttribute isUntilDateEnabled = repeatSection.Attribute("IsUntilDateEnabled");
                XAttribute isNumberOfTimesEnabled = repeatSection.Attribute("IsNumberOfTimesEnabled");
                XAttribute numberOfTimes = repeatSection.Attribute("NumberOfTimes");
                XAttribute until = repeatSection.Attribute("Until");
                XAttribute useSameLogFile = repeatSection.Attribute("UseSameLogFile");
                // The time child and every repeat attribute are required. A missing one throws
                // before the later fields are read.
                XElement timeSection = repeatSection.Element("time");

                if (isEnabled != null) LogRepeat.IsEnabled = bool.Parse(isEnabled.Value);
                else throw new InvalidConfigurationFileException();

                if (isUntilDateEnabled != null) LogRepeat.IsUntilDateEnabled = bool.Parse(isUntilDateEnabled.Value);
                else throw new InvalidConfigurationFileException();

                if (isNumberOfTimesEnabled != null)
                    LogRepeat.IsNumberOfTimesEnabled = bool.Parse(isNumberOfTimesEnabled.Value);
                else throw new InvalidConfigurationFileException();

                if (numberOfTimes != null)
                    LogRepeat.NumberOfTimes = int.Parse(numberOfTimes.Value, CultureInfo.CurrentCulture);
                else throw new InvalidConfigurationFileException();

                // Parsed with the current culture, so the stored text must be in a form that
                // culture's DateTime parsing accepts.
                if (until != null) LogRepeat.Until = DateTime.Parse(until.Value, CultureInfo.CurrentCulture);
                else throw new InvalidConfigurationFileException();

                if (useSameLogFile != null) LogRepeat.UseSameLogFile = bool.Parse(useSameLogFile.Value);
                else throw new InvalidConfigurationFileException();

                if (timeSection != null)
                {
                    XElement milliseconds = timeSection.Element("milliseconds");
                    XElement seconds = timeSection.Element("seconds");
                    XElement minutes = timeSection.Element("minutes");
                    XElement hour = timeSection.Element("hour");

                    // Each component is stored as read, without range checks or combining. For
                    // example, a seconds value of 90 stays 90 rather than becoming 1 minute 30
                    // seconds.
                    if (milliseconds != null)
                        LogRepeat.Time.Milliseconds = int.Parse(milliseconds.Value, CultureInfo.CurrentCulture);
                    else throw new InvalidConfigurationFileException();

                    if (seconds != null) LogRepeat.Time.Seconds = int.Parse(seconds.Value, CultureInfo.CurrentCulture);
                    else throw new InvalidConfigurationFileException();

                    if (minutes != null) LogRepeat.Time.Minutes = int.Parse(minutes.Value, CultureInfo.CurrentCulture);
                    else throw new InvalidConfigurationFileException();

                    if (hour != null) LogRepeat.Time.Hours = int.Parse(hour.Value, CultureInfo.CurrentCulture);
                    else throw new InvalidConfigurationFileException();
                }
                else throw new InvalidConfigurationFileException();
            }
        }

        /// <summary>
        /// Element returns the first match, so only the first dataLogger and its first trigger
        /// child are read.
        /// </summary>
        private void LoadDataLoggers(XElement settingsSection)
        {
            var dataLoggerSection = settingsSection.Element("dataLogger");
            if (dataLoggerSection == null)
            {
                throw new InvalidConfigurationFileException();
            }
            else
            {
                var trigger = dataLoggerSection.Element("trigger");

                if (trigger == null)
                {
                    throw new InvalidConfigurationFileException();
                }
                else
                {
                    LoadTrigger(trigger);
                }
            }
        }

        /// <summary>
        /// IsEnabled, UseCustomConditions, Symbols, StartConditions, StopConditions and time are
        /// all required. They are applied in that order, with symbols loaded before the start and
        /// stop conditions.
        /// </summary>
        private void LoadTrigger(XElement trigger)
        {
            XAttribute enabled = trigger.Attribute("IsEnabled");
            XAttribute use = trigger.Attribute("UseCustomConditions");
            XElement start = trigger.Element("StartConditions");
            XElement stop = trigger.Element("StopConditions");
            XElement symbols = trigger.Element("Symbols");
            XElement timeInterval = trigger.Element("time");

            if (enabled != null) DataLogger.Trigger.IsEnabled = bool.Parse(enabled.Value);
            else throw new InvalidConfigurationFileException();

            if (use != null) DataLogger.Trigger.UseCustomConditions = bool.Parse(use.Value);
            else throw new InvalidConfigurationFileException();

            // LoadSymbols receives the symbol lookup delegate and the node that InitProperties
            // cleared at the start of the load.
            if (symbols != null) DataLogger.Trigger.LoadSymbols(symbols, GetSymbolInformation, ContainedNode);
            else throw new InvalidConfigurationFileException();

            if (start != null) DataLogger.Trigger.LoadStartConditions(start);
            else throw new InvalidConfigurationFileException();

            if (stop != null) DataLogger.Trigger.LoadStopConditions(stop);
            else throw new InvalidConfigurationFileException();

            // As with the repeat time, all four components are required and parsed with the
            // current culture. Hours come from an element named hour.
            if (timeInterval != null)
            {
                XElement milliseconds = timeInterval.Element("milliseconds");
                XElement seconds = timeInterval.Element("seconds");
                XElement minutes = timeInterval.Element("minutes");
                XElement hour = timeInterval.Element("hour");

                if (milliseconds != null)
                    DataLogger.Trigger.TimingDefinitions.Milliseconds = int.Parse(milliseconds.Value, CultureInfo.CurrentCulture);
                else throw new InvalidConfigurationFileException();

                if (seconds != null)
                    DataLogger.Trigger.TimingDefinitions.Seconds = int.Parse(seconds.Value, CultureInfo.CurrentCulture);
                else throw new InvalidConfigurationFileException();

                if (minutes != null)
                    DataLogger.Trigger.TimingDefinitions.Minutes = int.Parse(minutes.Value, CultureInfo.CurrentCulture);
                else throw new InvalidConfigurationFileException();

                if (hour != null)
                    DataLogger.Trigger.TimingDefinitions.Hours = int.Parse(hour.Value, CultureInfo.CurrentCulture);
                else throw new InvalidConfigurationFileException();
            }
            else throw new InvalidConfigurationFileException();
        }

        #endregion
    }
}
