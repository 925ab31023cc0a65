/*
 * Buffers logged samples as CSV lines in memory and writes them to a .csv file under the
 * workspace's DataLogging folder whenever logging is paused or stopped. Sample lines reach the
 * buffer through the WriteValueToOutput delegate, which defaults to WriteValueToBuffer. Each line
 * may be prefixed with a date, a time or both. Start makes sure an output file exists, and when it
 * follows a stop it resets the counters and, in auto-increment mode, moves to the next free name
 * with a three-digit suffix. Pause and Stop put the symbol-name header at the top of the buffer
 * and rewrite the whole file from it, and Stop also empties the buffer for the next session.
 * Status, counters and file properties raise change notifications for binding, and Save writes the
 * user options to XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.PathManager;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging.Common
{
    public sealed class DataOutput : ViewModelBase
    {
        #region Constants
        // one data to show.
        private const string WITOUT_TIME_DATE_VALUE_FORMAT = "{0}";

        // two data to show.
        private const string WITH_ONE_PARAMETERS_VALUE_FORMAT = "{0},{1}";

        #endregion

        #region Read-Only Attributes

        /// <summary>
        /// Start compares _lastStatus with these strings, and only STOPPED resets the counters and
        /// picks a new file.
        /// </summary>
        public const string STATUS_STOPPED = "STOPPED";
        public const string STATUS_RUNNING = "RUNNING";
        public const string STATUS_PAUSED = "PAUSED";
        public const string STATUS_FILE_LOCKED = "FILE LOCKED";
        public const string STATUS_WAITING_TO_START = "WAITING FOR START CONDITIONS TO BE MET";
        #endregion

        #region Attributes

        private string _outputFile;
        private String DATE_FORMAT = "yyyy-MM-dd";
        /// <summary>
        /// Milliseconds follow a colon rather than a dot, so a sample time reads like 13:05:09:042.
        /// </summary>
        private String TIME_FORMAT = "HH:mm:ss:fff";
        private String DataLogging_Folder = "DataLogging";
        private int _symbolsConfigured;
        private int _samples;
        private long _bytes;
        private string _elapsedTime;
        private string _status;
        private string _symbolsNames;

        /// <summary>
        /// First header column whenever a date or a time column is shown.
        /// </summary>
        const string TimeHeader = "Date Time";
        /// <summary>
        /// Holds the header at index 0 followed by every sample line of the session. It is kept
        /// across Pause, so each flush rewrites the file with everything logged since Start.
        /// </summary>
        private readonly List<string> _buffer;
        private string _lastStatus;
        /// <summary>
        /// Stops a second header line from being inserted when Pause and then Stop both add one.
        /// Stop clears it.
        /// </summary>
        private Boolean _headerConfigured;
        /// <summary>
        /// Suffix number for auto-increment naming, formatted with D3, so 2 becomes _002.
        /// </summary>
        int fileCounter = 1;
        private Boolean _autoIncrementFileName;
        private Boolean _reuseSameFile;

        /// <summary>
        /// Signature of the sink that takes one logged value, with isHeaderLine marking the
        /// symbol-names line.
        /// </summary>
        public delegate void WriteValueToOuputFileCommand(string valueToWrite, bool isHeaderLine);

        #endregion

        #region  Constructor
        public DataOutput(string workspacePath)
        {
            OutputFile = string.Empty;
            ShowDate = true;
            ShowTime = true;
            // Each of these two setters also sets the other flag to the opposite value, so after
            // these two lines AutoIncrementFileName is true.
            AutoIncrementFileName = true;
            ReuseSameFile = false;
            WriteValueToOutput = WriteValueToBuffer;
            Samples = 0;
            Bytes = 0;
            SymbolsConfigured = 0;
            Status = DataOutput.STATUS_STOPPED;
            _buffer = new List<string>();
            _symbolsNames = string.Empty;
            System.TimeSpan t = new System.TimeSpan(0, 0, 0, 0, 0);
            // A zero TimeSpan gives the text 00:00:00.000.
            ElapsedTime = t.Hours.ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00") + "." + t.Milliseconds.ToString("000");
            _lastStatus = DataOutput.STATUS_STOPPED;
            _headerConfigured = false;
            WorkspacePath = workspacePath;
        }
        #endregion

        #region **** Properties

        /// <summary>
        /// Callers push each sample through this delegate. Replacing it bypasses the buffer and the
        /// Samples and Bytes counters.
        /// </summary>
        public WriteValueToOuputFileCommand WriteValueToOutput { get; set; }

        public string OutputFile
        {
            get
            {
                return this._outputFile;
            }

            set
            {
                this._outputFile = value;
                // OutputFileName has no notifying setter of its own, so this setter raises its
                // change event.
                OutputFileName = Path.GetFileName(_outputFile);
                this.OnPropertyChanged("OutputFile");
                this.OnPropertyChanged("OutputFileName");
            }
        }

        public string OutputFileName { get; set; }

        public string Status
        {
            get
            {
                return this._status;
            }

            set
            {
                this._status = value;
                this.OnPropertyChanged("Status");
            }
        }

        public string ElapsedTime
        {
            get
            {
                return this._elapsedTime;
            }

            set
            {
                this._elapsedTime = value;
                this.OnPropertyChanged("ElapsedTime");
            }
        }

        public int SymbolsConfigured
        {
            get
            {
                return this._symbolsConfigured;
            }

            set
            {
                this._symbolsConfigured = value;
                this.OnPropertyChanged("SymbolsConfigured");
            }
        }

        public int Samples
        {
            get
            {
                return _samples;
            }

            set
            {
                _samples = value;
                this.OnPropertyChanged("Samples");
            }
        }

        public long Bytes
        {
            get
            {
                return _bytes;
            }

            set
            {
                _bytes = value;
                this.OnPropertyChanged("Bytes");
            }
        }

        private StreamWriter Writer
        {
            get;
            set;
        }

        public bool ShowTime
        {
            get;
            set;
        }

        public bool ShowDate
        {
            get;
            set;
        }

        /// <summary>
        /// Setting either mode flag stores the negation in the other one, so exactly one of the two
        /// is true.
        /// </summary>
        public bool AutoIncrementFileName
        {
            get { return _autoIncrementFileName; }
            set
            {
                _autoIncrementFileName = value;
                _reuseSameFile = !value;
                this.OnPropertyChanged("AutoIncrementFileName");
                this.OnPropertyChanged("ReuseSameFile");
            }
        }

        public bool ReuseSameFile
        {
            get { return _reuseSameFile; }
            set
            {
                _reuseSameFile = value;
                _autoIncrementFileName = !value;
                this.OnPropertyChanged("AutoIncrementFileName");
                this.OnPropertyChanged("ReuseSameFile");
            }
        }

        private string WorkspacePath { get; set; }

        #endregion

        #region Public Methods
        /// <summary>
        /// The attribute names, including the lowercase f in Outputfile, are the keys a reader of
        /// this element must match.
        /// </summary>
        public XElement Save()
        {
            var output = new XElement("output");
            output.SetAttributeValue("Outputfile", OutputFile);
            output.SetAttributeValue("ShowTime", ShowTime);
            output.SetAttributeValue("ShowDate", ShowDate);
            output.SetAttributeValue("AutoIncrementFileName", AutoIncrementFileName);
            output.SetAttributeValue("ReuseSameFile", ReuseSameFile);

            return output;
        }
        #endregion

        #region Controll Output File Options
        /// <summary>
        /// Ensures that OutputFile names an existing file. An empty path gets a new timestamped
        /// file in the DataLogging folder, and a missing configured file is recreated by
        /// CreateOutputFile.
        /// </summary>
        internal void SetDefaultFile()
        {
            string path = ApplicationPathManager.Instance.GetPath(AppSettings.PathType.Workspace).Path + Path.DirectorySeparatorChar + DataLogging_Folder;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            if (string.IsNullOrEmpty(OutputFile))
            {
                CreateDefaultOutputFile(path);
            }
            else
            {
                if (!File.Exists(OutputFile))
                {
                    CreateOutputFile();
                }
            }
        }

        private void CreateDefaultOutputFile(string path)
        {
            //set to default
            string fileName = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "_DataLoggingSession.csv";
            string file = path + Path.DirectorySeparatorChar + fileName;
            // Close releases the handle that File.Create returns, so the file can later be opened
            // for writing.
            File.Create(file).Close();
            OutputFile = file;
        }

        /// <summary>
        /// Recreates a missing configured file. If its folder is gone, the same file name is moved
        /// next to WorkspacePath. If that folder is gone too, OutputFile is cleared and
        /// SetDefaultFile runs again.
        /// </summary>
        private void CreateOutputFile()
        {
            if (!string.IsNullOrEmpty(OutputFile))
            {
                var fileInfo = new FileInfo(OutputFile);
                if (Directory.Exists(fileInfo.DirectoryName))
                {
                    File.Create(OutputFile).Close();
                }
                else
                {
                    if (!string.IsNullOrEmpty(WorkspacePath))
                    {
                        var workspaceFileInfo = new FileInfo(WorkspacePath);
                        if (Directory.Exists(workspaceFileInfo.DirectoryName))
                        {
                            OutputFile = Path.Combine(workspaceFileInfo.DirectoryName, fileInfo.Name);
                            File.Create(OutputFile).Close();
                        }
                        else
                        {
                            OutputFile = string.Empty;
                            // With OutputFile now empty, this call takes the default-file branch,
                            // so the recursion stops here.
                            SetDefaultFile();
                        }
                    }
                    else
                    {
                        OutputFile = string.Empty;
                        SetDefaultFile();
                    }
                }
            }
        }

        /// <summary>
        /// ReuseSameFile keeps the current file. Auto-increment builds a base name, strips any _NNN
        /// suffix from it and moves OutputFile to the first base_NNN.csv that does not exist yet.
        /// Example: log.csv and log_001.csv exist, so the counter stops at 2 and log_002.csv is
        /// created.
        /// </summary>
        private void CheckForOutputFileOptions()
        {

            if (ReuseSameFile)
            {
                CheckForOutputFile();
            }
            else if (AutoIncrementFileName)
            {
                fileCounter = 1;

                string path = System.IO.Path.GetDirectoryName(OutputFile);
                string file = System.IO.Path.GetFileNameWithoutExtension(OutputFile);

                //if the file is already created
                if (File.Exists(OutputFile))
                {

                    //check if the file name is TEST_XXX.csv
                    //if yes, delete TEST.csv,
                    // TEST_001.is the default starting tag.
                    //XXX = a number with 3 fixed length

                    if (file != null && Regex.IsMatch(file + ".csv", @"(.+)_\d{3}\.csv"))
                    {
                        // Group 1 is the part before the three-digit suffix, so log_003 gives the
                        // base name log.
                        file = Regex.Match(file + ".csv", @"(.+)_\d{3}\.csv").Groups[1].Value;
                        if (File.Exists(path + Path.DirectorySeparatorChar + file + ".csv"))
                        {
                            File.Delete(path + Path.DirectorySeparatorChar + file + ".csv");
                        }
                    }

                    //navigate throw the output folder to check if this baseFile already exists...

                    var dir = System.IO.Path.GetDirectoryName(OutputFile);
                    if (dir != null)
                    {
                        var files = System.IO.Directory.GetFiles(dir, "*.csv");
                        if (files.Length == 0)
                        {
                            fileCounter = 1;
                            return;
                        }

                        // The counter goes up while a file with the base name and the current
                        // suffix already exists.
                        string validFile = "_" + fileCounter.ToString("D3");
                        // The search always restarts at 001, so a gap such as a deleted
                        // log_001.csv is filled before higher numbers are used.
                        while (File.Exists(path + Path.DirectorySeparatorChar + file + validFile + ".csv"))
                        {
                            fileCounter++;
                            validFile = "_" + fileCounter.ToString("D3");
                        }

                        OutputFile = path + Path.DirectorySeparatorChar + file + validFile + ".csv";

                        // Creates the chosen suffixed file so that the flush later finds it.
                        CheckForOutputFile();
                    }

                }
            }
        }

        private void CheckForOutputFile()
        {
            if (!File.Exists(OutputFile))
            {
                File.Create(OutputFile).Close();
            }
        }

        #endregion
        #region Controll Log
        /// <summary>
        /// Must run before samples are logged, because it sets up the file and records the header
        /// names that Pause and Stop write.
        /// </summary>
        public void Start(string symbolsNames)
        {
            SetDefaultFile();
            // Resuming from PAUSED keeps the counters and the current file, so the session goes on
            // in the same file.
            switch (_lastStatus)
            {
                case DataOutput.STATUS_PAUSED:
                    break;
                case DataOutput.STATUS_STOPPED:
                    SymbolsConfigured = 0;
                    Samples = 0;
                    Bytes = 0;
                    CheckForOutputFileOptions();
                    break;
                case DataOutput.STATUS_RUNNING:
                    break;
            }
            Status = DataOutput.STATUS_RUNNING;
            _lastStatus = Status;
            _symbolsNames = symbolsNames;
        }

        public void Stop()
        {
            // WriteBufferToOutputFile skips writing when the file is missing, so the file is
            // recreated first in case it was deleted while logging.
            CheckForOutputFile();
            WriteValueToBuffer(_symbolsNames, true);
            WriteBufferToOutputFile();
            Status = DataOutput.STATUS_STOPPED;
            _lastStatus = Status;
            // Clearing the flag and the buffer lets the next session start with a fresh header and
            // no old samples.
            _headerConfigured = false;
            _buffer.Clear();
        }

        /// <summary>
        /// Flushes the buffer but keeps it and the header, so the next flush rewrites the file with
        /// the earlier samples plus the new ones.
        /// </summary>
        public void Pause()
        {
            CheckForOutputFile();
            WriteValueToBuffer(_symbolsNames, true);
            WriteBufferToOutputFile();
            Status = DataOutput.STATUS_PAUSED;
            _lastStatus = Status;
        }

        public void ShutDown()
        {

        }

        #endregion

        #region Auxiliar Methods

        /// <summary>
        /// Builds one CSV line from the value and the ShowDate and ShowTime options. Empty values
        /// are ignored. Header lines go to index 0 only once per session and are not counted. Any
        /// exception is swallowed, so a failed line is simply dropped.
        /// </summary>
        private void WriteValueToBuffer(string valueToWrite, bool isHeaderLine)
        {
            //Build file line
            try
            {
                StringBuilder writeValueToOutputFileSb = new StringBuilder();
                if (!string.IsNullOrEmpty(valueToWrite))
                {
                    string sampleToWrite;
                    if (!ShowDate && !ShowTime)
                    {
                        sampleToWrite = string.Format(WITOUT_TIME_DATE_VALUE_FORMAT, valueToWrite);
                    }
                    else if (ShowDate && !ShowTime)
                    {

                        sampleToWrite = string.Format(WITH_ONE_PARAMETERS_VALUE_FORMAT, (isHeaderLine ? TimeHeader : DateTime.Now.ToString(DATE_FORMAT)), valueToWrite);
                    }
                    else if (!ShowDate && ShowTime)
                    {
                        sampleToWrite = string.Format(WITH_ONE_PARAMETERS_VALUE_FORMAT, (isHeaderLine ? TimeHeader : DateTime.Now.ToString(TIME_FORMAT)), valueToWrite);
                    }
                    else
                    {
                        if (isHeaderLine)
                        {
                            sampleToWrite = string.Format(WITH_ONE_PARAMETERS_VALUE_FORMAT, TimeHeader, valueToWrite);
                        }
                        else
                        {
                            // With both options on, a sample line looks like yyyy-MM-dd
                            // HH:mm:ss:fff,value.
                            sampleToWrite = string.Format(WITH_ONE_PARAMETERS_VALUE_FORMAT, DateTime.Now.ToString(DATE_FORMAT) + " " + DateTime.Now.ToString(TIME_FORMAT), valueToWrite);
                        }
                    }

                    writeValueToOutputFileSb.Append(sampleToWrite);
                    var finalString = writeValueToOutputFileSb.ToString();

                    if (isHeaderLine)
                    {
                        if (!_headerConfigured)
                            _buffer.Insert(0, finalString);

                        _headerConfigured = true;
                    }
                    else
                    {
                        _buffer.Add(finalString);
                    }

                    //update informative counters.
                    if (!isHeaderLine)
                    {
                        Samples += 1;
                        // Counts the ASCII bytes of the line text only, without the line break
                        // added at write time.
                        Bytes += Encoding.ASCII.GetByteCount(finalString);
                    }
                }
            }
            catch { }
        }

        private void WriteBufferToOutputFile()
        {
            if (File.Exists(OutputFile))
            {
                // This StreamWriter constructor overwrites the file, so each flush replaces the
                // whole file with the buffer's contents.
                Writer = new StreamWriter(OutputFile);

                foreach (var line in _buffer)
                {
                    Writer.Write(line);
                    Writer.WriteLine();
                }
                Writer.Close();
                // Resets the file attributes to Normal, which clears a read-only flag on the file.
                File.SetAttributes(OutputFile, FileAttributes.Normal);
            }
        }
        #endregion

    }
}
