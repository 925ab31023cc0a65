/*
 * Holds a serial link's port, speed, framing, line-control and timeout options, builds the status
 * line describing them, and writes them to XML. The COMPort and BaudRate setters accept only
 * values found in the live port list or in AppSettings.BaudRates, so an unknown value is replaced
 * rather than stored. Save writes enums and bools by name. SetStopBits, SetHandShake, SetParity,
 * SetDataBits, SetDtrEnabled and SetRtsEnabled parse those texts back, falling back to defaults on
 * anything they do not recognise. Refresh re-announces every bound property, since the
 * auto-properties raise no notifications of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using System.Xml.Linq;
using System.Globalization;
using System.IO.Ports;
using System.Windows;

namespace Caltalix.Ucprobe.Common.Settings.Target
{
    /// <summary>
    /// Class that is responsible for RS-232 settings
    /// </summary>
    public class RS232Settings : SettingsViewModel, ISettings
    {
        #region private definitions

        /// <summary>
        /// Initial TimeOutValue set by both constructors.
        /// </summary>
        private const int DefaultTimeOutValue = 1;

        /// <summary>
        /// Defaults applied by both constructors and reused as fallbacks by the Set methods: 8 data
        /// bits, one stop bit, no handshake, no parity, DTR and RTS off.
        /// </summary>
        private const Int32 DEFAULT_DataBits = 8;
        private const StopBits DEFAULT_StopBits = StopBits.One;
        private const Handshake DEFAULT_Handshake = Handshake.None;
        private const Parity DEFAULT_Parity = Parity.None;
        private const Boolean DEFAULT_DtrEnabled = false;
        private const Boolean DEFAULT_RtsEnabled = false;
        /// <summary>
        /// Backing fields for COMPort and BaudRate; their setters filter what lands here.
        /// </summary>
        private String comPort;

        private int baudRate;
        private int _errorTimeIndex;

        #endregion private definitions

        #region constructors
        /// <summary>
        /// Leaves SetMessage null, so Load posts nothing, and turns the checksum off. The
        /// error-time list is built here and ErrorTimeIndex starts at 0, the Disabled entry.
        /// baudRate is never set, so BaudRate starts at 0 and comPort starts at null.
        /// </summary>
        public RS232Settings()
        {
            TimeOutValue = DefaultTimeOutValue;
            IsTimeOutEnabled = false;
            IsRunningInSafeMode = false;
            ErrorTimeIndex = 0;
            InitErrorTimeDefinitions();

            CurrentDataBits = DEFAULT_DataBits;
            CurrentStopBits = DEFAULT_StopBits;
            CurrentHandShake = DEFAULT_Handshake;
            CurrentParity = DEFAULT_Parity;
            IsDtrEnabled = DEFAULT_DtrEnabled;
            IsRtsEnabled = DEFAULT_RtsEnabled;
            IsCheckSum_Enabled = false;
        }

        /// <summary>
        /// Same defaults, plus the status delegate and the caller's checksum choice.
        /// </summary>
        public RS232Settings(AppSettings.SetMessageDelegate setMessage, Boolean checkSumEnabled)
        {
            SetMessage = setMessage;

            TimeOutValue = DefaultTimeOutValue;
            IsTimeOutEnabled = false;
            IsRunningInSafeMode = false;
            ErrorTimeIndex = 0;
            InitErrorTimeDefinitions();

            CurrentDataBits = DEFAULT_DataBits;
            CurrentStopBits = DEFAULT_StopBits;
            CurrentHandShake = DEFAULT_Handshake;
            CurrentParity = DEFAULT_Parity;
            IsDtrEnabled = DEFAULT_DtrEnabled;
            IsRtsEnabled = DEFAULT_RtsEnabled;
            IsCheckSum_Enabled = checkSumEnabled;
        }
        #endregion constructors

        #region public properties
        /// <summary>
        /// Queried from SerialPort.GetPortNames on every read, so the list reflects the ports
        /// present at that moment. COMPort's getter and setter each trigger a fresh query.
        /// </summary>
        public String[] AvailableCOMPorts
        {
            get
            {
                return SerialPort.GetPortNames();
            }
        }

        public bool IsSelected { get; set; }

        public String COMPort
        {
            // An unset port falls back to the first available port and keeps it. With no ports
            // present the result is null, and the next read tries again.
            get
            {
                if (String.IsNullOrEmpty(comPort))
                {
                    comPort = AvailableCOMPorts.FirstOrDefault();
                }

                return comPort;
            }
            // Only a name present in the current port list is stored; any other value clears the
            // field. Example: with COM1 and COM3 present, setting COM7 stores null, and the next
            // read returns COM1.
            set
            {
                if (comPort != value)
                {
                    comPort = AvailableCOMPorts.FirstOrDefault(port => port.Equals(value));
                }
            }
        }

        public int BaudRate
        {
            get
            {
                return baudRate;
            }
            // Only a rate listed in AppSettings.BaudRates is kept; an unlisted value becomes 0.
            // Example: if 115200 is listed it is stored, while 12345 turns into 0. A custom rate
            // is held in CustomBaudRate instead.
            set
            {
                if (baudRate != value)
                {
                    baudRate = AppSettings.BaudRates.Where(rate => rate.Equals(value)).FirstOrDefault();
                }
            }
        }

        public int TimeOutValue { get; set; }

        public Boolean IsTimeOutEnabled { get; set; }

        public Boolean IsRunningInSafeMode { get; set; }

        public int ErrorTimeIndex
        {
            get { return _errorTimeIndex; }
            set
            {
                _errorTimeIndex = value;
            }
        }

        /// <summary>
        /// Filled by InitErrorTimeDefinitions. Disabled carries 0 as its amount and Forever carries
        /// -1.
        /// </summary>
        public List<ErrorTime> ErrorTimeDefinitions { get; set; }

        /// <summary>
        /// The new modifier hides same-named members of SettingsViewModel. Code holding this object
        /// through the base type reaches the base members, not these.
        /// </summary>
        public new Int32 CurrentDataBits { get; set; }
        public new StopBits CurrentStopBits { get; set; }
        public new Handshake CurrentHandShake { get; set; }
        public new Parity CurrentParity { get; set; }
        public new Boolean IsDtrEnabled { get; set; }
        public new Boolean IsRtsEnabled { get; set; }

        /// <summary>
        /// A fresh two-value array is built on every read.
        /// </summary>
        public int[] AllowedDataBits
        {
            get
            {
                return new int[] { 7, 8 };
            }
        }

        public bool IsCheckSum_Enabled { get; set; }

        public Visibility CheckSum_Visibility { get; set; }

        public Boolean Is_CustomBaudRate { get; set; }

        public Int32 CustomBaudRate { get; set; }
        #endregion public properties

        #region ISettings implementation

        private AppSettings.SetMessageDelegate SetMessage { get; set; }
        public void PerformSavingProcess()
        {
            //Nothing to process
            return;
        }

        /// <summary>
        /// Builds a line such as "RS-232 COM3 - 115200/8-N-1", using CustomBaudRate instead of
        /// BaudRate when Is_CustomBaudRate is set. Nothing is posted when not selected or without a
        /// delegate. Reading COMPort here can itself pick the first available port.
        /// </summary>
        public void Load()
        {
            if (IsSelected)
            {
                string baudrate = string.Empty;
                if (Is_CustomBaudRate)
                {
                    baudrate = CustomBaudRate.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    baudrate = BaudRate.ToString(CultureInfo.InvariantCulture);
                }
                string message = "RS-232 " + COMPort + " - " + baudrate + "/" + GetConfigurationProperties();
                //Notify the Message and status bar that we are using the following settings
                SetMessage?.Invoke(AppSettings.MessagePosition.Settings, message, true);
            }
        }

        /// <summary>
        /// Joins data bits, parity letter and stop bits with dashes, e.g. 7-E-2.
        /// </summary>
        private string GetConfigurationProperties()
        {
            string dataBits = GetDataBitsMessage();
            string parity = GetParityMessage();
            string stopbits = GetStopBitMessage();

            return dataBits + "-" + parity + "-" + stopbits;
        }

        private string GetDataBitsMessage()
        {
            return CurrentDataBits.ToString();
        }

        /// <summary>
        /// Single-letter parity codes; a value outside the five enum members gives an empty string.
        /// </summary>
        private string GetParityMessage()
        {
            string result = string.Empty;
            switch (CurrentParity)
            {
                case Parity.None: result = "N"; break;
                case Parity.Odd: result = "O"; break;
                case Parity.Even: result = "E"; break;
                case Parity.Mark: result = "M"; break;
                case Parity.Space: result = "S"; break;
            }
            return result;
        }

        /// <summary>
        /// StopBits.None is shown as 1, the same as One; OnePointFive appears as 1.5.
        /// </summary>
        private string GetStopBitMessage()
        {
            string result = string.Empty;
            switch (CurrentStopBits)
            {
                case StopBits.None: result = "1"; break;
                case StopBits.One: result = "1"; break;
                case StopBits.Two: result = "2"; break;
                case StopBits.OnePointFive: result = "1.5"; break;
            }
            return result;
        }

        /// <summary>
        /// Produces an interface element with type "rs232" and a selected attribute. Its
        /// configuration child holds fifteen elements in a fixed order. BaudRate, CustomBaudRate
        /// and the Is_CustomBaudRate flag are written separately. Enum and bool values go out as
        /// their names, e.g. One, None, true, which the Set methods parse back.
        /// </summary>
        public XElement Save()
        {
            //Construct the XML serialization element
            XElement declaration = new XElement("interface");
            XElement configuration = new XElement("configuration");

            XElement com = new XElement("com", COMPort);
            XElement baud = new XElement("baud", BaudRate.ToString(CultureInfo.InvariantCulture));
            XElement dataBits = new XElement("dataBits", CurrentDataBits);
            XElement stopBit = new XElement("stopBits", CurrentStopBits);
            XElement handShake = new XElement("handshake", CurrentHandShake);
            XElement parity = new XElement("parity", CurrentParity);
            XElement dtrEnabled = new XElement("dtrEnabled", IsDtrEnabled);
            XElement rtsEnabled = new XElement("rtsEnabled", IsRtsEnabled);
            XElement timeOut = new XElement("timeout", TimeOutValue);
            XElement isTimeOutEnabled = new XElement("timeOutEnabled", IsTimeOutEnabled);
            XElement isRunningInSafeMode = new XElement("isRunningInSafeMode", IsRunningInSafeMode);
            XElement errorTimeIndex = new XElement("errorTimeIndex", ErrorTimeIndex);
            XElement isChecksumEnabled = new XElement("isCheckSum_Enabled", IsCheckSum_Enabled);
            XElement isCustomBaudRateEnabled = new XElement("is_CustomBaudRate", Is_CustomBaudRate);
            XElement customBaudRate = new XElement("customBaudRate", CustomBaudRate);

            //Create attributes
            declaration.SetAttributeValue("type", "rs232");
            declaration.SetAttributeValue("selected", IsSelected);

            configuration.Add(com);
            configuration.Add(baud);
            configuration.Add(dataBits);
            configuration.Add(stopBit);
            configuration.Add(handShake);
            configuration.Add(parity);
            configuration.Add(dtrEnabled);
            configuration.Add(rtsEnabled);
            configuration.Add(timeOut);
            configuration.Add(isTimeOutEnabled);
            configuration.Add(isRunningInSafeMode);
            configuration.Add(errorTimeIndex);
            configuration.Add(isChecksumEnabled);
            configuration.Add(isCustomBaudRateEnabled);
            configuration.Add(customBaudRate);

            declaration.Add(configuration);

            return declaration;
        }

        /// <summary>
        /// Also re-reads COMPort and AvailableCOMPorts, so bound controls see ports attached since
        /// the last refresh.
        /// </summary>
        public void Refresh()
        {
            OnPropertyChanged("COMPort");
            OnPropertyChanged("AvailableCOMPorts");
            OnPropertyChanged("BaudRate");
            OnPropertyChanged("Is_CustomBaudRate");
            OnPropertyChanged("CustomBaudRate");
            OnPropertyChanged("AllowedDataBits");
            OnPropertyChanged("CurrentDataBits");
            OnPropertyChanged("CurrentParity");
            OnPropertyChanged("CurrentStopBits");
            OnPropertyChanged("CurrentHandShake");
            OnPropertyChanged("IsDtrEnabled");
            OnPropertyChanged("IsRtsEnabled");
            OnPropertyChanged("IsCheckSum_Enabled");
            OnPropertyChanged("IsTimeOutEnabled");
            OnPropertyChanged("TimeOutValue");
            OnPropertyChanged("ErrorTimeDefinitions");
            OnPropertyChanged("ErrorTimeIndex");
        }

        public SettingsType GetSettingsType()
        {
            return SettingsType.RS232Settings;
        }

        /// <summary>
        /// Compact form "rs232,&lt;port&gt;,&lt;baud&gt;", e.g. "rs232,COM3,115200"; only BaudRate
        /// is used here.
        /// </summary>
        public String GetSettings()
        {
            String rs232Interface = "rs232," + COMPort + "," + BaudRate;

            return rs232Interface;
        }

        /// <summary>
        /// Any integer text is taken as is, e.g. "7"; unparsable or null text falls back to 8.
        /// </summary>
        public new void SetDataBits(String value)
        {
            Int32 output;

            if (Int32.TryParse(value, out output))
            {
                CurrentDataBits = output;
            }
            else
            {
                CurrentDataBits = DEFAULT_DataBits;
            }
        }

        /// <summary>
        /// Accepts the StopBits names that Save writes; any other text, including null, gives One.
        /// </summary>
        public new void SetStopBits(String value)
        {
            StopBits bits = DEFAULT_StopBits;

            switch (value)
            {
                case "None":
                    bits = StopBits.None;
                    break;
                case "One":
                    bits = StopBits.One;
                    break;
                case "Two":
                    bits = StopBits.Two;
                    break;
                case "OnePointFive":
                    bits = StopBits.OnePointFive;
                    break;
            }

            CurrentStopBits = bits;
        }

        /// <summary>
        /// Accepts the Handshake names that Save writes; unknown names fall back to no handshake.
        /// </summary>
        public new void SetHandShake(String value)
        {
            Handshake output = DEFAULT_Handshake;
            switch (value)
            {
                case "None":
                    output = Handshake.None;
                    break;
                case "XOnXOff":
                    output = Handshake.XOnXOff;
                    break;
                case "RequestToSend":
                    output = Handshake.RequestToSend;
                    break;
                case "RequestToSendXOnXOff":
                    output = Handshake.RequestToSendXOnXOff;
                    break;
            }

            CurrentHandShake = output;
        }

        /// <summary>
        /// Accepts the Parity names that Save writes; unknown names fall back to no parity.
        /// </summary>
        public new void SetParity(String value)
        {
            Parity parity = DEFAULT_Parity;
            switch (value)
            {
                case "None":
                    parity = Parity.None;
                    break;
                case "Odd":
                    parity = Parity.Odd;
                    break;
                case "Even":
                    parity = Parity.Even;
                    break;
                case "Mark":
                    parity = Parity.Mark;
                    break;
                case "Space":
                    parity = Parity.Space;
                    break;
            }

            CurrentParity = parity;
        }

        /// <summary>
        /// Boolean.TryParse accepts true or false in any letter case. On failure it leaves output
        /// false, so both branches store false for unparsable text.
        /// </summary>
        public new void SetDtrEnabled(String value)
        {
            Boolean output = false;
            if (Boolean.TryParse(value, out output))
            {
                IsDtrEnabled = output;
            }
            else
            {
                IsDtrEnabled = output;
            }
        }

        /// <summary>
        /// Same rule as SetDtrEnabled, applied to the RTS line.
        /// </summary>
        public new void SetRtsEnabled(String value)
        {
            Boolean output = false;
            if (Boolean.TryParse(value, out output))
            {
                IsRtsEnabled = output;
            }
            else
            {
                IsRtsEnabled = output;
            }
        }

        #endregion ISettings implementation

        /// <summary>
        /// Ten entries run from Disabled to Forever in increasing duration; position 0 is Disabled,
        /// where ErrorTimeIndex starts.
        /// </summary>
        private void InitErrorTimeDefinitions()
        {
            ErrorTimeDefinitions = new List<ErrorTime>()
            {
                new ErrorTime("Disabled", ErrorTime.ErrorTimeUnits.Disabled, 0),
                new ErrorTime("1-sec", ErrorTime.ErrorTimeUnits.Seconds, 1),
                new ErrorTime("2-sec", ErrorTime.ErrorTimeUnits.Seconds, 2),
                new ErrorTime("5-sec", ErrorTime.ErrorTimeUnits.Seconds, 5),
                new ErrorTime("10-sec", ErrorTime.ErrorTimeUnits.Seconds, 10),
                new ErrorTime("30-sec", ErrorTime.ErrorTimeUnits.Seconds, 30),
                new ErrorTime("1-min", ErrorTime.ErrorTimeUnits.Minutes, 1),
                new ErrorTime("2-min", ErrorTime.ErrorTimeUnits.Minutes, 2),
                new ErrorTime("5-min", ErrorTime.ErrorTimeUnits.Minutes, 5),
                new ErrorTime("Forever", ErrorTime.ErrorTimeUnits.Forever, -1)
            };
        }
    }
}
