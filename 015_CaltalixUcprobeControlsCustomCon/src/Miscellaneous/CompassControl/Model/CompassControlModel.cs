using System;
using System.Xml.Linq;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.CompassControl.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;


namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.CompassControl.Model
{
    public class CompassControlModel : CustomControl
    {
        #region XML
        /// <summary>
        /// Gets the XML description type.
        /// </summary>
        /// <returns>
        /// 	<see cref="T:System.String"/>
        /// </returns>
        public override String GetObjectPrefix()
        {
            return "CompassControl";
        }
        #endregion

        #region Load Information
        /// <summary>
        /// Called after control is loaded. Set the control's settings.
        /// </summary>
        /// <param name="node">The node that represents the control's settings</param>
        public override void OnControlLoaded(XElement node)
        {
            if (node == null)
                return;
            SetNodeProperties(node, ControlViewModel);
        }

        /// <summary>
        /// Sets the node properties.
        /// </summary>
        /// <param name="node">The node that represents the control's settings.</param>
        /// <param name="viewModel">The view model.</param>
        private void SetNodeProperties(XElement node, IControlViewModel viewModel)
        {
            // This cast assumes the view is a CompassControlView; with any other view type,
            // element_fc becomes null.
            var element = viewModel.ControlView as CompassControlView;
            var element_fc = element as FrameworkElement;

            // The view is sized from the node's UnitHeight and UnitWidth; the contents of the XML
            // node itself are not read.
            element_fc.Height = ((NodeVM)viewModel.ControlModel.GetNode()).UnitHeight;
            element_fc.Width = ((NodeVM)viewModel.ControlModel.GetNode()).UnitWidth;
        }
        #endregion
    }
}
