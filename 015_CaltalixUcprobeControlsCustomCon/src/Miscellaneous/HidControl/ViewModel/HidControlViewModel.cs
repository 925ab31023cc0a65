/*
 * Holds a HID control's settings and builds the XML saved for it. GetXMLStructure returns a
 * content element with the control type attributes and a definitions child holding size, name,
 * device GUID, queue size and per-write delay. HidControlModel.OnControlLoaded reads the last four
 * back. AddedSymbols and Mappings are not written.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.HidControl;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.HidControl.ViewModel
{
    public class HidControlViewModel : IControlViewModel, IHidControlProperties
    {
        #region Methods
        public override XElement GetXMLStructure(String fileName, Boolean isSaveAsCall)
        {
            var node = new XElement("content");
            var definitions = new XElement("definitions");

            // ControlModel and ControlView must both be set before saving, or these reads throw
            // NullReferenceException.
            node.SetAttributeValue("ControlType", this.ControlModel.ControlType);
            node.SetAttributeValue("Type", this.ControlModel.SpecifigControlType);

            definitions.SetAttributeValue("Width", this.ControlView.Width);
            definitions.SetAttributeValue("Height", this.ControlView.Height);
            // SetAttributeValue with null omits the attribute, so an unset name is absent and
            // reloads as null.
            definitions.SetAttributeValue("NameOfHidControl", this.NameOfHidControl);
            definitions.SetAttributeValue("DeviceGuid", this.DeviceGuid);
            definitions.SetAttributeValue("MaxQueueSize", this.MaxQueueSize);
            definitions.SetAttributeValue("DelayToWaitInMillisecondsPerWrite", this.DelayToWaitInMillisecondsPerWrite);

            node.Add(definitions);

            return node;
        }
        #endregion

        #region IHidControlProperties Members
        /// <summary>
        /// Starts empty so symbols can be added without a null check.
        /// </summary>
        public List<HidSymbol> AddedSymbols { get; set; } = new List<HidSymbol>();
        public int DelayToWaitInMillisecondsPerWrite { get; set; }
        public Guid DeviceGuid { get; set; }
        public Dictionary<string, HidSymbol> Mappings { get; set; } = new Dictionary<string, HidSymbol>();
        public int MaxQueueSize { get; set; }
        public string NameOfHidControl { get; set; }
        #endregion
    }
}
