/*
 * Shows a block of target memory as rows of 32 bytes and requests those bytes through the
 * communications dispatcher, either once or every 100 ms from a timer. The block comes from a hex
 * address and byte count, or from the selected symbol's address and size. Each setter that changes
 * the block rebuilds CurrentData and, while running, sends a new request. Bytes come back through
 * Update and are split across the rows in order, but only when their total matches the rows. Start
 * must run before any request is sent, since requests read the communication settings it stores;
 * settings and configured symbols round-trip through an XML configuration element.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.MemoryDumpScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.MemoryDumpScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.MemoryDumpScreen.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using static Caltalix.Ucprobe.Symbols.Common.Definition.SymbolsDefinitions;
using Microsoft.Practices.Prism.Commands;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.MemoryDumpScreen
{
    /// <summary>
    /// View model for one memory dump screen: it keeps the dump settings, builds the MemDump_Row
    /// collection the view binds to, drives reads through the timer or single requests, and
    /// validates the typed address through IDataErrorInfo.
    /// </summary>
    public class MemoryDumpScreenViewModel : ViewModelBase, IDataErrorInfo, IMemoryDumpScreen, IUpdate, IRunnableScreen, ILicenseableObject
    {
        #region [ ATTRIBUTES ] 

        /// <summary>
        /// Text that marks a symbol with no resolved address; symbols whose MemoryAddressInHex
        /// equals it are skipped when loading and get the address-based row layout.
        /// </summary>
        private const string MemoryAddressZero = "N/A";
        /// <summary>
        /// Read count passed with every request; each request reads once.
        /// </summary>
        private const int SymbolSchedulingNumber = 1;
        private const MemDump_DataRepresentation DEFAULT_DATA_REPRESENTATION = MemDump_DataRepresentation.Hex;
        private const MemDump_Mode DEFAULT_MODE = MemDump_Mode.OneShot;
        private const MemDump_Source DEFAULT_SOURCE = MemDump_Source.MemoryAddress;
        private const MemDump_Units DEFAULT_UNITS = MemDump_Units.X1;
        /// <summary>
        /// Period of the Continuous-mode timer; each tick sends one full read request.
        /// </summary>
        private const int TIMER_INTERVAL_MS = 100;
        /// <summary>
        /// Name and data type given to the temporary symbol built for a plain address read, which
        /// has no symbol of its own.
        /// </summary>
        private const string PERIODIC_SYMBOL_NAME = "Periodic";
        private const string PERIODIC_SYMBOL_DATATYPE = "int";
        private MemDump_Units _units;
        private MemDump_DataRepresentation _dataRepresentation;
        private MemDump_Mode _mode;
        private MemDump_Source _source;
        private string _memoryAddress;
        private int _bytesCount;
        private string _error;
        /// <summary>
        /// Holds the saved selected-symbol path between reading the properties element and loading
        /// the symbols, so the selection can be resolved once the symbols exist.
        /// </summary>
        private string _savedSelectedSymbol;
        private DispatcherTimer _timer;
        /// <summary>
        /// True between Start and Stop; OnConfigurationChanged and the timer tick send nothing
        /// while it is false.
        /// </summary>
        private bool _isRunning;
        /// <summary>
        /// Row width in bytes, used to split a byte count into rows and to step each row's address.
        /// </summary>
        private int BYTES_PER_ROW = 32;
        /// <summary>
        /// Rows shown by the view; SetCurrentRows replaces its contents in place, so the view keeps
        /// the same collection.
        /// </summary>
        private ObservableCollection<MemDump_Row> currentData;
        private ProbeSymbol _selectedSymbol;

        #endregion

        #region [ PUBLIC PROPERTIES ] 

        public DelegateCommand<object> BtnOneByteCommand { get; private set; }
        public DelegateCommand<object> BtnTwoBytesCommand { get; private set; }
        public DelegateCommand<object> BtnFourBytesCommand { get; private set; }
        public DelegateCommand<object> BtnRefreshCommand { get; private set; }
        public string ScreenId { get { return MemoryDumpScreenModel.RegisteredName; } }

        public bool UpdateWhenVisible { get; set; }
        public LicenseObjects LicenseObject { get; private set; }

        public bool IsEnabledWithCurrentLicense { get; set; }

        #endregion

        #region [ CONSTRUCTOR ] 

        public MemoryDumpScreenViewModel()
        {
            InitProperties();
        }

        #endregion

        #region [ PRIVATE PROPERTIES ]

        private MemDump_Units Units
        {
            get { return _units; }
            set
            {
                if (_units != value)
                {
                    // The existing rows get the new unit size here. Rows rebuilt later by
                    // SetCurrentRows take it from AddRows.
                    _units = value;
                    OnChangeUnits();
                    SetColumnsVisibility();
                }
            }
        }

        /// <summary>
        /// Setting this does not raise a change notification, so the view sees new rows only
        /// through the collection's own events.
        /// </summary>
        public ObservableCollection<MemDump_Row> CurrentData
        {
            get { return currentData; }
            set { currentData = value; }
        }

        /// <summary>
        /// A new representation is pushed onto every existing row; rows built later take it from
        /// AddRows.
        /// </summary>
        public MemDump_DataRepresentation DataRepresentation
        {
            get { return _dataRepresentation; }
            set
            {
                if (_dataRepresentation != value)
                {
                    _dataRepresentation = value;
                    OnDataRepresentationChanged();
                    OnPropertyChanged("DataRepresentation");
                }
            }
        }

        /// <summary>
        /// Switching mode while running stops or starts the timer through OnConfigurationChanged.
        /// </summary>
        public MemDump_Mode Mode
        {
            get { return _mode; }
            set
            {
                if (_mode != value)
                {
                    _mode = value;
                    OnPropertyChanged("Mode");
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// Switching source rebuilds the rows, because the two sources lay out different address
        /// ranges.
        /// </summary>
        public MemDump_Source Source
        {
            get { return _source; }
            set
            {
                if (_source != value)
                {
                    _source = value;
                    SetCurrentRows();
                    OnPropertyChanged("Source");
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// Any text is accepted here; a value that fails ParseMemoryAddress yields no rows and no
        /// request, and Validate reports it to the view.
        /// </summary>
        public string MemoryAddress
        {
            get { return _memoryAddress; }
            set
            {
                if (_memoryAddress != value)
                {
                    _memoryAddress = value;
                    SetCurrentRows();
                    OnPropertyChanged("MemoryAddress");
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// Example: 512 bytes gives 512 / 32 = 16 full rows; 100 bytes gives 4 rows, the last
        /// holding 100 % 32 = 4 bytes.
        /// </summary>
        public int BytesCount
        {
            get { return _bytesCount; }
            set
            {
                if (_bytesCount != value)
                {
                    _bytesCount = value;
                    SetCurrentRows();
                    OnPropertyChanged("BytesCount");
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// Symbols added to this screen, kept unique by Path when added through
        /// AddSymbolsToControl.
        /// </summary>
        public List<ProbeSymbol> SymbolsConfigured { get; set; }

        /// <summary>
        /// Unlike the other setters this has no equality check, so assigning the same symbol again
        /// still rebuilds the rows and, while running, sends a new request.
        /// </summary>
        public ProbeSymbol SelectedSymbol
        {
            get { return _selectedSymbol; }
            set
            {
                _selectedSymbol = value;
                SetCurrentRows();
                OnPropertyChanged("SelectedSymbol");
                OnConfigurationChanged();
            }
        }

        #endregion

        #region [ SCREEN PROPERTIES ]

        /// <summary>
        /// The header is stored on the screen model, so it is saved and restored with that model.
        /// </summary>
        public string ScreenHeader
        {
            get { return MemoryDumpScreenModel.ScreenHeader; }
            set
            {
                if (value != MemoryDumpScreenModel.ScreenHeader)
                {
                    MemoryDumpScreenModel.ScreenHeader = value;
                    OnPropertyChanged("ScreenHeader");
                }
            }
        }

        public MemoryDumpScreenModel MemoryDumpScreenModel { get; set; }
        internal IView ScreenView { get; set; }

        #endregion

        #region [ ROW COLUMNS ]

        /// <summary>
        /// Exactly one of these three is Visible at a time, matching Units; SetColumnsVisibility
        /// sets them and raises their change notifications.
        /// </summary>
        public Visibility Columns_X1_Visibility { get; set; }
        public Visibility Columns_X2_Visibility { get; set; }
        public Visibility Columns_X4_Visibility { get; set; }

        #endregion

        #region [ PUBLIC METHODS ] 

        public UserControl GetScreenView()
        {
            return ScreenView as UserControl;
        }

        /// <summary>
        /// Each accepted symbol becomes SelectedSymbol in turn, so the last one accepted ends up
        /// selected, and every assignment rebuilds the rows. An array symbol that is not an array
        /// element shows a message and stops the loop, and the symbols before it stay added.
        /// </summary>
        public void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            foreach (ProbeSymbol symbol in symbols)
            {
                if (symbol.IsArray)
                {
                    if (symbol.IsAnArrayElement)
                    {
                        AddSymbolToMemoryDump(symbol);
                        SelectedSymbol = symbol;
                    }
                    else
                    {
                        MessageBox.Show("The control that you are attemping to use does not support arrays.");
                        break;
                    }
                }
                else
                {
                    AddSymbolToMemoryDump(symbol);
                    SelectedSymbol = symbol;
                }
            }
            // Raised after the loop so the view refreshes the list once, whatever number of
            // symbols were added.
            OnPropertyChanged("SymbolsConfigured");
            OnPropertyChanged("SelectedSymbol");
        }

        public void RemoveSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
        }

        public void UpdateSymbolsInControl(IEnumerable<ProbeSymbol> symbols)
        {
        }

        /// <summary>
        /// Restores all defaults and creates the commands and timer. The setters called before
        /// CurrentData exists build no rows, because SetCurrentRows does nothing while CurrentData
        /// is null; the final SetCurrentRows builds the first layout, for example 16 rows from
        /// address 0 with 512 bytes.
        /// </summary>
        public void InitProperties()
        {
            // Cleared first so the setters below send no request while the defaults are being
            // applied.
            _isRunning = false;

            DataRepresentation = DEFAULT_DATA_REPRESENTATION;
            Mode = DEFAULT_MODE;
            Source = DEFAULT_SOURCE;
            MemoryAddress = "0";
            BytesCount = 512;
            SymbolsConfigured = new List<ProbeSymbol>();
            CurrentData = new ObservableCollection<MemDump_Row>();
            Units = DEFAULT_UNITS;

            InitCommands();
            InitTimer();
            // The rows built by SetCurrentRows take the current Units and representation. This
            // call runs before the rows exist, so it has no effect on them.
            OnChangeUnits();
            SetColumnsVisibility();
            SetCurrentRows();
        }

        public void DeleteScreen()
        {
        }

        public void Close()
        {
        }

        /// <summary>
        /// An empty reply is ignored, so the rows keep their last values.
        /// </summary>
        public void Update(ControlUpdate update)
        {
            byte[] aux = update.Value;
            if (aux.Length != 0)
            {
                UpdateRows(aux);
            }
        }

        /// <summary>
        /// CommSettings is stored before OnConfigurationChanged because sending a request reads its
        /// selected interface. In OneShot mode one request goes out right away; in Continuous mode
        /// the timer starts.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            _isRunning = true;
            CommSettings = settings;
            OnConfigurationChanged();
        }

        /// <summary>
        /// Clearing _isRunning also turns any tick already queued into a no-op, on top of stopping
        /// the timer.
        /// </summary>
        public void Stop()
        {
            _isRunning = false;
            if (_timer != null && _timer.IsEnabled)
            {
                _timer.Stop();
            }
        }

        #endregion

        #region [ INITIALIZATION METHODS ] 

        /// <summary>
        /// Creates the view, then applies any saved configuration; with a null element only the
        /// view is created and the defaults stay.
        /// </summary>
        internal void AddViewsToTheModule(XElement screenProperties = null)
        {
            InitViews();
            SetXMLStructure(screenProperties, String.Empty);
        }

        /// <summary>
        /// Creates an XMLElement with the necessary information to be saved. 
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>Return an XMLElement.</returns>
        internal XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            XElement screenConfiguration = new XElement("configuration");
            XElement screenProperties = new XElement("properties");
            XElement screenSymbols = new XElement("symbols");

            screenProperties.SetAttributeValue("dataRepresentation", DataRepresentation);
            screenProperties.SetAttributeValue("mode", Mode);
            screenProperties.SetAttributeValue("source", Source);
            screenProperties.SetAttributeValue("memoryAddress", MemoryAddress);
            screenProperties.SetAttributeValue("bytesCount", BytesCount);
            screenProperties.SetAttributeValue("selectedSymbol", SelectedSymbol != null ? SelectedSymbol.Path : String.Empty);

            if (SymbolsConfigured != null)
            {
                foreach (ProbeSymbol symbol in SymbolsConfigured)
                {
                    if (symbol != null)
                    {
                        XElement symbolProperties = symbol.GetSymbol_ToXML();
                        screenSymbols.Add(symbolProperties);
                    }
                }
            }

            screenConfiguration.Add(screenProperties);
            screenConfiguration.Add(screenSymbols);

            return screenConfiguration;
        }

        /// <summary>
        /// Loads the screen properties and configuration from the given XMLElement.
        /// </summary>
        /// <param name="node">The XMLElement.</param>
        internal void SetXMLStructure(XElement node, string workspacePath)
        {
            // Reads the configuration child of node, so node must be the element that encloses
            // what GetXMLStructure returns. Properties go through the public setters, so each one
            // rebuilds the rows and, while running, may send a request. Any exception, such as a
            // bytesCount that is not an integer, ends loading at that point; values already
            // applied stay.
            try
            {
                if (node != null)
                {
                    // Gets the nodes by tag name.
                    XElement configuration = node.Element("configuration");
                    if (configuration != null)
                    {
                        XElement screenProperties = configuration.Element("properties");
                        XElement screenSymbols = configuration.Element("symbols");

                        if (screenProperties != null)
                        {
                            #region SCREEN PROPERTIES

                            XAttribute dataRepresentation = screenProperties.Attribute("dataRepresentation");
                            XAttribute mode = screenProperties.Attribute("mode");
                            XAttribute source = screenProperties.Attribute("source");
                            XAttribute memoryAddress = screenProperties.Attribute("memoryAddress");
                            XAttribute bytesCount = screenProperties.Attribute("bytesCount");
                            XAttribute selectedSymbol = screenProperties.Attribute("selectedSymbol");

                            // Cleared first so a file with no selectedSymbol attribute does not
                            // reuse a path from an earlier load.
                            _savedSelectedSymbol = String.Empty;

                            if (dataRepresentation != null)
                            {
                                DataRepresentation = GetDataRepresentation(dataRepresentation.Value);
                            }

                            if (mode != null)
                            {
                                Mode = GetMode(mode.Value);
                            }

                            if (source != null)
                            {
                                Source = GetSource(source.Value);
                            }

                            if (memoryAddress != null)
                            {
                                MemoryAddress = memoryAddress.Value;
                            }

                            if (bytesCount != null)
                            {
                                BytesCount = Int32.Parse(bytesCount.Value);
                            }

                            if (selectedSymbol != null)
                            {
                                _savedSelectedSymbol = selectedSymbol.Value;
                            }

                            #endregion
                        }

                        if (screenSymbols != null)
                        {
                            #region SYMBOLS LOADED FROM THE WORKSPACE

                            IEnumerable<XElement> loadedSymbols = screenSymbols.Elements("symbol");
                            if (loadedSymbols != null && loadedSymbols.Any())
                            {
                                foreach (XElement symbol in loadedSymbols)
                                {
                                    XAttribute path = symbol.Attribute("path");
                                    if (path != null)
                                    {
                                        string others = path.Value;
                                        // Entries saved with the path NONE have no symbol to look
                                        // up and are skipped.
                                        if (!others.Equals("NONE"))
                                        {
                                            ProbeSymbol modelSymbol = MemoryDumpScreenModel.GetSymbolInformation(others, false, false);
                                            if (modelSymbol != null)
                                            {
                                                // Symbols that resolved to an address take the saved
                                                // properties; the others get the saved defaults.
                                                // Either way the result is kept only if it ends with
                                                // a real address.
                                                if (!modelSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
                                                {
                                                    ProbeSymbol assignedSymbol = modelSymbol.Set_XMLProperties(symbol);
                                                    if (!assignedSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
                                                    {
                                                        SymbolsConfigured.Add(assignedSymbol);
                                                    }
                                                }
                                                else
                                                {
                                                    ProbeSymbol assignedSymbol = modelSymbol.Set_Default_SavedXML_Properties(symbol);
                                                    if (!assignedSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
                                                    {
                                                        SymbolsConfigured.Add(assignedSymbol);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The saved selection is applied only after all symbols are
                                // loaded, because it is matched by path against SymbolsConfigured.
                                if (SymbolsConfigured.Any())
                                {
                                    // FirstOrDefault gives null if no loaded symbol has the saved
                                    // path, for example when that symbol failed to resolve, and
                                    // SelectedSymbol then stays unset. Earlier settings and the
                                    // symbols already added are kept.
                                    SelectedSymbol = SymbolsConfigured.FirstOrDefault(s => s.Path.Equals(_savedSelectedSymbol));
                                    _savedSelectedSymbol = String.Empty;
                                }

                                OnPropertyChanged("SymbolsConfigured");
                            }

                            #endregion
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The view gets a reference back to this view model through ViewModelReference.
        /// </summary>
        private void InitViews()
        {
            ScreenView = new MemoryDumpScreenView() { ViewModelReference = this };
        }

        private void InitCommands()
        {
            BtnOneByteCommand = new DelegateCommand<object>(ExecuteBtnOneByteCommand);
            BtnTwoBytesCommand = new DelegateCommand<object>(ExecuteBtnTwoBytesCommand);
            BtnFourBytesCommand = new DelegateCommand<object>(ExecuteBtnFourBytesCommand);
            BtnRefreshCommand = new DelegateCommand<object>(ExecuteRefreshCommand);
        }

        private void InitTimer()
        {
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromMilliseconds(TIMER_INTERVAL_MS);
            _timer.IsEnabled = false;
            _timer.Tick += _timer_Tick;
        }

        /// <summary>
        /// An unknown name falls back to MemoryAddress; GetMode and GetDataRepresentation below
        /// likewise fall back to OneShot and Hex.
        /// </summary>
        private MemDump_Source GetSource(string value)
        {
            MemDump_Source source = MemDump_Source.MemoryAddress;

            switch (value)
            {
                case "MemoryAddress": source = MemDump_Source.MemoryAddress; break;
                case "SymbolBrowser": source = MemDump_Source.SymbolBrowser; break;
            }

            return source;
        }

        private MemDump_Mode GetMode(string value)
        {
            MemDump_Mode mode = MemDump_Mode.OneShot;

            switch (value)
            {
                case "OneShot": mode = MemDump_Mode.OneShot; break;
                case "Continuous": mode = MemDump_Mode.Continuous; break;
            }

            return mode;
        }

        private MemDump_DataRepresentation GetDataRepresentation(string value)
        {
            MemDump_DataRepresentation dataRepresentation = MemDump_DataRepresentation.Hex;

            switch (value)
            {
                case "Hex": dataRepresentation = MemDump_DataRepresentation.Hex; break;
                case "Dec": dataRepresentation = MemDump_DataRepresentation.Dec; break;
            }

            return dataRepresentation;
        }

        #endregion

        #region [ SYMBOLS ] 

        /// <summary>
        /// A symbol whose Path is already configured is not added again, but AddSymbolsToControl
        /// still selects it.
        /// </summary>
        private void AddSymbolToMemoryDump(ProbeSymbol symbolToAdd)
        {
            bool result = IsSymbolAlreadyAdded(symbolToAdd);

            if (!result)
            {
                AddSymbol(symbolToAdd, false);
            }
            else
            {
                AddSymbol(symbolToAdd, true);
            }
        }

        private void AddSymbol(ProbeSymbol symbol, bool alreadyAdded)
        {
            if (!alreadyAdded)
            {
                SymbolsConfigured.Add(symbol);
            }
        }

        private bool IsSymbolAlreadyAdded(ProbeSymbol symbol)
        {
            return SymbolsConfigured.Any(s => s.Path.Equals(symbol.Path));
        }

        #endregion

        #region [ SCREEN LOGIC ] 

        /// <summary>
        /// Does nothing unless running. OneShot stops any running timer and sends a single request;
        /// Continuous only makes sure the timer runs, and the first request goes out on its first
        /// tick, about 100 ms later.
        /// </summary>
        private void OnConfigurationChanged()
        {
            if (_isRunning)
            {
                if (Mode == MemDump_Mode.OneShot)
                {
                    if (_timer != null && _timer.IsEnabled)
                    {
                        _timer.Stop();
                    }

                    AskForMemDumpConfiguration();
                }
                else
                {
                    if (_timer != null && !_timer.IsEnabled)
                    {
                        _timer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the rows, then rebuilds them for the current source. It does nothing while
        /// CurrentData is null, which is the case during the first part of InitProperties.
        /// </summary>
        private void SetCurrentRows()
        {
            if (CurrentData != null)
            {
                CurrentData.Clear();

                switch (Source)
                {
                    case MemDump_Source.MemoryAddress:
                        SetCurrentRows_MemoryAddress_Source();
                        break;

                    case MemDump_Source.SymbolBrowser:
                        SetCurrentRows_SymbolBrowser_Source();
                        break;
                }
            }
        }

        /// <summary>
        /// Lays out rows over the selected symbol's own bytes. It falls back to the typed address
        /// and byte count when there is no symbol, its address is N/A, or its size is 0. Example: a
        /// 40-byte symbol gives ceil(40 / 32) = 2 rows, the second holding 40 % 32 = 8 bytes.
        /// </summary>
        private void SetCurrentRows_SymbolBrowser_Source()
        {
            if (SelectedSymbol != null)
            {
                if (!SelectedSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
                {
                    if (SelectedSymbol.SizeInBytes != 0)
                    {
                        int memAddress = Convert.ToInt32(SelectedSymbol.MemoryAddress);
                        double rowsNeeded = (double)SelectedSymbol.SizeInBytes / BYTES_PER_ROW;
                        int last = SelectedSymbol.SizeInBytes % BYTES_PER_ROW;
                        // A remainder of 0 means the last row is full, as with 64 bytes: 2 rows of
                        // 32.
                        if (last == 0)
                        {
                            last = BYTES_PER_ROW;
                        }
                        rowsNeeded = Math.Ceiling(rowsNeeded);
                        AddRows(memAddress, rowsNeeded, last);
                    }
                    else
                    {
                        SetCurrentRows_MemoryAddress_Source();
                    }
                }
                else
                {
                    SetCurrentRows_MemoryAddress_Source();
                }
            }
            else
            {
                SetCurrentRows_MemoryAddress_Source();
            }
        }

        /// <summary>
        /// An address that does not parse, or a count of 0, leaves the rows empty, so any later
        /// reply fails the length check in UpdateRows.
        /// </summary>
        private void SetCurrentRows_MemoryAddress_Source()
        {
            int memAddress;
            bool ok = ParseMemoryAddress(out memAddress);
            if (ok)
            {
                if (BytesCount != 0)
                {
                    double rowsNeeded = (double)BytesCount / BYTES_PER_ROW;
                    int last = BytesCount % BYTES_PER_ROW;
                    if (last == 0)
                    {
                        last = BYTES_PER_ROW;
                    }
                    rowsNeeded = Math.Ceiling(rowsNeeded);
                    AddRows(memAddress, rowsNeeded, last);
                }
            }
        }

        /// <summary>
        /// Row i starts at memoryAddress + 32 * i, shown as 0x plus eight hex digits: from 0x1000,
        /// row 1 is 0x00001020. Only the last row takes lastBytesOnLastRow; every other row has 32
        /// bytes.
        /// </summary>
        private void AddRows(int memoryAddress, double rowsNeeded, int lastBytesOnLastRow)
        {
            for (int i = 0; i < rowsNeeded; i++)
            {
                int index = memoryAddress + (BYTES_PER_ROW * i);
                string indexInHex = "0x" + index.ToString("X8");
                int bytes = (((double)i) == (rowsNeeded - 1)) ? (lastBytesOnLastRow) : BYTES_PER_ROW;
                CurrentData.Add(new MemDump_Row()
                {
                    MemoryAddress = indexInHex,
                    BytesConfigured = bytes,
                    Units = Units,
                    DataRepresentation = DataRepresentation
                });
            }
        }

        /// <summary>
        /// The reply is used only when its length equals the sum of all rows' BytesConfigured, so a
        /// reply for an older layout is dropped. Each row then takes the next BytesConfigured bytes
        /// in order. Any exception during the copy is swallowed and the rows keep whatever was
        /// already set.
        /// </summary>
        private void UpdateRows(byte[] value)
        {
            try
            {
                int conf = CurrentData.Sum(r => r.BytesConfigured);
                if (conf == value.Length)
                {
                    int start = 0;
                    foreach (MemDump_Row row in CurrentData)
                    {
                        int bytesConfigured = row.BytesConfigured;
                        if (bytesConfigured > 0)
                        {
                            byte[] aux = new byte[bytesConfigured];
                            Array.Copy(value, start, aux, 0, bytesConfigured);
                            start += bytesConfigured;
                            row.SetRowValue(aux);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The tick checks _isRunning as well, since a tick can arrive after Stop has cleared it.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            if (_isRunning)
            {
                AskForMemDumpConfiguration();
            }
        }

        /// <summary>
        /// For the address source the address is parsed only to check it; the typed text, with any
        /// prefix, is sent as the address along with BytesCount, on core 0 and device 0. For the
        /// symbol source the selected symbol's own address, size, path, type and ids are sent, and
        /// nothing is sent when no symbol is selected.
        /// </summary>
        private void AskForMemDumpConfiguration()
        {
            if (Source == MemDump_Source.MemoryAddress)
            {
                int memAddress;
                bool ok = ParseMemoryAddress(out memAddress);
                if (ok)
                {
                    // In this case we only need the memory address and the number of bytes.
                    AskForSymbol(MemoryAddress, BytesCount, PERIODIC_SYMBOL_NAME, PERIODIC_SYMBOL_DATATYPE, CCES_Processor_Id.Core0, CCES_Device_Id.Device0, CommSettings.SelectedInterface.GetSettingsType());
                }
            }
            else if (Source == MemDump_Source.SymbolBrowser)
            {
                if (SelectedSymbol != null)
                {
                    AskForSymbol(SelectedSymbol.MemoryAddressInHex, SelectedSymbol.SizeInBytes, SelectedSymbol.Path, SelectedSymbol.DataType,
                        SelectedSymbol.Processor_Id, SelectedSymbol.Device_Id, CommSettings.SelectedInterface.GetSettingsType());
                }
            }
        }

        /// <summary>
        /// Builds a temporary variable symbol just to carry the read parameters, so address reads
        /// and symbol reads use the same request path.
        /// </summary>
        private void AskForSymbol(string memoryAddress, int size, string name, string dataType, CCES_Processor_Id processor_Id, CCES_Device_Id device_Id, SettingsType selectedInterface)
        {
            ProbeSymbol tempSymbol = new ProbeSymbol(SymbolType.Variable)
            {
                MemoryAddressInHex = memoryAddress,
                SizeInBytes = size,
                Name = name,
                DataType = dataType,
                Processor_Id = processor_Id,
                Device_Id = device_Id,
                SelectedInterface = selectedInterface
            };

            // Every read is a one-time read with a count of SymbolSchedulingNumber. Continuous
            // refresh comes from the timer re-sending each request, not from the count.
            SendSymbolsToDataSupervisor(tempSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Passes this screen and ScreenId with the request.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ScreenId, task, count, null, false, false, false);
        }

        #endregion

        #region [ ROW COLUMNS ]

        /// <summary>
        /// Changes only the rows that exist now; SetCurrentRows copies Units into every row it
        /// builds.
        /// </summary>
        private void OnChangeUnits()
        {
            foreach (MemDump_Row row in CurrentData)
            {
                row.Units = Units;
            }
        }

        private void OnDataRepresentationChanged()
        {
            foreach (MemDump_Row row in CurrentData)
            {
                row.DataRepresentation = DataRepresentation;
            }
        }

        /// <summary>
        /// The column properties have no notification of their own, so all three are raised here
        /// after each change.
        /// </summary>
        private void SetColumnsVisibility()
        {
            switch (Units)
            {
                case MemDump_Units.X1:
                    Columns_X1_Visibility = Visibility.Visible;
                    Columns_X2_Visibility = Visibility.Collapsed;
                    Columns_X4_Visibility = Visibility.Collapsed;
                    break;

                case MemDump_Units.X2:
                    Columns_X1_Visibility = Visibility.Collapsed;
                    Columns_X2_Visibility = Visibility.Visible;
                    Columns_X4_Visibility = Visibility.Collapsed;
                    break;

                case MemDump_Units.X4:
                    Columns_X1_Visibility = Visibility.Collapsed;
                    Columns_X2_Visibility = Visibility.Collapsed;
                    Columns_X4_Visibility = Visibility.Visible;
                    break;
            }

            OnPropertyChanged("Columns_X1_Visibility");
            OnPropertyChanged("Columns_X2_Visibility");
            OnPropertyChanged("Columns_X4_Visibility");
        }

        #endregion

        #region [ COMMANDS ]

        /// <summary>
        /// The three unit commands only set Units; its setter ignores a value equal to the current
        /// one.
        /// </summary>
        private void ExecuteBtnOneByteCommand(object arg)
        {
            Units = MemDump_Units.X1;
        }

        private void ExecuteBtnTwoBytesCommand(object arg)
        {
            Units = MemDump_Units.X2;
        }

        private void ExecuteBtnFourBytesCommand(object arg)
        {
            Units = MemDump_Units.X4;
        }

        /// <summary>
        /// Re-sends the read through OnConfigurationChanged: one request in OneShot mode, nothing
        /// new if the timer is already running in Continuous mode, and nothing while stopped.
        /// </summary>
        private void ExecuteRefreshCommand(object obj)
        {
            OnConfigurationChanged();
        }

        #endregion

        #region [ IDataErrorInfo ]

        public string Error { get { return _error; } }

        /// <summary>
        /// Integrates the validation logic.
        /// </summary>
        public string this[string columnName]
        {
            get { return Validate(columnName); }
        }

        /// <summary>
        /// Validate the info entered on the different controls.
        /// </summary>
        /// <param name="propertyName">The name of the component that is going to be validated.</param>
        /// <returns>The error message depending on the checked logic.</returns>
        private string Validate(string propertyName)
        {
            _error = null;
            int memoryAddress;
            if (propertyName == "MemoryAddress" && !string.IsNullOrEmpty(MemoryAddress) && (!ParseMemoryAddress(out memoryAddress)))
            {
                _error = "Please enter a valid memory address.";
            }
            OnPropertyChanged("Error");
            return _error;
        }

        /// <summary>
        /// A leading 0x or &amp;H, in any case, is removed and the rest is parsed as hex: 0x1000
        /// gives 4096. Hex parsing allows no sign or prefix, so anything else makes this return
        /// false.
        /// </summary>
        private bool ParseMemoryAddress(out int memoryAddress)
        {
            string memAdd = MemoryAddress;

            if (memAdd.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase) || memAdd.StartsWith("&H", StringComparison.CurrentCultureIgnoreCase))
            {
                memAdd = memAdd.Substring(2);
            }

            int aux;
            bool ok = Int32.TryParse(memAdd, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out aux);
            memoryAddress = aux;
            return ok;
        }

        private CommunicationSettings CommSettings { get; set; }

        #endregion

        /// <summary>
        /// Unit size the rows use, one, two or four bytes; SetColumnsVisibility maps each value to
        /// one column set.
        /// </summary>
        internal enum MemDump_Units
        {
            X1 = 0,
            X2 = 1,
            X4 = 2
        }
    }
}
