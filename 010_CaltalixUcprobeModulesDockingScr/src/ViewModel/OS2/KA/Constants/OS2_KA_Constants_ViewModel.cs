/*
 * Shows a table of kernel configuration constants read from the target, with one row per named
 * symbol. Init picks the view according to a license flag and resolves every name through
 * AwarenessModel into paired _Symbol and _Added fields and the AddedSymbols list. It then builds
 * Rows from those fields in the same fixed order. Start sends each resolved symbol to the
 * communications dispatcher as a read request. Each returned value enters through Update, is
 * formatted, and PerformUpdate replaces the matching row when its text changes. AwarenessModel
 * must be set before Init, and Init must run before Start or OnChangedFilepaths, because those
 * steps use it and the lists Init creates.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using static Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;

using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Constants;

#endregion

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Constants
{
    /// <summary>
    /// Each constant shown by this screen is carried by three members that share a prefix: a _Name
    /// string, a _Symbol field and an _Added flag. Adding a constant means adding all three, plus a
    /// lookup block in InitSymbols and a row block in InitDataSource. The order of the InitSymbols
    /// blocks sets the order of AddedSymbols and so the send order in Start. The order of the
    /// InitDataSource blocks sets the visible row order.
    /// </summary>
    public class OS2_KA_Constants_ViewModel : CustomControl, IAwarenessScreenPart, System.ComponentModel.INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Const definitions

        /// <summary>
        /// Value of MemoryAddressInHex that InitSymbols treats as "symbol not located". The
        /// comparison is an exact, case-sensitive string match, so only this text counts as absent.
        /// </summary>
        private const String       MemoryAddressZero            = "N/A";

        /// <summary>
        /// Reference number for GetEndiannessTestValue. A decimal value read for OSEndiannessTest
        /// that equals this constant is shown as "Little". Any other number that parses is shown as
        /// "Big".
        /// </summary>
        private const Int32        LittleEndianValue            = 305419896;

        /// <summary>
        /// Each _Name string serves three purposes. It is the symbol name passed to
        /// GetSymbolInformation, and it is the Header text of the symbol's row. For
        /// OSEndiannessTest and OSVersionNbr it is also the key that PerformUpdate compares with
        /// update.Symbol.Name to choose special formatting. Changing one of these strings changes
        /// all of its uses at once.
        /// </summary>
        private const String       OSEndiannessTest_Name        = "OSEndiannessTest";
        private const String       OSDataSize_Name              = "OSDataSize";
        private const String       OSDebugEn_Name               = "OSDebugEn";
        private const String       OSEventEn_Name               = "OSEventEn";
        private const String       OSEventMax_Name              = "OSEventMax";
        private const String       OSEventNameEn_Name           = "OSEventNameEn";
        private const String       OSEventSize_Name             = "OSEventSize";
        private const String       OSEventTblSize_Name          = "OSEventTblSize";
        private const String       OSFlagEn_Name                = "OSFlagEn";
        private const String       OSFlagGrpSize_Name           = "OSFlagGrpSize";
        private const String       OSFlagMax_Name               = "OSFlagMax";
        private const String       OSFlagNameEn_Name            = "OSFlagNameEn";
        private const String       OSFlagNodeSize_Name          = "OSFlagNodeSize";
        private const String       OSFlagWidth_Name             = "OSFlagWidth";
        private const String       OSLowestPrio_Name            = "OSLowestPrio";
        private const String       OSMboxEn_Name                = "OSMboxEn";
        private const String       OSMemEn_Name                 = "OSMemEn";
        private const String       OSMemMax_Name                = "OSMemMax";
        private const String       OSMemNameEn_Name             = "OSMemNameEn";
        private const String       OSMemSize_Name               = "OSMemSize";
        private const String       OSMemTblSize_Name            = "OSMemTblSize";
        private const String       OSMutexEn_Name               = "OSMutexEn";
        private const String       OSPtrSize_Name               = "OSPtrSize";
        private const String       OSQEn_Name                   = "OSQEn";
        private const String       OSQMax_Name                  = "OSQMax";
        private const String       OSQSize_Name                 = "OSQSize";
        private const String       OSRdyTblSize_Name            = "OSRdyTblSize";
        private const String       OSSemEn_Name                 = "OSSemEn";
        private const String       OSStkWidth_Name              = "OSStkWidth";
        private const String       OSTaskCreateEn_Name          = "OSTaskCreateEn";
        private const String       OSTaskCreateExtEn_Name       = "OSTaskCreateExtEn";
        private const String       OSTaskDelEn_Name             = "OSTaskDelEn";
        private const String       OSTaskIdleStkSize_Name       = "OSTaskIdleStkSize";
        private const String       OSTaskMax_Name               = "OSTaskMax";
        private const String       OSTaskNameEn_Name            = "OSTaskNameEn";
        private const String       OSTaskProfileEn_Name         = "OSTaskProfileEn";
        private const String       OSTaskStatEn_Name            = "OSTaskStatEn";
        private const String       OSTaskStatStkChkEn_Name      = "OSTaskStatStkChkEn";
        private const String       OSTaskStatStkSize_Name       = "OSTaskStatStkSize";
        private const String       OSTaskSwHookEn_Name          = "OSTaskSwHookEn";
        private const String       OSTCBPrioTblMax_Name         = "OSTCBPrioTblMax";
        private const String       OSTCBSize_Name               = "OSTCBSize";
        private const String       OSTicksPerSec_Name           = "OSTicksPerSec";
        private const String       OSTimeTickHookEn_Name        = "OSTimeTickHookEn";
        private const String       OSTmrCfgMax_Name             = "OSTmrCfgMax";
        private const String       OSTmrCfgNameEn_Name          = "OSTmrCfgNameEn";
        private const String       OSTmrCfgTicksPerSec_Name     = "OSTmrCfgTicksPerSec";
        private const String       OSTmrCfgWheelSize_Name       = "OSTmrCfgWheelSize";
        private const String       OSTmrEn_Name                 = "OSTmrEn";
        private const String       OSTmrSize_Name               = "OSTmrSize";
        private const String       OSTmrTblSize_Name            = "OSTmrTblSize";
        private const String       OSTmrWheelSize_Name          = "OSTmrWheelSize";
        private const String       OSTmrWheelTblSize_Name       = "OSTmrWheelTblSize";
        /// <summary>
        /// Last name in the table. Its value is reshaped by GetVersionNumber before display instead
        /// of being shown as the raw number.
        /// </summary>
        private const String       OSVersionNbr_Name            = "OSVersionNbr";

        #endregion

        #region Fields

        /// <summary>
        /// Symbols returned by GetSymbolInformation, one per name. InitSymbols writes them on every
        /// call, whether or not the symbol was located, and InitDataSource copies their Name and
        /// Path into the rows. Because a symbol with an "N/A" address is still stored, its row
        /// still gets a name and path.
        /// </summary>
        private ProbeSymbol        OSEndiannessTest_Symbol;
        private ProbeSymbol        OSDataSize_Symbol;
        private ProbeSymbol        OSDebugEn_Symbol;
        private ProbeSymbol        OSEventEn_Symbol;
        private ProbeSymbol        OSEventMax_Symbol;
        private ProbeSymbol        OSEventNameEn_Symbol;
        private ProbeSymbol        OSEventSize_Symbol;
        private ProbeSymbol        OSEventTblSize_Symbol;
        private ProbeSymbol        OSFlagEn_Symbol;
        private ProbeSymbol        OSFlagGrpSize_Symbol;
        private ProbeSymbol        OSFlagMax_Symbol;
        private ProbeSymbol        OSFlagNameEn_Symbol;
        private ProbeSymbol        OSFlagNodeSize_Symbol;
        private ProbeSymbol        OSFlagWidth_Symbol;
        private ProbeSymbol        OSLowestPrio_Symbol;
        private ProbeSymbol        OSMboxEn_Symbol;
        private ProbeSymbol        OSMemEn_Symbol;
        private ProbeSymbol        OSMemMax_Symbol;
        private ProbeSymbol        OSMemNameEn_Symbol;
        private ProbeSymbol        OSMemSize_Symbol;
        private ProbeSymbol        OSMemTblSize_Symbol;
        private ProbeSymbol        OSMutexEn_Symbol;
        private ProbeSymbol        OSPtrSize_Symbol;
        private ProbeSymbol        OSQEn_Symbol;
        private ProbeSymbol        OSQMax_Symbol;
        private ProbeSymbol        OSQSize_Symbol;
        private ProbeSymbol        OSRdyTblSize_Symbol;
        private ProbeSymbol        OSSemEn_Symbol;
        private ProbeSymbol        OSStkWidth_Symbol;
        private ProbeSymbol        OSTaskCreateEn_Symbol;
        private ProbeSymbol        OSTaskCreateExtEn_Symbol;
        private ProbeSymbol        OSTaskDelEn_Symbol;
        private ProbeSymbol        OSTaskIdleStkSize_Symbol;
        private ProbeSymbol        OSTaskMax_Symbol;
        private ProbeSymbol        OSTaskNameEn_Symbol;
        private ProbeSymbol        OSTaskProfileEn_Symbol;
        private ProbeSymbol        OSTaskStatEn_Symbol;
        private ProbeSymbol        OSTaskStatStkChkEn_Symbol;
        private ProbeSymbol        OSTaskStatStkSize_Symbol;
        private ProbeSymbol        OSTaskSwHookEn_Symbol;
        private ProbeSymbol        OSTCBPrioTblMax_Symbol;
        private ProbeSymbol        OSTCBSize_Symbol;
        private ProbeSymbol        OSTicksPerSec_Symbol;
        private ProbeSymbol        OSTimeTickHookEn_Symbol;
        private ProbeSymbol        OSTmrCfgMax_Symbol;
        private ProbeSymbol        OSTmrCfgNameEn_Symbol;
        private ProbeSymbol        OSTmrCfgTicksPerSec_Symbol;
        private ProbeSymbol        OSTmrCfgWheelSize_Symbol;
        private ProbeSymbol        OSTmrEn_Symbol;
        private ProbeSymbol        OSTmrSize_Symbol;
        private ProbeSymbol        OSTmrTblSize_Symbol;
        private ProbeSymbol        OSTmrWheelSize_Symbol;
        private ProbeSymbol        OSTmrWheelTblSize_Symbol;
        private ProbeSymbol        OSVersionNbr_Symbol;

        /// <summary>
        /// One flag per symbol. It is true when InitSymbols found an address other than "N/A",
        /// which is exactly when the symbol was appended to AddedSymbols. InitDataSource copies the
        /// flag into the row's IsSymbolOnDataSource, and PerformUpdate carries that value forward
        /// into each replacement row.
        /// </summary>
        private Boolean            OSEndiannessTest_Added;
        private Boolean            OSDataSize_Added;
        private Boolean            OSDebugEn_Added;
        private Boolean            OSEventEn_Added;
        private Boolean            OSEventMax_Added;
        private Boolean            OSEventNameEn_Added;
        private Boolean            OSEventSize_Added;
        private Boolean            OSEventTblSize_Added;
        private Boolean            OSFlagEn_Added;
        private Boolean            OSFlagGrpSize_Added;
        private Boolean            OSFlagMax_Added;
        private Boolean            OSFlagNameEn_Added;
        private Boolean            OSFlagNodeSize_Added;
        private Boolean            OSFlagWidth_Added;
        private Boolean            OSLowestPrio_Added;
        private Boolean            OSMboxEn_Added;
        private Boolean            OSMemEn_Added;
        private Boolean            OSMemMax_Added;
        private Boolean            OSMemNameEn_Added;
        private Boolean            OSMemSize_Added;
        private Boolean            OSMemTblSize_Added;
        private Boolean            OSMutexEn_Added;
        private Boolean            OSPtrSize_Added;
        private Boolean            OSQEn_Added;
        private Boolean            OSQMax_Added;
        private Boolean            OSQSize_Added;
        private Boolean            OSRdyTblSize_Added;
        private Boolean            OSSemEn_Added;
        private Boolean            OSStkWidth_Added;
        private Boolean            OSTaskCreateEn_Added;
        private Boolean            OSTaskCreateExtEn_Added;
        private Boolean            OSTaskDelEn_Added;
        private Boolean            OSTaskIdleStkSize_Added;
        private Boolean            OSTaskMax_Added;
        private Boolean            OSTaskNameEn_Added;
        private Boolean            OSTaskProfileEn_Added;
        private Boolean            OSTaskStatEn_Added;
        private Boolean            OSTaskStatStkChkEn_Added;
        private Boolean            OSTaskStatStkSize_Added;
        private Boolean            OSTaskSwHookEn_Added;
        private Boolean            OSTCBPrioTblMax_Added;
        private Boolean            OSTCBSize_Added;
        private Boolean            OSTicksPerSec_Added;
        private Boolean            OSTimeTickHookEn_Added;
        private Boolean            OSTmrCfgMax_Added;
        private Boolean            OSTmrCfgNameEn_Added;
        private Boolean            OSTmrCfgTicksPerSec_Added;
        private Boolean            OSTmrCfgWheelSize_Added;
        private Boolean            OSTmrEn_Added;
        private Boolean            OSTmrSize_Added;
        private Boolean            OSTmrTblSize_Added;
        private Boolean            OSTmrWheelSize_Added;
        private Boolean            OSTmrWheelTblSize_Added;
        private Boolean            OSVersionNbr_Added;

        #endregion

        /// <summary>
        /// Header text of the second row in Rows, which InitDataSource marks with IsStyleEnabled so
        /// it is styled differently from the plain symbol rows.
        /// </summary>
        private const String GeneralHeader = "µC/OS-II Kernel Constants";

        #region Constructor

        /// <summary>
        /// Registers the instance with the naming service and stores the returned name in
        /// RegisteredName, which AwarenessPartId then exposes as this part's id. UpdateWhenVisible
        /// is switched on at construction. Rows, AddedSymbols and the view are not created here but
        /// in Init.
        /// </summary>
        public OS2_KA_Constants_ViewModel()
        {
            RegisteredName = Infrastructure.Model.Definitions.NamingService.Register(this);
            UpdateWhenVisible = true;
        }

        #endregion

        #region Events

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised only by OnPropertyChanged, with the property name that method is given.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Identifies this part to its host. The getter returns Os_II_Constants every time,
        /// independent of any instance state.
        /// </summary>
        public Infrastructure.Model.Definitions.KernelAwarenessPart KernelAwarenessPart
        {
            get { return Infrastructure.Model.Definitions.KernelAwarenessPart.Os_II_Constants; }
        }

        public Infrastructure.Model.Definitions.TCP_IP_Awareness_Part TcpIpAwarenessPart { get; private set; }
        /// <summary>
        /// Assigned in Init to the license-dependent view, and returned unchanged by GetView. It
        /// remains null until Init runs unless the host sets it through the public setter.
        /// </summary>
        public System.Windows.Controls.UserControl             AwarenessView                  { get; set; }
        /// <summary>
        /// Derived from RegisteredName on every read, so it equals the name the constructor
        /// obtained from the naming service.
        /// </summary>
        public System.String                    AwarenessPartId                { get { return RegisteredName; } }
        public System.Boolean                   IsEnabled                      { get; set; }
        /// <summary>
        /// Supplies GetSymbolInformation for InitSymbols and ScreenId for the group name in
        /// AddExpressionsToDataSupervisor. The host has to assign it before Init, because
        /// InitSymbols dereferences it on its first line.
        /// </summary>
        public Infrastructure.View.Screen.IAwarenessScreen               AwarenessModel                 { get; set; }
        /// <summary>
        /// Table shown by the view. Index 0 is a blank row, index 1 is the header row, and from
        /// index 2 on there is one row per symbol, in InitDataSource order. PerformUpdate replaces
        /// items in place by index rather than editing them.
        /// </summary>
        public ObservableCollection<AwarenessDataObject> Rows { get; set; }
        public List<string>                      StaticSymbolIds                { get; set; }
        /// <summary>
        /// Symbols whose address was located, in InitSymbols order. Start sends exactly these for
        /// reading. OnChangedFilepaths clears and refills the list, so no symbol appears twice.
        /// </summary>
        private List<ProbeSymbol>                AddedSymbols                   { get; set; }
        /// <summary>
        /// When true, VerifyPropertyName throws for a property name that TypeDescriptor cannot find
        /// on this object.
        /// </summary>
        private Boolean                          ThrowOnInvalidPropertyName     { get; set; }

        #endregion

        #region Methods

        #region Override Methods

        /// <summary>
        /// Returns a fixed prefix string for this screen type, the same for every instance.
        /// </summary>
        public override String GetObjectPrefix()
        {
            return "OS2_KA_Constants";
        }

        /// <summary>
        /// Entry point for each value read for one of the sent symbols. The raw value is turned
        /// into display text from the symbol's data type and byte size, and that text is written
        /// back into update.FormattedValue. PerformUpdate and the two converters therefore see the
        /// formatted text rather than the raw value. PerformUpdate may overwrite FormattedValue
        /// again for the version and endianness rows.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            update.FormattedValue = Infrastructure.Model.Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            PerformUpdate(update);
        }

        #endregion

        #region IAwarenessScreenPart Members

        /// <summary>
        /// The settings and newOS_NetCode arguments are not used. Each call sends every symbol in
        /// AddedSymbols again, so calling Start twice issues the read requests twice.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            AddExpressionsToDataSupervisor();
        }

        /// <summary>
        /// Stop, ExecuteAutoFit, Reset and Delete have empty bodies here. Nothing sent in Start is
        /// withdrawn by this class.
        /// </summary>
        public void Stop() { }

        public void ExecuteAutoFit() { }

        /// <summary>
        /// The order of steps matters here. The view is created first, then both collections, then
        /// the symbol fields. InitDataSource comes last because it reads the symbol fields and
        /// _Added flags that InitSymbols sets. Calling Init again replaces Rows and AddedSymbols
        /// with new empty collections, so rows and symbols do not pile up.
        /// </summary>
        public void Init()
        {
            // HasFlag tests whether the constants feature bit is present in the licensed feature
            // set. When it is absent the view is built with false, and when it is present the view
            // is built with true. Both branches set ViewModelReference so the view holds this
            // instance.
            if (!LicenseDefinitions.LicenseObjects.OS_II_KA_FEATURES.HasFlag(LicenseDefinitions.OS_II_KA_Features.uC_OSII_Constants))
            {
                AwarenessView = new View.OS2.KA.Constants.OS2_KA_Constants_View(false) { ViewModelReference = this };
            }
            else
            {
                AwarenessView = new View.OS2.KA.Constants.OS2_KA_Constants_View(true) { ViewModelReference = this };
            }

            // The lists are created here rather than in the constructor. Start or
            // OnChangedFilepaths called before Init would therefore find AddedSymbols still null.
            AddedSymbols                       = new List<ProbeSymbol>();
            Rows = new ObservableCollection<AwarenessDataObject>();

            // Must precede InitDataSource, since each row copies SymbolName and SymbolPath from
            // the _Symbol field set here.
            InitSymbols();
            InitDataSource();
        }

        public void Reset() {}

        /// <summary>
        /// Returns the view built by Init, or whatever the host assigned to AwarenessView.
        /// </summary>
        public UserControl GetView()
        {
            return AwarenessView;
        }

        /// <summary>
        /// Clears AddedSymbols before resolving again, so symbols found on both passes are not
        /// listed twice. Only the _Symbol fields, the _Added flags and AddedSymbols are refreshed.
        /// Rows is not rebuilt here, and nothing is sent to communications until Start runs.
        /// </summary>
        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            AddedSymbols.Clear();
            InitSymbols();
        }

        public void Delete() {}

        /// <summary>
        /// Copies the event delegate into a local before the null check. A handler removed on
        /// another thread between the check and the call then cannot cause a call through a null
        /// delegate.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Private Implementation Methods

        /// <summary>
        /// For every name, asks AwarenessModel for the symbol, passing the same true and false
        /// flags each time. A symbol whose hex address is exactly "N/A" counts as missing. Located
        /// symbols are appended to AddedSymbols in the order of the blocks below. Each _Added flag
        /// is assigned on both branches, so a rerun after OnChangedFilepaths overwrites stale
        /// values. For example, if only OSMemEn comes back as "N/A", OSMemEn_Added becomes false
        /// and OSMemEn is left out of AddedSymbols, but it still gets a row.
        /// </summary>
        private void InitSymbols()
        {
            // First lookup, so when located this symbol is the first entry in AddedSymbols and the
            // first request Start sends. Its value is later shown as endianness text, not as a
            // number.
            OSEndiannessTest_Symbol = AwarenessModel.GetSymbolInformation(OSEndiannessTest_Name, true, false);
            // The same test repeats for every name below. Equals compares ordinally and
            // case-sensitively, so any address text other than exactly "N/A" counts as located.
            if (!OSEndiannessTest_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSEndiannessTest_Symbol);
                OSEndiannessTest_Added = true;
            }
            else
            {
                // Setting false explicitly matters when InitSymbols runs again after
                // OnChangedFilepaths. A symbol found earlier but missing now must lose its true
                // flag.
                OSEndiannessTest_Added = false;
            }
            OSDataSize_Symbol = AwarenessModel.GetSymbolInformation(OSDataSize_Name, true, false);
            if (!OSDataSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSDataSize_Symbol);
                OSDataSize_Added = true;
            }
            else
            {
                OSDataSize_Added = false;
            }
            OSDebugEn_Symbol = AwarenessModel.GetSymbolInformation(OSDebugEn_Name, true, false);
            if (!OSDebugEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSDebugEn_Symbol);
                OSDebugEn_Added = true;
            }
            else
            {
                OSDebugEn_Added = false;
            }
            OSEventEn_Symbol = AwarenessModel.GetSymbolInformation(OSEventEn_Name, true, false);
            if (!OSEventEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSEventEn_Symbol);
                OSEventEn_Added = true;
            }
            else
            {
                OSEventEn_Added = false;
            }
            OSEventMax_Symbol = AwarenessModel.GetSymbolInformation(OSEventMax_Name, true, false);
            if (!OSEventMax_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSEventMax_Symbol);
                OSEventMax_Added = true;
            }
            else
            {
                OSEventMax_Added = false;
            }
            OSEventNameEn_Symbol = AwarenessModel.GetSymbolInformation(OSEventNameEn_Name, true, false);
            if (!OSEventNameEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSEventNameEn_Symbol);
                OSEventNameEn_Added = true;
            }
            else
            {
                OSEventNameEn_Added = false;
            }
            OSEventSize_Symbol = AwarenessModel.GetSymbolInformation(OSEventSize_Name, true, false);
            if (!OSEventSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSEventSize_Symbol);
                OSEventSize_Added = true;
            }
            else
            {
                OSEventSize_Added = false;
            }
            OSEventTblSize_Symbol = AwarenessModel.GetSymbolInformation(OSEventTblSize_Name, true, false);
            if (!OSEventTblSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSEventTblSize_Symbol);
                OSEventTblSize_Added = true;
            }
            else
            {
                OSEventTblSize_Added = false;
            }
            OSFlagEn_Symbol = AwarenessModel.GetSymbolInformation(OSFlagEn_Name, true, false);
            if (!OSFlagEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSFlagEn_Symbol);
                OSFlagEn_Added = true;
            }
            else
            {
                OSFlagEn_Added = false;
            }
            OSFlagGrpSize_Symbol = AwarenessModel.GetSymbolInformation(OSFlagGrpSize_Name, true, false);
            if (!OSFlagGrpSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSFlagGrpSize_Symbol);
                OSFlagGrpSize_Added = true;
            }
            else
            {
                OSFlagGrpSize_Added = false;
            }
            OSFlagMax_Symbol = AwarenessModel.GetSymbolInformation(OSFlagMax_Name, true, false);
            if (!OSFlagMax_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSFlagMax_Symbol);
                OSFlagMax_Added = true;
            }
            else
            {
                OSFlagMax_Added = false;
            }
            OSFlagNameEn_Symbol = AwarenessModel.GetSymbolInformation(OSFlagNameEn_Name, true, false);
            if (!OSFlagNameEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSFlagNameEn_Symbol);
                OSFlagNameEn_Added = true;
            }
            else
            {
                OSFlagNameEn_Added = false;
            }
            OSFlagNodeSize_Symbol = AwarenessModel.GetSymbolInformation(OSFlagNodeSize_Name, true, false);
            if (!OSFlagNodeSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSFlagNodeSize_Symbol);
                OSFlagNodeSize_Added = true;
            }
            else
            {
                OSFlagNodeSize_Added = false;
            }
            OSFlagWidth_Symbol = AwarenessModel.GetSymbolInformation(OSFlagWidth_Name, true, false);
            if (!OSFlagWidth_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSFlagWidth_Symbol);
                OSFlagWidth_Added = true;
            }
            else
            {
                OSFlagWidth_Added = false;
            }
            OSLowestPrio_Symbol = AwarenessModel.GetSymbolInformation(OSLowestPrio_Name, true, false);
            if (!OSLowestPrio_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSLowestPrio_Symbol);
                OSLowestPrio_Added = true;
            }
            else
            {
                OSLowestPrio_Added = false;
            }
            OSMboxEn_Symbol = AwarenessModel.GetSymbolInformation(OSMboxEn_Name, true, false);
            if (!OSMboxEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSMboxEn_Symbol);
                OSMboxEn_Added = true;
            }
            else
            {
                OSMboxEn_Added = false;
            }
            OSMemEn_Symbol = AwarenessModel.GetSymbolInformation(OSMemEn_Name, true, false);
            if (!OSMemEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSMemEn_Symbol);
                OSMemEn_Added = true;
            }
            else
            {
                OSMemEn_Added = false;
            }
            OSMemMax_Symbol = AwarenessModel.GetSymbolInformation(OSMemMax_Name, true, false);
            if (!OSMemMax_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSMemMax_Symbol);
                OSMemMax_Added = true;
            }
            else
            {
                OSMemMax_Added = false;
            }
            OSMemNameEn_Symbol = AwarenessModel.GetSymbolInformation(OSMemNameEn_Name, true, false);
            if (!OSMemNameEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSMemNameEn_Symbol);
                OSMemNameEn_Added = true;
            }
            else
            {
                OSMemNameEn_Added = false;
            }
            OSMemSize_Symbol = AwarenessModel.GetSymbolInformation(OSMemSize_Name, true, false);
            if (!OSMemSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSMemSize_Symbol);
                OSMemSize_Added = true;
            }
            else
            {
                OSMemSize_Added = false;
            }
            OSMemTblSize_Symbol = AwarenessModel.GetSymbolInformation(OSMemTblSize_Name, true, false);
            if (!OSMemTblSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSMemTblSize_Symbol);
                OSMemTblSize_Added = true;
            }
            else
            {
                OSMemTblSize_Added = false;
            }
            OSMutexEn_Symbol = AwarenessModel.GetSymbolInformation(OSMutexEn_Name, true, false);
            if (!OSMutexEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSMutexEn_Symbol);
                OSMutexEn_Added = true;
            }
            else
            {
                OSMutexEn_Added = false;
            }
            // Every symbol is requested in the same way regardless of kind, whether its name
            // suggests a size, a count or an enable switch. Only the two names handled in
            // PerformUpdate get special display treatment.
            OSPtrSize_Symbol = AwarenessModel.GetSymbolInformation(OSPtrSize_Name, true, false);
            if (!OSPtrSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSPtrSize_Symbol);
                OSPtrSize_Added = true;
            }
            else
            {
                OSPtrSize_Added = false;
            }
            OSQEn_Symbol = AwarenessModel.GetSymbolInformation(OSQEn_Name, true, false);
            if (!OSQEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSQEn_Symbol);
                OSQEn_Added = true;
            }
            else
            {
                OSQEn_Added = false;
            }
            OSQMax_Symbol = AwarenessModel.GetSymbolInformation(OSQMax_Name, true, false);
            if (!OSQMax_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSQMax_Symbol);
                OSQMax_Added = true;
            }
            else
            {
                OSQMax_Added = false;
            }
            OSQSize_Symbol = AwarenessModel.GetSymbolInformation(OSQSize_Name, true, false);
            if (!OSQSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSQSize_Symbol);
                OSQSize_Added = true;
            }
            else
            {
                OSQSize_Added = false;
            }
            OSRdyTblSize_Symbol = AwarenessModel.GetSymbolInformation(OSRdyTblSize_Name, true, false);
            if (!OSRdyTblSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSRdyTblSize_Symbol);
                OSRdyTblSize_Added = true;
            }
            else
            {
                OSRdyTblSize_Added = false;
            }
            OSSemEn_Symbol = AwarenessModel.GetSymbolInformation(OSSemEn_Name, true, false);
            if (!OSSemEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSSemEn_Symbol);
                OSSemEn_Added = true;
            }
            else
            {
                OSSemEn_Added = false;
            }
            OSStkWidth_Symbol = AwarenessModel.GetSymbolInformation(OSStkWidth_Name, true, false);
            if (!OSStkWidth_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSStkWidth_Symbol);
                OSStkWidth_Added = true;
            }
            else
            {
                OSStkWidth_Added = false;
            }
            OSTaskCreateEn_Symbol = AwarenessModel.GetSymbolInformation(OSTaskCreateEn_Name, true, false);
            if (!OSTaskCreateEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTaskCreateEn_Symbol);
                OSTaskCreateEn_Added = true;
            }
            else
            {
                OSTaskCreateEn_Added = false;
            }
            OSTaskCreateExtEn_Symbol = AwarenessModel.GetSymbolInformation(OSTaskCreateExtEn_Name, true, false);
            if (!OSTaskCreateExtEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTaskCreateExtEn_Symbol);
                OSTaskCreateExtEn_Added = true;
            }
            else
            {
                OSTaskCreateExtEn_Added = false;
            }
            OSTaskDelEn_Symbol = AwarenessModel.GetSymbolInformation(OSTaskDelEn_Name, true, false);
            if (!OSTaskDelEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTaskDelEn_Symbol);
                OSTaskDelEn_Added = true;
            }
            else
            {
                OSTaskDelEn_Added = false;
            }
            OSTaskIdleStkSize_Symbol = AwarenessModel.GetSymbolInformation(OSTaskIdleStkSize_Name, true, false);
            if (!OSTaskIdleStkSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTaskIdleStkSize_Symbol);
                OSTaskIdleStkSize_Added = true;
            }
            else
            {
                OSTaskIdleStkSize_Added = false;
            }
            OSTaskMax_Symbol = AwarenessModel.GetSymbolInformation(OSTaskMax_Name, true, false);
            if (!OSTaskMax_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTaskMax_Symbol);
                OSTaskMax_Added = true;
            }
            else
            {
                OSTaskMax_Added = false;
            }
            OSTaskNameEn_Symbol = AwarenessModel.GetSymbolInformation(OSTaskNameEn_Name, true, false);
            if (!OSTaskNameEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTaskNameEn_Symbol);
                OSTaskNameEn_Added = true;
            }
            else
            {
                OSTaskNameEn_Added = false;
            }
            OSTaskProfileEn_Symbol = AwarenessModel.GetSymbolInformation(OSTaskProfileEn_Name, true, false);
            if (!OSTaskProfileEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTaskProfileEn_Symbol);
                OSTaskProfileEn_Added = true;
            }
            else
            {
                OSTaskProfileEn_Added = false;
            }
            OSTaskStatEn_Symbol = AwarenessModel.GetSymbolInformation(OSTaskStatEn_Name, true, false);
            if (!OSTaskStatEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTaskStatEn_Symbol);
                OSTaskStatEn_Added = true;
            }
            else
            {
                OSTaskStatEn_Added = false;
            }
            OSTaskStatStkChkEn_Symbol = AwarenessModel.GetSymbolInformation(OSTaskStatStkChkEn_Name, true, false);
            if (!OSTaskStatStkChkEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTaskStatStkChkEn_Symbol);
                OSTaskStatStkChkEn_Added = true;
            }
            else
            {
                OSTaskStatStkChkEn_Added = false;
            }
            OSTaskStatStkSize_Symbol = AwarenessModel.GetSymbolInformation(OSTaskStatStkSize_Name, true, false);
            if (!OSTaskStatStkSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTaskStatStkSize_Symbol);
                OSTaskStatStkSize_Added = true;
            }
            else
            {
                OSTaskStatStkSize_Added = false;
            }
            OSTaskSwHookEn_Symbol = AwarenessModel.GetSymbolInformation(OSTaskSwHookEn_Name, true, false);
            if (!OSTaskSwHookEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTaskSwHookEn_Symbol);
                OSTaskSwHookEn_Added = true;
            }
            else
            {
                OSTaskSwHookEn_Added = false;
            }
            OSTCBPrioTblMax_Symbol = AwarenessModel.GetSymbolInformation(OSTCBPrioTblMax_Name, true, false);
            if (!OSTCBPrioTblMax_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTCBPrioTblMax_Symbol);
                OSTCBPrioTblMax_Added = true;
            }
            else
            {
                OSTCBPrioTblMax_Added = false;
            }
            OSTCBSize_Symbol = AwarenessModel.GetSymbolInformation(OSTCBSize_Name, true, false);
            if (!OSTCBSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTCBSize_Symbol);
                OSTCBSize_Added = true;
            }
            else
            {
                OSTCBSize_Added = false;
            }
            OSTicksPerSec_Symbol = AwarenessModel.GetSymbolInformation(OSTicksPerSec_Name, true, false);
            if (!OSTicksPerSec_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTicksPerSec_Symbol);
                OSTicksPerSec_Added = true;
            }
            else
            {
                OSTicksPerSec_Added = false;
            }
            OSTimeTickHookEn_Symbol = AwarenessModel.GetSymbolInformation(OSTimeTickHookEn_Name, true, false);
            if (!OSTimeTickHookEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTimeTickHookEn_Symbol);
                OSTimeTickHookEn_Added = true;
            }
            else
            {
                OSTimeTickHookEn_Added = false;
            }
            OSTmrCfgMax_Symbol = AwarenessModel.GetSymbolInformation(OSTmrCfgMax_Name, true, false);
            if (!OSTmrCfgMax_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTmrCfgMax_Symbol);
                OSTmrCfgMax_Added = true;
            }
            else
            {
                OSTmrCfgMax_Added = false;
            }
            OSTmrCfgNameEn_Symbol = AwarenessModel.GetSymbolInformation(OSTmrCfgNameEn_Name, true, false);
            if (!OSTmrCfgNameEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTmrCfgNameEn_Symbol);
                OSTmrCfgNameEn_Added = true;
            }
            else
            {
                OSTmrCfgNameEn_Added = false;
            }
            OSTmrCfgTicksPerSec_Symbol = AwarenessModel.GetSymbolInformation(OSTmrCfgTicksPerSec_Name, true, false);
            if (!OSTmrCfgTicksPerSec_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTmrCfgTicksPerSec_Symbol);
                OSTmrCfgTicksPerSec_Added = true;
            }
            else
            {
                OSTmrCfgTicksPerSec_Added = false;
            }
            OSTmrCfgWheelSize_Symbol = AwarenessModel.GetSymbolInformation(OSTmrCfgWheelSize_Name, true, false);
            if (!OSTmrCfgWheelSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTmrCfgWheelSize_Symbol);
                OSTmrCfgWheelSize_Added = true;
            }
            else
            {
                OSTmrCfgWheelSize_Added = false;
            }
            OSTmrEn_Symbol = AwarenessModel.GetSymbolInformation(OSTmrEn_Name, true, false);
            if (!OSTmrEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTmrEn_Symbol);
                OSTmrEn_Added = true;
            }
            else
            {
                OSTmrEn_Added = false;
            }
            OSTmrSize_Symbol = AwarenessModel.GetSymbolInformation(OSTmrSize_Name, true, false);
            if (!OSTmrSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTmrSize_Symbol);
                OSTmrSize_Added = true;
            }
            else
            {
                OSTmrSize_Added = false;
            }
            OSTmrTblSize_Symbol = AwarenessModel.GetSymbolInformation(OSTmrTblSize_Name, true, false);
            if (!OSTmrTblSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTmrTblSize_Symbol);
                OSTmrTblSize_Added = true;
            }
            else
            {
                OSTmrTblSize_Added = false;
            }
            OSTmrWheelSize_Symbol = AwarenessModel.GetSymbolInformation(OSTmrWheelSize_Name, true, false);
            if (!OSTmrWheelSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTmrWheelSize_Symbol);
                OSTmrWheelSize_Added = true;
            }
            else
            {
                OSTmrWheelSize_Added = false;
            }
            OSTmrWheelTblSize_Symbol = AwarenessModel.GetSymbolInformation(OSTmrWheelTblSize_Name, true, false);
            if (!OSTmrWheelTblSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSTmrWheelTblSize_Symbol);
                OSTmrWheelTblSize_Added = true;
            }
            else
            {
                OSTmrWheelTblSize_Added = false;
            }
            // Last lookup, so when located this symbol is the last entry in AddedSymbols and the
            // last request Start sends. PerformUpdate recognizes this name and passes its value
            // through GetVersionNumber.
            OSVersionNbr_Symbol = AwarenessModel.GetSymbolInformation(OSVersionNbr_Name, true, false);
            if (!OSVersionNbr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(OSVersionNbr_Symbol);
                OSVersionNbr_Added = true;
            }
            else
            {
                OSVersionNbr_Added = false;
            }
        }

        /// <summary>
        /// Appends rows to Rows. The first two are fixed rows, followed by one row per symbol in
        /// the order below. Every symbol gets a row whether or not it was located, and its _Added
        /// flag decides IsSymbolOnDataSource. The method appends without clearing, so it relies on
        /// Init having just created an empty Rows. Running it twice on the same collection would
        /// duplicate every row.
        /// </summary>
        private void InitDataSource()
        {
            // Leading row built with the true-argument constructor. It has no header, symbol name
            // or path.
            AwarenessDataObject dataObject = new AwarenessDataObject(true);
            Rows.Add(dataObject);

            // Second row, which shows GeneralHeader with styling enabled. Like the first row, it
            // is given no symbol name or path.
            dataObject = new AwarenessDataObject(true)
            {
                Header = GeneralHeader,
                IsStyleEnabled = true
            };
            Rows.Add(dataObject);
            // First symbol row, at index 2 of Rows. The header is the symbol name, and
            // SetSymbolInformation fills in the name, path, style and on-data-source flag. Every
            // row block below follows this pattern with styleEnabled false.
            dataObject = new AwarenessDataObject()
            {
                Header = OSEndiannessTest_Name
            };
            SetSymbolInformation(OSEndiannessTest_Symbol, ref dataObject, false, OSEndiannessTest_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSDataSize_Name
            };
            SetSymbolInformation(OSDataSize_Symbol, ref dataObject, false, OSDataSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSDebugEn_Name
            };
            SetSymbolInformation(OSDebugEn_Symbol, ref dataObject, false, OSDebugEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSEventEn_Name
            };
            SetSymbolInformation(OSEventEn_Symbol, ref dataObject, false, OSEventEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSEventMax_Name
            };
            SetSymbolInformation(OSEventMax_Symbol, ref dataObject, false, OSEventMax_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSEventNameEn_Name
            };
            SetSymbolInformation(OSEventNameEn_Symbol, ref dataObject, false, OSEventNameEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSEventSize_Name
            };
            SetSymbolInformation(OSEventSize_Symbol, ref dataObject, false, OSEventSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSEventTblSize_Name
            };
            SetSymbolInformation(OSEventTblSize_Symbol, ref dataObject, false, OSEventTblSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSFlagEn_Name
            };
            SetSymbolInformation(OSFlagEn_Symbol, ref dataObject, false, OSFlagEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSFlagGrpSize_Name
            };
            SetSymbolInformation(OSFlagGrpSize_Symbol, ref dataObject, false, OSFlagGrpSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSFlagMax_Name
            };
            SetSymbolInformation(OSFlagMax_Symbol, ref dataObject, false, OSFlagMax_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSFlagNameEn_Name
            };
            SetSymbolInformation(OSFlagNameEn_Symbol, ref dataObject, false, OSFlagNameEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSFlagNodeSize_Name
            };
            SetSymbolInformation(OSFlagNodeSize_Symbol, ref dataObject, false, OSFlagNodeSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSFlagWidth_Name
            };
            SetSymbolInformation(OSFlagWidth_Symbol, ref dataObject, false, OSFlagWidth_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSLowestPrio_Name
            };
            SetSymbolInformation(OSLowestPrio_Symbol, ref dataObject, false, OSLowestPrio_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSMboxEn_Name
            };
            SetSymbolInformation(OSMboxEn_Symbol, ref dataObject, false, OSMboxEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSMemEn_Name
            };
            SetSymbolInformation(OSMemEn_Symbol, ref dataObject, false, OSMemEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSMemMax_Name
            };
            SetSymbolInformation(OSMemMax_Symbol, ref dataObject, false, OSMemMax_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSMemNameEn_Name
            };
            SetSymbolInformation(OSMemNameEn_Symbol, ref dataObject, false, OSMemNameEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSMemSize_Name
            };
            SetSymbolInformation(OSMemSize_Symbol, ref dataObject, false, OSMemSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSMemTblSize_Name
            };
            SetSymbolInformation(OSMemTblSize_Symbol, ref dataObject, false, OSMemTblSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSMutexEn_Name
            };
            SetSymbolInformation(OSMutexEn_Symbol, ref dataObject, false, OSMutexEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSPtrSize_Name
            };
            SetSymbolInformation(OSPtrSize_Symbol, ref dataObject, false, OSPtrSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSQEn_Name
            };
            SetSymbolInformation(OSQEn_Symbol, ref dataObject, false, OSQEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSQMax_Name
            };
            SetSymbolInformation(OSQMax_Symbol, ref dataObject, false, OSQMax_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSQSize_Name
            };
            SetSymbolInformation(OSQSize_Symbol, ref dataObject, false, OSQSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSRdyTblSize_Name
            };
            SetSymbolInformation(OSRdyTblSize_Symbol, ref dataObject, false, OSRdyTblSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSSemEn_Name
            };
            SetSymbolInformation(OSSemEn_Symbol, ref dataObject, false, OSSemEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSStkWidth_Name
            };
            SetSymbolInformation(OSStkWidth_Symbol, ref dataObject, false, OSStkWidth_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTaskCreateEn_Name
            };
            SetSymbolInformation(OSTaskCreateEn_Symbol, ref dataObject, false, OSTaskCreateEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTaskCreateExtEn_Name
            };
            SetSymbolInformation(OSTaskCreateExtEn_Symbol, ref dataObject, false, OSTaskCreateExtEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTaskDelEn_Name
            };
            SetSymbolInformation(OSTaskDelEn_Symbol, ref dataObject, false, OSTaskDelEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTaskIdleStkSize_Name
            };
            SetSymbolInformation(OSTaskIdleStkSize_Symbol, ref dataObject, false, OSTaskIdleStkSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTaskMax_Name
            };
            SetSymbolInformation(OSTaskMax_Symbol, ref dataObject, false, OSTaskMax_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTaskNameEn_Name
            };
            SetSymbolInformation(OSTaskNameEn_Symbol, ref dataObject, false, OSTaskNameEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTaskProfileEn_Name
            };
            SetSymbolInformation(OSTaskProfileEn_Symbol, ref dataObject, false, OSTaskProfileEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTaskStatEn_Name
            };
            SetSymbolInformation(OSTaskStatEn_Symbol, ref dataObject, false, OSTaskStatEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTaskStatStkChkEn_Name
            };
            SetSymbolInformation(OSTaskStatStkChkEn_Symbol, ref dataObject, false, OSTaskStatStkChkEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTaskStatStkSize_Name
            };
            SetSymbolInformation(OSTaskStatStkSize_Symbol, ref dataObject, false, OSTaskStatStkSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTaskSwHookEn_Name
            };
            SetSymbolInformation(OSTaskSwHookEn_Symbol, ref dataObject, false, OSTaskSwHookEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTCBPrioTblMax_Name
            };
            SetSymbolInformation(OSTCBPrioTblMax_Symbol, ref dataObject, false, OSTCBPrioTblMax_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTCBSize_Name
            };
            SetSymbolInformation(OSTCBSize_Symbol, ref dataObject, false, OSTCBSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTicksPerSec_Name
            };
            SetSymbolInformation(OSTicksPerSec_Symbol, ref dataObject, false, OSTicksPerSec_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTimeTickHookEn_Name
            };
            SetSymbolInformation(OSTimeTickHookEn_Symbol, ref dataObject, false, OSTimeTickHookEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTmrCfgMax_Name
            };
            SetSymbolInformation(OSTmrCfgMax_Symbol, ref dataObject, false, OSTmrCfgMax_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTmrCfgNameEn_Name
            };
            SetSymbolInformation(OSTmrCfgNameEn_Symbol, ref dataObject, false, OSTmrCfgNameEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTmrCfgTicksPerSec_Name
            };
            SetSymbolInformation(OSTmrCfgTicksPerSec_Symbol, ref dataObject, false, OSTmrCfgTicksPerSec_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTmrCfgWheelSize_Name
            };
            SetSymbolInformation(OSTmrCfgWheelSize_Symbol, ref dataObject, false, OSTmrCfgWheelSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTmrEn_Name
            };
            SetSymbolInformation(OSTmrEn_Symbol, ref dataObject, false, OSTmrEn_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTmrSize_Name
            };
            SetSymbolInformation(OSTmrSize_Symbol, ref dataObject, false, OSTmrSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTmrTblSize_Name
            };
            SetSymbolInformation(OSTmrTblSize_Symbol, ref dataObject, false, OSTmrTblSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTmrWheelSize_Name
            };
            SetSymbolInformation(OSTmrWheelSize_Symbol, ref dataObject, false, OSTmrWheelSize_Added);
            Rows.Add(dataObject);
            dataObject = new AwarenessDataObject()
            {
                Header = OSTmrWheelTblSize_Name
            };
            SetSymbolInformation(OSTmrWheelTblSize_Symbol, ref dataObject, false, OSTmrWheelTblSize_Added);
            Rows.Add(dataObject);
            // Final row, for the version symbol. Its displayed value is the dotted text produced
            // by GetVersionNumber rather than the raw integer.
            dataObject = new AwarenessDataObject()
            {
                Header = OSVersionNbr_Name
            };
            SetSymbolInformation(OSVersionNbr_Symbol, ref dataObject, false, OSVersionNbr_Added);
            Rows.Add(dataObject);
        }

        /// <summary>
        /// Copies the resolved symbol's Name and Path onto the row. The path later becomes the key
        /// FindDataObject matches against update.Symbol.Path. If two symbols shared a path, every
        /// update would land on the first of those rows. isSymbolAdded becomes
        /// IsSymbolOnDataSource, which PerformUpdate copies into each replacement row.
        /// </summary>
        private void SetSymbolInformation(ProbeSymbol symbol, ref AwarenessDataObject dataObject, bool styleEnabled, bool isSymbolAdded)
        {
            dataObject.SymbolName = symbol.Name;
            dataObject.SymbolPath = symbol.Path;
            dataObject.IsStyleEnabled = styleEnabled;
            dataObject.IsSymbolOnDataSource = isSymbolAdded;
        }

        /// <summary>
        /// Sends one read request per located symbol. Each request passes this instance and a group
        /// name made of AwarenessModel.ScreenId followed by "_Constants"; for example, ScreenId
        /// "Kernel1" gives "Kernel1_Constants". The remaining arguments are the same for every
        /// symbol. An empty AddedSymbols sends nothing.
        /// </summary>
        private void AddExpressionsToDataSupervisor()
        {
            foreach (ProbeSymbol addedSymbol in AddedSymbols)
            {
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(addedSymbol, this, AwarenessModel.ScreenId + "_Constants", TargetTaskType.TaskType.Read, 0, null, false, false, true);
            }
        }

        /// <summary>
        /// Finds the row for the updated symbol by path and does nothing if no row matches. For the
        /// version and endianness symbols, the formatted value is first replaced with converted
        /// text. A fresh row object is then built from the old row's fields and the new value. It
        /// replaces the old row only when the text actually changed, so identical repeated reads
        /// cause no collection change.
        /// </summary>
        private void PerformUpdate(ControlUpdate update)
        {
            AwarenessDataObject data = FindDataObject(update.Symbol.Path);
            // The new object is created before the lookup result is checked, but it is used only
            // inside the branch below.
            AwarenessDataObject updatedObject = new AwarenessDataObject();

            if (data != null)
            {
                // Matches on the symbol name rather than the path. The converters return strings,
                // so from here on FormattedValue holds display text for these two symbols.
                if (update.Symbol.Name.Equals(OSVersionNbr_Name))
                {
                    update.FormattedValue = GetVersionNumber(update.FormattedValue);
                }
                else if (update.Symbol.Name.Equals(OSEndiannessTest_Name))
                {
                    update.FormattedValue = GetEndiannessTestValue(update.FormattedValue);
                }

                // Copies every row field the view uses. A field added to AwarenessDataObject must
                // also be copied here, or it is lost the first time the row's value changes.
                updatedObject.IsSymbolOnDataSource = data.IsSymbolOnDataSource;
                updatedObject.DataObjectValue = update.FormattedValue;
                updatedObject.DataObjectAuxValue = data.DataObjectAuxValue;
                updatedObject.Header = data.Header;
                updatedObject.SymbolId = data.SymbolId;
                updatedObject.SymbolName = data.SymbolName;
                updatedObject.SymbolPath = data.SymbolPath;
                updatedObject.IsStyleEnabled = data.IsStyleEnabled;
                updatedObject.FormattedValue = update.FormattedValue;
                updatedObject.Description = data.Description;

                // The index of the row just found. It stays valid because nothing between the
                // lookup and the assignment changes Rows.
                int index = Rows.IndexOf(data);

                // Compares as text. For example, an old value "8" and a new value "8" leave the
                // row alone, while an old "8" and a new "16" replace it. On the first update, the
                // comparison is against whatever DataObjectValue the row held after
                // InitDataSource.
                if (!update.FormattedValue.ToString().Equals(data.DataObjectValue.ToString()))
                {
                    // Setting an ObservableCollection item by index raises a Replace collection
                    // change. A view bound to Rows can then redraw just that row.
                    Rows[index] = updatedObject;
                }

            }
        }

        /// <summary>
        /// Turns the endianness symbol's text into "Little" or "Big". The default is "Little", and
        /// "Big" is returned only when the text parses as a decimal Int32 that differs from
        /// LittleEndianValue. Empty text, or text that does not parse with the default number style
        /// (for example a value with a 0x prefix), yields "Little". For example, "1" yields "Big".
        /// </summary>
        private string GetEndiannessTestValue(object formattedValue)
        {
            String os_Endianness = "Little";
            String valueStr = formattedValue.ToString();
            Int32 value = 0;

            // Skips parsing for empty text, so an empty value falls through to the default
            // "Little".
            if (!String.IsNullOrEmpty(valueStr))
            {
                if (Int32.TryParse(valueStr, out value))
                {
                    if (value == LittleEndianValue)
                    {
                        os_Endianness = "Little";
                    }
                    else
                    {
                        os_Endianness = "Big";
                    }
                }
            }

            return os_Endianness;
        }

        /// <summary>
        /// Parses the value as a decimal Int32 and formats it with "#-##-##". In that custom format
        /// the last four digits fall into two pairs and the remaining digits go into the leading
        /// group. The dashes are then turned into dots, because a literal dot in a custom format
        /// string would mean the decimal point. For example, 29207 becomes "2-92-07" and then
        /// "2.92.07", and 291000 becomes "29.10.00". Text that does not parse gives an empty
        /// string.
        /// </summary>
        private string GetVersionNumber(object value)
        {
            String valueStr = value.ToString();
            String version = string.Empty;
            Int32 number = 0;

            if (Int32.TryParse(valueStr, out number))
            {
                version = (number).ToString("#-##-##");
                version = version.Replace("-", ".");
            }

            return version;
        }

        /// <summary>
        /// Linear scan returning the first row whose SymbolPath equals path, or null when none
        /// does. The comparison is ordinal and case-sensitive. PerformUpdate runs this scan once
        /// for every update it receives.
        /// </summary>
        private AwarenessDataObject FindDataObject(String path)
        {
            return Rows.FirstOrDefault(dataObject => dataObject.SymbolPath.Equals(path));
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only when the
        /// DEBUG symbol is defined. DebuggerStepThrough makes the debugger step over it. It checks
        /// the name against the properties TypeDescriptor reports for this instance, and it throws
        /// only when ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG"), DebuggerStepThrough]
        private void VerifyPropertyName(String propertyName)
        {
            if (System.ComponentModel.TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                String message = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName)
                    throw new Exception(message);
            }
        }

        #endregion

        #endregion
    }
}
