/*
 * Model for the target configuration control; it gives its name prefix and, once the control is
 * loaded, stores the diagram node that holds it in Container.
 */
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.Model;
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.Model
{
    public class TargetConfigModel : CustomControl
    {
        public CustomDiagramNode Container;

        public override string GetObjectPrefix()
        {
            return "TargetConfig";
        }


        public override void OnControlLoaded(XElement node)
        {
            // The saved XML node is not read here; only the node hosting the control is stored.
            var unitNode = this.GetNode();
            this.Container = unitNode;
        }
    }
}
