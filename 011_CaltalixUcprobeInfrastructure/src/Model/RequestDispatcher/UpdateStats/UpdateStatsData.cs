/*
 * Throttles per-symbol updates: SymbolsUpdated stamps each symbol id with the current time, and
 * Update reports whether enough time has passed since that stamp for the client to refresh again.
 * BeginSession clears every stamp, after which all symbols are treated as due.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.UpdateStats
{
    public class SymbolUpdateStats
    {
        public String SymbolPath { get; set; }
        public Double LastUpdateInMilliseconds { get; set; }
    }

    public class UpdateStatsData
    {
        const Int32 DefaultClientUpdateRateInMilliseconds = 0;
        readonly List<SymbolUpdateStats> symbolUpdates;
        /// <summary>
        /// Minimum gap in milliseconds between updates; the default of 0 lets any stamped symbol
        /// pass.
        /// </summary>
        readonly Int32 clientUpdateRateInMilliseconds;

        public UpdateStatsData()
        {
            symbolUpdates = new List<SymbolUpdateStats>();
            clientUpdateRateInMilliseconds = DefaultClientUpdateRateInMilliseconds;
        }

        public UpdateStatsData(Int32 updateRate)
        {
            symbolUpdates = new List<SymbolUpdateStats>();
            clientUpdateRateInMilliseconds = updateRate;
        }

        public String SymbolId { get; set; }
        public Double LastUpdateInMilliseconds { get; set; }

        public void BeginSession()
        {
            symbolUpdates.Clear();
        }

        public void EndSession()
        {

        }

        /// <summary>
        /// Each id is found with a linear search using ordinal string comparison. Unknown ids get a
        /// new entry, and repeated ids are simply stamped again.
        /// </summary>
        public void SymbolsUpdated(Collection<String> symbolIds)
        {
            foreach (var id in symbolIds)
            {
                var statsValue = symbolUpdates.Find(t => t.SymbolPath == id);
                if (statsValue == null)
                {
                    statsValue = new SymbolUpdateStats()
                    {
                        SymbolPath = id
                    };
                    symbolUpdates.Add(statsValue);
                }
                SetUpdateTimestamp(statsValue);
            }
        }

        public Boolean Update(String symbolId)
        {
            Boolean update = true;
            // A symbol that was never stamped passes. Example: with a rate of 100 and a stamp at
            // T, a call at T+60 returns false and a call at T+100 returns true.
            var data = symbolUpdates.Find(t => t.SymbolPath == symbolId);
            if (data != null)
            {
                //Verify if the time passed since last update is greater or equal than the client update rate in ms
                update = (GetTimestampInMilliseconds() - data.LastUpdateInMilliseconds >= clientUpdateRateInMilliseconds);
            }
            return update;
        }

        #region Timestamp Logic
        static void SetUpdateTimestamp(SymbolUpdateStats value)
        { value.LastUpdateInMilliseconds = GetTimestampInMilliseconds(); }

        /// <summary>
        /// Local wall-clock time in milliseconds since the start of the DateTime range; only
        /// differences between two readings are used.
        /// </summary>
        static Double GetTimestampInMilliseconds()
        {
            var ticks = DateTime.Now.Ticks;
            var timestamp = new TimeSpan(ticks);
            return timestamp.TotalMilliseconds;
        }
        #endregion
    }
}
