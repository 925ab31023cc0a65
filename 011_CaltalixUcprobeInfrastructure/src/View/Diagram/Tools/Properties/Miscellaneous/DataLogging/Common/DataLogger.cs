/*
 * Wraps one Trigger and passes each control update, start, pause, stop, save and symbol add or
 * remove call straight to it, so the trigger holds all the logging state. The constructor gives
 * the trigger a command for writing values to the output file. Save nests the trigger's XML inside
 * a dataLogger element.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.Common.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging.Common
{
    public sealed class DataLogger : ViewModelBase, IUpdate
    {
        #region Constructors

        public DataLogger(DataOutput.WriteValueToOuputFileCommand toOutputFileCommand)
        {
            // DataLoggingManager passes its own DataOutput's WriteValueToOutput here, and later
            // gives that same DataOutput to Start.
            Trigger = new Trigger(toOutputFileCommand);
        }

        #endregion

        #region Public propperties

        public Trigger Trigger { get; set; }

        public bool UpdateWhenVisible { get; set; }

        #endregion
        
        #region Public methods

        public void Update(ControlUpdate update)
        {
            Trigger.Update(update);
        }

        public void Start(DataOutput output)
        {
            Trigger.Start(output);
        }

        public void Pause()
        {
            Trigger.Pause();
        }

        public void Stop()
        {
            Trigger.Stop();
        }

        public void ShutDown()
        {
        }

        /// <summary>
        /// DataLoggingManager.LoadDataLoggers reads this back by looking for a trigger child under
        /// dataLogger, so Trigger.Save must keep that element name.
        /// </summary>
        public XElement Save()
        {
            var controlElement = new XElement("dataLogger");
            controlElement.Add(Trigger.Save());
            return controlElement;
        }

        #endregion

        #region Internal methods

        internal void RemoveSymbolsToControl(IEnumerable<Caltalix.Ucprobe.Symbols.Common.Definition.ProbeSymbol> symbols)
        {
            Trigger.RemoveSymbolsToControl(symbols);
        }

        internal void AddSymbolsToControl(IEnumerable<Caltalix.Ucprobe.Symbols.Common.Definition.ProbeSymbol> symbols)
        {
            Trigger.AddSymbolsToControl(symbols);
        }
        #endregion
    }
}
