namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.ViewModel
{
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using Caltalix.Ucprobe.Common.Settings;
    using Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.Models;
    using Caltalix.Ucprobe.Infrastructure.Model;
    using Caltalix.Ucprobe.Infrastructure.Model.Common;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
    using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
    using Caltalix.Ucprobe.Symbols.Common.Definition;
    using Caltalix.Ucprobe.Controls.CustomControls.Writable.uCTrace.Trigger.View;
    using System.Threading;
    using TaskType = Caltalix.Ucprobe.Common.Definitions.TargetTaskType.TaskType;

    /// <summary>
    /// View model of the uC/Trace trigger control.
    /// </summary>
    internal class TriggerViewModel : IControlViewModel
    {
        #region public members

        /// <summary>
        /// uCTrace Trigger control's Path to the the Tracealyzer's 'Recordings folder'.
        /// </summary>
        public const string UcTraceRecordingsDir = "Tracealyzer for uC-OS-III-Traces\\uC-Probe";

        public static string ContextMenuItemSelected;

        /// <summary>
        /// Gets the uCTrace executable path.
        /// </summary>
        public static string UcTraceExe;

        /// <summary>
        /// Working directory.
        /// </summary>
        public static string WorkingDir;
        #endregion

        #region private members

        private const string uCTrace_Executable_Name = "TzForuC-OS-III.exe";
        private const string uCTrace_Registry_Key = "SYSTEM\\CurrentControlSet\\Control\\Session Manager\\Environment\\";
        private const string uCTrace_Registry_Key_InstallDirectory = "UCTRACE_INSTALL_DIR";
        private const string ValueIndicator = "Trigger";
        private const string EventAggregatorRequesterId = "TriggerViewModel";
        #endregion

        /// <summary>
        /// Name of trigger variable used by uC/uCTrace
        /// </summary>
        private const string TraceTrigs_Name_New = "OSTraceTrigs";

        /// <summary>
        /// Name of trigger variable used by uC/uCTrace versions previous to 3.6 RC1
        /// </summary>
        private const string TraceTrigs_Name_Old = "TraceTrigs";
        private const string Qty_Name = ".Qty";
        private const string RecorderData_Name = "RecorderData";
        private const string Status_Probe_Name = ".Status.Probe";
        private const string Status_Target_Name = ".Status.Target";
        private const string Trig_Name = ".Trig";
        private const string MaxNbrFiles_Name = "MaxNbrFiles";
        private const string ID_Name = "ID";
        private const string NamePtr_Name = "NamePtr";
        private const string Armed_Name = "Armed";
        private const string Status_Name = "Status";
        private const string OsDbgVersionNbrSymbolName = "OSDbg_VersionNbr";

        /// <summary>
        /// Represents the minimum version necessary for prohibiting recursive trigger arming in the targets.
        /// </summary>
        private const int VersionToCheck = 30600;

        private int recordingRowIndex;

        /// <summary>
        /// Table containing trigger definitions.
        /// </summary>
        public static TraceTriggersTable Table = new TraceTriggersTable();

        /// <summary>
        /// Indicates wether or not the trigger table is populated.
        /// </summary>
        private volatile bool isTablePopulated;

        /// <summary>
        /// Indicates wether or not the control is running.
        /// </summary>
        private volatile bool isRunning;

        /// <summary>
        /// Number of max files symbol used for getting the symbol's instance related information(according to type).
        /// </summary>         
        private ProbeSymbol Base_TraceTrigs_Trig_MaxNbrFiles;

        /// <summary>
        /// ID symbol used for getting the symbol's instance related information(according to type).
        /// </summary>
        private ProbeSymbol Base_TraceTrigs_Trig_ID;

        /// <summary>
        /// NamePtr symbol used for getting the symbol's instance related information(according to type).
        /// </summary>
        private ProbeSymbol Base_TraceTrigs_Trig_NamePtr;

        /// <summary>
        /// Armed symbol used for getting the symbol's instance related information(according to type).
        /// </summary>
        private ProbeSymbol Base_TraceTrigs_Trig_Armed;

        /// <summary>
        /// Status symbol used for getting the symbol's instance related information(according to type).
        /// </summary>
        private ProbeSymbol Base_TraceTrigs_Trig_Status;

        /// <summary>
        /// OSDbg_VersionNbr symbol used for specifying trigger variable used by uC/uCTrace
        /// </summary>
        private ProbeSymbol oSDbgVersionNbrSymbol;

        private ControlPriority priority = ControlPriority.Low;

        /// <summary>
        /// Initializes the <see cref="TriggerViewModel"/> class.
        /// </summary>
        static TriggerViewModel()
        {
            // The install directory is read without expanding environment names. If OpenSubKey
            // returns null, this throws, and the type initializer fails.
            object registryTraceRecUpdater = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(uCTrace_Registry_Key).GetValue(uCTrace_Registry_Key_InstallDirectory, string.Empty, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
            if (registryTraceRecUpdater != null)
            {
                string ucTraceCombinedString = registryTraceRecUpdater.ToString() + "\\" + uCTrace_Executable_Name;
                if (System.IO.File.Exists(ucTraceCombinedString))
                {
                    TriggerViewModel.UcTraceExe = ucTraceCombinedString;
                }
            }

            // Recordings are stored under the user's Documents folder, in UcTraceRecordingsDir,
            // with one subfolder per trigger ID.
            WorkingDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// Starts the control.
        /// </summary>
        /// <param name="settingsType">Type of settings.</param>
        public override void Start(SettingsType settingsType)
        {
            Table.Rows.Clear();
            isRunning = true;         
            // OSDbg_VersionNbr decides between the old and new TraceTrigs names. The table symbols
            // are resolved only after its value arrives in Update. If the symbol cannot be found,
            // the resolution happens right away using the version number already stored.
            oSDbgVersionNbrSymbol = ControlModel.GetNode().GetSymbolInformationCommand(OsDbgVersionNbrSymbolName, true, false);
            if (!oSDbgVersionNbrSymbol.MemoryAddressInHex.Equals("N/A"))
            {
                this.PerformReadWithCounter(oSDbgVersionNbrSymbol, 1);
            }
            else
            {
                StartRecordingData();
            }
        }

        /// <summary>
        /// Stops the control from running.
        /// </summary>
        public override void Stop()
        {
            isTablePopulated = false;
            isRunning = false;
            ((this.ControlView as TriggerView).errorTriggerControl1).Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Updates the control with the specified update.
        /// </summary>
        /// <param name="update">The update.</param>
        public override void Update(ControlUpdate update)
        {
            // A value that does not parse as a number leaves the version unset, and recording
            // never starts for this run.
            if (update.Symbol.Path.Equals(OsDbgVersionNbrSymbolName))
            {
                update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);
                double result;
                if (double.TryParse(update.FormattedValue.ToString(), out result))
                {
                    Definitions.OSDbg_VersionNumber = result;
                    StartRecordingData();
                }
            }
            else
            {
                string currentTraceTrigsName = GetCurrent_TraceTrigsName();
                if (update.Symbol.Path.Equals(TriggerViewModel.Table.TraceTrigs_Qty.Symbol.Path))
                {
                    //On_TraceTrigs_Qty_ValueRead does the initial Start() reads.
                    On_TraceTrigs_Qty_ValueRead(update.Value);
                }
                else if (update.Symbol.Path.StartsWith(currentTraceTrigsName + "_Trig_Armed_"))
                {
                    if (!isTablePopulated)
                    {
                        return;
                    }
                    int index = this.GetIndexFromFullPath(update.Symbol.Path);
                    bool isArmed = update.Value[0] == 1 ? true : false;
                    // Writing only when the value changes avoids needless UI refreshes.
                    if (TriggerViewModel.Table.Rows != null && TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_Armed.Valor != isArmed)
                    {
                        TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_Armed.Valor = isArmed;
                    }
                }
                else if (update.Symbol.Path.StartsWith(currentTraceTrigsName + "_Trig_Status_"))
                {
                    int index = this.GetIndexFromFullPath(update.Symbol.Path);
                    this.On_TraceTrigs_Trig_Status_ValueRead(update.Value, index);
                }
                else if (update.Symbol.Path.Equals(currentTraceTrigsName + Status_Target_Name))
                {
                    // The target status accepts only 0, 1 or 2; any other byte throws.
                    switch (update.Value[0])
                    {
                        case 0:
                            if (TriggerViewModel.Table.TraceTrigs_Status_Target.Valor == EpStatus.TRACE_TRIG_STATUS_EP_IDLE)
                            {
                                break;
                            }
                            TriggerViewModel.Table.TraceTrigs_Status_Target.Valor = EpStatus.TRACE_TRIG_STATUS_EP_IDLE;
                            break;
                        case 1:
                            if (TriggerViewModel.Table.TraceTrigs_Status_Target.Valor == EpStatus.TRACE_TRIG_STATUS_EP_BUSY)
                            {
                                break;
                            }
                            TriggerViewModel.Table.TraceTrigs_Status_Target.Valor = EpStatus.TRACE_TRIG_STATUS_EP_BUSY;
                            break;
                        case 2:
                            if (TriggerViewModel.Table.TraceTrigs_Status_Target.Valor == EpStatus.TRACE_TRIG_STATUS_EP_READY)
                            {
                                break;
                            }
                            TriggerViewModel.Table.TraceTrigs_Status_Target.Valor = EpStatus.TRACE_TRIG_STATUS_EP_READY;
                            break;
                        default:
                            throw new Exception("");
                    }
                }
                else if (update.Symbol.Path.Equals(RecorderData_Name))
                {
                    byte[] binData = update.Value;

                    //Write the recording to a binary file for uCTrace.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        // This runs on a worker thread and reads recordingRowIndex and
                        // Archives.Last() when it executes, not when the data arrived. The probe
                        // status is set to 2 immediately after the task is queued, without waiting
                        // for the write to finish.
                        string directory = WorkingDir + "\\" + UcTraceRecordingsDir + "\\" + Table.Rows[recordingRowIndex].TraceTrigs_Trig_ID.Valor;
                        if (!System.IO.Directory.Exists(directory))
                        {
                            System.IO.Directory.CreateDirectory(directory);
                        }
                        string path = directory + "\\" + Table.Rows[recordingRowIndex].Archives.Last();
                        System.IO.File.WriteAllBytes(path, binData);
                    });
                    // Probe status 2 is the same value written in
                    // On_TraceTrigs_Trig_NamePtr_ValueRead when the table becomes populated.
                    this.PerformWrite(TriggerViewModel.Table.TraceTrigs_Status_Probe.Symbol, new byte[] { 2 });
                }
                else if (update.Symbol.Path.StartsWith(currentTraceTrigsName + "_Trig_NamePtr_"))
                {
                    int index = this.GetIndexFromFullPath(update.Symbol.Path);

                    //Updates the name in the table.
                    this.On_TraceTrigs_Trig_NamePtr_ValueRead(update.Value, index);
                }
                else if (update.Symbol.Path.StartsWith(currentTraceTrigsName + "_Trig_MaxNbrFiles_"))
                {
                    int index = this.GetIndexFromFullPath(update.Symbol.Path);
                    Table.Rows[index].TraceTrigs_Trig_MaxNbrFiles.Valor = (int)update.Value[0];
                }
                else if (update.Symbol.Path.StartsWith(currentTraceTrigsName + "_Trig_ID_"))
                {
                    int index = this.GetIndexFromFullPath(update.Symbol.Path);
                    // The ID is taken from the first two bytes of the reply. Any files already in
                    // this trigger's recordings folder are then loaded into Archives, so they sit
                    // before the names of new downloads.
                    Table.Rows[index].TraceTrigs_Trig_ID.Valor = BitConverter.ToUInt16(update.Value, 0);

                    //Recordings folder of this trigger.
                    string directory = WorkingDir + "\\" + UcTraceRecordingsDir + "\\" + Table.Rows[index].TraceTrigs_Trig_ID.Valor;
                    if (System.IO.Directory.Exists(directory))
                    {
                        //GET UCTRACE RECORDINGS' ARCHIVES
                        string[] dirFiles = System.IO.Directory.GetFiles(directory);
                        foreach (var file in dirFiles)
                        {
                            string onlyFileName = System.IO.Path.GetFileName(file);
                            Table.Rows[index].Archives.Add(onlyFileName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the 'recording' process.
        /// </summary>
        private void StartRecordingData()
        {
            CustomDiagramNode controlNodeTemp = this.ControlModel.GetNode();
            if (controlNodeTemp != null)
            {
                string currentTraceTrigsName = GetCurrent_TraceTrigsName();

                //Get quantity symbol information.
                TriggerViewModel.Table.TraceTrigs_Qty.Symbol = controlNodeTemp.GetSymbolInformationCommand(currentTraceTrigsName + Qty_Name, true, false);

                //Get RecorderData symbol information.
                TriggerViewModel.Table.RecorderData.Symbol = controlNodeTemp.GetSymbolInformationCommand(RecorderData_Name, true, false);

                //Get ProbeStatus symbol information.
                TriggerViewModel.Table.TraceTrigs_Status_Probe.Symbol = controlNodeTemp.GetSymbolInformationCommand(currentTraceTrigsName + Status_Probe_Name, true, false);

                //Get TargetStatus symbol information.
                TriggerViewModel.Table.TraceTrigs_Status_Target.Symbol = controlNodeTemp.GetSymbolInformationCommand(currentTraceTrigsName + Status_Target_Name, true, false);

                //Get SizeOf TraceTrigs.Trig symbol information.             
                ProbeSymbol TraceTrigs_Trig = controlNodeTemp.GetSymbolInformationCommand(currentTraceTrigsName + Trig_Name, true, false);
                if (!TraceTrigs_Trig.MemoryAddressInHex.Equals("N/A"))
                {
                    TriggerViewModel.Table.SizeOf_TraceTrigs_Trig.Symbol = TraceTrigs_Trig;
                    TriggerViewModel.Table.SizeOf_TraceTrigs_Trig.Valor = TraceTrigs_Trig.SizeInBytes;
                    Base_TraceTrigs_Trig_MaxNbrFiles = Definitions.GetSymbolFromStructureMembers(TraceTrigs_Trig, MaxNbrFiles_Name);
                    Base_TraceTrigs_Trig_ID = Definitions.GetSymbolFromStructureMembers(TraceTrigs_Trig, ID_Name);
                    Base_TraceTrigs_Trig_NamePtr = Definitions.GetSymbolFromStructureMembers(TraceTrigs_Trig, NamePtr_Name);
                    Base_TraceTrigs_Trig_Armed = Definitions.GetSymbolFromStructureMembers(TraceTrigs_Trig, Armed_Name);
                    Base_TraceTrigs_Trig_Status = Definitions.GetSymbolFromStructureMembers(TraceTrigs_Trig, Status_Name);
                }

                //Verify if there's any symbol missing.
                if (new ProbeSymbol[]{
                    TriggerViewModel.Table.TraceTrigs_Qty.Symbol,
                    TriggerViewModel.Table.RecorderData.Symbol,
                    TriggerViewModel.Table.TraceTrigs_Status_Probe.Symbol,
                    TriggerViewModel.Table.TraceTrigs_Status_Target.Symbol,
                    TriggerViewModel.Table.SizeOf_TraceTrigs_Trig.Symbol,
                    Base_TraceTrigs_Trig_MaxNbrFiles,
                    Base_TraceTrigs_Trig_ID,
                    Base_TraceTrigs_Trig_NamePtr,
                    Base_TraceTrigs_Trig_Armed,
                    Base_TraceTrigs_Trig_Status
                        }.Any(x=>x == null || string.IsNullOrEmpty(x.MemoryAddressInHex) || 
                        System.Text.RegularExpressions.Regex.Match(x.MemoryAddressInHex,"(?i)n/a").Success))
                {
                    //Show the error indicator if there's any symbol missing.
                    ((this.ControlView as TriggerView).errorTriggerControl1).Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    //Infinite readings when not a particular ArmStatus (Armed, Recording or Ready).
                    System.Threading.Tasks.Task.Factory.StartNew(this.PerformReads);

                    //Kick-off the first trigger row readings.
                    this.PerformReadWithCounter(TriggerViewModel.Table.TraceTrigs_Qty, 1);
                }
            }
        }

        /// <summary>
        /// Gets the XML structure of the control contained in the .prb file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isSaveAsCall">if set to <c>true</c> [is save ass call].</param>
        /// <returns>The XML structure of the control.</returns>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            XElement controlXml = new XElement("content");
            XElement definitionsXml = new XElement("definitions");
            controlXml.SetAttributeValue("ControlType", this.ControlModel.ControlType);
            controlXml.SetAttributeValue("Type", this.ControlModel.SpecifigControlType);
            definitionsXml.SetAttributeValue("Width", this.ControlView.Width);
            definitionsXml.SetAttributeValue("Height", this.ControlView.Height);
            definitionsXml.SetAttributeValue("NumberOfRows", TriggerViewModel.Table.Rows.Count);
            for (int i = 0; i < TriggerViewModel.Table.Rows.Count; i++)
            {
                //Definitions
                definitionsXml.SetAttributeValue("TraceTrigs_Trig_Armed_" + i, TriggerViewModel.Table.Rows[i].TraceTrigs_Trig_Armed.Valor);
                definitionsXml.SetAttributeValue("TraceTrigs_Trig_ID_" + i, TriggerViewModel.Table.Rows[i].TraceTrigs_Trig_ID.Valor);
                definitionsXml.SetAttributeValue("TraceTrigs_Trig_MaxNbrFiles_" + i, TriggerViewModel.Table.Rows[i].TraceTrigs_Trig_MaxNbrFiles.Valor);
                definitionsXml.SetAttributeValue("TraceTrigs_Trig_NamePtr_" + i, TriggerViewModel.Table.Rows[i].TraceTrigs_Trig_NamePtr.Valor);
                definitionsXml.SetAttributeValue("TraceTrigs_Trig_Status_" + i, TriggerViewModel.Table.Rows[i].TraceTrigs_Trig_Status.Valor);
            }
            controlXml.Add(definitionsXml);
            return controlXml;
        }

        /// <summary>
        /// Performs a specified symbol write.
        /// </summary>
        public void PerformWrite(ProbeSymbol assignedSymbol, byte[] valueToWrite)
        {
            //Send to the symbol browser to be sent to the communications execution
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, this.ControlModel.GetNode().ScreenId, TaskType.Write, 0, valueToWrite, false, false, true);
        }

        /// <summary>
        /// Performs a specified symbol read.
        /// </summary>
        private void PerformReads()
        {
            // The loop waits for the table to be populated, but exits if the control is stopped
            // first.
            while (!this.isTablePopulated)
            {
                if (!this.isRunning)
                {
                    return;
                }
                System.Threading.Thread.Sleep((int)this.priority);
            }
            while (this.isRunning)
            {
                foreach (TraceTrigger trace in Table.Rows)
                {
                    this.PerformReadWithCounter(trace.TraceTrigs_Trig_Status, 1);
                    System.Threading.Thread.Sleep(10);
                    this.PerformReadWithCounter(trace.TraceTrigs_Trig_Armed, 1);
                    System.Threading.Thread.Sleep(10);
                }
                this.PerformReadWithCounter(TriggerViewModel.Table.TraceTrigs_Status_Target, 1);

                System.Threading.Thread.Sleep(10);
                // The priority value is used as the extra sleep in milliseconds. Polling switches
                // to the Midium delay while any trigger is armed, and to Low otherwise.
                System.Threading.Thread.Sleep((int)this.priority);

                if (TriggerViewModel.Table.Rows.Where(x => x.TraceTrigs_Trig_Armed.Valor == true).FirstOrDefault() != null)
                {
                    this.priority = ControlPriority.Midium;
                }
                else
                {
                    this.priority = ControlPriority.Low;
                }
            }

        }

        /// <summary>
        /// Reads a trigger element dinamically with a counter of number of elements. Int Overload.
        /// </summary>
        /// <param name="triggerSymbol">Symbol to read the value from.</param>
        /// <param name="count">Number of elements to read.</param>
        private void PerformReadWithCounter(TriggerSymbol<EpStatus> triggerSymbol, int count)
        {
            this.PerformReadWithCounter(triggerSymbol.Symbol, count);
        }

        /// <summary>
        /// Reads a trigger element dinamically with a counter of number of elements. Int Overload.
        /// </summary>
        /// <param name="triggerSymbol">Symbol to read the value from.</param>
        /// <param name="count">Number of elements to read.</param>
        private void PerformReadWithCounter(TriggerSymbol<int> triggerSymbol, int count)
        {
            this.PerformReadWithCounter(triggerSymbol.Symbol, count);
        }

        /// <summary>
        /// Reads a trigger element dinamically with a counter of number of elements. String Overload.
        /// </summary>
        /// <param name="triggerSymbol">Symbol instance to read the value from.</param>
        /// <param name="count">Number of elements to read.</param>
        private void PerformReadWithCounter(TriggerSymbol<string> triggerSymbol, int count)
        {
            this.PerformReadWithCounter(triggerSymbol.Symbol, count);
        }

        /// <summary>
        /// Reads a trigger element dinamically with a counter of number of elements. Byte array Overload.
        /// </summary>
        /// <param name="triggerSymbol">Symbol instance to read the value from.</param>
        /// <param name="count">Number of elements to read.</param>
        private void PerformReadWithCounter(TriggerSymbol<byte[]> triggerSymbol, int count)
        {
            this.PerformReadWithCounter(triggerSymbol.Symbol, count);
        }

        /// <summary>
        /// Reads a trigger element dinamically with a counter of number of elements. Bool Overload.
        /// </summary>
        /// <param name="triggerSymbol">Symbol instance to read the value from.</param>
        /// <param name="count">Number of elements to read.</param>
        private void PerformReadWithCounter(TriggerSymbol<bool> triggerSymbol, int count)
        {
            this.PerformReadWithCounter(triggerSymbol.Symbol, count);
        }

        /// <summary>
        /// Reads a trigger element dinamically with a counter of number of elements. TriggerStatus Overload.
        /// </summary>
        /// <param name="triggerSymbol">Symbol instance to read the value from.</param>
        /// <param name="count">Number of elements to read.</param>
        private void PerformReadWithCounter(TriggerSymbol<TriggerStatus> triggerSymbol, int count)
        {
            this.PerformReadWithCounter(triggerSymbol.Symbol, count);
        }


        /// <summary>
        /// Performs a specified symbol read w/counter.
        /// </summary>
        private void PerformReadWithCounter(ProbeSymbol assignedSymbol, int count)
        {
            //Send to the symbol browser to be sent to the communications execution
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, this.ControlModel.GetNode().ScreenId, TaskType.ReadWithCounter, count, null, false, false, true);
        }

        /// <summary>
        /// Gets the index from full path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>The index out of a full symbol path.</returns>
        private int GetIndexFromFullPath(string path)
        {
            try
            {
                string[] pathArray = path.Split('_');
                if (pathArray.Length > 0)
                {
                    int index;
                    // The index comes from the last '_' segment with its brackets trimmed.
                    // Example: "OSTraceTrigs_Trig_ID_[3]" gives 3. Anything that does not parse
                    // maps to row 0.
                    if (int.TryParse(pathArray[pathArray.Length - 1].Trim('[', ']'), out index))
                    {
                        return index;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        #region OnValueRead methods

        /// <summary>
        /// Handles the OnValueRead event of the TraceTrigs_Trig_Status.
        /// </summary>
        /// <param name="valRead">The value read.</param>
        /// <param name="index">The row index.</param>
        private void On_TraceTrigs_Trig_Status_ValueRead(byte[] valRead, int index)
        {
            if (!isTablePopulated)
            {
                return;
            }

            //1. Compare status changes.
            TriggerStatus valReadEp = TriggerStatus.DISARMED;
            // The trigger status accepts only 0 to 4; any other byte throws.
            switch (valRead[0])
            {
                case 0:
                    valReadEp = TriggerStatus.DISARMED;
                    break;
                case 1:
                    valReadEp = TriggerStatus.ARMED;
                    break;
                case 2:
                    valReadEp = TriggerStatus.RECORDING;
                    break;
                case 3:
                    valReadEp = TriggerStatus.READY;
                    break;
                case 4:
                    valReadEp = TriggerStatus.IGNORED;
                    break;
                default:
                    throw new Exception();
            }

            //2. Update UI just when a a status change (BitmapEffect frustrates UI)
            if (TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_Status.Valor != valReadEp)
            {
                TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_Status.Valor = valReadEp;
            }

            //3. Check if a recording is step up to be retrieved.
            if (valReadEp == TriggerStatus.READY && TriggerViewModel.Table.TraceTrigs_Status_Target.Valor == EpStatus.TRACE_TRIG_STATUS_EP_READY)
            {
                //We want to read the recording that is ready!
                TriggerViewModel.Table.Rows[index].RecordingsCtr++;

                //3.a. Alert the GUI about what is about to happen ('Recording in progress...').
                TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_Status.Valor = TriggerStatus.RECORDING;

                //3.b Disarm the trigger once the max number of recordings is reached.
                if (TriggerViewModel.Table.Rows[index].RecordingsCtr >= TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_MaxNbrFiles.Valor)
                {
                    this.PerformWrite(TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_Armed.Symbol, new byte[] { 0 });
                }
                this.PerformWrite(TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_Status.Symbol, new byte[] { 0x01 });

                //3.c Get RecorderData data (Trigname is treated for characters that might invalidate folder naming).
                string fileName = Table.Rows[index].TraceTrigs_Trig_NamePtr.Valor;
                string invalidPathChars = new string(System.IO.Path.GetInvalidFileNameChars()) + new string(System.IO.Path.GetInvalidPathChars());
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(string.Format("[{0}]", System.Text.RegularExpressions.Regex.Escape(invalidPathChars)));
                // Characters that are invalid in file or path names are removed from the trigger
                // name before it is used in the file name.
                fileName = r.Replace(fileName, "");

                DateTime dt = DateTime.Now;
                string val = (dt.Millisecond / 1000d).ToString(System.Globalization.CultureInfo.InvariantCulture) + "000";
                // The fraction of a second is written as three digits. Example: 45 ms gives 0.045
                // plus "000", which is "0.045000". Removing the leading "0." leaves "045000", and
                // its first three characters are "045". At 0 ms the value is "0000", the "^0\."
                // pattern does not match, and the result is "000". The trailing "000" makes sure
                // Substring(0, 3) always has at least three characters.
                TriggerViewModel.Table.Rows[index].Archives.Add(String.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6} {7}.bin",
                    dt.Year,
                    dt.Month.ToString().Length != 1 ? dt.Month.ToString() : "0" + dt.Month,
                    dt.Day.ToString().Length != 1 ? dt.Day.ToString() : "0" + dt.Day,
                    dt.Hour.ToString().Length != 1 ? dt.Hour.ToString() : "0" + dt.Hour,
                    dt.Minute.ToString().Length != 1 ? dt.Minute.ToString() : "0" + dt.Minute,
                    dt.Second.ToString().Length != 1 ? dt.Second.ToString() : "0" + dt.Second,
                    System.Text.RegularExpressions.Regex.Replace(val, @"^0\.", "").Replace(".", "").Substring(0, 3),
                    fileName));

                // The file write for RecorderData uses this index together with the last archive
                // name added above. Only one download should be in flight at a time; a second
                // READY arriving first would redirect the file.
                this.recordingRowIndex = index;
                this.PerformReadWithCounter(TriggerViewModel.Table.RecorderData, 1);
            }
        }

        /// <summary>
        /// Handles the OnValueRead event of the TraceTrigs_Qty.
        /// </summary>
        /// <param name="valueRead">Instantiates each Trig elements.</param>
        private void On_TraceTrigs_Qty_ValueRead(byte[] valueRead)
        {
            //0. Set solved TraceTrigs_Qty symbol.
            Byte value = valueRead[0];
            TriggerViewModel.Table.TraceTrigs_Qty.Valor = valueRead[0];
            string currentTraceTrigsName = GetCurrent_TraceTrigsName();

            //1. Setup table.
            TriggerViewModel.Table.Rows.Clear();
            // The quantity is a single byte, so there are at most 255 rows. Rows are rebuilt from
            // scratch on every Qty read.
            for (int j = 0; j < value; j++)
            {
                // Each trigger's fields lie at a fixed offset from trigger 0. The offset is the
                // row index times the size of one Trig element. Example: with a 24-byte element,
                // row 2's fields are read 48 bytes past the base addresses taken in
                // StartRecordingData.
                int posebyte = j * Table.SizeOf_TraceTrigs_Trig.Valor;
                TraceTrigger Trigs_i = new TraceTrigger
                {
                    TraceTrigs_Trig_MaxNbrFiles = new TriggerSymbol<int>()
                    {
                        Symbol = new ProbeSymbol(
                            Base_TraceTrigs_Trig_MaxNbrFiles.SizeInBytes,
                            (Base_TraceTrigs_Trig_MaxNbrFiles.MemoryAddress + posebyte).ToString("X"),
                            Base_TraceTrigs_Trig_MaxNbrFiles.DataType,
                            SymbolsDefinitions.SymbolType.VariablePollableAddress,
                            (Base_TraceTrigs_Trig_MaxNbrFiles.IsArray))
                        {
                            Processor_Id = Base_TraceTrigs_Trig_MaxNbrFiles.Processor_Id,
                            Device_Id = Base_TraceTrigs_Trig_MaxNbrFiles.Device_Id,
                            SelectedInterface = Base_TraceTrigs_Trig_MaxNbrFiles.SelectedInterface
                        }
                    }
                };
                Trigs_i.TraceTrigs_Trig_MaxNbrFiles.Symbol.Name = "MaxNbrFiles_" + "[" + j + "]";
                // The path ends in "_[j]" so that GetIndexFromFullPath can recover j by splitting
                // on '_' and trimming the brackets. Update also routes on the
                // "<name>_Trig_MaxNbrFiles_" prefix, so the path and the prefix checks in Update
                // must stay in step.
                Trigs_i.TraceTrigs_Trig_MaxNbrFiles.Symbol.Path = currentTraceTrigsName + "_Trig_MaxNbrFiles_" + "[" + j + "]";           

                Trigs_i.TraceTrigs_Trig_ID = new TriggerSymbol<int>()
                {
                    Symbol = new ProbeSymbol(
                        Base_TraceTrigs_Trig_ID.SizeInBytes,
                        (Base_TraceTrigs_Trig_ID.MemoryAddress + posebyte).ToString("X"),
                        Base_TraceTrigs_Trig_ID.DataType,
                        SymbolsDefinitions.SymbolType.VariablePollableAddress,
                        (Base_TraceTrigs_Trig_ID.IsArray))
                    {
                        Processor_Id = Base_TraceTrigs_Trig_ID.Processor_Id,
                        Device_Id = Base_TraceTrigs_Trig_ID.Device_Id,
                        SelectedInterface = Base_TraceTrigs_Trig_ID.SelectedInterface
                    }
                };
                Trigs_i.TraceTrigs_Trig_ID.Symbol.Name = "ID_" + "[" + j + "]";
                Trigs_i.TraceTrigs_Trig_ID.Symbol.Path = currentTraceTrigsName + "_Trig_ID_" + "[" + j + "]";

                Trigs_i.TraceTrigs_Trig_NamePtr = new TriggerSymbol<string>()
                {
                    Symbol = new ProbeSymbol(
                         Base_TraceTrigs_Trig_NamePtr.SizeInBytes,
                         (Base_TraceTrigs_Trig_NamePtr.MemoryAddress + posebyte).ToString("X"),
                         Base_TraceTrigs_Trig_NamePtr.DataType,
                         SymbolsDefinitions.SymbolType.VariablePollableAddress,
                         (Base_TraceTrigs_Trig_NamePtr.IsArray))
                    {
                        Processor_Id = Base_TraceTrigs_Trig_NamePtr.Processor_Id,
                        Device_Id = Base_TraceTrigs_Trig_NamePtr.Device_Id,
                        SelectedInterface = Base_TraceTrigs_Trig_NamePtr.SelectedInterface
                    },
                    IsPointer = true
                };
                Trigs_i.TraceTrigs_Trig_NamePtr.Symbol.Name = "NamePtr_" + "[" + j + "]";
                Trigs_i.TraceTrigs_Trig_NamePtr.Symbol.Path = currentTraceTrigsName + "_Trig_NamePtr_" + "[" + j + "]";

                Trigs_i.TraceTrigs_Trig_Armed = new TriggerSymbol<bool>()
                {
                    Symbol = new ProbeSymbol(
                        Base_TraceTrigs_Trig_Armed.SizeInBytes,
                        (Base_TraceTrigs_Trig_Armed.MemoryAddress + posebyte).ToString("X"),
                        Base_TraceTrigs_Trig_Armed.DataType,
                        SymbolsDefinitions.SymbolType.VariablePollableAddress,
                        (Base_TraceTrigs_Trig_Armed.IsArray))
                    {
                        Processor_Id = Base_TraceTrigs_Trig_Armed.Processor_Id,
                        Device_Id = Base_TraceTrigs_Trig_Armed.Device_Id,
                        SelectedInterface = Base_TraceTrigs_Trig_Armed.SelectedInterface
                    },
                    Valor = false
                };
                Trigs_i.TraceTrigs_Trig_Armed.Symbol.Name = "Armed_" + "[" + j + "]";
                Trigs_i.TraceTrigs_Trig_Armed.Symbol.Path = currentTraceTrigsName + "_Trig_Armed_" + "[" + j + "]";

                Trigs_i.TraceTrigs_Trig_Status = new TriggerSymbol<TriggerStatus>()
                {
                    Symbol = new ProbeSymbol(
                        Base_TraceTrigs_Trig_Status.SizeInBytes,
                        (Base_TraceTrigs_Trig_Status.MemoryAddress + posebyte).ToString("X"),
                        Base_TraceTrigs_Trig_Status.DataType,
                        SymbolsDefinitions.SymbolType.VariablePollableAddress,
                        (Base_TraceTrigs_Trig_Status.IsArray))
                    {
                        Processor_Id = Base_TraceTrigs_Trig_Status.Processor_Id,
                        Device_Id = Base_TraceTrigs_Trig_Status.Device_Id,
                        SelectedInterface = Base_TraceTrigs_Trig_Status.SelectedInterface
                    },
                    Valor = TriggerStatus.DISARMED
                };
                Trigs_i.TraceTrigs_Trig_Status.Symbol.Name = "Status_" + "[" + j + "]";
                Trigs_i.TraceTrigs_Trig_Status.Symbol.Path = currentTraceTrigsName + "_Trig_Status_" + "[" + j + "]";

                TriggerViewModel.Table.Rows.Add(Trigs_i);

                //a) Perform reads for MaxNbrFiles
                this.PerformReadWithCounter(Trigs_i.TraceTrigs_Trig_MaxNbrFiles, 1);

                //b) Trig ID read
                this.PerformReadWithCounter(Trigs_i.TraceTrigs_Trig_ID, 1);

                //c) NamePtr
                this.PerformReadWithCounter(Trigs_i.TraceTrigs_Trig_NamePtr, 1);

                //d) Armed
                this.PerformReadWithCounter(Trigs_i.TraceTrigs_Trig_Armed, 1);

                //e) Status
                this.PerformReadWithCounter(Trigs_i.TraceTrigs_Trig_Status, 1);
            }
        }

        /// <summary>
        /// Gets or sets the OnValueRead event of the TraceTrigs_Trig_NamePtr.
        /// </summary>
        /// <param name="p">The Trace Trigger name.</param>
        /// <param name="index">The row index.</param>
        private void On_TraceTrigs_Trig_NamePtr_ValueRead(byte[] p, int index)
        {
            if (TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_NamePtr.IsPointer)
            {
                Array.Reverse(p);
                // The pointer bytes are reversed and turned into hex, then used as a new address,
                // and the name string is read from that address. After this the row no longer
                // holds a pointer, so the next read of the same path goes to the else branch.
                TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_NamePtr.Symbol = new ProbeSymbol(
                    32,
                    BitConverter.ToString(p).Replace("-", ""),
                    "struct",
                    SymbolsDefinitions.SymbolType.VariablePollableAddress,
                    false)
                {
                    Processor_Id = Base_TraceTrigs_Trig_NamePtr.Processor_Id,
                    Device_Id = Base_TraceTrigs_Trig_NamePtr.Device_Id,
                    SelectedInterface = Base_TraceTrigs_Trig_NamePtr.SelectedInterface
                };

                TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_NamePtr.IsPointer = false;
                TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_NamePtr.Symbol.Name = "NamePtr_" + "[" + index + "]";
                TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_NamePtr.Symbol.Path = GetCurrent_TraceTrigsName() + "_Trig_NamePtr_" + "[" + index + "]";

                this.PerformReadWithCounter(TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_NamePtr, 1);
            }
            else
            {
                string trigName = System.Text.Encoding.ASCII.GetString(p);
                trigName = TrimNullChars(trigName);
                TriggerViewModel.Table.Rows[index].TraceTrigs_Trig_NamePtr.Valor = trigName;

                // The table counts as populated only once the last row's name string has been
                // read. This assumes the name reads finish in row order. Until this flag is set,
                // the Armed and Status updates are dropped and PerformReads does not start
                // polling.
                if (index == TriggerViewModel.Table.TraceTrigs_Qty.Valor - 1 /* index readings match what's been read in the uc*/)
                {
                    isTablePopulated = true;

                    //Write to status probe to indicate the probe is ready.
                    this.PerformWrite(TriggerViewModel.Table.TraceTrigs_Status_Probe.Symbol, new byte[] { 0x02 });
                    foreach (TraceTrigger Trig in Table.Rows)
                    {
                        // Recording counters restart each time the table is populated.
                        Trig.RecordingsCtr = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Trims any null character -in a string- that the ASCII coding might have added.
        /// </summary>
        /// <param name="str">The string to trim.</param>
        /// <returns>The string up to the first null character.</returns>
        private string TrimNullChars(string str)
        {
            // The string is cut at the first NUL. An empty string or one starting with NUL gives
            // an empty name.
            string result = System.Text.RegularExpressions.Regex.Match(str, @"^[^\x00]+").Value;
            return result;
        }

        #endregion

        /// <summary>
        /// Gets the TraceTrigs variable name according to uC/OS and uC/uCTrace versions
        /// </summary>
        /// <returns>TraceTrigs or OSTraceTrigs.</returns>
        private string GetCurrent_TraceTrigsName()
        {
            // A version of 0 is treated like a new target and gives "OSTraceTrigs". Names below
            // 30600 give the old "TraceTrigs".
            if(Definitions.OSDbg_VersionNumber == 0)
            {
                return TraceTrigs_Name_New;
            }
            else if (Definitions.OSDbg_VersionNumber >= (double)VersionToCheck)
            {
                return TraceTrigs_Name_New;
            }
            else
            {
                return TraceTrigs_Name_Old;
            }
        }
    }
}
