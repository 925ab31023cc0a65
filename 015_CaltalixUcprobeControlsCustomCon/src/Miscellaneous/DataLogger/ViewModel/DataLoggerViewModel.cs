using System.Collections.Generic;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.DataLogger.ViewModel
{
    /// <summary>
    /// Data logger view model. Holds the data logging manager that the properties panel edits and
    /// hands the control's run, symbol and update calls on to it.
    /// </summary>
    public class DataLoggerViewModel : IControlViewModel, IDataLoggingProperties
    {
        public DataLoggerViewModel(Definitions.GetSymbolInformationDelegate getSymbolInformationDelegate, string workspacePath)
        {
            GetSymbolInformation = getSymbolInformationDelegate;
            WorkspacePath = workspacePath;
        }

        public Definitions.GetSymbolInformationDelegate GetSymbolInformation { get; private set; }

        private string WorkspacePath { get; set; }

        /// <summary>
        /// Null until the control's diagram node exists (see InitColorStopsCollection).
        /// </summary>
        public DataLoggingManager DataLogging { get; set; }

        /// <summary>
        /// CustomDiagramNode.InitNode calls this for data loggers once the node is built; the manager
        /// needs that node, so it is created here, once.
        /// </summary>
        public override void InitColorStopsCollection()
        {
            if (DataLogging == null && ControlModel != null && ControlModel.GetNode != null)
                DataLogging = new DataLoggingManager(GetSymbolInformation, ControlModel.GetNode(), WorkspacePath);
        }

        public override void Start(SettingsType settingsType)
        {
            DataLogging.Start();
        }

        public override void Stop()
        {
            DataLogging.Stop();
        }

        public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            DataLogging.AddSymbolsToControl(symbols);
        }

        public override void RemoveSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            DataLogging.RemoveSymbolsToControl(symbols);
        }

        public override void Update(ControlUpdate update)
        {
            DataLogging.Update(update);
        }

        /// <summary>
        /// Saves the logging set-up as content/datalogging, the path DataLogger.OnControlLoaded reads.
        /// </summary>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            var content = new XElement("content");
            content.SetAttributeValue("ControlType", ControlModel.ControlType);
            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);
            content.Add(DataLogging.GetDataLoggingInfo(DataLogging.CurrentCfgFile));
            return content;
        }
    }
}
