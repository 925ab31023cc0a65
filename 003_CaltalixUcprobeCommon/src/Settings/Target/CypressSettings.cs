/*
 * Holds the probe settings for a Cypress programmer, exposes them for binding, and carries them to
 * and from XML. Choosing a port through SelectedPort classifies it by the text in its name. A
 * MiniProg port enables the power toggle command. Any other non-empty port resets the interface to
 * SWD and, for DVKProg or KitProg names, picks a target voltage. Save writes the family, port and
 * debugger values as enum names, which are the same strings SetFrequency, SetInterface,
 * SetConnector and SetVoltage accept back. The power command uses the shared Cypress interface
 * object: it opens the port, sets the voltage, switches power and then closes the port.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Definitions;
using PP_ComLib_Wrapper;
using Microsoft.Practices.Prism.Commands;

namespace Caltalix.Ucprobe.Common.Settings.Target
{
    /// <summary>
    /// Class that is responsible for MiniProg Cypress settings
    /// </summary>
    public class CypressSettings : SettingsViewModel, ISettings
    {
        #region private definitions

        /// <summary>
        /// Substrings looked for in a port name to tell which kind of programmer is attached.
        /// String.Contains compares ordinally, so the match is case-sensitive.
        /// </summary>
        private const String MiniProg_Header = "MiniProg";
        private const String DVKProg_Header = "DVKProg";
        private const String KitProg_Header = "KitProg";

        /// <summary>
        /// Voltage texts sent to SetPowerVoltage; Execute_TogglePowerCommand maps each one from a
        /// single MiniProg_Voltage value.
        /// </summary>
        private const string Voltage_5_Value = "5.0";
        private const string Voltage_3_3_Value = "3.3";
        private const string Voltage_2_5_Value = "2.5";
        private const string Voltage_1_8_Value = "1.8";

        /// <summary>
        /// Defaults applied by both constructors. SetPropertiesBasedOnSelectedInterface also falls
        /// back to Default_Interface for non-MiniProg ports.
        /// </summary>
        private const MiniProg_Frequency Default_Frequency = MiniProg_Frequency.Mhz_3_0;
        private const enumInterfaces Default_Interface = enumInterfaces.SWD;
        private const MiniProg_Voltage Default_Voltage = MiniProg_Voltage.Voltage_3_3;
        private const MiniProg_Connector Default_Connector = MiniProg_Connector.Pin_5;

        #endregion private definitions

        #region constructors
        /// <summary>
        /// Leaves SetMessage null, so Load reports nothing for instances built this way.
        /// SelectedPort is assigned before the command exists, but the empty string makes the
        /// setter return without touching the command.
        /// </summary>
        public CypressSettings()
        {
            //Set the configuration defaults
            TargetFamily = PSoCFamily.PSoC5_LP;
            SelectedPort = string.Empty;
            SelectedFrequency = Default_Frequency;
            SelectedInterface = Default_Interface;
            SelectedConnector = Default_Connector;
            SelectedVoltage = Default_Voltage;

            //Set the command
            this.TogglePower_Command = new DelegateCommand<Object>(Execute_TogglePowerCommand, CanExecute_TogglePowerCommand);
        }
        /// <summary>
        /// Same defaults as the parameterless constructor, plus the delegate that Load uses to post
        /// its status message.
        /// </summary>
        public CypressSettings(AppSettings.SetMessageDelegate setMessage)
        {
            SetMessage = setMessage;

            //Set the configuration defaults
            TargetFamily = PSoCFamily.PSoC5_LP;
            SelectedPort = string.Empty;
            SelectedFrequency = Default_Frequency;
            SelectedInterface = Default_Interface;
            SelectedConnector = Default_Connector;
            SelectedVoltage = Default_Voltage;

            //Set the command
            this.TogglePower_Command = new DelegateCommand<Object>(Execute_TogglePowerCommand, CanExecute_TogglePowerCommand);
        }
        #endregion constructors

        #region public properties
        public PSoCFamily TargetFamily { get; set; }

        /// <summary>
        /// Asks the shared Cypress interface for its port list on every read, using HRESULT-style
        /// codes. A non-negative code returns the port names. A negative code, or a missing
        /// interface, yields a one-element array holding an empty string rather than an empty
        /// array. The port-in-use output is read and discarded.
        /// </summary>
        public String[] GetAvailablePorts
        {
            get
            {
                if ((CommonInterfacesObjects.Cypress_Interface != null))
                {
                    int returnCode = CommonInterfacesObjects.Cypress_Interface.GetPorts(out String[] portNames, out String portInUse);

                    return (SUCCEEDED(returnCode)) ? portNames : new String[] { string.Empty };
                }
                else
                {
                    return new String[] { string.Empty };
                }
            }
        }

        /// <summary>
        /// Backing field for SelectedPort; the setter's side effects and
        /// SetPropertiesBasedOnSelectedInterface read it directly.
        /// </summary>
        private string _selectedPort;
        public String SelectedPort
        {
            get { return _selectedPort; }
            // A null or empty value is stored but changes nothing else: IsMiniProg keeps its
            // earlier value and no notification is raised. Example: a name containing "KitProg"
            // sets IsMiniProg false, resets the interface to SWD, selects 5 V, then re-queries the
            // command, which becomes unavailable.
            set
            {
                _selectedPort = value;
                if (!String.IsNullOrEmpty(_selectedPort))
                {
                    //Look if the selected port is connected to a MiniPRog
                    IsMiniProg = _selectedPort.Contains(MiniProg_Header);

                    //Depedning on the port that has been selected toggle the correct interface and voltage
                    if (!IsMiniProg && !String.IsNullOrEmpty(_selectedPort))
                    {
                        SetPropertiesBasedOnSelectedInterface();
                    }

                    // The command is null if this setter runs before the constructor creates it.
                    // RaiseCanExecuteChanged makes bound controls re-ask
                    // CanExecute_TogglePowerCommand, which reads the IsMiniProg value just
                    // computed.
                    if (TogglePower_Command != null)
                    {
                        TogglePower_Command.RaiseCanExecuteChanged();
                    }

                    OnPropertyChanged("IsMiniProg");
                }
            }
        }

        /// <summary>
        /// Plain auto-properties: setting them raises no change notification, so a view only sees
        /// values set through the Set methods after Refresh is called.
        /// </summary>
        public MiniProg_Frequency SelectedFrequency { get; set; }

        public enumInterfaces SelectedInterface { get; set; }

        public MiniProg_Connector SelectedConnector { get; set; }

        public MiniProg_Voltage SelectedVoltage { get; set; }
        #endregion public properties

        #region commands
        /// <summary>
        /// Its parameter must be a boxed bool: true powers the target on, false powers it off.
        /// </summary>
        public DelegateCommand<Object> TogglePower_Command { get; private set; }
        #endregion commands

        #region ISettings implementation
        /// <summary>
        /// Set only by the SelectedPort setter, from the port name; it also gates the power
        /// command.
        /// </summary>
        public bool IsMiniProg { get; set; }

        public bool IsSelected { get; set; }

        private AppSettings.SetMessageDelegate SetMessage { get; set; }
        public void PerformSavingProcess()
        {
            //Nothign to do for cypress configuration
            return;
        }

        /// <summary>
        /// Posts "PSoC Device", or "PSoC Device - &lt;port&gt;" when a port is chosen, to the
        /// settings area of the status bar. Nothing happens when the settings are not selected or
        /// no delegate was given.
        /// </summary>
        public void Load()
        {
            if (IsSelected)
            {
                string message = GetFamilyMessage();
                if (!String.IsNullOrEmpty(SelectedPort))
                {
                    message = message + " - " + SelectedPort;
                }
                //Notify the Message and status bar that we are using the following settings
                SetMessage?.Invoke(AppSettings.MessagePosition.Settings, message, true);
            }
        }

        private string GetFamilyMessage()
        {
            return "PSoC Device";
        }

        /// <summary>
        /// Builds an interface element with type "cypress" and a selected attribute. Its
        /// configuration child holds TargetFamily, SelectedPort and a Debugger child with
        /// Frequency, Interface, Connector and Voltage. Enum values are written as their names,
        /// e.g. Mhz_3_0, and the bool as true or false.
        /// </summary>
        public XElement Save()
        {
            XElement declaration = new XElement("interface");
            XElement configuration = new XElement("configuration");

            XElement targetFamily = new XElement("TargetFamily", TargetFamily);
            XElement selectedCOM = new XElement("SelectedPort", SelectedPort);
            XElement debugger = new XElement("Debugger");

            //Create attributes
            declaration.SetAttributeValue("type", "cypress");
            declaration.SetAttributeValue("selected", IsSelected);

            configuration.Add(targetFamily);
            configuration.Add(selectedCOM);

            //Add debugger

            //Get the values
            XElement frequency = new XElement("Frequency", SelectedFrequency);
            XElement cyInterface = new XElement("Interface", SelectedInterface);
            XElement connector = new XElement("Connector", SelectedConnector);
            XElement voltage = new XElement("Voltage", SelectedVoltage);

            //Assign
            debugger.Add(frequency);
            debugger.Add(cyInterface);
            debugger.Add(connector);
            debugger.Add(voltage);

            configuration.Add(debugger);

            declaration.Add(configuration);

            return declaration;
        }

        /// <summary>
        /// Raises change notifications for every bound property, including the auto-properties that
        /// do not notify on their own. Re-reading GetAvailablePorts queries the interface again.
        /// </summary>
        public void Refresh()
        {
            OnPropertyChanged("GetAvailablePorts");
            OnPropertyChanged("SelectedPort");
            OnPropertyChanged("IsMiniProg");
            OnPropertyChanged("SelectedConnector");
            OnPropertyChanged("SelectedFrequency");
            OnPropertyChanged("SelectedInterface");
            OnPropertyChanged("SelectedVoltage");
        }

        public SettingsType GetSettingsType()
        {
            return SettingsType.CypressSettings;
        }

        /// <summary>
        /// Returns the same type tag that Save writes into the type attribute.
        /// </summary>
        public String GetSettings()
        {
            String cypressInterface = "cypress";

            return cypressInterface;
        }

        /// <summary>
        /// Maps a name written by Save back to the enum. An unknown or null string leaves the
        /// current value unchanged rather than resetting it to the default.
        /// </summary>
        public void SetFrequency(string value)
        {
            switch (value)
            {
                case "Mhz_24": SelectedFrequency = MiniProg_Frequency.Mhz_24; break;
                case "Mhz_16": SelectedFrequency = MiniProg_Frequency.Mhz_16; break;
                case "Mhz_12": SelectedFrequency = MiniProg_Frequency.Mhz_12; break;
                case "Mhz_8": SelectedFrequency = MiniProg_Frequency.Mhz_8; break;
                case "Mhz_6": SelectedFrequency = MiniProg_Frequency.Mhz_6; break;
                case "Mhz_3_2": SelectedFrequency = MiniProg_Frequency.Mhz_3_2; break;
                case "Mhz_3_0": SelectedFrequency = MiniProg_Frequency.Mhz_3_0; break;
                case "Mhz_1_6": SelectedFrequency = MiniProg_Frequency.Mhz_1_6; break;
                case "Mhz_1_5": SelectedFrequency = MiniProg_Frequency.Mhz_1_5; break;
            }
        }

        /// <summary>
        /// Same pattern for the six interface names; an unlisted string keeps the current
        /// interface.
        /// </summary>
        public void SetInterface(string value)
        {
            switch (value)
            {
                case "JTAG": SelectedInterface = enumInterfaces.JTAG; break;
                case "ISSP": SelectedInterface = enumInterfaces.ISSP; break;
                case "I2C": SelectedInterface = enumInterfaces.I2C; break;
                case "SWD": SelectedInterface = enumInterfaces.SWD; break;
                case "SPI": SelectedInterface = enumInterfaces.SPI; break;
                case "SWD_SWV": SelectedInterface = enumInterfaces.SWD_SWV; break;
            }
        }

        /// <summary>
        /// Only Pin_5 and Pin_10 are recognised; any other text keeps the current connector.
        /// </summary>
        public void SetConnector(string value)
        {
            switch (value)
            {
                case "Pin_5": SelectedConnector = MiniProg_Connector.Pin_5; break;
                case "Pin_10": SelectedConnector = MiniProg_Connector.Pin_10; break;
            }
        }

        /// <summary>
        /// Four voltage names are recognised; any other text keeps the current voltage.
        /// </summary>
        public void SetVoltage(string value)
        {
            switch (value)
            {
                case "Voltage_5": SelectedVoltage = MiniProg_Voltage.Voltage_5; break;
                case "Voltage_3_3": SelectedVoltage = MiniProg_Voltage.Voltage_3_3; break;
                case "Voltage_2_5": SelectedVoltage = MiniProg_Voltage.Voltage_2_5; break;
                case "Voltage_1_8": SelectedVoltage = MiniProg_Voltage.Voltage_1_8; break;
            }
        }


        #endregion ISettings implementation

        #region event handlers

        /// <summary>
        /// HRESULT rule: zero and positive codes mean success, negative codes mean failure.
        /// Example: 0 passes and -1 fails.
        /// </summary>
        private bool SUCCEEDED(Int64 hr)
        {
            return hr >= 0;
        }

        /// <summary>
        /// Runs open port, set voltage, then power on or off, stopping at the first failing step
        /// and showing its error text in a dialog. The port is closed in finally whether or not it
        /// opened. An exception inside the try, such as obj not being a bool, ends the sequence
        /// with no dialog. Nothing runs when the shared interface is null.
        /// </summary>
        private void Execute_TogglePowerCommand(Object obj)
        {
            string errorMessage = null;
            if (CommonInterfacesObjects.Cypress_Interface != null)
            {
                try
                {
                    //Open the selected port...
                    Int32 hresult = CommonInterfacesObjects.Cypress_Interface.OpenPort(SelectedPort, out errorMessage);
                    if (this.SUCCEEDED(hresult))
                    {
                        //Set the power voltage
                        String powerVoltage = Voltage_3_3_Value;
                        switch (SelectedVoltage)
                        {
                            case MiniProg_Voltage.Voltage_5:
                                powerVoltage = Voltage_5_Value;
                                break;

                            case MiniProg_Voltage.Voltage_3_3:
                                powerVoltage = Voltage_3_3_Value;
                                break;

                            case MiniProg_Voltage.Voltage_2_5:
                                powerVoltage = Voltage_2_5_Value;
                                break;

                            case MiniProg_Voltage.Voltage_1_8:
                                powerVoltage = Voltage_1_8_Value;
                                break;
                        }

                        hresult = CommonInterfacesObjects.Cypress_Interface.SetPowerVoltage(powerVoltage, ref errorMessage);

                        // Power is switched only once the voltage step has succeeded.
                        if (this.SUCCEEDED(hresult))
                        {
                            //Toggle the power
                            if ((bool)obj)
                            {
                                hresult = CommonInterfacesObjects.Cypress_Interface.PowerOn(ref errorMessage);
                            }
                            else
                            {
                                hresult = CommonInterfacesObjects.Cypress_Interface.PowerOff(ref errorMessage);
                            }

                            if (!this.SUCCEEDED(hresult))
                            {
                                new AlertWindow() { Message = errorMessage }.ShowDialog();
                            }
                        }
                        else
                        {
                            new AlertWindow() { Message = errorMessage }.ShowDialog();
                        }
                    }
                    else
                    {
                        new AlertWindow() { Message = errorMessage }.ShowDialog();
                    }
                }
                catch { }
                finally
                {
                    // Reuses errorMessage, overwriting it after any dialog has already shown it.
                    CommonInterfacesObjects.Cypress_Interface.ClosePort(out errorMessage);
                }
            }
        }

        /// <summary>
        /// Enabled only for MiniProg ports.
        /// </summary>
        private bool CanExecute_TogglePowerCommand(Object arg)
        {
            return IsMiniProg;
        }

        #endregion event handlers

        /// <summary>
        /// Called only for non-empty, non-MiniProg ports. The interface is always reset to SWD.
        /// DVKProg ports get 3.3 V, KitProg ports get 5 V, and any other name keeps the current
        /// voltage. DVKProg is tested first, so a name holding both substrings gets 3.3 V.
        /// </summary>
        private void SetPropertiesBasedOnSelectedInterface()
        {
            //Reset to the default interface which is SWD
            SelectedInterface = Default_Interface;

            //Depedning on the interface that has been selcted adjust the Voltage for the TargetDevice...
            if (_selectedPort.Contains(DVKProg_Header))
            {
                SelectedVoltage = MiniProg_Voltage.Voltage_3_3;
            }
            else if (_selectedPort.Contains(KitProg_Header))
            {
                SelectedVoltage = MiniProg_Voltage.Voltage_5;
            }

            OnPropertyChanged("SelectedInterface");
            OnPropertyChanged("SelectedVoltage");
        }
    }
}
