/*
 * Drives the symbol browser panel: it holds the tree of loaded symbol files, a separate list of
 * custom symbols, and which of the two lists is shown. Commands and dialogs hand adding and
 * removing of symbol files to SB_Model, then refresh command states and report a workspace change.
 * Typing, pasting or setting a filter builds a single Telerik filter descriptor on the view's
 * grid, matching on either symbol path or data type. Selecting a row or a structure member funnels
 * into SelectedSymbol, which loads struct members lazily and raises the dependent flags. Init,
 * InitCommands and AddViewsToTheModule must run before the collections, commands or view are used.
 */
namespace Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.ViewModel
{
    #region Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Xml.Linq;
    using Infrastructure.Model;
    using Infrastructure.Model.Common.Interfaces;
    using Infrastructure.Model.RequestDispatcher.Commands.General;
    using Infrastructure.Model.SymbolBrowser;
    using Infrastructure.ViewModel;
    using Caltalix.Ucprobe.Common;
    using static Caltalix.Ucprobe.Common.Definitions.FileExtensions;
    using Caltalix.Ucprobe.Common.Settings;
    using Caltalix.Ucprobe.Symbols.Common.Definition;
    using Model;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;
    using Telerik.Windows.Data;
    using View;
    using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand<object>;
    using System.Windows.Threading;
    using Common;
    #endregion

    [CLSCompliant(false)]
    public class SymbolBrowserViewModel : ViewModelBase, INotifyWorkspaceChanged
    {
        #region Properties

        #region Publics
        /// <summary>
        /// Hex text bound to the lower address bound. TryParse with HexNumber takes bare hex digits
        /// only, so "2000" gives 8192, while "0x2000" or "zz" fails and the setter calls itself
        /// with "0", which parses and sets MinAddress to 0.
        /// </summary>
        public string MinAddressInHex
        {
            get
            {
                return MinAddress.ToString("X");
            }
            set
            {
                long minAddress;

                if (long.TryParse(value, NumberStyles.HexNumber, null, out minAddress))
                {
                    MinAddress = minAddress;
                }
                else
                {
                    MinAddressInHex = "0";
                }
            }
        }

        /// <summary>
        /// The bound lives in the shared SymbolsDefinitions, not in this instance, so every reader
        /// of SymbolsDefinitions.MinAddress sees the new value.
        /// </summary>
        public long MinAddress
        {
            get
            {
                return SymbolsDefinitions.MinAddress;
            }
            set 
            {
                SymbolsDefinitions.MinAddress = value;
                OnPropertyChanged("MinAddress");

                // Each node's filtered size depends on the address range, so every file and all
                // its descendants are told to re-read SizeInBytesFiltered.
                foreach (var symbolFile in SymbolFiles)
                {
                    UpdatePropertyOnAllChildren(symbolFile, "SizeInBytesFiltered");
                }
            }
        }

        /// <summary>
        /// Same parsing as MinAddressInHex, but unparsable text falls back to long.MaxValue's hex,
        /// "7FFFFFFFFFFFFFFF", which parses and leaves the upper bound fully open.
        /// </summary>
        public string MaxAddressInHex
        {
            get
            {
                return SymbolsDefinitions.MaxAddress.ToString("X");
            }
            set
            {
                long maxAddress;

                if (long.TryParse(value, NumberStyles.HexNumber, null, out maxAddress))
                {
                    MaxAddress = maxAddress;
                }
                else
                {
                    MaxAddressInHex = long.MaxValue.ToString("X");
                }
            }
        }

        /// <summary>
        /// Also writes the shared SymbolsDefinitions value and refreshes SizeInBytesFiltered on the
        /// whole tree, exactly as MinAddress does.
        /// </summary>
        public long MaxAddress
        {
            get
            {
                return SymbolsDefinitions.MaxAddress;
            }
            set
            {
                SymbolsDefinitions.MaxAddress = value;
                OnPropertyChanged("MaxAddress");

                foreach (var symbolFile in SymbolFiles)
                {
                    UpdatePropertyOnAllChildren(symbolFile, "SizeInBytesFiltered");
                }
            }
        }

        /// <summary>
        /// Selection in the all-symbols tree. The bound value is kept in original_SelectedSymbol,
        /// while the backing field stores a clone of it.
        /// </summary>
        public ProbeSymbol SelectedRow_All
        {
            get
            {
                return selectedRow_All;
            }
            set
            {
                if (value != null)
                {
                    if (selectedRow_All != value)
                    {
                        // The clone is what SelectedSymbol returns, so struct loading and edits
                        // reached through SelectedSymbol act on the copy rather than on the tree
                        // row.
                        selectedRow_All = value.Clone() as ProbeSymbol;

                        original_SelectedSymbol = value;

                        // A new row discards any structure member picked under the previous row;
                        // this setter also reloads and notifies.
                        SelectedStructureMember = null;
                        OnPropertyChanged("SelectedRow_All");
                        Load_SelectedSymbol_Properties();
                        OnPropertyChanged("SelectedSymbol");
                        OnPropertyChanged("IsValid_ForCustomSymbolsList");
                        OnPropertyChanged("Selected_StructureMember_Set");
                    }
                }
                else
                {
                    // A null selection only clears the field and raises no notifications, and
                    // original_SelectedSymbol is kept for Set_SB_SelectedList_Properties to
                    // restore.
                    selectedRow_All = null;
                }
            }
        }

        /// <summary>
        /// Unlike SelectedRow_All, the custom row is stored as given, with no clone, and null still
        /// raises every notification.
        /// </summary>
        public ProbeSymbol SelectedRow_Custom
        {
            get
            {
                return selectedRow_Custom;
            }
            set
            {
                selectedRow_Custom = value;
                SelectedStructureMember = null;
                OnPropertyChanged("SelectedRow_Custom");
                Load_SelectedSymbol_Properties();
                OnPropertyChanged("SelectedSymbol");
                OnPropertyChanged("IsValid_ForCustomSymbolsList");
                OnPropertyChanged("Selected_StructureMember_Set");
            }
        }

        /// <summary>
        /// A structure member chosen in the struct settings takes priority over both list
        /// selections until a row setter or Clear_SymbolBrowser resets it.
        /// </summary>
        private ProbeSymbol SelectedStructureMember
        {
            get
            {
                return selectedStructureMember;
            }
            set
            {
                selectedStructureMember = value;
                Load_SelectedSymbol_Properties();
                OnPropertyChanged("SelectedSymbol");
                OnPropertyChanged("IsValid_ForCustomSymbolsList");
                OnPropertyChanged("Selected_StructureMember_Set");
            }
        }

        /// <summary>
        /// Resolution order: structure member first, then the custom row when the custom list is
        /// shown, otherwise the all-symbols clone. For example, with the CUSTOM view and no member
        /// chosen, it yields SelectedRow_Custom even if an all-symbols row is set.
        /// </summary>
        public ProbeSymbol SelectedSymbol
        {
            get
            {
                if (SelectedStructureMember != null) 
                {
                    return SelectedStructureMember;
                }
                if (SelectedSB_List == SelectedView.CUSTOM) 
                {
                    return SelectedRow_Custom;
                }
                return selectedRow_All;
            }
        }

        public bool Selected_StructureMember_Set
        {
            get
            {
                return SelectedSymbol != null && SelectedSymbol.IsStructureMember;
            }
        }

        /// <summary>
        /// Only leaf-level symbols qualify for the custom list; symbol-file and compile-unit nodes
        /// are excluded.
        /// </summary>
        public bool IsValid_ForCustomSymbolsList
        {
            get
            {
                return SelectedSymbol != null && (!SelectedSymbol.IsSymbolFile && !SelectedSymbol.IsCompileUnit);
            }
        }

        #endregion
        #region Internals

        internal enum SelectedView { ALL, CUSTOM };

        #endregion
        #region Commands

        /// <summary>
        /// The add-file commands are built in InitCommands, and each can-execute check asks
        /// SB_Model about one FileType.
        /// </summary>
        public DelegateCommand AddSymbolFile_ELF { get; private set; }

        public DelegateCommand AddSymbolFile_CDF { get; set; }

        public DelegateCommand AddSymbolFile_CSF { get; set; }

        public DelegateCommand AddSymbolFile_MQTT { get; set; }

        public DelegateCommand AddSymbolFile_SVD { get; set; }
        
        public DelegateCommand RemoveSymbolsCommand { get; private set; }

        public DelegateCommand SearchCommand { get; private set; }

        public DelegateCommand ExpandAllSymbolsCommand { get; private set; }

        public DelegateCommand CollapseAllSymbolsCommand { get; private set; }

        public DelegateCommand PasteCommand { get; private set; }

        public DelegateCommand Delete_CustomSymbol_Command { get; private set; }

        #endregion
        #region Private / Protected

        private ObservableCollection<ProbeSymbol> symbolFiles;

        private string filterText;

        private ProbeSymbol selectedRow_All;
        private ProbeSymbol original_SelectedSymbol;
        private ProbeSymbol selectedRow_Custom;
        private string current_SymbolsSection_Header;
        private ProbeSymbol selectedStructureMember;

        #endregion
        #region Publics
        /// <summary>
        /// Replacing the collection first resets FilterText. When a filter was active, that runs an
        /// empty search and collapses the rows; then command states are refreshed.
        /// </summary>
        public ObservableCollection<ProbeSymbol> SymbolFiles 
        { 
            get
            {
                return symbolFiles;
            }
            set
            {
                symbolFiles = value;
                FilterText = string.Empty;
                OnPropertyChanged("SymbolFiles");

                RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<ProbeSymbol> CustomSymbols { get; private set; }

        /// <summary>
        /// The setter does nothing while the backing field is null, which is why Init seeds it with
        /// string.Empty. A changed value starts a search.
        /// </summary>
        public string FilterText 
        {
            get
            {
                return filterText;
            }
            set
            {
                // OnSearch assigns FilterText again with the same text, and this inequality check
                // stops that nested assignment from searching a second time.
                if ((filterText != null) && (filterText != value))
                {
                    filterText = value;
                    SearchForSymbol(filterText);
                }
            }
        }

        public bool IsSearchingByName { get; set; }

        public bool IsSearchingByType { get; set; }
        
        #endregion

        #region Internals

        /// <summary>
        /// The view created by InitViews, exposed as the element the module places.
        /// </summary>
        internal FrameworkElement MainView
        {
            get { return SymbolBrowserView; }
        }

        internal SymbolBrowserModel SB_Model { get; set; }

        internal SymbolBrowser SymbolBrowserView { get; set; }

        #endregion
        #endregion

        #region Methods

        #region Publics
        public bool AddSymbolFile_Visible
        {
            get
            {
                return Get_AddSymbolFile_Visible();
            }
        }

        public bool RemoveSymbolFile_Visible
        {
            get
            {
                return Get_RemoveSymbolFile_Visible();
            }
        }

        /// <summary>
        /// Chooses which list SelectedSymbol reads its row from.
        /// </summary>
        internal SelectedView SelectedSB_List { get; set; }
        
        public string Current_SymbolsSection_Header
        {
            get
            {
                return current_SymbolsSection_Header;
            }
            set
            {
                current_SymbolsSection_Header = value;
                OnPropertyChanged("Current_SymbolsSection_Header");
            }
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so a caller on another thread blocks until the search
        /// has run on the main window's thread. On that thread, the call runs directly.
        /// </summary>
        public void SearchForSymbol(string text)
        {
            Definitions.MainWindow.Dispatcher.Invoke(new Action(() => OnSearch(text)), DispatcherPriority.Normal);
        }

        void OnSearch(string text)
        {
            FilterText = text;
            // A lone "." applies no new filter and only collapses the rows; the previous filter
            // descriptor stays on the grid.
            if (!FilterText.Equals(".")) 
            {
                PerformSearch();

                // An empty filter shows the tree collapsed, and any other text expands the rows so
                // matches nested inside files are visible.
                if (string.IsNullOrEmpty(text))
                {
                    SymbolBrowserView.CollapseRows();
                }
                else
                {
                    SymbolBrowserView.ExpandRows();
                }
            }
            else
            {
                SymbolBrowserView.CollapseRows();
            }
        }
        #endregion Publics

        #region Interfaces

        #region INotifyWorkspaceChanged
        public void NotifyWorkspaceChanged()
        {
            // EventAggregatorRequesterId is sent as the requester of the workspace-changed
            // message.
            Definitions.EventAggregator.SendMessage(new NotifyWorkspaceChangedCommand(EventAggregatorRequesterId));
        }
        #endregion

        #endregion Interaces

        #region Internals
        /// <summary>
        /// The two visibility properties are computed on each read from SB_Model, so raising them
        /// makes bindings fetch fresh values.
        /// </summary>
        internal void CheckButtonsVisibility() 
        {
            OnPropertyChanged("AddSymbolFile_Visible");
            OnPropertyChanged("RemoveSymbolFile_Visible");
        }

        /// <summary>
        /// Fields are set directly so no setter side effects run, such as a search, notifications
        /// or command refresh, before the view exists. The non-empty filterText also arms the
        /// FilterText setter.
        /// </summary>
        internal void Init()
        {
            symbolFiles = new ObservableCollection<ProbeSymbol>();
            CustomSymbols = new ObservableCollection<ProbeSymbol>();
            filterText = string.Empty;
            IsSearchingByName = true;
            IsSearchingByType = false;

            SelectedSB_List = SelectedView.ALL;
        }

        /// <summary>
        /// States other than NotValid and Running leave the view's enabled state as it was.
        /// </summary>
        internal void UpdateLayout(Definitions.ApplicationState state)
        {
            switch (state)
            {
                case Definitions.ApplicationState.NotValid:
                    {
                        if (SymbolBrowserView != null)
                        {
                            SymbolBrowserView.IsEnabled = false;
                        }

                        break;
                    }

                case Definitions.ApplicationState.Running:
                    {
                        if (SymbolBrowserView != null)
                        {
                            SymbolBrowserView.IsEnabled = true;
                        }

                        break;
                    }
            }
        }

        internal void SetLayout(SettingsType settings)
        {
            if (SymbolBrowserView != null)
            {
                SymbolBrowserView.SetLayout(settings);
            }
        }

        /// <summary>
        /// The Commands list is replaced, so calling this again discards the previous command
        /// objects.
        /// </summary>
        internal void InitCommands()
        {
            this.Commands = new List<DelegateCommand>();

            AddSymbolFile_ELF = new DelegateCommand(Execute_AddSymbolFile_ELF, CanExecute_AddSymbolFile_ELF);
            Commands.Add(AddSymbolFile_ELF);
            
            AddSymbolFile_CDF = new DelegateCommand(Execute_AddSymbolFile_CDF, CanExecute_AddSymbolFile_CDF);
            Commands.Add(AddSymbolFile_CDF);
            
            AddSymbolFile_CSF = new DelegateCommand(Execute_AddSymbolFile_CSF, CanExecute_AddSymbolFile_CSF);
            Commands.Add(AddSymbolFile_CSF);

            AddSymbolFile_MQTT = new DelegateCommand(Execute_AddSymbolFile_MQTT, CanExecute_AddSymbolFile_MQTT);
            Commands.Add(AddSymbolFile_MQTT);

            AddSymbolFile_SVD = new DelegateCommand(Execute_AddSymbolFile_SVD, CanExecute_AddSymbolFile_SVD);
            Commands.Add(AddSymbolFile_SVD);
            
            RemoveSymbolsCommand = new DelegateCommand(ExecuteRemoveSymbolsCommand, CanExecuteRemoveSymbolsCommand);
            Commands.Add(RemoveSymbolsCommand);
            
            SearchCommand = new DelegateCommand(ExecuteSearchCommand, CanExecuteSearchCommand);
            Commands.Add(SearchCommand);

            // Expand and collapse are always enabled.
            ExpandAllSymbolsCommand = new DelegateCommand(ExecuteExpandAllSymbolsCommand, (e) => { return true; });
            Commands.Add(ExpandAllSymbolsCommand);

            CollapseAllSymbolsCommand = new DelegateCommand(ExecuteCollapseAllSymbolsCommand, (e) => { return true; });
            Commands.Add(CollapseAllSymbolsCommand);

            // Built without a can-execute predicate, so Prism treats it as always executable, and
            // it is not added to Commands.
            PasteCommand = new DelegateCommand(ExecutePasteMethod);

            Delete_CustomSymbol_Command = new DelegateCommand(Execute_Delete_CustomSymbol, CanExecute_Delete_CustomSymbol);
            Commands.Add(Delete_CustomSymbol_Command);

            // Unsubscribing first keeps a repeated InitCommands from registering
            // OnChangedFilepaths twice.
            Definitions.EventAggregator.Unsubscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
            Definitions.EventAggregator.Subscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
        }

        /// <summary>
        /// Non-text clipboard content is ignored. Text goes through the FilterText setter, so it
        /// filters like typed text, and the extra notification updates the bound search box.
        /// </summary>
        void ExecutePasteMethod(object obj)
        {
            if (Clipboard.ContainsText())
            {
                string text = Clipboard.GetText();

                FilterText = text;
                OnPropertyChanged("FilterText");
            }
        }

        internal void AddViewsToTheModule()
        {
            InitViews();
        }

        /// <summary>
        /// Writing the backing field instead of FilterText clears the filter without running a
        /// search. The SymbolFiles setter's own FilterText reset then sees an unchanged value and
        /// does nothing.
        /// </summary>
        internal void SetSymbols_ToSymbolBrowser(List<ProbeSymbol> symbols)
        {
            filterText = string.Empty;
            SymbolFiles.Clear();
            SymbolBrowserView.rdvSymbols.FilterDescriptors.Clear();

            // The browser shows clones of the given symbols in a new collection.
            SymbolFiles = new ObservableCollection<ProbeSymbol>(symbols.Select((sym) => { return (ProbeSymbol)sym.Clone(); }));
            // The setter was bypassed, so the search box is told explicitly that the text is now
            // empty.
            OnPropertyChanged("FilterText");
        }

        internal void AddSelectedSymbolToControls()
        {
            if (SelectedSymbol != null)
            {
                SB_Model.AddSelectedSymbolToControls(SelectedSymbol);
            }
        }

        /// <summary>
        /// Adding the same symbol twice gives two separate clones in the list. After adding, the
        /// view switches to the custom list.
        /// </summary>
        internal void AddSelectedSymbolToCustomSymbols()
        {
            if (SelectedSymbol != null)
            {
                var clone = SelectedSymbol.Clone() as ProbeSymbol;

                if (clone != null)
                {
                    clone.IsCustomSymbol = true;
                    clone.RemoveSymbolTooltip = "Remove Custom Symbol";

                    CustomSymbols.Add(clone);
                    Set_SB_SelectedList(SelectedView.CUSTOM);
                    OnPropertyChanged("CustomSymbols");
                }
            }
        }

        /// <summary>
        /// The tag comes from the view. An unrecognised tag leaves SelectedSB_List unchanged, but
        /// the header and selection properties are still refreshed.
        /// </summary>
        internal void Set_SelectedSB_View(string tag)
        {
            switch (tag)
            {
                case SB_ALL_VIEW:
                    {
                        SelectedSB_List = SelectedView.ALL;
                        break;
                    }

                case SB_CUSTOM_VIEW:
                    {
                        SelectedSB_List = SelectedView.CUSTOM;
                        break;
                    }
            }

            Set_SB_SelectedList_Properties();
        }

        /// <summary>
        /// Rebuilds the custom list from saved XML elements. An empty sequence leaves the current
        /// list untouched, while any non-empty one clears it first, even if no element turns out
        /// valid.
        /// </summary>
        public void Add_CustomSymbolsToSB(IEnumerable<XElement> symbols, Func<string, bool, bool, ProbeSymbol> GetSymbolInformation)
        {
            if (symbols.Any())
            {
                CustomSymbols.Clear();

                foreach (var symbol in symbols)
                {
                    // Elements without a non-empty path attribute, or whose path the lookup
                    // returns null for, are skipped.
                    var attribute = symbol.Attribute("path");

                    if (attribute != null)
                    {
                        var pathValue = attribute.Value;

                        if (!string.IsNullOrEmpty(pathValue))
                        {
                            var sym = GetSymbolInformation(pathValue, false, false);

                            if (sym != null)
                            {
                                // "N/A" marks a symbol with no resolved address. A resolved symbol
                                // takes its saved settings through Set_XMLProperties, and an
                                // unresolved one through Set_Default_SavedXML_Properties.
                                if (!sym.MemoryAddressInHex.Equals("N/A"))
                                {
                                    var clone = sym.Set_XMLProperties(symbol);

                                    // Whichever path is taken, the entry is kept only if the
                                    // resulting clone has an address.
                                    if (!clone.MemoryAddressInHex.Equals("N/A"))
                                    {
                                        clone.RemoveSymbolTooltip = "Remove Custom Symbol";

                                        CustomSymbols.Add(clone);
                                    }
                                }
                                else
                                {
                                    //No Symbol was found on the file.
                                    var clone = sym.Set_Default_SavedXML_Properties(symbol);

                                    if (!clone.MemoryAddressInHex.Equals("N/A"))
                                    {
                                        clone.RemoveSymbolTooltip = "Remove Custom Symbol";

                                        CustomSymbols.Add(clone);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Privates
        #region Events
        /// <summary>
        /// Responses without a lookup delegate are ignored, since re-resolving custom symbols needs
        /// it.
        /// </summary>
        private void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            if (command.GetSymbolInformation != null)
            {
                UpdateAddedSymbols(command);
            }
        }
        
        /// <summary>
        /// Re-resolves custom symbols that come from a symbol file whose path changed. Results go
        /// into a separate list and are swapped in afterwards, because clearing or adding to
        /// CustomSymbols inside this foreach would invalidate the enumeration.
        /// </summary>
        private void UpdateAddedSymbols(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            List<ProbeSymbol> updatedSymbols = new List<ProbeSymbol>();

            if (CustomSymbols.Count > 0)
            {
                foreach (var symbol in CustomSymbols)
                {
                    // Only entries from the changed file are refreshed; entries from other files
                    // are carried over as the same objects.
                    if (symbol.FilePath.Equals(command.FilepathChanged))
                    {
                        //update symbol information
                        symbol.Processor_Id = command.Processor_Id;
                        symbol.Device_Id = command.Device_Id;
                        symbol.SelectedInterface = command.Selected_Interface;
                        // Processor selection is enabled only for the Analog Devices interface
                        // setting.
                        symbol.Is_Processor_Selection_Enabled = (command.Selected_Interface == SettingsType.AnalogDevices_Settings);
                        // Path is saved as OriginalPath first because Get_UpdatedSymbol looks the
                        // symbol up by OriginalPath.
                        symbol.OriginalPath = symbol.Path;

                        var returnedSym = Get_UpdatedSymbol(symbol, command.GetSymbolInformation);

                        if (returnedSym != null)
                        {
                            // The fresh lookup result takes the old entry's properties through
                            // Set_SymbolProperties before it replaces that entry.
                            returnedSym.Set_SymbolProperties(symbol);

                            updatedSymbols.Add(returnedSym);
                        }
                    }
                    else
                    {
                        updatedSymbols.Add(symbol);
                    }
                }

                Set_UpdatedSymbols(updatedSymbols);
            }
        }

        /// <summary>
        /// When at least one symbol is kept, the custom list is replaced by the kept symbols:
        /// entries from other files as they were, and the changed file's entries looked up again.
        /// Entries whose lookup returned null are not carried over. If nothing was kept, the list
        /// is left unchanged.
        /// </summary>
        private void Set_UpdatedSymbols(List<ProbeSymbol> updatedSymbols)
        {
            if (updatedSymbols.Any())
            {
                CustomSymbols.Clear();
                foreach (var symbol in updatedSymbols)
                {
                    CustomSymbols.Add(symbol);
                }
            }
        }

        /// <summary>
        /// The lookup is called with both flags false, as in Add_CustomSymbolsToSB.
        /// </summary>
        private ProbeSymbol Get_UpdatedSymbol(ProbeSymbol symbol, Func<string, bool, bool, ProbeSymbol> getSymbolInformation)
        {
            return getSymbolInformation(symbol.OriginalPath, false, false);
        }

        /// <summary>
        /// Bindings on SelectedSymbol re-read it so they show the changed configuration.
        /// </summary>
        internal void SymbolSettings_OnConfigurationChanged()
        {
            OnPropertyChanged("SelectedSymbol");
        }

        /// <summary>
        /// A null member is ignored, so it cannot clear the current member selection.
        /// </summary>
        internal void Struct_Settings_OnSelectedMemberChanged(ProbeSymbol structureMember)
        {
            if (structureMember != null)
            {
                SelectedStructureMember = structureMember;
            }
        }

        /// <summary>
        /// SelectedRow_All = null only clears its field, and original_SelectedSymbol survives, so
        /// switching back to the ALL view restores that earlier row.
        /// </summary>
        internal void Clear_SymbolBrowser()
        {
            SelectedRow_All = null;
            SelectedRow_Custom = null;
            SelectedStructureMember = null;
            CustomSymbols.Clear();
        }

        /// <summary>
        /// Returns null when there are no custom symbols, so the caller can tell there is nothing
        /// to save.
        /// </summary>
        internal XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            if (CustomSymbols.Any())
            {
                return Get_CustomSymbolsXMLStructure(fileName, isSaveAsCall);
            }

            return null;
        }

        private XElement Get_CustomSymbolsXMLStructure(string fileName, bool isSaveAsCall)
        {
            // One child element per custom symbol, in list order, under a "customSymbols" root.
            var xRoot = new XElement("customSymbols");

            foreach (var probeSym in CustomSymbols)
            {
                xRoot.Add(probeSym.GetSymbol_ToXML());
            }

            return xRoot;
        }

        /// <summary>
        /// After adding, command states refresh because the can-add and can-remove answers may have
        /// changed. The workspace is then flagged as changed.
        /// </summary>
        private void Execute_AddSymbolFile_ELF(object obj)
        {
            SB_Model.Add_SymbolFile(FileType.ELF_File, true);
            RaiseCanExecuteChanged();
            NotifyWorkspaceChanged();
        }

        private bool CanExecute_AddSymbolFile_ELF(object arg)
        {
            return SB_Model.CanAdd_SymbolFile(FileType.ELF_File);
        }

        private void Execute_AddSymbolFile_CDF(object obj)
        {
            SB_Model.Add_SymbolFile(FileType.CDF_File, true);
            RaiseCanExecuteChanged();
            NotifyWorkspaceChanged();
        }

        private bool CanExecute_AddSymbolFile_CDF(object arg)
        {
            return SB_Model.CanAdd_SymbolFile(FileType.CDF_File);
        }

        private void Execute_AddSymbolFile_CSF(object obj)
        {
            SB_Model.Add_SymbolFile(FileType.CSF_File, true);
            RaiseCanExecuteChanged();
            NotifyWorkspaceChanged();
        }

        private bool CanExecute_AddSymbolFile_CSF(object arg)
        {
            return SB_Model.CanAdd_SymbolFile(FileType.CSF_File);
        }

        private void Execute_AddSymbolFile_MQTT(object obj)
        {
            SB_Model.Add_SymbolFile(FileType.MQTT_File, true);
            RaiseCanExecuteChanged();
            NotifyWorkspaceChanged();
        }

        private bool CanExecute_AddSymbolFile_MQTT(object arg)
        {
            return SB_Model.CanAdd_SymbolFile(FileType.MQTT_File);
        }

        private void Execute_AddSymbolFile_SVD(object obj)
        {
            // The SVD command adds a CHIP_File type.
            SB_Model.Add_SymbolFile(FileType.CHIP_File, true);
            RaiseCanExecuteChanged();
            NotifyWorkspaceChanged();
        }

        private bool CanExecute_AddSymbolFile_SVD(object arg)
        {
            return SB_Model.CanAdd_SymbolFile(FileType.CHIP_File);
        }

        /// <summary>
        /// Only custom symbols are removed here; anything else does nothing. The symbol rides in
        /// the dialog's Tag to CustomSymbol_Dialog_Closed, and ShowDialog blocks until the dialog
        /// closes.
        /// </summary>
        private void Execute_Delete_CustomSymbol(object arg)
        {
            var symbolToRemove = arg as ProbeSymbol;

            if ((symbolToRemove != null) && (symbolToRemove.IsCustomSymbol))
            {
                var dialog = new ConfirmWindow();
                string msg = "Are you sure you want to remove the custom symbol?";
                dialog.Message = msg;
                dialog.Closed += CustomSymbol_Dialog_Closed;
                dialog.Owner = Definitions.MainWindow;
                dialog.Tag = symbolToRemove;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Availability is decided by SB_Model.CanRemove_SymbolFile.
        /// </summary>
        private bool CanExecute_Delete_CustomSymbol(object arg)
        {
            return SB_Model.CanRemove_SymbolFile();
        }

        /// <summary>
        /// Symbol-file nodes only. The confirmation text is the localized SB_tltConfirmContent with
        /// the file name filled in, and the node rides in Tag to OnConfirmDialogClosed.
        /// </summary>
        private void ExecuteRemoveSymbolsCommand(object arg)
        {
            var symbolFileToRemove = arg as ProbeSymbol;

            if ((symbolFileToRemove != null) && (symbolFileToRemove.IsSymbolFile))
            {
                var dialog = new ConfirmWindow();
                                                                
				string msg = String.Format(Infrastructure.Resources.Language.Infrastructure.SB_tltConfirmContent, symbolFileToRemove.Name);

                dialog.Message = msg;
                dialog.Closed += OnConfirmDialogClosed;
                dialog.Owner = Definitions.MainWindow;
                dialog.Tag = symbolFileToRemove;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Any result other than Yes leaves the list untouched. On Yes, the entry is removed, the
        /// custom selection is cleared, commands refresh and the workspace is flagged as changed.
        /// </summary>
        private void CustomSymbol_Dialog_Closed(object sender, EventArgs e)
        {
            var dialog = sender as ConfirmWindow;

            if ((dialog != null) && (dialog.Tag != null))
            {
                var symbol = dialog.Tag as ProbeSymbol;

                if (symbol != null)
                {
                    if (dialog.Result != ConfirmWindow.WindowResult.Yes)
                    {
                        return;
                    }

                    CustomSymbols.Remove(symbol);
                    SelectedRow_Custom = null;
                    RaiseCanExecuteChanged();
                    NotifyWorkspaceChanged();
                }
            }
        }

        /// <summary>
        /// On Yes, the single file is wrapped in a list, because SB_Model.Remove_SymbolFile takes a
        /// list of files.
        /// </summary>
        private void OnConfirmDialogClosed(object sender, EventArgs e)
        {
            var dialog = sender as ConfirmWindow;

            if ((dialog != null) && (dialog.Tag != null))
            {
                var symbolFileToRemove = dialog.Tag as ProbeSymbol;

                if (symbolFileToRemove != null)
                {
                    if (dialog.Result != ConfirmWindow.WindowResult.Yes)
                    {
                        return;
                    }

                    var filesToRemove = new List<ProbeSymbol> { symbolFileToRemove };
                    SB_Model.Remove_SymbolFile(filesToRemove);
                    RaiseCanExecuteChanged();
                    NotifyWorkspaceChanged();
                }
            }
        }

        private bool CanExecuteRemoveSymbolsCommand(object arg)
        {
            return SB_Model.CanRemove_SymbolFile();
        }
        #endregion
        #region Initializers

        private void InitViews()
        {
            // The view keeps a reference back to this view model.
            SymbolBrowserView = new SymbolBrowser { ViewModelReference = this };
        }
        #endregion
        #region Search Methods
        private void ExecuteSearchCommand(object arg)
        {
            PerformSearch();
        }

        /// <summary>
        /// The search command's availability comes from the same SB_Model check as removing files.
        /// </summary>
        private bool CanExecuteSearchCommand(object arg)
        {
            return SB_Model.CanRemove_SymbolFile();
        }

        /// <summary>
        /// Exactly one criterion applies; IsSearchingByName wins whenever it is true, regardless of
        /// IsSearchingByType.
        /// </summary>
        private void PerformSearch()
        {
            if (IsSearchingByName)
            {
                SearchByName();
            }
            else
            {
                SearchByType();
            }
        }

        /// <summary>
        /// Clearing before adding keeps exactly one active filter, a case-handling-per-Telerik
        /// "contains" match of FilterText against each row's DataType property.
        /// </summary>
        private void SearchByType()
        {
            var filterDescriptor = new FilterDescriptor
            {
                Member = SearchByTypeMemberToLook,
                Operator = FilterOperator.Contains,
                Value = FilterText
            };

            SymbolBrowserView.rdvSymbols.FilterDescriptors.Clear();
            SymbolBrowserView.rdvSymbols.FilterDescriptors.Add(filterDescriptor);
        }

        /// <summary>
        /// Same as SearchByType, but it matches against each row's Path property.
        /// </summary>
        private void SearchByName()
        {
            var filterDescriptor = new FilterDescriptor
            {
                Member = SearchByNameMemberToLook,
                Operator = FilterOperator.Contains,
                Value = FilterText
            };

            SymbolBrowserView.rdvSymbols.FilterDescriptors.Clear();
            SymbolBrowserView.rdvSymbols.FilterDescriptors.Add(filterDescriptor);
        }

        private void ExecuteCollapseAllSymbolsCommand(object obj)
        {
            SymbolBrowserView.CollapseRows();
        }

        private void ExecuteExpandAllSymbolsCommand(object obj)
        {
            SymbolBrowserView.ExpandRows();
        }
        #endregion
        #region Helpers

        private bool Get_AddSymbolFile_Visible()
        {
            return SB_Model.Get_AddSymbolFile_Visible();
        }

        private bool Get_RemoveSymbolFile_Visible()
        {
            return SB_Model.Get_RemoveSymbolFile_Visible();
        }

        /// <summary>
        /// Depth-first over the whole subtree. A null symbol or null SubSymbols ends that branch.
        /// </summary>
        private void UpdatePropertyOnAllChildren(ProbeSymbol sym, string propertyName)
        {
            if(sym != null)
            {
                sym.OnPropertyChanged(propertyName);

                if (sym.SubSymbols != null)
                {
                    foreach(var child in sym.SubSymbols)
                    {
                        UpdatePropertyOnAllChildren(child, propertyName);
                    }
                }
            }
        }

        /// <summary>
        /// Switching to ALL puts the original tree row, not a clone, back into the backing field;
        /// the custom view keeps SelectedRow_Custom as it was. Both cases then reload and raise the
        /// selection-dependent properties.
        /// </summary>
        private void Set_SB_SelectedList_Properties()
        {
            switch (SelectedSB_List)
            {
                case SelectedView.ALL:
                    {
                        Current_SymbolsSection_Header = SB_ALL_SYMBOLS_HEADER;

                        if (original_SelectedSymbol != null)
                        {
                            selectedRow_All = original_SelectedSymbol;
                        }

                        break;
                    }

                case SelectedView.CUSTOM:
                    {
                        Current_SymbolsSection_Header = SB_CUSTOM_SYMBOLS_HEADER;

                        break;
                    }
            }

            Load_SelectedSymbol_Properties();
            OnPropertyChanged("SelectedSymbol");
            OnPropertyChanged("IsValid_ForCustomSymbolsList");
            OnPropertyChanged("Selected_StructureMember_Set");
        }

        /// <summary>
        /// Used when the view model itself changes the list, as after adding a custom symbol, so
        /// the view's list switch is driven from here.
        /// </summary>
        private void Set_SB_SelectedList(SelectedView selectedList)
        {
            SelectedSB_List = selectedList;

            switch (SelectedSB_List)
            {
                case SelectedView.ALL:
                    {
                        SymbolBrowserView.Set_SB_SelectedList_All();
                        break;
                    }

                case SelectedView.CUSTOM:
                    {
                        SymbolBrowserView.Set_SB_SelectedList_Custom();
                        break;
                    }
            }
        }

        /// <summary>
        /// Struct members load lazily, only for a struct that is not yet loaded, one level below
        /// the symbol's depth. IsLoaded takes the model's return value, so a load that returns
        /// false is tried again on the next selection.
        /// </summary>
        private void Load_SelectedSymbol_Properties()
        {
            var symbol = SelectedSymbol;

            if ((symbol != null) && !symbol.IsLoaded && symbol.IsStruct)
            {
                symbol.IsLoaded = SB_Model.Load_Symbol_Properties(symbol, false, true, symbol.Depth + 1);
            }
        }
        #endregion
        #endregion
        #endregion

        #region Constructor
        public SymbolBrowserViewModel()
        {
        }
        #endregion

        #region Constants
        private const string EventAggregatorRequesterId = "ApplicationEventDispatcher1";  

        private const string FieldStringSeparatorInsideStructures = ".";

        /// <summary>
        /// Grid property names that the search filters match against.
        /// </summary>
        private const string SearchByNameMemberToLook = "Path";

        private const string SearchByTypeMemberToLook = "DataType";

        /// <summary>
        /// Tags that Set_SelectedSB_View accepts from the view.
        /// </summary>
        private const string SB_ALL_VIEW = "ALL";
        private const string SB_CUSTOM_VIEW = "CUSTOM";

        private const string SB_ALL_SYMBOLS_HEADER = "All Symbols";
        private const string SB_CUSTOM_SYMBOLS_HEADER = "Custom Symbols";
        #endregion
    }
}
