/*
 * Keeps a data logger's symbol list, sampling time and start and stop conditions, and turns the
 * stream of control updates into CSV lines. Start, Pause and Stop only switch a running flag, and
 * Stop also drops the stored values. While the flag is set, Update records each symbol's newest
 * formatted value by path. Once the sampling time has passed since the last line, it writes one
 * line of all symbols through the output delegate. Save and LoadSymbols, LoadStartConditions and
 * LoadStopConditions carry the same data to and from XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging.Common
{
    /// <summary>
    /// Holds the logged symbols, the sampling time and the start and stop conditions; while running
    /// it keeps the latest value of each symbol and writes one CSV line of all of them each time
    /// the sampling time has passed.
    /// </summary>
    public sealed class Trigger : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Gets each CSV line with false as its second argument; if it is null, lines are built but
        /// dropped.
        /// </summary>
        private readonly DataOutput.WriteValueToOuputFileCommand _writeValueToOutput;
        /// <summary>
        /// Newest formatted value of each symbol, keyed by symbol path; Stop clears it and removing
        /// a symbol removes its entry.
        /// </summary>
        private readonly Dictionary<string, string> _lastValues = new Dictionary<string, string>();
        /// <summary>
        /// MinValue makes the first valid update after construction or Stop write a line at once.
        /// </summary>
        private DateTime _lastLine = DateTime.MinValue;
        private bool _isRunning;
        #endregion

        #region Constructors
        public Trigger(DataOutput.WriteValueToOuputFileCommand writeValueToOutput)
        {
            _writeValueToOutput = writeValueToOutput;
            Symbols = new List<ProbeSymbol>();
            TimingDefinitions = new TimeDefinition();
            StartConditions = new XElement("StartConditions");
            StopConditions = new XElement("StopConditions");
            IsEnabled = true;
        }
        #endregion

        #region Public properties
        public bool IsEnabled { get; set; }

        public bool UseCustomConditions { get; set; }

        public List<ProbeSymbol> Symbols { get; private set; }

        public TimeDefinition TimingDefinitions { get; private set; }

        /// <summary>The start and stop conditions as loaded; they are saved back unchanged.</summary>
        public XElement StartConditions { get; private set; }

        public XElement StopConditions { get; private set; }
        #endregion

        #region Public methods
        public string GetSymbolsNames()
        {
            return string.Join(",", Symbols.Select(s => s.DisplayName));
        }

        public void Start(DataOutput output)
        {
            // A trigger disabled at start ignores every update until Start is called again after
            // enabling it.
            _isRunning = IsEnabled;
        }

        public void Pause()
        {
            // Unlike Stop, this keeps the stored values and the time of the last line, so resuming
            // goes on from them.
            _isRunning = false;
        }

        public void Stop()
        {
            _isRunning = false;
            _lastValues.Clear();
            _lastLine = DateTime.MinValue;
        }

        public void Update(ControlUpdate update)
        {
            if (!_isRunning || update == null || update.Symbol == null || !update.IsValidUpdate)
                return;

            // Stored even when no line is due, so the next line carries the newest value.
            _lastValues[update.Symbol.Path] = Convert.ToString(update.FormattedValue);

            var now = DateTime.Now;
            // With a sampling time of 1 s 500 ms (1500 ms), an update 1200 ms after the last line
            // only stores its value, and one at 1600 ms writes a line; a zero sampling time writes
            // a line on every update.
            if ((now - _lastLine).TotalMilliseconds < SamplingMilliseconds())
                return;

            _lastLine = now;
            string value;
            // Columns follow the order of Symbols; a symbol with no value yet leaves its field
            // empty, as in "3.2,,7".
            _writeValueToOutput?.Invoke(string.Join(",", Symbols.Select(s => _lastValues.TryGetValue(s.Path, out value) ? value : string.Empty)), false);
        }

        public XElement Save()
        {
            var trigger = new XElement("trigger");
            trigger.SetAttributeValue("IsEnabled", IsEnabled);
            trigger.SetAttributeValue("UseCustomConditions", UseCustomConditions);
            // Copies are added so that later edits to the saved tree don't change the conditions
            // this trigger holds.
            trigger.Add(new XElement(StartConditions));
            trigger.Add(new XElement(StopConditions));
            var symbols = new XElement("Symbols");
            foreach (var symbol in Symbols)
            {
                var item = new XElement("symbol");
                item.SetAttributeValue("path", symbol.Path);
                symbols.Add(item);
            }
            trigger.Add(symbols);
            trigger.Add(TimingDefinitions.Save());
            return trigger;
        }

        public void LoadSymbols(XElement symbols, GetSymbolInformationDelegate getSymbolInformation, CustomDiagramNode node)
        {
            var list = new List<ProbeSymbol>();
            foreach (var item in symbols.Elements("symbol"))
            {
                var path = item.Attribute("path");
                // Entries without a path, and paths the lookup can't resolve, are skipped.
                var symbol = path == null ? null : getSymbolInformation(path.Value, false, false);
                if (symbol != null)
                    list.Add(symbol);
            }
            AddSymbolsToControl(list);
            // The node gets the whole resolved list, including symbols AddSymbolsToControl skipped
            // as duplicates.
            node.AddSymbolsToDiagramNode(true, list);
        }

        public void LoadStartConditions(XElement start)
        {
            StartConditions = new XElement(start);
        }

        public void LoadStopConditions(XElement stop)
        {
            StopConditions = new XElement(stop);
        }

        public void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            foreach (var symbol in symbols)
            {
                // Symbols are unique by path, so adding one already present does nothing.
                if (!Symbols.Any(s => s.Path == symbol.Path))
                    Symbols.Add(symbol);
            }
        }

        public void RemoveSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            // The snapshot lets callers pass Symbols itself without the list changing under the
            // loop.
            foreach (var symbol in symbols.ToList())
            {
                Symbols.RemoveAll(s => s.Path == symbol.Path);
                _lastValues.Remove(symbol.Path);
            }
        }
        #endregion

        #region Private methods
        private double SamplingMilliseconds()
        {
            var t = TimingDefinitions;
            // The TimeSpan constructor carries over large parts, so 90 seconds counts as 90000 ms.
            return new TimeSpan(0, t.Hours, t.Minutes, t.Seconds, t.Milliseconds).TotalMilliseconds;
        }
        #endregion
    }
}
