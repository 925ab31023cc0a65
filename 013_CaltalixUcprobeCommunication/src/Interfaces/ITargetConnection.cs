/*
 * Declares the operations every probe communication target provides: setup with settings and
 * endianness, reads for a single symbol, a list of symbols or a request, a symbol write, and open,
 * status, close and reset control. The MQTT target implements the settings, request-based read,
 * write and control members.
 */
using System.Collections.Generic;

using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Communication.Common.Requests;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Model.Common.Interfaces;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;

namespace Caltalix.Ucprobe.Communication.Interfaces
{
    internal interface ITargetConnection : IRunnable
    {
        EndiannessMode EndianMode { get; set; }

        void InitTarget();

        void SetSettings(ISettings connectionSettings, EndiannessMode endianMode, StatisticsMode statsMode);

        //Read methods
        bool Read(ProbeSymbol symbol, out SymbolUpdate symbolUpdate);
        /// <summary>
        /// The list form returns one SymbolUpdate per symbol through the out parameter.
        /// </summary>
        bool Read(IList<ProbeSymbol> symbols, out List<SymbolUpdate> symbolUpdates);
        /// <summary>
        /// The request form carries the controls to update, which lets targets deliver values
        /// asynchronously.
        /// </summary>
        bool Read(ReadRequest request);

        //Write methods
        bool Write(ProbeSymbol symbol);

        //Control methods
        bool OpenTarget(out CommCapabilities capabilities);
        bool IsTargetOpened();
        bool CloseTarget();
        void ResetTarget();
    }
}
