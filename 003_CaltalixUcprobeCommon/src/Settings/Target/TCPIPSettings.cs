/*
 * Holds the settings for a TCP/IP target connection, checks the host and port as they are
 * assigned, and writes them out as an XML interface element. Both constructors set the timeout,
 * timeout flag, safe-mode flag and error time index to defaults and build the fixed list of
 * error-time choices. Only the constructor taking a delegate gives Load a way to report the
 * selected connection. RemoteHost and RemotePort throw ApplicationException on input they reject,
 * so callers assigning user text must be ready to catch it. Save writes host, port, timeout and
 * flag values, while GetSettings produces a short comma-joined summary.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using Caltalix.Ucprobe.Common.Settings.Interfaces;

namespace Caltalix.Ucprobe.Common.Settings.Target
{
    public class TCPIPSettings : SettingsViewModel ,ISettings
    {
         /// <summary>
         /// Starting TimeOutValue for both constructors.
         /// </summary>
         private const int DefaultTimeOutValue = 1;
         /// <summary>
         /// Set to empty only by the parameterless constructor; with the delegate constructor it
         /// stays null until RemoteHost is assigned, and the same holds for remotePort.
         /// </summary>
         private string remoteHost;
         private string remotePort;
         /// <summary>
         /// Backing field for ErrorTimeIndex, stored as given with no range check; Save writes it
         /// as errorTimeIndex.
         /// </summary>
         int _errorTimeIndex;

        #region Constructors
         public TCPIPSettings()
         {
             remoteHost = string.Empty;
             remotePort = string.Empty;
             TimeOutValue = DefaultTimeOutValue;
             IsTimeOutEnabled = false;
             IsRunningInSafeMode = false;
             ErrorTimeIndex = 0;

             InitErrorTimeDefinitions();
         }

         /// <summary>
         /// Keeps the delegate that Load uses to publish the connection summary; host and port are
         /// not set here.
         /// </summary>
         public TCPIPSettings(AppSettings.SetMessageDelegate setMessage)
         {
             this.SetMessage = setMessage;
             TimeOutValue = DefaultTimeOutValue;
             IsTimeOutEnabled = false;
             IsRunningInSafeMode = false;
             ErrorTimeIndex = 0;

             InitErrorTimeDefinitions();
         }
        #endregion

        #region Public properties
         /// <summary>
         /// Decides whether Load reports anything, and Save writes it as the selected attribute.
         /// </summary>
         public bool IsSelected { set; get; }

         public string RemoteHost
         {
             get
             {
                 return remoteHost;
             }

             set
             {
                 // Null and empty are rejected first, so the later Trim and ToUpper calls never
                 // see null.
                 if (string.IsNullOrEmpty(value))
                 {
                     throw (new ApplicationException("Please provide a valid IP"));
                 }
                 else if (value.ToUpper().Trim() == "LOCALHOST")
                 {
                     // Localhost is accepted in any casing and with surrounding spaces, but the
                     // value is stored exactly as typed, spaces included.
                     remoteHost = value;
                 }
                 else
                 {
                     if (System.Text.RegularExpressions.Regex.Match(value, @"(?ix) \d{1,3} \. \d{1,3} \.  \d{1,3} \. \d{1,3}").Success)
                     {
                         foreach (string s in value.Trim().Split(new char[] { '.' }))
                         {
                             if (int.Parse(s) > 255)
                             {
                                 throw (new ApplicationException("Please provide a valid IP"));
                             }
                         }
                         remoteHost = value;
                     }
                     else
                     {
                         throw (new ApplicationException("Please provide a valid IP"));
                     }
                 }
             }
         }

         public int TimeOutValue
         {
             set;
             get;
         }

         public bool IsTimeOutEnabled
         {
             set;
             get;
         }

         public bool IsRunningInSafeMode
         {
             set;
             get;
         }

         public int ErrorTimeIndex
         {
             set
             {
                 _errorTimeIndex = value;
             }
             get
             {
                 return _errorTimeIndex;
             }
         }

         /// <summary>
         /// Filled by InitErrorTimeDefinitions in both constructors.
         /// </summary>
         public List<ErrorTime> ErrorTimeDefinitions
         {
             set;
             get;
         }

         public string RemotePort
         {
             get
             {
                 return remotePort;
             }

             set
             {
                 try
                 {
                     // A failed int.Parse (non-numeric text, null or overflow) and a value above
                     // 65535 both land in the catch, so callers only ever see ApplicationException
                     // "Invalid Port". For example, "8080" is stored, while "70000" and "abc"
                     // throw.
                     if (int.Parse(value) <= 65535)
                     {
                         remotePort = value;
                     }
                     else
                     {
                         throw new Exception();
                     }
                 }
                 catch
                 {
                     throw (new ApplicationException("Invalid Port"));
                 }
             }
         }

         /// <summary>
         /// Null when the parameterless constructor is used, which makes Load silent.
         /// </summary>
         private AppSettings.SetMessageDelegate SetMessage { set; get; }
        #endregion

        #region Public Methods
        public void PerformSavingProcess()
        {
        }

         public void Load()
         {
             if (IsSelected)
             {
                 string tcpMessage = "TCP/IP " + RemoteHost + ":" + RemotePort;
                 if (SetMessage != null)
                 {
                     SetMessage(AppSettings.MessagePosition.Settings, tcpMessage, true);
                 }
             }
         }

         /// <summary>
         /// Builds an interface element with type tcp and selected attributes. It holds one
         /// configuration element whose children are host, port, timeout, timeOutEnabled,
         /// isRunningInSafeMode and errorTimeIndex, in that order, taken from the current property
         /// values without further checks.
         /// </summary>
         public XElement Save()
         {
             XElement xIface = new XElement("interface");
             XElement xConfig = new XElement("configuration");
             XElement xHost = new XElement("host", RemoteHost);
             XElement xPort = new XElement("port", RemotePort);
             XElement xTime = new XElement("timeout", TimeOutValue);
             XElement xEnabled = new XElement("timeOutEnabled", IsTimeOutEnabled);
             XElement xIsSafeMode = new XElement("isRunningInSafeMode", IsRunningInSafeMode);
             XElement xErrorTime = new XElement("errorTimeIndex", ErrorTimeIndex);

            xIface.SetAttributeValue("type", "tcp");
            xIface.SetAttributeValue("selected", IsSelected);

            xConfig.Add(xHost);
            xConfig.Add(xPort);
            xConfig.Add(xTime);
            xConfig.Add(xEnabled);
            xConfig.Add(xIsSafeMode);
            xConfig.Add(xErrorTime);
            xIface.Add(xConfig);

            return xIface;
         }

         public void Refresh()
         {
         }

         public SettingsType GetSettingsType()
         {
             return SettingsType.TCPIPSettings;
         }

        public string GetSettings()
         {
            String retValue;

            retValue = "udp,"+RemoteHost+","+RemotePort;

            return retValue;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds ten choices in fixed order, from Disabled through seconds and minutes to Forever.
        /// The last two arguments are a unit and a count, with 0 for the Disabled entry and -1 for
        /// the Forever entry.
        /// </summary>
        void InitErrorTimeDefinitions()
        {
            ErrorTimeDefinitions = new List<ErrorTime>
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
        #endregion

    }
}
