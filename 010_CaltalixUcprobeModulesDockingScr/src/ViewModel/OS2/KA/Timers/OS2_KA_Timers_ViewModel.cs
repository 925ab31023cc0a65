/*
 * Shows a table of kernel timer records read from target memory, with one row per timer slot.
 * Start looks up four symbols: the slot count, the timer table, the element size and the pointer
 * width. If all resolve, it records each table member's offset and asks for the pointer width,
 * count, element size and table. Replies come back through Update, which dispatches on symbol name
 * or path. The count builds rows, the size and pointer width are stored, and the table bytes are
 * cut into one slice per element and decoded field by field into the rows. A timer's name is a
 * pointer, so it is read by a second request whose path carries the row index;
 * UpdateResolvedString routes that reply back to its row. Decoding depends on shared state:
 * configuredRowsCount, Awareness_Object_Size and OSPtrSizeValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Commands;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.Timers;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Timers
{
    public class OS2_KA_Timers_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region LOCAL CONSTANTS

        /// <summary>
        /// Marker appended to the path of name-dereference requests; Update and
        /// UpdateResolvedString recognise those replies by finding it in the path.
        /// </summary>
        private const string Resolved_String = "Resolved_String";
        /// <summary>
        /// Number of bytes read at a dereferenced name pointer, so a displayed name is at most 32
        /// bytes long.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;

        #endregion LOCAL CONSTANTS

        #region SYMBOL NAMES

        /// <summary>
        /// The four symbols named here are required: InitSymbols reports any that do not resolve,
        /// and Start then sends no requests at all.
        /// </summary>
        private const string AwarenessObject_Count_SymbolName = "OSTmrCfgMax";
        private const string AwarenessObject_Table_SymbolName = "OSTmrTbl";
        private const string AwarenessObject_Size_SymbolName = "OSTmrSize";
        private const string OSPtrSize = "OSPtrSize";

        /// <summary>
        /// Member names of the timer structure; UpdateRow matches them against member names taken
        /// from the table symbol.
        /// </summary>
        private const string OSTmrName                          = "OSTmrName";
        private const string OSTmrMatch                         = "OSTmrMatch";
        private const string OSTmrOpt                           = "OSTmrOpt";
        private const string OSTmrDelay                         = "OSTmrDly";
        private const string OSTmrPeriod                        = "OSTmrPeriod";
        private const string OSTmrCallback                      = "OSTmrCallback";
        private const string OSTmrCallbackArg                   = "OSTmrCallbackArg";

        #endregion SYMBOL NAMES

        #region LOCAL VARIABLES

        /// <summary>
        /// Filled by InitSymbols on a first-time Start; Start proceeds only when it is empty.
        /// </summary>
        private List<string> _missingSymbols;
        private bool isAwarenessObjectReadyToStart;

        private ProbeSymbol _awareness_Count_Symbol;
        private ProbeSymbol _awareness_Table_Symbol;
        private ProbeSymbol _awareness_Size_Symbol;
        /// <summary>
        /// The table member named OSTmrName, used as the template for name-dereference requests; it
        /// stays null when no such member exists, and then no names are requested.
        /// </summary>
        private ProbeSymbol _symbolForName;
        private ProbeSymbol _tasks_OSPtrSize_Symmbol;

        /// <summary>
        /// Last slot count received; UpdateAwarenessTable decodes exactly this many elements.
        /// </summary>
        private int configuredRowsCount;
        /// <summary>
        /// False until the first count reply of a run, which then builds the rows; Stop clears it
        /// so the next count reply rebuilds them.
        /// </summary>
        private bool isRowsCountConfigured;

        /// <summary>
        /// Makes view.SetVisibilityStatus run once per start, on the first table reply.
        /// </summary>
        private bool setVisibilityStatus;

        #endregion LOCAL VARIABLES

        #region PROPERTIES

        /// <summary>
        /// One entry per table member, with its offset from the table's base address; because the
        /// offset is relative, the same entry applies to every element slice.
        /// </summary>
        private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets { get; set; }

        /// <summary>
        /// Fixed list of field names that UpdateRow decodes, in this order.
        /// </summary>
        private List<string> AwarenessObject_RelatedSymbols { get; set; }

        /// <summary>
        /// Bytes per table element, taken from the OSTmrSize reply; also the stride between
        /// elements.
        /// </summary>
        protected int   Awareness_Object_Size { get; set; }

        /// <summary>
        /// Pointer width in bytes on the target. It replaces the member size for pointer fields,
        /// and 2 or 4 selects a 16 or 32 bit read of the name address.
        /// </summary>
        protected int OSPtrSizeValue { get; set; }

        /// <summary>
        /// Group key for every request sent from here, combining the screen id with a fixed suffix.
        /// </summary>
        private string SymbolsGroup => (AwarenessModel.ScreenId + "_Timers");

        #region IAwarenessScreenPart

        public UserControl AwarenessView { get; set; }
        public KernelAwarenessPart KernelAwarenessPart => KernelAwarenessPart.OS2_KA_Timers;
        public TCP_IP_Awareness_Part TcpIpAwarenessPart => TCP_IP_Awareness_Part.None;
        public IAwarenessScreen AwarenessModel { get; set; }
        public string AwarenessPartId => RegisteredName;
        public bool IsEnabled { get; set; }

        #endregion IAwarenessScreenPart

        #region IViewModelFactory

        /// <summary>
        /// Read only by VerifyPropertyName, which throws only when this is true.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }

        #endregion IViewModelFactory

        private CommunicationSettings Settings { get; set; }

        private ObservableCollection<OS2_KA_Timer_Row> _rows;
        /// <summary>
        /// The collection instance is created only in Init, so Init must run before Update or
        /// AddRows touch it.
        /// </summary>
        public ObservableCollection<OS2_KA_Timer_Row> Rows => _rows;

        /// <summary>
        /// Makes the columns auto-fit once per start, on the first table reply.
        /// </summary>
        private bool autoFittedColumns;

        #endregion PROPERTIES

        #region EVENTS

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion EVENTS

        #region METHODS

        public OS2_KA_Timers_ViewModel()
        {
            //The name that will be used when registering the view
            RegisteredName = NamingService.Register(this);

            UpdateWhenVisible = true;
        }

        /// <summary>
        /// Fixed prefix for this part.
        /// </summary>
        public override string GetObjectPrefix()
        {
            return "OS2_KA_Timers";
        }

        /// <summary>
        /// Formats the raw value first, because the count, size and pointer-width branches parse
        /// that formatted text as a decimal int; non-numeric text makes int.Parse throw.
        /// Dereference replies are recognised by path before the table-name test. Example of a
        /// count change: rows hold 5 and a count of 8 arrives, so configuredRowsCount becomes 8,
        /// Rows.Count differs and Reset runs. Stop inside Reset clears isRowsCountConfigured, so
        /// the next count reply takes the first branch and rebuilds 8 rows.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            // create string
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            var s = update.Symbol;

            if (s.Name.Equals(AwarenessObject_Count_SymbolName))
            {
                if (!isRowsCountConfigured)
                {
                    isRowsCountConfigured = true;
                    configuredRowsCount = int.Parse(update.FormattedValue.ToString());
                    AddRows(configuredRowsCount);
                }
                else
                {
                    var nextRowsCount = int.Parse(update.FormattedValue.ToString());

                    if (nextRowsCount != configuredRowsCount)
                    {
                        configuredRowsCount = nextRowsCount;
                    }

                    // Compares against the rows actually present, not the previous count, so a
                    // mismatch from either cause triggers a restart.
                    if (Rows.Count != nextRowsCount)
                    {
                        Reset();
                    }
                }
            }
            else if (s.Name.Equals(AwarenessObject_Size_SymbolName))
            {
                Awareness_Object_Size = int.Parse(update.FormattedValue.ToString());
            }
            else if (s.Name.Equals(OSPtrSize))
            {
                OSPtrSizeValue = int.Parse(update.FormattedValue.ToString());
            }
            else if (s.Path.Contains(Resolved_String))
            {
                UpdateResolvedString(update);
            }
            else if (s.Name.Equals(AwarenessObject_Table_SymbolName))
            {
                UpdateAwarenessTable(update);
            }
        }

        /// <summary>
        /// A plain start is a first-time start: symbols are resolved and every request is sent.
        /// </summary>
        public void Start(CommunicationSettings settings)
        {
            Start(settings, true);
        }

        /// <summary>
        /// When isFirstTime is false (the Reset path), it keeps the earlier symbol lookups and
        /// offsets and only asks for the element size again. Readiness always comes from the
        /// current _missingSymbols list.
        /// </summary>
        public void Start(CommunicationSettings settings, bool isFirstTime)
        {
            Settings = settings;

            autoFittedColumns = false;

            setVisibilityStatus = false;

            // Reset global
            isAwarenessObjectReadyToStart = false;

            if (isFirstTime)
            {
                _missingSymbols = new List<string>();
                InitSymbols();
            }

            isAwarenessObjectReadyToStart = !_missingSymbols.Any();


            if (isFirstTime)
            {
                if (isAwarenessObjectReadyToStart)
                {
                    // Cleared before refilling so that a repeated first-time start does not append
                    // a second set of offsets and field names.
                    AwarenessObject_Offsets.Clear();
                    AwarenessObject_RelatedSymbols.Clear();

                    InitAwarenessRelatedSymbolsOffsets();
                    InitAwarenessRelatedSymbolsList();

                    HideErrorMessage();

                    // Requests go out in this order: pointer width, count, element size, then the
                    // table.
                    AskForOSPtrSize();
                    AskForAwarenessObjectCount();
                    AskForAwarenessObjectSize();
                    AskForAwarenessObjectTable();
                }
                else
                {
                    ShowMessageErrorForMissingSymbols(_missingSymbols);
                }
            }
            else
            {
                AskForAwarenessObjectSize();
            }
        }

        /// <summary>
        /// Leaves Rows and the offset tables in place; only the per-run flags and the count state
        /// are cleared.
        /// </summary>
        public void Stop()
        {
            autoFittedColumns = false;

            configuredRowsCount = 0;
            isRowsCountConfigured = false;

            setVisibilityStatus = false;
        }

        public void ExecuteAutoFit()
        {
            // The cast yields null for any other view type, and then nothing happens.
            var view = AwarenessView as OS2_KA_Timers_View;

            view?.AutoFitView();
        }

        /// <summary>
        /// The license flag only decides the argument passed to the view constructor; both branches
        /// wire the view back to this view model. The collections created here must exist before
        /// Start, which clears the offset lists.
        /// </summary>
        public void Init()
        {
            if (!LicenseDefinitions.LicenseObjects.OS_II_KA_FEATURES.HasFlag(LicenseDefinitions.OS_II_KA_Features.uC_OSII_Timers))
            {
                var view = new OS2_KA_Timers_View(false);
                view.ViewModelReference = this;
                AwarenessView = view;
            }
            else
            {
                var view = new OS2_KA_Timers_View(true);
                view.ViewModelReference = this;
                AwarenessView = view;
            }

            _rows = new ObservableCollection<OS2_KA_Timer_Row>();
            AwarenessObject_Offsets = new List<OS2_KA_Symbol_Offset>();
            AwarenessObject_RelatedSymbols = new List<string>();

            configuredRowsCount = 0;
            isRowsCountConfigured = false;
        }

        /// <summary>
        /// Does nothing unless the last Start found all required symbols, so a screen with missing
        /// symbols is never restarted.
        /// </summary>
        public void Reset()
        {
            if (isAwarenessObjectReadyToStart)
            {
                Stop();
                Start(Settings, false);
            }
        }

        public UserControl GetView()
        {
            return AwarenessView;
        }

        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
        }

        public void Delete()
        {
        }

        public void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;

            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Expects a path of the form "&lt;name member path&gt;-&lt;row index&gt;-Resolved_String",
        /// as built by AskForPointer. Example: "T.OSTmrName-3-Resolved_String" splits into three
        /// parts and fills row 3. If the member path itself contains '-', the split gives more than
        /// three parts and the reply is ignored. An index beyond the current rows, as after a
        /// shrink, is also ignored.
        /// </summary>
        private void UpdateResolvedString(ControlUpdate update)
        {
            var path = update.Symbol.Path;

            if (path.Contains(Resolved_String))
            {
                var addresses = path.Split('-');

                if (addresses.Length == 3)
                {
                    var offsetOfInterest = addresses[0];

                    var index = int.Parse(addresses[1]);

                    if (index < Rows.Count)
                    {
                        var currentRow = Rows[index];

                        var value = update.Value;
                        var size = update.Symbol.SizeInBytes;
                        var symbolType = update.Symbol.DataType;

                        if (offsetOfInterest.Contains(OSTmrName))
                        {
                            currentRow.Name = value;
                            currentRow.NameSize = size;
                            currentRow.NameType = symbolType;
                            // Setting this stops UpdateRow from requesting the name again on later
                            // table replies.
                            currentRow.IsNameConfigured = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Element i starts at i * Awareness_Object_Size in the table bytes. Example: a size of 40
        /// puts row 2 at bytes 80 to 119. Array.Copy needs the reply to hold at least
        /// configuredRowsCount elements.
        /// </summary>
        private void UpdateAwarenessTable(ControlUpdate update)
        {
            for (var i = 0; i < configuredRowsCount; i++)
            {
                var currentRow = Rows[i];

                var tcbStructure = new byte[Awareness_Object_Size];
                var offsetInArray = (i * Awareness_Object_Size);

                Array.Copy(update.Value, offsetInArray, tcbStructure, 0, Awareness_Object_Size);

                UpdateRow(currentRow, tcbStructure, i);
            }

            // Auto-fit and the visibility update run after the first rows are decoded, so they see
            // real content.
            if (!autoFittedColumns)
            {
                ExecuteAutoFit();

                autoFittedColumns = true;
            }

            if (!setVisibilityStatus)
            {
                setVisibilityStatus = true;

                var view = AwarenessView as OS2_KA_Timers_View;

                view?.SetVisibilityStatus();
            }
        }

        /// <summary>
        /// For each field name, it looks up that field's offset and takes its width: OSPtrSizeValue
        /// for pointers, otherwise the member size. It skips any field whose bytes would run past
        /// the slice. Example with a 40-byte slice: offset 12 and width 4 copy bytes 12 to 15,
        /// while offset 38 and width 4 give 42 &gt; 40, so that field is skipped. A name with no
        /// offset entry is skipped.
        /// </summary>
        private void UpdateRow(OS2_KA_Timer_Row currentRow, byte[] tcbStructure, int index)
        {
            foreach (var relatedSymbol in AwarenessObject_RelatedSymbols)
            {
                var offsetObject = AwarenessObject_Offsets.Find(s => s.SymbolName.Equals(relatedSymbol));

                if (offsetObject == null) continue;

                var offset = offsetObject.Offset;
                var size = (offsetObject.IsPointer) ? OSPtrSizeValue : offsetObject.SymbolSize;
                var symbolType = offsetObject.SymbolType;

                if (offset + size > tcbStructure.Length)
                {
                    continue;
                }

                var dataInOffset = new byte[size];

                Array.Copy(tcbStructure, offset, dataInOffset, 0, size);

                switch (relatedSymbol)
                {
                    // Reads the name pointer only until the name has arrived. BitConverter uses
                    // the host's byte order. Pointer widths other than 2 or 4 send no request.
                    case OSTmrName:
                        {
                            if (!currentRow.IsNameConfigured && _symbolForName != null)
                            {
                                if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                                {
                                    var value = BitConverter.ToUInt16(dataInOffset, 0);

                                    AskForPointer(_symbolForName, value, index);
                                }
                                else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                                {
                                    var value = BitConverter.ToUInt32(dataInOffset, 0);

                                    AskForPointer(_symbolForName, value, index);
                                }
                            }
                        }
                        break;

                    // The remaining fields copy their raw bytes into the row together with their
                    // width and data type, and no value is interpreted here.
                    case OSTmrMatch:
                        {
                            var currentTimerMatch = new byte[size];
                            Array.Copy(tcbStructure, offset, currentTimerMatch, 0, size);

                            currentRow.MatchSize = size;
                            currentRow.MatchType = symbolType;
                            currentRow.Match = currentTimerMatch;
                        }
                        break;

                    case OSTmrOpt:
                        {
                            var currentTimerOption = new byte[size];
                            Array.Copy(tcbStructure, offset, currentTimerOption, 0, size);

                            currentRow.OptionSize = size;
                            currentRow.OptionType = symbolType;
                            currentRow.Option = currentTimerOption;
                        }
                        break;

                    case OSTmrDelay:
                        {
                            var currentDelay = new byte[size];
                            Array.Copy(tcbStructure, offset, currentDelay, 0, size);

                            currentRow.DelaySize = size;
                            currentRow.DelayType = symbolType;
                            currentRow.Delay = currentDelay;
                        }
                        break;

                    case OSTmrPeriod:
                        {
                            var currentPeriod = new byte[size];
                            Array.Copy(tcbStructure, offset, currentPeriod, 0, size);

                            currentRow.PeriodSize = size;
                            currentRow.PeriodType = symbolType;
                            currentRow.Period = currentPeriod;
                        }
                        break;

                    case OSTmrCallback:
                        {
                            var currentCallback = new byte[size];
                            Array.Copy(tcbStructure, offset, currentCallback, 0, size);

                            currentRow.CallbackSize = size;
                            currentRow.CallbackType = symbolType;
                            currentRow.Callback = currentCallback;
                        }
                        break;

                    case OSTmrCallbackArg:
                        {
                            var currentCallbackArg = new byte[size];
                            Array.Copy(tcbStructure, offset, currentCallbackArg, 0, size);

                            currentRow.CallbackArgSize = size;
                            currentRow.CallbackArgType = symbolType;
                            currentRow.CallbackArg = currentCallbackArg;
                        }
                        break;
                }
            }

            // Called after every field of the row has been written.
            currentRow.SetVisibilityVariable();
        }

        /// <summary>
        /// Rebuilds all rows, numbered from 0. Each row gets the OSPtrSizeValue stored at that
        /// moment, which is still 0 if the pointer-width reply has not arrived yet.
        /// </summary>
        private void AddRows(int count)
        {
            Rows.Clear();

            for (var i = 0; i < count; i++)
            {
                Rows.Add(new OS2_KA_Timer_Row(OSPtrSizeValue) { ItemNum = i });
            }

            OnPropertyChanged("Rows");
        }

        /// <summary>
        /// Overload for requests that need an explicit task type and count.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, SymbolsGroup, task, count, null, false, false, true);
        }

        /// <summary>
        /// Plain read request with a count of 0, used for the count, table and pointer width.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, SymbolsGroup, TargetTaskType.TaskType.Read, 0, null, false, false, true);
        }

        private void AskForAwarenessObjectCount()
        {
            SendSymbolsToDataSupervisor(_awareness_Count_Symbol);
        }

        /// <summary>
        /// Element size is requested as a ReadWithCounter task with a count of 1, unlike the other
        /// three.
        /// </summary>
        private void AskForAwarenessObjectSize()
        {
            SendSymbolsToDataSupervisor(_awareness_Size_Symbol, 1, TargetTaskType.TaskType.ReadWithCounter);
        }

        private void AskForAwarenessObjectTable()
        {
            SendSymbolsToDataSupervisor(_awareness_Table_Symbol);
        }

        private void AskForOSPtrSize()
        {
            SendSymbolsToDataSupervisor(_tasks_OSPtrSize_Symmbol);
        }

        /// <summary>
        /// Builds a Reference symbol at the pointer's address, with the address written as
        /// uppercase hex (for example 8192 becomes "2000"). It takes 32 bytes and copies the data
        /// type and target identity from the template. The path suffix carries the row index so the
        /// reply can be matched to its row.
        /// </summary>
        private void AskForPointer(ProbeSymbol symbol, uint memoryAddressFromPointer, int index)
        {
            var symbolForAddress = new ProbeSymbol(SymbolsDefinitions.SymbolType.Reference);

            symbolForAddress.MemoryAddressInHex = memoryAddressFromPointer.ToString(@"X", CultureInfo.InvariantCulture);
            symbolForAddress.SizeInBytes = StringLengthDefaultNumChars;
            symbolForAddress.DataType = symbol.DataType;

            symbolForAddress.Path = symbol.Path +
                "-" +
                index +
                "-" +
                Resolved_String;

            symbolForAddress.Processor_Id = symbol.Processor_Id;
            symbolForAddress.Device_Id = symbol.Device_Id;
            symbolForAddress.SelectedInterface = symbol.SelectedInterface;

            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbolForAddress, this, SymbolsGroup, TargetTaskType.TaskType.ReadWithCounter, 1, null, false, false, true);
        }

        /// <summary>
        /// Offsets are member addresses minus the table's base address. Example: table at 0x1000
        /// and member at 0x1008 give offset 8. The OSTmrName member is also kept as the template
        /// for name requests.
        /// </summary>
        private void InitAwarenessRelatedSymbolsOffsets()
        {
            var mainMemoryAddress = _awareness_Table_Symbol.MemoryAddress;

            // Get members
            foreach (var s in _awareness_Table_Symbol.StructureMembers)
            {
                var offset = s.MemoryAddress - mainMemoryAddress;
                var name = s.Name;
                var size = s.SizeInBytes;
                var type = s.DataType;
                var isPointer = s.IsPointer;

                AwarenessObject_Offsets.Add(new OS2_KA_Symbol_Offset() { Offset = offset, SymbolName = name, SymbolSize = size, SymbolType = type, IsPointer = isPointer });

                if (name.Equals(OSTmrName))
                {
                    _symbolForName = s;
                }
            }
        }

        /// <summary>
        /// Only fields listed here are decoded, even if the structure has other members.
        /// </summary>
        private void InitAwarenessRelatedSymbolsList()
        {
            AwarenessObject_RelatedSymbols.Add(OSTmrName);
            AwarenessObject_RelatedSymbols.Add(OSTmrMatch);
            AwarenessObject_RelatedSymbols.Add(OSTmrOpt);
            AwarenessObject_RelatedSymbols.Add(OSTmrDelay);
            AwarenessObject_RelatedSymbols.Add(OSTmrPeriod);
            AwarenessObject_RelatedSymbols.Add(OSTmrCallback);
            AwarenessObject_RelatedSymbols.Add(OSTmrCallbackArg);
        }

        /// <summary>
        /// A symbol counts as missing when the lookup returns null or an invalid symbol. Each
        /// missing name is added once per first-time start.
        /// </summary>
        private void InitSymbols()
        {
            _awareness_Count_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Count_SymbolName, true, false);
            _awareness_Table_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Table_SymbolName, true, false);
            _awareness_Size_Symbol = AwarenessModel.GetSymbolInformation(AwarenessObject_Size_SymbolName, true, false);
            _tasks_OSPtrSize_Symmbol = AwarenessModel.GetSymbolInformation(OSPtrSize, true, false);

            if (_awareness_Count_Symbol == null || !_awareness_Count_Symbol.IsValid)
            {
                _missingSymbols.Add(AwarenessObject_Count_SymbolName);
            }

            if (_awareness_Table_Symbol == null || !_awareness_Table_Symbol.IsValid)
            {
                _missingSymbols.Add(AwarenessObject_Table_SymbolName);
            }

            if (_awareness_Size_Symbol == null || !_awareness_Size_Symbol.IsValid)
            {
                _missingSymbols.Add(AwarenessObject_Size_SymbolName);
            }

            if (_tasks_OSPtrSize_Symmbol == null || !_tasks_OSPtrSize_Symmbol.IsValid)
            {
                _missingSymbols.Add(OSPtrSize);
            }
        }

        private void HideErrorMessage()
        {
        }

        private void ShowMessageErrorForMissingSymbols(List<string> listOfsMissingSymbols)
        {
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only in DEBUG
        /// builds.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }

        #endregion METHODS
    }
}
