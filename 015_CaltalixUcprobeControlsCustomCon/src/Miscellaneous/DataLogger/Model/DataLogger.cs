using System;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.DataLogger.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.DataLogger.Model
{
    /// <summary>
    /// Data logger node model class.
    /// Loads the data logging configuration from the control's settings.
    /// </summary>
    public class DataLogger : CustomControl
    {
        #region Control View Model instantiation
        /// <summary>
        /// Returns the derived ViewModel class type of the <see cref="CustomControl.ControlViewModel"/>.
        /// </summary>
        private DataLoggerViewModel ViewModel
        {
            get { return ControlViewModel as DataLoggerViewModel; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Initializes the control. Defines if to create new color templates or not when initializing the control.
        /// </summary>
        /// <param name="initColors">if set to <c>true</c>, it will initialize with new color templates, otherwise will use the defaults.</param>
        public override void InitControl(bool initColors)
        {
            // With initColors false the color stops collection is not rebuilt here, so any stops
            // already present stay as they are.
            if (initColors)
                ControlViewModel.InitColorStopsCollection();
        }
        #endregion

        #region XML
        /// <summary>
        /// Gets the XML description type.
        /// </summary>
        /// <returns>
        /// 	<see cref="T:System.String"/>
        /// </returns>
        public override String GetObjectPrefix()
        {
            // This prefix names the control's type in the saved layout, so changing it affects how
            // existing saved layouts map to this control.
            return "DataLogger";
        }
        #endregion

        #region Load Information
        /// <summary>
        /// Called after control is loaded. Set the control's settings.
        /// </summary>
        /// <param name="node">The node that represents the control's settings</param>
        public override void OnControlLoaded(XElement node)
        {
            // A null node means there is no saved setup to apply, so the view model is left
            // untouched.
            if (node == null)
                return;
            SetNodeProperties(node, ViewModel);
        }

        /// <summary>
        /// Sets the node properties.
        /// </summary>
        /// <param name="node">The node that represents the control's settings.</param>
        /// <param name="viewModel">The view model.</param>
        private void SetNodeProperties(XElement node, DataLoggerViewModel viewModel)
        {
            // The node's own children are searched, not its descendants, so the layout must nest
            // these elements exactly in this order.
            var innerContentElement = node.Element("innercontent");
            if (innerContentElement == null)
                return;
            var contentElement = innerContentElement.Element("content");
            if (contentElement == null)
                return;
            var dataLoggingElement = contentElement.Element("datalogging");
            if (dataLoggingElement == null)
                return;

            // Only an innercontent, content and datalogging chain of elements reaches the loader;
            // if any link is missing the saved configuration is skipped silently and the view
            // model keeps whatever it already had.
            ViewModel.DataLogging.LoadDataLoggingConfiguration(dataLoggingElement);
        }
        #endregion
    }
}
