/*
 * Shared entry point that turns a symbol plus options into a CommunicationRequest and hands it to
 * whatever handler is stored in AddSymbols_Command. The public method filters calls and serializes
 * them under one lock. The private method tags the symbol and builds the request.
 */
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser
{
    [System.CLSCompliant(false)]
    public class SendSymbolsToSymbolsDispatcher
    {
        public delegate void AddSymbolsDispatcherDelegate(CommunicationRequest request);

        static SendSymbolsToSymbolsDispatcher _instance;
        readonly object _locker = new object();

        public static SendSymbolsToSymbolsDispatcher Instance
        {
            get
            {
                if (_instance == null) _instance = new SendSymbolsToSymbolsDispatcher();
                return _instance;
            }
        }

        /// <summary>
        /// If no handler is set, requests are built and then dropped, even though the symbol has
        /// already been changed.
        /// </summary>
        public AddSymbolsDispatcherDelegate AddSymbols_Command { get; set; }

        public void SendSymbolsToCommunications(ProbeSymbol symbol, IUpdate objectToUpdate, string group, TargetTaskType.TaskType taskType = TargetTaskType.TaskType.Read, int numTimesToSchedule = 0, byte[] valueToWrite = null,
                                                        bool flushCollections = false, bool isScopeRequest = false, bool checkIsValidSymbol = true, bool isWriteControlUpdateCall = false)
        {
            // The lock also covers the handler call, so the handler runs while the lock is held; a
            // nested call from the same thread re-enters, because Monitor locks are re-entrant.
            lock (_locker)
            {

                if (symbol != null)
                {
                    // Null symbols are always dropped; invalid symbols are dropped only when
                    // checkIsValidSymbol is true.
                    if (checkIsValidSymbol)
                    {
                        if (symbol.IsValid)
                            SendSymbol(symbol, objectToUpdate, group, taskType, numTimesToSchedule, valueToWrite, flushCollections, isScopeRequest);
                    }
                    else
                    {
                        SendSymbol(symbol, objectToUpdate, group, taskType, numTimesToSchedule, valueToWrite, flushCollections, isScopeRequest);
                    }
                }
            }
        }


        void SendSymbol(ProbeSymbol symbol, IUpdate objectToUpdate, string group, TargetTaskType.TaskType taskType, int numTimesToSchedule, byte[] valueToWrite, bool flushCollections, bool isScopeRequest)
        {
            // The symbol itself is changed before the request exists: WritableValue is replaced
            // only for the two write task types, while ActiveGroup and Task are set for every
            // task.
            if (taskType == TargetTaskType.TaskType.Write || taskType == TargetTaskType.TaskType.WriteWithCounters)
            {
                symbol.WritableValue = valueToWrite;
            }
            symbol.ActiveGroup = group;
            symbol.Task = taskType;
            var request = new CommunicationRequest()
            {
                ObjectToUpdate = objectToUpdate,
                Symbol = symbol,
                Task = taskType,
                NumTimesToSchedule = numTimesToSchedule,
                ValueToWrite = valueToWrite,
                FlushCollections = flushCollections,
                IsScopeRequest = isScopeRequest
            };

            if (AddSymbols_Command != null)
            {
                AddSymbols_Command(request);
            }
        }
    }
}
