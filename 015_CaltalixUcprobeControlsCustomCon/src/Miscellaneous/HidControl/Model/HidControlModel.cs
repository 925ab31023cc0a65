/*
 * Restores a HID control's saved settings into its view model on load. It reads the definitions
 * element under innercontent/content, the shape HidControlViewModel.GetXMLStructure writes.
 */
using System;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.HidControl.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.HidControl.Model
{
    public class HidControlModel : CustomControl
    {
        /// <summary>
        /// Obtains the prefix for the graph name
        /// </summary>
        public override string GetObjectPrefix()
        {
            return "HidControl";
        }

        public override void OnControlLoaded(XElement node)
        {
            // Sets the passed view properties in the VM.
            var definitions = node?.Element("innercontent")?.Element("content")?.Element("definitions");
            // The null-conditional chain gives null if any element on the path is absent, leaving
            // the view model untouched.
            if (definitions != null)
            {
                // Throws InvalidCastException if the control's view model is another type.
                var vm = (HidControlViewModel)this.ControlViewModel;
                vm.NameOfHidControl = (string)definitions.Attribute("NameOfHidControl");
                // Absent attributes fall back to Guid.Empty or 0, while a present but malformed
                // value throws FormatException.
                vm.DeviceGuid = (Guid?)definitions.Attribute("DeviceGuid") ?? Guid.Empty;
                vm.MaxQueueSize = (int?)definitions.Attribute("MaxQueueSize") ?? 0;
                vm.DelayToWaitInMillisecondsPerWrite = (int?)definitions.Attribute("DelayToWaitInMillisecondsPerWrite") ?? 0;
            }
        }
    }
}
