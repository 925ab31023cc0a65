/*
 * Runs the polling loop that exchanges symbol values with a target device and hands the values it
 * reads to UI controls. Requests arrive through OnCommunicationRequestCommand and are kept in
 * three places: a list of repeated reads served round-robin, a queue of one-shot writes and a
 * queue of counter reads. A background task started by Start cycles through them, sending each
 * request to the GenericTargetAPI under Locker. Read bytes are reordered for big-endian targets,
 * masked for each consumer and pushed to controls on the main window's dispatcher.
 * SetCommunicationSettings must run before Start because it creates the target, and Stop closes
 * the target and empties every request collection.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caltalix.Ucprobe.ApplicationSystem.Application;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using static Caltalix.Ucprobe.Common.Settings.AppSettings;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Communication.Common.ErrorHandling;
using Caltalix.Ucprobe.Communication.Common.Requests;
using Caltalix.Ucprobe.Communication.GenericTarget.API;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.Common.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.StatusBar;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;

namespace Caltalix.Ucprobe.ApplicationSystem.SymbolsManagment
{
    public sealed class SymbolsDispatcher : IRunnable
    {
        #region Fields

        #region Private Fields

        /// <summary>
        /// Tag that identifies this dispatcher as the sender of each status bar command built in
        /// SetStatusBarMessage.
        /// </summary>
        private const string DispatcherInvokerId = "RDT-1";
        /// <summary>
        /// Guards each request sent in PerformRequest, so the polling task sends one request to the
        /// target at a time.
        /// </summary>
        private readonly object Locker = new object();
        private GenericTargetAPI _target;
        /// <summary>
        /// Volatile because Stop and the exception handlers clear it on one thread while the
        /// polling loop and PerformRequest read it on another; clearing it is what ends the loop.
        /// </summary>
        private volatile bool _allowConnection;
        private List<string> _activeScreens;


        private Task _processingRequests_Process;
        private Task _processingUpdates_Process;
        /// <summary>
        /// Set when the polling loop catches a communication exception, which ends the loop. Only
        /// InitAndResetCollections clears it, so a new Start after Stop can poll again.
        /// </summary>
        private bool timedOutOcurred;
        /// <summary>
        /// Maps a sample speed setting (0 to 10) to a sleep in milliseconds, filled by
        /// CreateDataCollectionSpeedsDelay.
        /// </summary>
        private Dictionary<int, int> _delays;

        /// <summary>
        /// Reads repeated for as long as the dispatcher runs, one entry per symbol display name,
        /// each carrying every control that shows that symbol.
        /// </summary>
        private List<ReadRequest> _currentReadRequests;
        /// <summary>
        /// One-shot reads. Each is dequeued once and put back only when the target returns no
        /// update, so it is retried on a later pass.
        /// </summary>
        private ConcurrentQueue<ReadWithCounterRequest> _currentReadWithCounterRequests;
        private ConcurrentQueue<WriteRequest> _currentWriteRequests;
        private Dictionary<string,ReadRequest> _hssRequestsToUpdateInView;

        private CancellationTokenSource _cancellationToken;
        /// <summary>
        /// Position of the next read in _currentReadRequests. Start resets it to 0, and it wraps
        /// back to 0 after the last entry.
        /// </summary>
        private int currentReadIx;
        /// <summary>
        /// Bound for the round-robin read index. It is captured when the polling task begins and
        /// refreshed by every Add_ReadRequest, so reads added while running join the cycle.
        /// </summary>
        private int maxReadsRequested;

        #endregion

        #region Constructors

        /// <summary>
        /// Create instance of class <c>SymbolsDispatcher</c>
        /// </summary>
        public SymbolsDispatcher()
        {
            // Builds the empty request collections, the speed-to-delay table and the active screen
            // list. No target exists until SetCommunicationSettings runs.
            InitProperties();
        }

        #endregion

        #region Properties

        /// <summary>
        /// get set Application System
        /// </summary>
        public AppSystem ApplicationSystem { get; set; }

        /// <summary>
        /// DefaultValueAttribute does not assign anything, so the property stays 0 until
        /// SetCommunicationSettings copies the configured speed into it.
        /// </summary>
        [DefaultValue(8)]
        private int SampleSpeed { get; set; }

        #endregion

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Sets the communication settings of the dispatcher.
        /// </summary>
        /// <param name="communicationSettings">The communication settings.</param>
        public void SetCommunicationSettings(CommunicationSettings communicationSettings)
        {
            // A fresh target replaces any earlier one and clears _allowConnection, so new settings
            // always apply to an unopened target.
            InitGenericTarget();
            SampleSpeed = communicationSettings.SampleSpeed;
            _target.ConfigureTargetFromSettings(communicationSettings);
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {

            // If no target has been created yet, nothing happens here apart from the symbol count
            // message in the status bar.
            try
            {
                //Check if there are symbols to read or write
                var hasEmptyRequests = !_currentReadRequests.Any() && !_currentWriteRequests.Any() &&
                    !_currentReadWithCounterRequests.Any();

                SetNumSymbolsConfiguredInStatusBar();
                
                if (_target != null)
                {
                    CommCapabilities capabilities;

                    // On a failed open the whole application system is stopped instead of polling
                    // a closed target.
                    if (_target.OpenTarget(out capabilities))
                    {
                        SetStatusBarMessage(MessagePosition.EndPosition, "Running", false);

                        // Polling restarts from the first registered read, and a new cancellation
                        // source is made for the new tasks. The flag is set after the target
                        // starts so that PerformRequest sends nothing before then.
                        currentReadIx = 0;
                        
                        _cancellationToken = new CancellationTokenSource();

                        _target.Start();
                        _allowConnection = true;

                        StartProcessingRequests();
                    }
                    else
                    {
                        this.ApplicationSystem.Stop();
                    }
                }
            }
            catch (ProbeCommunicationException cex)
            {
                // Clears the connection flag and, through the UI thread, shows an error and stops
                // the application system.
                HandleCommunicationException(cex);
            }
        }


        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (_target != null)
                {
                    // Clearing the flag first lets the polling loop and PerformRequest see it. The
                    // 50 ms pause gives a request already in flight time to finish before the
                    // target is stopped and closed below.
                    _allowConnection = false;
                    Thread.Sleep(50);

                    // Signal cancellation to the task.
                    if (_cancellationToken != null)
                    {
                        // The token only matters to a task that has not started yet. The running
                        // loop exits because of the cleared flag, not because of this
                        // cancellation.
                        _cancellationToken.Cancel();
                    }



                    _target.Stop();
                    _target.CloseTarget();
                    // Drops every registered read, write and counter request and clears the
                    // timeout flag, so callers must send their requests again before the next
                    // Start.
                    InitAndResetCollections();

                    SetStatusBarMessage(MessagePosition.EndPosition, "Stopped", false);


                }
            }
            catch (ProbeCommunicationException cex)
            {
                HandleCommunicationException(cex);
            }
        }

        /// <summary>
        /// Shuts down this instance.
        /// </summary>
        public void ShutDown()
        {

        }

        #endregion

        #region Internal Methods

        public List<string> CurrentActiveScreens
        {
            get { return _activeScreens; }
        }

        /// <summary>
        /// Replaces the contents of the existing list instead of swapping the reference, so a list
        /// obtained earlier from CurrentActiveScreens sees the new screens. GetIsValid checks reads
        /// against these names.
        /// </summary>
        internal void SetActiveSymbols(List<string> activeScreens)
        {
            try
            {
                _activeScreens.Clear();
                _activeScreens.AddRange(activeScreens);
            }
            catch (ProbeCommunicationException ex)
            {
                HandleCommunicationException(ex);
            }

        }

        internal void Reset()
        {
            // The reset goes to the target only while it is open and polling is allowed; in any
            // other state the call does nothing.
            if (_target != null && _target.IsTargetOpened() && _allowConnection)
            {
                _target.ResetTarget();
            }
        }

        #endregion

        #region Private Methods

        private void InitProperties()
        {
            InitAndResetCollections();

             CreateDataCollectionSpeedsDelay();
            _activeScreens = new List<string>();
        }

        private void InitAndResetCollections()
        {
            timedOutOcurred = false;
            _currentReadRequests = new List<ReadRequest>();
            _currentReadWithCounterRequests = new ConcurrentQueue<ReadWithCounterRequest>();
            _currentWriteRequests = new ConcurrentQueue<WriteRequest>();
            _hssRequestsToUpdateInView = new Dictionary<string, ReadRequest>();
        }

        private void CreateDataCollectionSpeedsDelay()
        {
            // Higher settings mean shorter sleeps. For example, speed 3 maps to 100 ms and speed 8
            // to 2 ms. CheckForSampleRate does not sleep at all for 10, and sleeps 8 ms for any
            // key missing from this table.
            _delays = new Dictionary<int, int>
                          {
                              {0, 1000},
                              {1, 500},
                              {2, 200},
                              {3, 100},
                              {4, 50},
                              {5, 20},
                              {6, 10},
                              {7, 5},
                              {8, 2},
                              {9, 1},
                              {10, 0},
                          };
        }

        private void InitGenericTarget()
        {
            _target = new GenericTargetAPI();
            _allowConnection = false;
        }

        private void StartProcessingRequests()
        {
            // Both tasks get the current cancellation token, but only the request task is started.
            // It runs the polling loop below.
            _processingRequests_Process = new Task(StartProcessing_InBatch, _cancellationToken.Token);
            _processingUpdates_Process = new Task(StartProcessingUpdates, _cancellationToken.Token);

            _processingRequests_Process.Start();
        }

        private void StartProcessing_InBatch()
        {
            try
            {
                // Each pass performs one round-robin read, then sends every queued write, then
                // performs one counter read. Writes therefore go out after at most one read,
                // whatever the size of the read list.
                maxReadsRequested = _currentReadRequests.Count;
                while (_allowConnection && !timedOutOcurred)
                {
                    PerformReadOperation();
                    PerformWriteOperation();
                    PerformReadOperationWithCounters();
                }

            }
            catch (ProbeCommunicationException cex)
            {
                // Marks the loop as stopped so it cannot keep polling; the flag is cleared again
                // only by InitAndResetCollections, which Stop calls.
                timedOutOcurred = true;
                HandleCommunicationException(cex);
            }
        }

        private void PerformWriteOperation()
        {
            // Drains the queue completely on each pass. Writes enqueued while it is draining are
            // sent in the same pass.
            while (!_currentWriteRequests.IsEmpty)
            {
                WriteRequest request;
                if (_currentWriteRequests.TryDequeue(out request))
                {
                    if (request != null)
                    {
                        PerformRequest(request);
                    }
                }
            }
        }

        private void PerformReadOperation()
        {
            // With no registered reads the bound is 0, so nothing is read. With three reads the
            // index visits 0, 1, 2 and then wraps to 0.
            if (currentReadIx < maxReadsRequested)
            {
                var readRequest = _currentReadRequests[currentReadIx];

                // The read is skipped, but the index still advances, when none of its controls is
                // on an active screen, in the "AUX" group or willing to update while hidden.
                if (GetIsValid(readRequest.UpdatesRequest))
                {
                    PerformRequest(readRequest);
                }

                currentReadIx++;

                if (currentReadIx > maxReadsRequested - 1)
                {
                    currentReadIx = 0;
                }
            }
        }

        private void PerformReadOperationWithCounters()
        {
            if (!_currentReadWithCounterRequests.IsEmpty)
            {
                ReadWithCounterRequest readRequest;
                // A request that fails GetIsValid is dequeued and not put back, so it is dropped
                // instead of waiting for its screen to become active.
                if (_currentReadWithCounterRequests.TryDequeue(out readRequest))
                {
                    var updateRequest = readRequest.UpdateRequest;

                    if (GetIsValid(updateRequest))
                    {
                        PerformRequest(readRequest);
                    }
                }
            }
        }

        private void PerformRequest(ITargetRequest currentRequest)
        {
            // Only the polling task takes this lock. Writes with counters, which
            // OnCommunicationRequestCommand sends straight to PerformWriteOperation, do not take it
            // (taking it would deadlock the oscilloscope's reset write), so they are not serialised
            // with polling. Checking the flag again here stops requests going out after Stop.
            lock (Locker)
            {
                // Checked inside the lock so a request waiting for the lock is not sent after Stop
                // has cleared the flag or closed the target.
                if (_target.IsTargetOpened() && _allowConnection)
                {
                    // Each branch casts to the matching request class; a task type not listed here
                    // is ignored.
                    switch (currentRequest.Task)
                    {
                        case TargetTaskType.TaskType.Read:
                                PerformRead(currentRequest as ReadRequest);
                            break;
                        case TargetTaskType.TaskType.Write:
                            PerformWriteOperation(currentRequest as WriteRequest);
                            break;
                        case TargetTaskType.TaskType.ReadWithCounter:
                            PerformReadOperationWithCounter(currentRequest as ReadWithCounterRequest);
                            break;
                    }
                }
            }
        }

        private void PerformWriteOperation(WriteRequest writeRequest)
        {
            // With a mask, only the bits from Mask_End_Bit (low) up to Mask_Start_Bit (high) are
            // changed. The current value is read back, those bits are replaced and the merged
            // bytes are written. Without a mask the symbol's own writable value is written
            // unchanged.
            if (writeRequest.Symbol.Mask_Enabled)
            {
                SymbolUpdate update;
                _target.Read(writeRequest.Symbol, out update);

                if (update != null)
                {
                    var targetBitArray = new BitArray(update.GetOutput());
                    var userInputBitarray = new BitArray(writeRequest.ValueToWrite);


                    var onlyNewBits = new List<bool>();
                    var maskStartBit = writeRequest.Symbol.Mask_Start_Bit;
                    var maskEndBit = writeRequest.Symbol.Mask_End_Bit;
                    // Example: start bit 5 and end bit 2 give 4 bits. The lowest 4 bits of the
                    // user's value land on target bits 2 to 5, and the other target bits keep what
                    // was read.
                    var userInputLength = (maskStartBit - maskEndBit) + 1;

                    // The merge runs only when the mask is narrower than the user value in bits. A
                    // one-byte value has 8 bits, so a mask of 8 or more bits writes nothing on
                    // this path.
                    if (userInputLength < userInputBitarray.Length)
                    {
                        for (int i = 0; i < userInputLength; i++)
                        {
                            onlyNewBits.Add(userInputBitarray.Get(i));
                        }

                        if (onlyNewBits.Any())
                        {
                            var newBitArray = new BitArray(onlyNewBits.ToArray());
					
					        if(newBitArray.Length > 0 && newBitArray.Length <= targetBitArray.Length)
                            {
						        var cntr = 0;
                                for (var mask = maskEndBit; mask <= maskStartBit; mask++)
                                {
                                    targetBitArray.Set(mask, newBitArray.Get(cntr));
                                    cntr++;
                                }

                                // BitArray.CopyTo packs bit 0 into the low bit of byte 0. Only as
                                // many bytes as the user supplied are kept, and they become both
                                // the symbol's writable value and the request's value.
                                var copyBitArray = new byte[targetBitArray.Length];
                                var newWritableValue = new byte[writeRequest.ValueToWrite.Length];

                                targetBitArray.CopyTo(copyBitArray, 0);
                                for (var i = 0; i < newWritableValue.Length; i++)
                                {
                                    newWritableValue[i] = copyBitArray[i];
                                }

                                writeRequest.Symbol.WritableValue = newWritableValue;
                                writeRequest.ValueToWrite = writeRequest.Symbol.WritableValue;

                                _target.Write(writeRequest.Symbol);
                            }
                        }
                    }
                    
                }
            }
            else
            {
                _target.Write(writeRequest.Symbol);
            }
        }

        private void PerformRead(ReadRequest targetRequest)
        {

            // Simple symbols go whole to the target's own request-based read. Every other symbol
            // type is read as raw bytes, which this method orders and fans out itself.
            if (targetRequest.Symbol.SymbolInternalType == SymbolsDefinitions.SymbolType.Simple)
            {
                _target.Read(targetRequest);
            }
            else
            {
                SymbolUpdate update;
                
                _target.Read(targetRequest.Symbol, out update);

                if (update != null)
                {
                    targetRequest.ControlUpdate.Symbol = update.Symbol;

                    var output = update.GetOutput();
                    

                    // An empty output leaves the control update untouched and notifies no control.
                    if (output.Length > 0)
                    {
                        if (_target.EndianMode == EndiannessMode.BigEndian)
                        {
                            targetRequest.ControlUpdate.Value = OrderBytesBasedOnBigEndian(update.Symbol, output);
                        }
                        else
                        {
                            targetRequest.ControlUpdate.Value = output;
                        }

                        UpdateObjectsToUpdate(targetRequest);
                    }
                }
            }
        }

        /// <summary>
        /// Same byte handling as PerformRead, but for a single control. On success the request is
        /// not put back in the queue, so each counter request delivers one value.
        /// </summary>
        private void PerformReadOperationWithCounter(ReadWithCounterRequest targetRequest)
        {
         
            SymbolUpdate update;
            
            _target.Read(targetRequest.Symbol, out update);

            if (update != null)
            {
                targetRequest.ControlUpdate.Symbol = update.Symbol;

                var output = update.GetOutput();

                if (output.Length > 0)
                {
                    if (_target.EndianMode == EndiannessMode.BigEndian)
                    {
                        targetRequest.ControlUpdate.Value = OrderBytesBasedOnBigEndian(update.Symbol, output);
                    }
                    else
                    {
                        targetRequest.ControlUpdate.Value = output;
                    }

                    UpdateObjectsToUpdate(targetRequest);
                }
            }
            else
            {
                // For this one symbol name a missing update still reaches the control: it is
                // marked invalid and carries a zero-filled value as long as the symbol. Any other
                // name goes back in the queue to be read again on a later pass.
                if (targetRequest.Symbol.Name.Equals("PELREBEX_CHECK_StartUp_XX123"))
                {
                    targetRequest.ControlUpdate.IsValidUpdate = false;
                    targetRequest.ControlUpdate.Symbol = targetRequest.Symbol;
                    targetRequest.ControlUpdate.Value = new byte[targetRequest.Symbol.SizeInBytes];
                    UpdateObjectsToUpdate(targetRequest);
                }
                else
                {
                        var commType = targetRequest.Task;


                        if (commType == TargetTaskType.TaskType.ReadWithCounter)
                        {
                            _currentReadWithCounterRequests.Enqueue(targetRequest);
                        }
                }

            }
        }

        /// <summary>
        /// Sleeps the delay mapped to SampleSpeed, skips sleeping for 10 and sleeps 8 ms for values
        /// outside the table.
        /// </summary>
        private void CheckForSampleRate()
        {
            if (SampleSpeed != 10)
            {
                if (_delays.ContainsKey(SampleSpeed))
                {
                    Thread.Sleep(_delays[SampleSpeed]);
                }
                else
                {
                    Thread.Sleep(8);
                }
            }
        }

        private bool GetIsValid(UpdateControlRequest updateRequest)
        {
            // True when the control's group is one of the active screens, when the group is "AUX",
            // or when the control updates even while not visible.
            return (_activeScreens.Contains(updateRequest.ActiveGroup) || updateRequest.ActiveGroup.Equals("AUX") ||
                    !updateRequest.ObjectToUpdate.UpdateWhenVisible);
        }

        private bool GetIsValid(List<UpdateControlRequest> updatesRequest)
        {
            // The read counts as valid if any one of its controls is valid. An empty list gives
            // false, so a read with no controls is never sent.
            var isValid = false;

            // Iterates over a snapshot, so Add_ReadRequest can add controls to the list during the
            // loop without breaking the enumeration.
            foreach (var uReq in updatesRequest.ToArray())
            {
                isValid = GetIsValid(uReq);
                if (isValid)
                {
                    break;
                }
            }

            return isValid;
        }

        private void StartProcessingUpdates()
        {
        }

        private void UpdateObjectsToUpdate(ReadRequest targetRequest)
        {
            var updateControlsRequest = targetRequest.UpdatesRequest;
            var controlUpdate = targetRequest.ControlUpdate;

            // A read shared by several controls produces one update per control, each with its own
            // copy of the value.
            foreach (var updateControlRequest in updateControlsRequest.ToArray())
            {
                PerformUpdateControlRequest(controlUpdate, updateControlRequest);
            }
        }

        private void UpdateObjectsToUpdate(ReadWithCounterRequest targetRequest)
        {
            var updateControlRequest = targetRequest.UpdateRequest;
            var controlUpdate = targetRequest.ControlUpdate;

            PerformUpdateControlRequest(controlUpdate, updateControlRequest);
        }

        private void PerformUpdateControlRequest(ControlUpdate controlUpdate, UpdateControlRequest updateRequest)
        {
            var objectToUpdate = updateRequest.ObjectToUpdate;

            // A new ControlUpdate per consumer keeps one control's masking or changes from
            // reaching another control that shares the same read.
            var newControlUpdate = new ControlUpdate
                                       {
                                           Symbol = controlUpdate.Symbol,
                                           Timestamp = controlUpdate.Timestamp,
                                           IsValidUpdate = controlUpdate.IsValidUpdate
                                       };



            var valueCopy = controlUpdate.Value;
            var resultValueCopy = new byte[valueCopy.Length];

            Array.Copy(valueCopy,0,resultValueCopy,0, valueCopy.Length);

            if (updateRequest.Symbol != null)
            {
                if (updateRequest.Symbol.Mask_Enabled)
                {
                    // Masking is applied per consumer using that consumer's own symbol, so two
                    // controls showing different bit fields of one read each get their own result.
                    resultValueCopy = Definitions.Set_MaskingOperations_Result(updateRequest.Symbol, resultValueCopy);
                }
            }
            

            newControlUpdate.Value = resultValueCopy;


            // Dispatcher.Invoke is synchronous, so the polling thread, still holding Locker, waits
            // until the UI thread has run the control's Update at idle priority.
            Definitions.MainWindow.Dispatcher.Invoke(
               (Action)(() => objectToUpdate.Update(newControlUpdate))
               , System.Windows.Threading.DispatcherPriority.ApplicationIdle);

            
            
        }

        /// <summary>
        /// Only Simple, StructureMember, ArrayElement and ArrayElementStructureMember symbols are
        /// accepted for reads, writes and counter reads; other symbol types are dropped silently. A
        /// write with counters is sent at once instead of being queued.
        /// </summary>
        internal void OnCommunicationRequestCommand(CommunicationRequest command)
        {

            var taskType = command.Task;
            switch (taskType)
            {
                case TargetTaskType.TaskType.Read:
                    {
                        switch (command.Symbol.SymbolInternalType)
                        {

                            case SymbolsDefinitions.SymbolType.Simple:
                            case SymbolsDefinitions.SymbolType.StructureMember:
                            case SymbolsDefinitions.SymbolType.ArrayElement:
                            case SymbolsDefinitions.SymbolType.ArrayElementStructureMember:
                                {
                                    Add_ReadRequest(command);
                                    break;
                                }
                        }


                        break;
                    }
                case TargetTaskType.TaskType.Write:
                    {

                        switch (command.Symbol.SymbolInternalType)
                        {

                            case SymbolsDefinitions.SymbolType.Simple:
                            case SymbolsDefinitions.SymbolType.StructureMember:
                            case SymbolsDefinitions.SymbolType.ArrayElement:
                            case SymbolsDefinitions.SymbolType.ArrayElementStructureMember:
                                {
                                    Add_WriteRequest(command);
                                    break;
                                }
                        }

                        break;
                    }
                case TargetTaskType.TaskType.WriteWithCounters:
                    {
                        if (command.FlushCollections)
                        {
                            // Builds a new queue holding only the counter reads that are not scope
                            // requests, so pending scope reads are discarded before the write is
                            // sent.
                            var newCol = new List<ReadWithCounterRequest>();
                            foreach (var item in _currentReadWithCounterRequests)
                            {
                                if (!item.IsScopeRequest)
                                {
                                    newCol.Add(item);
                                }
                            }
                            _currentReadWithCounterRequests = new ConcurrentQueue<ReadWithCounterRequest>(newCol);
                        }

                        var internalWriteRequest = new WriteRequest(command.Symbol)
                        {
                            ValueToWrite = command.Symbol.WritableValue
                        };

                        // A write with counters runs at once on the caller's thread instead of
                        // being queued. It takes no lock: the oscilloscope also sends it from a
                        // control's update, while the polling task waits on that update holding
                        // the lock, so taking the lock here would deadlock.
                        PerformWriteOperation(internalWriteRequest);
                        break;
                    }
                case TargetTaskType.TaskType.ReadWithCounter:
                    {
                        switch (command.Symbol.SymbolInternalType)
                        {

                            case SymbolsDefinitions.SymbolType.Simple:
                            case SymbolsDefinitions.SymbolType.StructureMember:
                            case SymbolsDefinitions.SymbolType.ArrayElement:
                            case SymbolsDefinitions.SymbolType.ArrayElementStructureMember:
                                {
                                    Add_ReadWithCounterRequest(command);
                                    break;
                                }
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Reads are merged by display name. A second control asking for a symbol already in the
        /// list is added to that entry's controls, so the symbol is still read once per cycle.
        /// </summary>
        private void Add_ReadRequest(CommunicationRequest communicationRequest)
        {
            ReadRequest currentRequest;
            var req = IsAddedInCurrentReadSet(communicationRequest.Symbol.DisplayName, out currentRequest);
            var updateRequest = new UpdateControlRequest
            {
                ObjectToUpdate = communicationRequest.ObjectToUpdate,
                ActiveGroup = communicationRequest.Symbol.ActiveGroup,
                Symbol = communicationRequest.Symbol
            };

            if (req)
            {
                if (currentRequest != null)
                {
                    currentRequest.UpdatesRequest.Add(updateRequest);
                }
            }
            else
            {
                var newReadRequest = new ReadRequest(communicationRequest.Symbol);
                newReadRequest.UpdatesRequest.Add(updateRequest);
                _currentReadRequests.Add(newReadRequest);
            }

            // Refreshed so PerformReadOperation includes a newly added read in its round-robin
            // range.
            maxReadsRequested = _currentReadRequests.Count;
        }

        private bool IsAddedInCurrentReadSet(string displayName, out ReadRequest currentReadRequest)
        {
            var result = false;

            currentReadRequest = null;

            // Linear scan using ordinal, case-sensitive display name comparison; the first match
            // wins.
            foreach (var currentRR in _currentReadRequests)
            {
                if (currentRR.Symbol.DisplayName.Equals(displayName))
                {
                    result = true;
                    currentReadRequest = currentRR;
                    break;
                }
            }

            return result;
        }

        private void Add_ReadWithCounterRequest(CommunicationRequest communicationRequest)
        {
            var request = new ReadWithCounterRequest(communicationRequest.Symbol);

            // NumTimesToSchedule and IsScopeRequest are carried over from the command.
            // IsScopeRequest decides which requests a flushing write with counters removes.
            request.NumTimesToSchedule = communicationRequest.NumTimesToSchedule;
            request.UpdateRequest.ObjectToUpdate = communicationRequest.ObjectToUpdate;
            request.UpdateRequest.ActiveGroup = communicationRequest.Symbol.ActiveGroup;
            request.IsScopeRequest = communicationRequest.IsScopeRequest;

            _currentReadWithCounterRequests.Enqueue(request);
        }

        private void Add_WriteRequest(CommunicationRequest communicationRequest)
        {
            var writeRequest = new WriteRequest(communicationRequest.Symbol)
            {
                ValueToWrite = communicationRequest.Symbol.WritableValue,
            };

            _currentWriteRequests.Enqueue(writeRequest);
        }

        /// <summary>
        /// Turns target-order bytes from a big-endian target into host order, choosing by symbol
        /// shape: pointer, scalar, scalar array, structure, or array of structures.
        /// </summary>
        private byte[] OrderBytesBasedOnBigEndian(ProbeSymbol symbol, byte[] value)
        {
            var result = new List<byte>();

            if (symbol.IsPointer)
            {
                // Array.Reverse works in place, so the caller's buffer is reversed as well as the
                // returned copy.
                Array.Reverse(value);
                result.AddRange(value);
            }
            else if (!symbol.IsStruct && !symbol.IsArray)
            {
                // A big-endian target's multi-byte scalars are byte-reversed into the host's
                // (least significant first) order that the screens decode. Types whose name
                // contains "char *" are left in target order.
                if (!symbol.DataType.Contains("char *"))
                {
                    Array.Reverse(value);
                }

                result.AddRange(value);
            }
            else if (!symbol.IsStruct && symbol.IsArray)
            {
                // A single array element is passed through as read. A whole array is split into
                // SizeInBytes chunks, and each chunk is reversed on its own.
                if (symbol.IsAnArrayElement)
                {
                    result.AddRange(value);
                }else
                {
                    // Example: 8 bytes with SizeInBytes 2 give chunks 0-1, 2-3, 4-5 and 6-7, each
                    // swapped. Indices whose chunk would pass the end add nothing.
                    for (var i = 0; i < value.Length; i++)
                    {
                        var offset = i*symbol.SizeInBytes;
                        var custom = symbol.SizeInBytes;

                        if (offset + custom <= value.Length)
                        {
                            var temp = new byte[custom];
                            Array.Copy(value, offset, temp, 0, custom);
                            Array.Reverse(temp);
                            result.AddRange(temp);
                        }
                    }
                }
                
            }
            else if (symbol.IsStruct && !symbol.IsArray)
            {
                // Starts from zeros, so bytes covered by no member (such as padding) come out as
                // 0. Each member's bytes are reversed at their own offset.
                var wholeStructureResult = Enumerable.Repeat((byte)0, value.Length).ToList();

                if (symbol.StructureMembers != null)
                {
                    foreach (var member in symbol.StructureMembers)
                    {
                        SetBytesOnBigEndian_Structure(member, symbol.MemoryAddress, value, wholeStructureResult);
                    }
                }

                result.AddRange(wholeStructureResult);
            }
            else if (symbol.IsStruct && symbol.IsArray)
            {
                if (symbol.IsAnArrayElement)
                {
                    var wholeStructureResult = Enumerable.Repeat((byte)0, value.Length).ToList();

                    if (symbol.StructureMembers != null)
                    {
                        foreach (var member in symbol.StructureMembers)
                        {
                            SetBytesOnBigEndian_Structure(member, symbol.MemoryAddress, value, wholeStructureResult);
                        }
                    }
                    result.AddRange(wholeStructureResult);
                }else
                {
                    // Each element is ordered as a cloned structure symbol marked as element i and
                    // given its member symbols, reusing the single-structure branch through
                    // recursion.
                    var arrayTotalLength = symbol.GetArrayTotalLength();
                    for (var i = 0; i < arrayTotalLength; i++)
                    {
                        var arrayElSymbol = symbol.Clone() as ProbeSymbol;

                        arrayElSymbol.SetArrayProperties(true, i.ToString(CultureInfo.InvariantCulture));
                        arrayElSymbol.IsStruct = symbol.IsStruct;
                        arrayElSymbol.IsPointer = symbol.IsPointer;

                        Definitions.SetDataStructureSymbolInSubSymbolsCollection(ref arrayElSymbol, symbol);
                        
                        var offset = i*symbol.SizeInBytes;
                        var custom = symbol.SizeInBytes;

                        if (offset + custom <= value.Length)
                        {
                            var temp = new byte[custom];
                            Array.Copy(value, offset, temp, 0, custom);
                            result.AddRange(OrderBytesBasedOnBigEndian(arrayElSymbol, temp));
                        }
                    }
                }
                
            }

            return result.ToArray();
        }

        /// <summary>
        /// Takes the member's offset as its address minus the structure's base address. Example:
        /// base 0x100, member at 0x104 with size 2 reverses bytes 4 and 5 into the result.
        /// </summary>
        private void SetBytesOnBigEndian_Structure(ProbeSymbol symbol, uint baseMemoryAddress, byte[] output,
                                                   List<byte> wholeStructureResult)
        {
            var currentSymbolTypeSize = symbol.SizeInBytes2;
            var currMemoryAddr = symbol.MemoryAddress - baseMemoryAddress;

            // A member that would run past the read bytes is skipped, while its own nested members
            // are still visited.
            if ((currMemoryAddr + currentSymbolTypeSize) <= output.Length)
            {
                var currentSymbolValue = new byte[currentSymbolTypeSize];
                Array.Copy(output, currMemoryAddr, currentSymbolValue, 0, currentSymbolTypeSize);
                Array.Reverse(currentSymbolValue);

                //Copy the bytes according to the current symbol memory location
                for (int i = 0, j = (int) currMemoryAddr; j < (currMemoryAddr + currentSymbolTypeSize); i++, j++)
                {
                    wholeStructureResult[j] = currentSymbolValue[i];
                }
            }

            // Nested members are written after their parent, so their per-field reversal
            // overwrites the parent's reversed bytes over the same range.
            if (symbol.StructureMembers != null && symbol.StructureMembers.Count > 0)
            {
                foreach (var currentMember in symbol.StructureMembers)
                {
                    SetBytesOnBigEndian_Structure(currentMember, baseMemoryAddress, output, wholeStructureResult);
                }
            }
        }

        private void HandleCommunicationException(Caltalix.Ucprobe.Infrastructure.Exception.Communication.ProbeCommunicationException ex)
        {
            // Clearing the flag ends the polling loop and blocks further requests. BeginInvoke
            // queues the dialog on the UI thread without waiting for it.
            _allowConnection = false;
            Definitions.MainWindow.Dispatcher.BeginInvoke(
                (Action)(() => ShowErrorMessageAndStop(ex))
                );
        }

        private void HandleCommunicationExceptionForHSS(Caltalix.Ucprobe.Infrastructure.Exception.Communication.ProbeCommunicationException ex)
        {
            _allowConnection = false;
            Definitions.MainWindow.Dispatcher.BeginInvoke(
                (Action)(() => ShowErrorMessageAndStop_ForHSS(ex))
                );
        }

        private void ShowErrorMessageAndStop(Caltalix.Ucprobe.Infrastructure.Exception.Communication.ProbeCommunicationException ex)
        {
            // One exact exception message selects a dedicated dialog; any other message shows the
            // generic error dialog with its hint and message.
            if (ex.ExceptionMessage != null && 
                ex.ExceptionMessage.Equals("xxx-errr_KitProg"))
            {

                var msg = new Cypress_KitProgErr_Msg
                {
                    Owner = Definitions.MainWindow
                };

                msg.ShowDialog();

            }else
            {
                var msg = new ComError(ex.ExceptionErrorHint, ex.ExceptionMessage)
                              {
                                  Owner = Definitions.MainWindow
                              };
                msg.Owner = Definitions.MainWindow;
                msg.ShowDialog();
            }

            // ShowDialog blocks until the user closes it, so the application system is stopped
            // only after the error has been acknowledged.
            Thread.Sleep(100);
            ApplicationSystem.Stop();
        }

        private void ShowErrorMessageAndStop_ForHSS(Caltalix.Ucprobe.Infrastructure.Exception.Communication.ProbeCommunicationException ex)
        {
            var msg = new HSS_Err_Msg()
            {
                Owner = Definitions.MainWindow
            };
            msg.Owner = Definitions.MainWindow;
            msg.ShowDialog();

            Thread.Sleep(100);
            ApplicationSystem.Stop();
        }

        private void SetNumSymbolsConfiguredInStatusBar()
        {
            // Counts distinct read entries, one per display name, not individual controls or
            // queued writes and counter reads.
            var message = "# Symbols Configured:  " + _currentReadRequests.Count;
            SetStatusBarMessage(MessagePosition.Position3, message, true);
        }

        private void SetStatusBarMessage(MessagePosition position, string message, bool status)
        {
            var command = new StatusBarRequestCommand(DispatcherInvokerId)
                              {
                                  Position = position,
                                  Message = message,
                                  Status = status,
                               };

            // Sent through the shared event aggregator, tagged with this dispatcher's invoker id,
            // for whatever status bar subscriber is listening.
            Definitions.EventAggregator.SendMessage(command);
        }

        #endregion

        #endregion
    }
}
