/*
 * Holds the settings for launching and connecting to an external executable: its path in Command,
 * a port number and a run mode, each raising a change notification when set. Both constructors
 * create BrowseCommand. It opens a file picker and accepts only files named after one of the
 * allowed executables, showing an alert window otherwise. Save writes the three values as an XML
 * interface element with RunMode stored by its enum name, and SetRunMode turns such a name back
 * into the enum. Load builds a readable summary of mode and port and passes it on when a message
 * delegate was supplied.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using Microsoft.Win32;
using System.Globalization;
using Microsoft.Practices.Prism.Commands;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target.uVision.API;

namespace Caltalix.Ucprobe.Common.Settings.Target.uVision
{
    public class uVision_Settings : SettingsViewModel, ISettings
    {
        #region Private attributes
        private string _command;
        private int _port;
        private UVSC_RUNMODE _runMode;

        /// <summary>
        /// Compared exactly and case-sensitively against the chosen file's name without its folder:
        /// a path ending in \UV4.exe passes, while uv4.exe or UV7.exe does not.
        /// </summary>
        private readonly string[] uVisionAllowedExecutables
            = { "UV3.exe", "UV4.exe", "UV5.exe", "UV6.exe" };
        #endregion

        #region Constructors
        public uVision_Settings()
        {
            // Assigning through the properties raises change notifications during construction as
            // well.
            Command = string.Empty;
            Port = 0;
            RunMode = UVSC_RUNMODE.NORMAL;

            InitCommands();
        }

        public uVision_Settings(AppSettings.SetMessageDelegate setMessage)
        {
            this.SetMessage = setMessage;
            Command = string.Empty;
            Port = 0;
            RunMode = UVSC_RUNMODE.NORMAL;

            InitCommands();
        }
        #endregion

        #region Public Properties
        public string Command
        {
            get { return _command;}
            set
            {
                _command = value;
                OnPropertyChanged("Command");
            }
        }

        public int Port
        {
            get { return _port; }
            set
            {
                _port = value;
                OnPropertyChanged("Port");
            }
        }

        public UVSC_RUNMODE RunMode
        {
            get { return _runMode; }
            set
            {
                _runMode = value;
                OnPropertyChanged("RunMode");
            }
        }

        /// <summary>
        /// Bound to the browse action; ExecuteBrowseCommand ignores its parameter.
        /// </summary>
        public DelegateCommand<object> BrowseCommand { set; get; }

        public bool IsSelected { get; set; }
        #endregion

        #region Private Properties
        private AppSettings.SetMessageDelegate SetMessage { set; get; }

        #endregion

        #region Public methods
        public void PerformSavingProcess()
        {

        }

        /// <summary>
        /// Nothing is reported unless IsSelected is true and a delegate was given to the
        /// constructor.
        /// </summary>
        public void Load()
        {
            string message = string.Empty;

            if (IsSelected)
            {
                message = Message();
                if (SetMessage != null)
                {
                    SetMessage(AppSettings.MessagePosition.Settings, message, true);
                }
            }
        }

        /// <summary>
        /// Port is written with invariant culture so its text does not depend on the current
        /// culture. RunMode is written by its enum name, such as LABVIEW, which is one of the
        /// strings SetRunMode reads back.
        /// </summary>
        public XElement Save()
        {
            XElement xIface = new XElement("interface");
            XElement xConfig = new XElement("configuration");
            XElement xCommand = new XElement("Command", Command);
            XElement xPort = new XElement("Port", Port.ToString(CultureInfo.InvariantCulture));
            XElement xMode = new XElement("RunMode", RunMode);

            xIface.SetAttributeValue("type", "uVision");
            xIface.SetAttributeValue("selected", IsSelected);

            xConfig.Add(xCommand);
            xConfig.Add(xPort);
            xConfig.Add(xMode);
            xIface.Add(xConfig);

            return xIface;
        }

        public void Refresh()
        {

        }

        public SettingsType GetSettingsType()
        {
            return SettingsType.uVisionSettings;
        }

        public string GetSettings()
        {
            return string.Empty;
        }

        /// <summary>
        /// Maps the exact names NORMAL, LABVIEW and END to the enum; any other text, including
        /// other casing or null, yields NORMAL. It only returns the value and leaves RunMode
        /// unchanged.
        /// </summary>
        public UVSC_RUNMODE SetRunMode(string value)
        {
            UVSC_RUNMODE mode = UVSC_RUNMODE.NORMAL;
            switch (value)
            {
                case "NORMAL":
                    mode = UVSC_RUNMODE.NORMAL;
                    break;

                case "LABVIEW":
                    mode = UVSC_RUNMODE.LABVIEW;
                    break;

                case "END":
                    mode = UVSC_RUNMODE.END;
                    break;
            }

            return mode;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// For example, RunMode LABVIEW and Port 4823 give text ending in "Mode :  LabView - Port :
        /// 4823". There are two spaces after the colon because each mode text begins with a space.
        /// </summary>
        private string Message()
        {
            return "ARM Keil µVision - Mode : " + GetRunModeMessage() + " - Port : " + Port.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An enum value outside the three cases leaves the text empty.
        /// </summary>
        private string GetRunModeMessage()
        {
            string mode = string.Empty;
            switch (RunMode)
            {
                case UVSC_RUNMODE.NORMAL:
                    mode = " Normal";
                    break;

                case UVSC_RUNMODE.LABVIEW:
                    mode = " LabView";
                    break;

                case UVSC_RUNMODE.END:
                    mode = " End";
                    break;
            }

            return mode;
        }

        private void InitCommands()
        {
            BrowseCommand = new DelegateCommand<object>(ExecuteBrowseCommand);
        }

        private void ExecuteBrowseCommand(object obj)
        {
            var fileDialog = new OpenFileDialog
            {
                Filter = SupportedFileFormats,
                Title = FileDialogTitle,
                Multiselect = false,
            };

            // ShowDialog returns a nullable bool, so comparing with true treats both cancel and
            // null as no choice. File.Exists then skips a name that does not point to an existing
            // file.
            var result = fileDialog.ShowDialog(System.Windows.Application.Current.MainWindow);
            if (result == true && File.Exists(fileDialog.FileName))
            {
                var file = Path.GetFileName(fileDialog.FileName);
                // Only the bare file name is checked; on a match the full path is stored in
                // Command.
                if (uVisionAllowedExecutables.Contains(file))
                {
                    Command = fileDialog.FileName;
                }
                else
                {
                    ShowError(uVision_Wrong_Exe);
                }
            }
        }

        /// <summary>
        /// Shows a modal alert owned by the main window, so it stays in front of that window until
        /// dismissed.
        /// </summary>
        private void ShowError(string message)
        {
            var alert = new AlertWindow();
            alert.Message = message;
            alert.Owner = System.Windows.Application.Current.MainWindow;
            alert.ShowDialog();
        }
        #endregion

        #region SupportedConstants
        /// <summary>
        /// Lists only .exe files in the dialog; the name check in ExecuteBrowseCommand narrows the
        /// choice further.
        /// </summary>
        private const string SupportedFileFormats = "uVision Executable File(*.exe)|*.exe";
        private const string FileDialogTitle = "uVision Executable File ...";
        private const string uVision_Wrong_Exe = "The selected files is not a valid uVision executable.";
        #endregion
    }
}
