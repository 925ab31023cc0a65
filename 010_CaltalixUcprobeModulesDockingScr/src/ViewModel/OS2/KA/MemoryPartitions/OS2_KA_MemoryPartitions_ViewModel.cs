/*
 * Shows a table of memory partitions read from the target, one row per table entry. Init builds
 * the view, the row collection and the helper; Start looks up the count, table, entry-size and
 * pointer-size symbols. If all four are found, Start records each table member's offset and
 * requests all four reads. Update routes each reply by symbol name or path: the count builds the
 * rows, the size and pointer size set the slicing widths, and the table bytes are cut into one
 * buffer per row. Each entry's name pointer triggers a further string read whose tagged path
 * routes it back to its row.
 */
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA.MemoryPartitions;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Controls;
using System.Linq;
using System.Globalization;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.MemoryPartitions
{
	public class OS2_KA_MemoryPartitions_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
	{
		#region Constructor

		public OS2_KA_MemoryPartitions_ViewModel()
		{
            this.RegisteredName = NamingService.Register( this );
            this.UpdateWhenVisible = true;
		}
        #endregion

		#region Properties
		#region Private
        /// <summary>
        /// Marker appended to the paths of follow-up string reads, so their replies can be told
        /// apart from the table symbols in Update and UpdateResolvedString.
        /// </summary>
        private const string Resolved_String = "Resolved_String";

        /// <summary>
        /// Number of bytes read at a partition's name pointer.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;

        private const string AwarenessObject_Count_SymbolName = "OSMemMax";
        private const string AwarenessObject_Table_SymbolName = "OSMemTbl";
        private const string AwarenessObject_Size_SymbolName = "OSMemSize";

        private const string OSPtrSize = "OSPtrSize";
        private const string OSMemName = "OSMemName";
        private const string OSMemNFree = "OSMemNFree";
        private const string OSMemNBlks = "OSMemNBlks";
        private const string OSMemBlkSize = "OSMemBlkSize";
        private const string OSMemAddr = "OSMemAddr";

        /// <summary>
        /// Names of required symbols not found or invalid; created only by a first-time Start, and
        /// a non-first Start relies on it already existing.
        /// </summary>
        private List<string> _missingSymbols;


        /// <summary>
        /// True only when no required symbol is missing; Reset does nothing while it is false.
        /// </summary>
        private bool isAwarenessObjectReadyToStart;

        
        private ProbeSymbol _awareness_Count_Symbol;
        private ProbeSymbol _awareness_Table_Symbol;
        private ProbeSymbol _awareness_Size_Symbol;
        private ProbeSymbol _symbolForName;
        private ProbeSymbol _tasks_OSPtrSize_Symmbol;

        /// <summary>
        /// Number of table entries to decode, taken from the count symbol; UpdateAwarenessTable
        /// indexes Rows up to this value, so Rows must hold at least this many entries.
        /// </summary>
        private int configuredRowsCount;
        /// <summary>
        /// False until the first count reply after Init or Stop; that reply builds the rows instead
        /// of comparing against them.
        /// </summary>
        private bool isRowsCountConfigured;
        
        /// <summary>
        /// Makes the view's visibility update run only once per start.
        /// </summary>
        private bool setVisibilityStatus;

        private ObservableCollection<OS2_KA_MemPartition_Row> _rows;

        #endregion

        private OS2_KA_UtilMethods UtilMethods
        {
            get;
            set;
        }
        /// <summary>
        /// Offsets of each table member relative to the start of one entry, filled from the table
        /// symbol's structure members.
        /// </summary>
        private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets
        {
            get;
            set;
        }

        /// <summary>
        /// Names of the members UpdateRow decodes, in the order they are processed; members not
        /// listed here keep an offset but are never read.
        /// </summary>
        private List<string> AwarenessObject_RelatedSymbols
        {
            get;
            set;
        }

        /// <summary>
        /// Byte stride of one table entry; each row's buffer is this long.
        /// </summary>
        protected int Awareness_Object_Size
        {
            get;
            set;
        }

        /// <summary>
        /// Pointer width on the target in bytes; used for pointer members instead of their declared
        /// size, and for decoding the name pointer.
        /// </summary>
        protected int OSPtrSizeValue
        {
            get;
            set;
        }

        /// <summary>
        /// Group name under which every read request of this screen is registered.
        /// </summary>
        private string SymbolsGroup
        {
            get
            {
                return this.AwarenessModel.ScreenId + "_MemoryPartitions";
            }
        }

		private bool autoFittedColumns;

		#region Public
        public System.Windows.Controls.UserControl AwarenessView { get; set; }

        public KernelAwarenessPart KernelAwarenessPart
        {
            get { return KernelAwarenessPart.MEMORY_PARTITIONS; }
        }

        public TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get { return TCP_IP_Awareness_Part.IP; }
        }

        public IAwarenessScreen AwarenessModel { get; set; }

        public string AwarenessPartId
        {
            get { return base.RegisteredName; }
        }

        public bool IsEnabled { get; set; }

        private bool ThrowOnInvalidPropertyName
        {
            get;
            set;
        }

        private CommunicationSettings Settings { get; set; }

        public ObservableCollection<OS2_KA_MemPartition_Row> Rows
		{
			get { return _rows; }
		}

		#endregion
		#endregion

		public override string GetObjectPrefix()
		{
            return "OS2_KA_MemoryPartitions";
		}

        public override void Update( ControlUpdate update )
		{
            // Formats the raw value first, because the count, size and pointer-size branches parse
            // the formatted text as a decimal integer.
            update.FormattedValue = Definitions.GetFormattedValue( update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false );

            var symbol = update.Symbol;

            // Branch order matters only for the string replies: they are recognised by the
            // Resolved_String marker in their path, since AskForPointer sets no name on them.
            if ( symbol.Name.Equals( AwarenessObject_Count_SymbolName ) )
			{
                // First count reply: for example a count of 5 creates rows with ItemNum 0 to 4.
                if ( !this.isRowsCountConfigured )
				{
					this.isRowsCountConfigured = true;
                    this.configuredRowsCount = int.Parse( update.FormattedValue.ToString() );

					this.AddRows( this.configuredRowsCount );
				}
				else
				{
                    // Later count replies update the stored count and restart the read cycle when
                    // it no longer matches the rows; Reset calls Stop, which clears
                    // isRowsCountConfigured, so the next count reply rebuilds the rows.
                    int value = int.Parse( update.FormattedValue.ToString() );
					
					if ( value != configuredRowsCount )
					{
						this.configuredRowsCount = value;
					}

					if ( this.Rows.Count != value )
					{
						this.Reset();
					}
				}
			}
            else if ( symbol.Name.Equals( AwarenessObject_Size_SymbolName ) )
            {
                // The entry stride; until it arrives it stays 0, and each row buffer is empty, so
                // no member passes the bounds check in UpdateRow.
                this.Awareness_Object_Size = int.Parse( update.FormattedValue.ToString() );
            }
            else if ( symbol.Name.Equals(OSPtrSize))
            {
                this.OSPtrSizeValue = int.Parse(update.FormattedValue.ToString());
            }
            else if (symbol.Path.Contains(Resolved_String))
            {
                this.UpdateResolvedString(update);
            }
            else if ( symbol.Name.Equals( AwarenessObject_Table_SymbolName ) )
            {
                this.UpdateAwarenessTable(update);
            }
		}

        public void Start(CommunicationSettings settings)
        {
            this.Start( settings, true );
        }

        //Start with settings
        public void Start(CommunicationSettings settings, bool isFirstTime)
        {
			this.Settings = settings;

            // Clearing these lets the next table reply auto-fit the columns and set view
            // visibility again.
            this.autoFittedColumns  = false;
            this.setVisibilityStatus = false;

            this.isAwarenessObjectReadyToStart = false;

            if ( isFirstTime )
			{
				this._missingSymbols = new List<string>();

				this.InitSymbols();
			}

            // Ready only when the last lookup found every required symbol.
            this.isAwarenessObjectReadyToStart = ( !this._missingSymbols.Any() );

			if ( isFirstTime )
			{
                if ( this.isAwarenessObjectReadyToStart )
				{
					// Cleared before rebuilding so that a repeated first-time start does not add
					// duplicate offsets or names.
					this.AwarenessObject_Offsets.Clear();
					this.AwarenessObject_RelatedSymbols.Clear();

                    this.InitAwarenessRelatedSymbolsOffsets();
                    this.InitAwarenessRelatedSymbolsList();

                    this.HideErrorMessage();

                    // Requests go out in the order pointer size, count, entry size, table; each
                    // reply is handled separately in Update.
                    this.AskForOSPtrSize();
                    this.AskForAwarenessObjectCount();
                    this.AskForAwarenessObjectSize();
                    this.AskForAwarenessObjectTable();
				}
				else
				{
                    // With missing symbols no read is requested and the screen stays not ready, so
                    // Reset has no effect.
                    this.ShowMessageErrorForMissingSymbols(this._missingSymbols);
				}
			}
			else
			{
				// Restart path from Reset: only the entry size is requested again, with
				// ReadWithCounter and count 1 as on first start.
				this.AskForAwarenessObjectSize();
			}

            this.UtilMethods.Reset();
        }

        //Stop - job finished
        public void Stop()
        {
            // Clearing the count flag makes the next count reply rebuild the rows from scratch.
            this.autoFittedColumns = false;
			this.configuredRowsCount = 0;
            this.isRowsCountConfigured = false;

            this.setVisibilityStatus = false;
        }

        public void ExecuteAutoFit()
		{
			var view = this.AwarenessView as OS2_KA_MemoryPartitions_View;

			if ( view != null )
			{
				view.AutoFitView();
			}

		}

        public void Init()
        {
            // Builds the view in its limited form when the license flag for memory partitions is
            // absent; in both cases the view keeps a reference back to this object.
            if ( !LicenseDefinitions.LicenseObjects.OS_II_KA_FEATURES.HasFlag( LicenseDefinitions.OS_II_KA_Features.uC_OSII_MemoryPartitions ) )
            {
                this.AwarenessView = new OS2_KA_MemoryPartitions_View( false );
                ((OS2_KA_MemoryPartitions_View)this.AwarenessView).ViewModelReference = this;
            }
            else
            {
                this.AwarenessView = new OS2_KA_MemoryPartitions_View( true );
                ((OS2_KA_MemoryPartitions_View)this.AwarenessView).ViewModelReference = this;
            }

            // Must run before Start, which uses these collections and UtilMethods; AwarenessModel
            // must already be set because the helper takes its symbol lookup.
            this._rows = new ObservableCollection<OS2_KA_MemPartition_Row>();

            this.AwarenessObject_Offsets = new List<OS2_KA_Symbol_Offset>();
            this.AwarenessObject_RelatedSymbols = new List<string>();

            this.configuredRowsCount = 0;
            this.isRowsCountConfigured = false;

            this.UtilMethods = new OS2_KA_UtilMethods( this.AwarenessModel.GetSymbolInformation );
        }

        //Reset - restart job
        public void Reset()
        {
            // Only restarts when a previous start found every symbol; otherwise the call does
            // nothing.
            if ( this.isAwarenessObjectReadyToStart )
            {
                this.Stop();

                this.Start( this.Settings, false );
            }
        }

        public System.Windows.Controls.UserControl GetView()
        {
            return this.AwarenessView;
        }

        public void OnChangedFilepaths( SymbolBrowserGetChangedFilepathsCommandResponse command )
        {
        }

        public void Delete()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged( string propertyName )
        {
            // The handler is copied to a local so that a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if ( handler != null )
            {
                var e = new PropertyChangedEventArgs( propertyName );
                handler( this, e );
            }
        }

        /// <summary>
        /// Handles replies of AskForPointer, whose path is the name member's path, then the row
        /// index, then the marker, joined by '-'.
        /// </summary>
        private void UpdateResolvedString(ControlUpdate update)
        {
            var path = update.Symbol.Path;

            if (path.Contains(Resolved_String))
            {
                var brokenPath = path.Split('-');

                // A path that splits into anything other than three parts is ignored, so a base
                // path containing '-' never updates a row; for example "P-2-Resolved_String"
                // updates row 2.
                if (brokenPath.Length == 3)
                {
                    var symbolName = brokenPath[0];
                    var index = int.Parse(brokenPath[1]);

                    // Replies for an index beyond the current rows are dropped, which happens when
                    // the rows were rebuilt smaller while a read was pending.
                    if (index < this.Rows.Count)
                    {
                        var row = this.Rows[index];

                        var symbolValue = update.Value;
                        var symbolSize = update.Symbol.SizeInBytes;
                        var dataType = update.Symbol.DataType;

                        if (symbolName.Contains(OSMemName))
                        {
                            row.Name = symbolValue;
                            row.NameSize = symbolSize;
                            row.NameType = dataType;
                            // Marks the name as resolved so UpdateRow stops requesting this row's
                            // name pointer.
                            row.IsNameConfigured = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cuts the table reply into entries: with an entry size of 24, row 2 takes bytes 48 to 71
        /// and its address is the table address plus 48. The reply must hold at least
        /// configuredRowsCount times Awareness_Object_Size bytes for the copy to succeed.
        /// </summary>
        private void UpdateAwarenessTable(ControlUpdate update)
        {
            for (var row = 0; row < configuredRowsCount; row++)
            {
                var currentRow = Rows[row];

                var structureBuffer = new byte[Awareness_Object_Size];

                var indexArray = row * Awareness_Object_Size;
                var symbolMemoryAddress = update.Symbol.MemoryAddress + indexArray;

                Array.Copy(update.Value, indexArray, structureBuffer, 0, Awareness_Object_Size);

                UpdateRow(currentRow, structureBuffer, row, symbolMemoryAddress);
            }

            // Auto-fit runs only on the first table reply after each start, not on every refresh.
            if (!this.autoFittedColumns)
            {
                ExecuteAutoFit();

                this.autoFittedColumns = true;
            }

            // The flag is set before calling the view, so visibility is set once per start even if
            // no view is attached.
            if (!setVisibilityStatus)
            {
                this.setVisibilityStatus = true;

                var view = this.AwarenessView as OS2_KA_MemoryPartitions_View;

                if (view != null)
                {
                    view.SetVisibilityStatus();
                }
            }
        }

        /// <summary>
        /// Decodes each listed member from one entry's bytes into the row, using the offsets built
        /// at start.
        /// </summary>
        private void UpdateRow(OS2_KA_MemPartition_Row currentRow, byte[] tcbStructure, int index, long symbolMemoryAddress)
        {
            foreach (var relatedSymbol in this.AwarenessObject_RelatedSymbols)
            {
                var symbol = AwarenessObject_Offsets.Find(s => s.SymbolName.Equals(relatedSymbol));

                if (symbol != null)
                {
                    uint offset = symbol.Offset;

                    // Pointer members take the target pointer width, so before the pointer-size
                    // reply arrives their width is 0 and an empty slice is copied.
                    var symbolSize = symbol.IsPointer ? OSPtrSizeValue : symbol.SymbolSize;

                    var symbolType = symbol.SymbolType;

                    // Members that would run past the entry buffer are skipped; for example a
                    // 2-byte member at offset 16 fits a 24-byte entry and takes bytes 16 and 17.
                    if ((offset + symbolSize) <= tcbStructure.Length)
                    {
                        var symbolValue = new byte[symbolSize];

                        Array.Copy(tcbStructure, offset, symbolValue, 0, symbolSize);

                        switch (relatedSymbol)
                        {
                            case OSMemName:
                               
                                // The name pointer is followed only until the row's name arrives,
                                // and only if the table has a name member.
                                if ( !currentRow.IsNameConfigured && this._symbolForName != null )
                                {
                                    // The pointer bytes are decoded with BitConverter in host byte
                                    // order; with a pointer width other than the two known sizes
                                    // no string read is sent.
                                    if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                                    {
                                        var adressValueInShort = BitConverter.ToUInt16(symbolValue, 0);

                                        this.AskForPointer(this._symbolForName, adressValueInShort, index);
                                    }
                                    else if (OSPtrSizeValue == OS2_KA_UtilMethods.OSPtrSize4_ValueInBytes)
                                    {
                                        var adressValueInInt = BitConverter.ToUInt32(symbolValue, 0);

                                        this.AskForPointer(this._symbolForName, adressValueInInt, index);
                                    }
                                }
                           
                                break;

                            case OSMemNFree:
                                currentRow.NFreeSize = symbolSize;
                                currentRow.NFreeType = symbolType;
                                currentRow.NFree = symbolValue;
                                break;

                            case OSMemNBlks:
                                currentRow.NBlksSize = symbolSize;
                                currentRow.NBlksType = symbolType;
                                currentRow.NBlks = symbolValue;
                                break;

                            case OSMemBlkSize:
                                currentRow.BlkSizeSize = symbolSize;
                                currentRow.BlkSizeType = symbolType;
                                currentRow.BlkSize = symbolValue;
                                break;

                            case OSMemAddr:
                                currentRow.MemAddressSize = symbolSize;
                                currentRow.MemAddressType = symbolType;
                                currentRow.MemAddress = symbolValue;
                                break;
                        }

                    }

                }
            }

            // The entry's own target address, computed in UpdateAwarenessTable from the table
            // address and the row offset.
            currentRow.MemoryAddress = symbolMemoryAddress;

            currentRow.SetVisibilityVariable();
        }

        //View methods
        private void AddRows(int count)
        {
            // Rows are rebuilt from scratch; each new row is given the pointer width known at this
            // moment.
            this._rows.Clear();

            for (int i = 0; i < count; i++)
            {
                this._rows.Add(new OS2_KA_MemPartition_Row( this.OSPtrSizeValue ) {ItemNum = i});
            }

            this.OnPropertyChanged("Rows");
        }

        #region DataService SendSymbols
        /// <summary>
        /// Sends a read with an explicit task type and count; the other overload always uses Read
        /// with count 0.
        /// </summary>
        private void SendSymbolsToDataSupervisor( ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task )
		{
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(
                                    assignedSymbol,
                                    this,
                                    SymbolsGroup,
                                    task,
                                    count,
                                    null,
                                    false,
                                    false,
                                    true );
        }

        private void SendSymbolsToDataSupervisor( ProbeSymbol assignedSymbol )
		{
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(
                                    assignedSymbol,
                                    this,
                                    SymbolsGroup,
                                    TargetTaskType.TaskType.Read ,
                                    0,
                                    null,
                                    false,
                                    false,
                                    true );
		}

        private void AskForAwarenessObjectCount()
        {
        	this.SendSymbolsToDataSupervisor( _awareness_Count_Symbol );
        }

        private void AskForAwarenessObjectSize()
        {
            // The entry size is the only request sent with ReadWithCounter and a count of 1; Start
            // also resends it on every restart.
            this.SendSymbolsToDataSupervisor( _awareness_Size_Symbol, 1, TargetTaskType.TaskType.ReadWithCounter );
		}

        private void AskForAwarenessObjectTable()
        {
			this.SendSymbolsToDataSupervisor( _awareness_Table_Symbol );
		}

        private void AskForOSPtrSize()
        {
            this.SendSymbolsToDataSupervisor(this._tasks_OSPtrSize_Symmbol);
        }
        #endregion

        /// <summary>
        /// Builds a generic symbol at the address read from a name pointer, reading 32 bytes with
        /// the name member's data type and target settings. For row 3 and pointer 0x2000F0, the
        /// address is "2000F0" and the path ends in "-3-Resolved_String", which routes the reply to
        /// UpdateResolvedString.
        /// </summary>
        private void AskForPointer(ProbeSymbol symbol, uint memoryAddressFromPointer, int index)
        {
            var pointerSymbol = new ProbeSymbol(Caltalix.Ucprobe.Symbols.Common.Definition.SymbolsDefinitions.SymbolType.GENERIC)
                                  {
                                      MemoryAddressInHex = memoryAddressFromPointer.ToString("X", CultureInfo.InvariantCulture),
                                      SizeInBytes = StringLengthDefaultNumChars,
                                      DataType = symbol.DataType,
                                      Path = symbol.Path + "-" + index + "-" + Resolved_String,
                                      Processor_Id = symbol.Processor_Id,
                                      Device_Id = symbol.Device_Id,
                                      SelectedInterface = symbol.SelectedInterface
                                  };

            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(
                                    pointerSymbol,
                                    this,
                                    SymbolsGroup,
                                    TargetTaskType.TaskType.ReadWithCounter,
                                    1,
                                    null,
                                    false,
                                    false,
                                    true );
        }

		/// <summary>
		/// Offsets are measured from the table symbol's own address, i.e. the start of the first
		/// entry: a member at 0x20000108 in a table at 0x20000100 gets offset 8, which then applies
		/// to every entry's buffer.
		/// </summary>
		private void InitAwarenessRelatedSymbolsOffsets()
        {
			uint firstSymbolMemoryAddress = this._awareness_Table_Symbol.MemoryAddress;

			foreach (var moduleSymbol in this._awareness_Table_Symbol.StructureMembers)
			{
			    uint absoluteOffset = moduleSymbol.MemoryAddress - firstSymbolMemoryAddress;

                string symbolName = moduleSymbol.Name;
			    int symbolSize = moduleSymbol.SizeInBytes;
			    string symbolType = moduleSymbol.DataType;

                bool isPointer = moduleSymbol.IsPointer;

                this.AwarenessObject_Offsets.Add(new OS2_KA_Symbol_Offset()
                {
                    Offset = absoluteOffset,
                    SymbolName = symbolName,
                    SymbolSize = symbolSize,
                    SymbolType = symbolType,
                    IsPointer = isPointer
                });

                // Keeps the name member for AskForPointer; if the structure has no such member it
                // stays null and names are never requested.
                if (symbolName.Equals(OSMemName))
                {
                    this._symbolForName = moduleSymbol;
                }
			}
		}

		/// <summary>
		/// The order here is the order in which UpdateRow decodes the members of each entry.
		/// </summary>
		private void InitAwarenessRelatedSymbolsList()
        {
            this.AwarenessObject_RelatedSymbols.Add(OSMemName);
            this.AwarenessObject_RelatedSymbols.Add(OSMemNFree);
            this.AwarenessObject_RelatedSymbols.Add(OSMemNBlks);
            this.AwarenessObject_RelatedSymbols.Add(OSMemBlkSize);
            this.AwarenessObject_RelatedSymbols.Add(OSMemAddr);
		}

        /// <summary>
        /// A symbol counts as missing when the lookup returns null or an invalid symbol; Start
        /// treats any missing name as not ready to read.
        /// </summary>
        private void InitSymbols()
        {
            this._awareness_Count_Symbol = this.AwarenessModel.GetSymbolInformation( AwarenessObject_Count_SymbolName, true, false );
            this._awareness_Table_Symbol = this.AwarenessModel.GetSymbolInformation( AwarenessObject_Table_SymbolName, true, false );
            this._awareness_Size_Symbol = this.AwarenessModel.GetSymbolInformation( AwarenessObject_Size_SymbolName, true, false );
            this._tasks_OSPtrSize_Symmbol = this.AwarenessModel.GetSymbolInformation(OSPtrSize, true, false);

            if ( this._awareness_Count_Symbol == null || !this._awareness_Count_Symbol.IsValid )
            {
                this._missingSymbols.Add(AwarenessObject_Count_SymbolName);
            }

            if (this._awareness_Table_Symbol == null || !this._awareness_Table_Symbol.IsValid)
            {
                this._missingSymbols.Add(AwarenessObject_Table_SymbolName);
            }

            if (this._awareness_Size_Symbol == null || !this._awareness_Size_Symbol.IsValid)
            {
                this._missingSymbols.Add(AwarenessObject_Size_SymbolName);
            }

            if (this._tasks_OSPtrSize_Symmbol == null || !this._tasks_OSPtrSize_Symmbol.IsValid)
            {
                this._missingSymbols.Add(OSPtrSize);
            }
        }

		#region Functions for Update UI Message

        private void HideErrorMessage()
        {
        }

		private void ShowMessageErrorForMissingSymbols( List<string> listOfsMissingSymbols )
		{
        }

		#endregion

		#region New methods
		/// <summary>
		/// Calls are compiled only in DEBUG builds; a property name unknown to TypeDescriptor
		/// throws only when ThrowOnInvalidPropertyName is set, and otherwise passes silently.
		/// </summary>
		[Conditional("DEBUG")]
		[DebuggerStepThrough]
		private void VerifyPropertyName( string propertyName )
		{
			if ( TypeDescriptor.GetProperties( this )[propertyName] == null )
			{
				string msg = "Invalid property name: " + propertyName;

				if ( ThrowOnInvalidPropertyName )
				{
					throw new Exception( msg );
				}
			}
		}
		#endregion
	}
}
