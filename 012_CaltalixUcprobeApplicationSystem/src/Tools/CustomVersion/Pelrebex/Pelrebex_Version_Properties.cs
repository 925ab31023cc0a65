/*
 * Checks that the connected target belongs to the selected XMC family by reading a 4-byte word at
 * a family-specific address through the symbols dispatcher, masking it and comparing it with an
 * expected value. CheckPrerequisites starts the dispatcher and sends a first XMC1000 read, and
 * every reply arrives in Update. A first-check match sets the family and starts data collection.
 * Otherwise a second read for the selected family goes to CheckValue, which starts collection and
 * the periodic re-check on success or shows an alert. While the periodic check runs, a mismatch or
 * invalid reply shows the reset problem.
 */
using System;
using System.Windows.Threading;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Common.Definitions;

using Caltalix.Ucprobe.Infrastructure.Resources.Language;

using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.ApplicationSystem.Application;
using Caltalix.Ucprobe.Symbols.Common.Definition;

using Caltalix.Ucprobe.Infrastructure.Resources;

using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using System.Windows;

using Caltalix.Ucprobe.Common;



using Caltalix.Ucprobe.ApplicationSystem.Tools;

namespace Caltalix.Ucprobe.ApplicationSystem.Tools.CustomVersion.Pelrebex
{
    public class Pelrebex_Version_Properties : ViewModelBase, IUpdate
    {
        AppSystem AppSystemReference { get; set; }

        /// <summary>
        /// The read symbol is a 4-byte signed int, so Update can parse its formatted value as an
        /// Int32.
        /// </summary>
        const int SYMBOL_VERIFY_SIZE = 4;
        const string SYMBOL_VERIFY_DATATYPE = "signed int";

        const int PROCESS_TIMEOUT = 5000;
        /// <summary>
        /// Re-check period, used only after CheckValue has accepted the device.
        /// </summary>
        const int TIMER_INTERVAL_SECONDS = 5;
        private const int XMC_1000_ADDRESS = 0x40010000;
        /// <summary>
        /// Bit 0 and bits above 11 are ignored, e.g. a read of 0x83 masks to 0x82 = 130 and
        /// matches.
        /// </summary>
        private const int XMC_1000_MASK = 0x00000FFE;
        private const int XMC_1000_EXPECTED = 130;
        private const int XMC_4000_ADDRESS = 0x50004008;
        /// <summary>
        /// Only bits 5–15 count, e.g. 0x1820 &amp; 0xFFE0 = 0x1820 = 6176 matches, while 0x1800
        /// gives 6144 and fails.
        /// </summary>
        private const int XMC_4000_MASK = 0x0000FFE0;
        private const int XMC_4000_EXPECTED = 6176;

        private XMC_Family _chipFamily;
        public XMC_Family FamilyChip
        {
            get
            { 
                    return _chipFamily; 
            }
            set 
            { 
                // The field is set first so SetImageBasedOnFamilyChip, which switches on
                // FamilyChip, picks the new image; the J-Link device follows only once an
                // AppSystem is attached.
                _chipFamily = value;
                SetImageBasedOnFamilyChip();
                OnPropertyChanged("FamilyChip");
                if (this.AppSystemReference != null)
                    this.AppSystemReference.SetPelrebexDeviceOnJLinkSettings(_chipFamily);
            }
        }

        private BitmapSource _imageSource;
        public BitmapSource ImageSource
        {
            get 
            {
                return _imageSource; 
            }
            set 
            {
                _imageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }
       
        public Pelrebex_XMC_Selector FamilySelectorView { get; set; }
        public bool UpdateWhenVisible { get; set; }

        DispatcherTimer _timer;
        /// <summary>
        /// When true, Update treats every valid reply as a periodic re-check instead of the
        /// start-up check.
        /// </summary>
        bool _rst_TestAllowed;
        
        /// <summary>
        /// Last symbol built by GetSymbolToVerify; the timer re-sends this same symbol on each
        /// tick.
        /// </summary>
        ProbeSymbol SymbolToVerify { get; set; }

        public Pelrebex_Version_Properties(AppSystem appSystem)
        {
            // Assigned before FamilyChip so the setter can already push the default XMC1000 device
            // to the J-Link settings.
            this.AppSystemReference = appSystem;         
            this.FamilyChip = XMC_Family.XMC_1000;
            this.FamilySelectorView = new Pelrebex_XMC_Selector();
            this.FamilySelectorView.DataContext = this;

            SetTimer();
            _rst_TestAllowed = false;
        }
        private void SetTimer()
        {
            // The timer is only created here; it does not tick until Start_PelrebexVersion starts
            // it.
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(TIMER_INTERVAL_SECONDS);
            _timer.Tick += _timer_Tick;
        }
        void _timer_Tick(object sender, EventArgs e)
        {
            // A tick sends a read only while the periodic check is enabled and a symbol exists,
            // and the reply comes back through Update.
            if (_rst_TestAllowed && this.SymbolToVerify != null )
            {
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(SymbolToVerify, this, "AUX", TargetTaskType.TaskType.Read, 1, null, false, false, true);
            }             
        }
        private void Start_PelrebexVersion()
        {
            this._rst_TestAllowed = true;
            _timer.Start();
        }
        internal void Stop()
        {
            // Clearing the flag also makes later replies take the start-up routing in Update
            // again.
            this._rst_TestAllowed = false;
            _timer.Stop();
        }
        #region IUpdate Members

        public void Update(ControlUpdate update)
        {
            if (update.IsValidUpdate)
            {
                update.FormattedValue = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);
                int valueToCheck;
                // A formatted value that is not invariant-culture integer text is dropped without
                // any action.
                if (int.TryParse(update.FormattedValue.ToString(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out valueToCheck))
                {
                    if (_rst_TestAllowed)
                        CheckValue_RstNeeded(valueToCheck);
                    else
                    {
                        string path = update.Symbol.Path;
                        // Only the very first read uses this path, so only its reply goes to the
                        // XMC1000 detection; any other path is checked against the selected
                        // family.
                        if(path == "XMC_1000")
                            this.CheckIfXMC1000_IsConnected(valueToCheck);
                        else
                            this.CheckValue(valueToCheck);
                    }
                }
            }
            else
            {
                // Any invalid reply, in either mode, shows the reset problem.
                Perform_Reset();
            }            
        }
        #endregion
        internal void CheckPrerequisites()
        {
            // The dispatcher gets the current communication settings before it starts, so the
            // first read uses them.
            this.AppSystemReference.SymbolsDispatcher.SetCommunicationSettings(this.AppSystemReference.SettingsDispatcher.CommSettings);
            this.AppSystemReference.SymbolsDispatcher.Start();

            ProbeSymbol symbolToVerify = GetSymbolToVerify(XMC_Family.XMC_1000, true);

            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbolToVerify, this, "AUX",
                                                                                                       TargetTaskType.TaskType.Read, 1, null, false, false, true);                      
        }
        private ProbeSymbol GetSymbolToVerify(XMC_Family chip, bool isFirstCheck)
        {
            int address = 0;
            string symbolPath = string.Empty;
            switch(chip)
            {
                case XMC_Family.XMC_1000:
                    address = XMC_1000_ADDRESS;
                    // The second XMC1000 read uses a different path so its reply goes to
                    // CheckValue and does not repeat the first-check branch.
                    if(isFirstCheck)
                        symbolPath = "XMC_1000";
                    else
                        symbolPath = "XMC_1000s";
                    break;
                case XMC_Family.XMC_4000:
                    address = XMC_4000_ADDRESS;
                    symbolPath = "XMC_4000";
                    break;
            }

            ProbeSymbol symbolToVerify = new ProbeSymbol(SymbolsDefinitions.SymbolType.SingleVariable)
            {
                MemoryAddressInHex = address.ToString("X"),
                DataType = SYMBOL_VERIFY_DATATYPE,
                SizeInBytes = SYMBOL_VERIFY_SIZE,
                IsStruct = false,
                IsArray = false,
                IsPointer = false,
                Path = symbolPath
            };

            // Every verification symbol gets the same name, whichever family and path it has.
            symbolToVerify.Name = "PELREBEX_CHECK_StartUp_XX123";
            // Storing the symbol here is what the timer later re-reads.
            SymbolToVerify = symbolToVerify;

            return symbolToVerify;
        }
        private void CheckIfXMC1000_IsConnected(int valueToCheck)
        {
            // A match switches the family through the setter, which updates the image and J-Link
            // device, and then starts data collection without enabling the periodic check.
            if ((valueToCheck & XMC_1000_MASK) == XMC_1000_EXPECTED)
            {
                this.AppSystemReference.SymbolsDispatcher.Stop();

                FamilyChip = XMC_Family.XMC_1000;
                this.AppSystemReference.StartCollectingData();
            }
            else
            { 
                // Falls back to the selected family, so with XMC_4000 selected this reads the
                // XMC4000 address next.
                ProbeSymbol symbolToVerify = GetSymbolToVerify(this.FamilyChip, false);

                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbolToVerify, this, "AUX",
                                                                                                    TargetTaskType.TaskType.Read, 1, null, false, false, true);
            }
        }
        private void CheckValue_RstNeeded(int valueToCheck)
        {
            bool isCorrectDevice = this.CheckStatusValue(valueToCheck);
            if (isCorrectDevice == false)               
                Perform_Reset();
        }
        private void Perform_Reset()
        {           
            this.AppSystemReference.Show_Pelrebex_ResetProblem();
        }
        private void CheckValue(int valueToCheck)
        {
            // The dispatcher is stopped before the verdict, whichever way it goes.
            this.AppSystemReference.SymbolsDispatcher.Stop();

            bool isCorrectDevice = CheckStatusValue(valueToCheck);
                       
            if (isCorrectDevice == true)
            {
                this.AppSystemReference.StartCollectingData();
                // Only a successful check enables the timer-driven re-reads.
                Start_PelrebexVersion();
            }
            else
            {
                // On mismatch a modal alert owned by the main window asks for the right family,
                // and the periodic check stays off.
                var alert = new AlertWindow();
                alert.Owner = Caltalix.Ucprobe.Infrastructure.Model.Definitions.MainWindow;
                alert.Message = GetErrorMessage();
                alert.ShowDialog();
            }
        }
        private bool CheckStatusValue(int valueToCheck)
        {
            bool isCorrectDevice = false;
            switch (FamilyChip)
            {
                case XMC_Family.XMC_1000:
                    // The same masked comparison as the first check, now applied to whichever
                    // family is selected.
                    isCorrectDevice = (valueToCheck & XMC_1000_MASK) == XMC_1000_EXPECTED;
                    break;
                case XMC_Family.XMC_4000:
                    isCorrectDevice = (valueToCheck & XMC_4000_MASK) == XMC_4000_EXPECTED;
                    break;
            }
            return isCorrectDevice;
        }

        private string GetErrorMessage()
        {
            string xmc1000_Msg = "The connected device does not appear to be one from the Pelrebex XMC1000 microcontroller family." +
                                 "\n\nPlease select the correct Pelrebex XMC Microcontroller Family.";

            string xmc4000_Msg = "The connected device does not appear to be one from the Pelrebex XMC4000 microcontroller family." + 
                                 "\n\nPlease select the correct Pelrebex XMC Microcontroller Family.";
           
            if (FamilyChip == XMC_Family.XMC_1000)
                return xmc1000_Msg;
            else
                return xmc4000_Msg;
        }
        private void SetImageBasedOnFamilyChip()
        {
            // ImageSource raises its change notification, so the selector view bound to this
            // object shows the new chip image.
            switch (FamilyChip)
            {
                case XMC_Family.XMC_1000:
                    this.ImageSource = ResourceLocator.GetBitmapSource(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.Pelrebex_XMC1000_Chips);
                    break;
                case XMC_Family.XMC_4000:
                    this.ImageSource = ResourceLocator.GetBitmapSource(Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.Pelrebex_XMC4000_Chips);
                    break;
            }
        }
    }
}
