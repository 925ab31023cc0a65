/*
 * Restores a cylinder control's view model from a saved XML node when the control loads, and also
 * supplies the control's name prefix and optional color setup. OnControlLoaded passes the node to
 * SetNodeProperties. That method first gives the view model empty color stop and stop
 * configuration collections. It then walks innercontent/content and hands the definitions, colors
 * and ColorStopDataObjects children to three readers that fill the view model. Definitions and
 * colors are read one attribute at a time, each inside its own empty catch, so a missing or
 * unparseable attribute leaves the current value as it was. After reading, the bar value is set to
 * the range minimum and the view model reloads its color stops.
 */
#region

using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;

using ComponentArt.Win.DataVisualization.Gauges;
using Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel;
#endregion

// ReSharper disable once CheckNamespace
namespace Caltalix.Ucprobe.Controls.CustomControls.Common.Model
{
    /// <summary>
    /// Cylinder Custom Control
    /// </summary>
    public sealed class Cylinder : CustomControl
    {
        #region Private Properties
        /// <summary>
        /// Gets the control view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        private CylinderViewModel ViewModel
        {
            get
            {
                // Yields null when ControlViewModel is not a CylinderViewModel, and
                // SetNodeProperties would then throw on its first assignment.
                return ControlViewModel as CylinderViewModel;
            }
        }
        #endregion
               
        #region Microsoft Custom Control Overriden Methods
        /// <summary>
        /// Initializes the control.
        /// attached to a control when the control is created.
        /// </summary>
        /// <param name="initColors">if set to <c>true</c> [init colors].</param>        
        public override void InitControl(bool initColors)
        {
            // With false this method does nothing; with true the view model builds its default
            // color stops.
            if (initColors)
            {
                ControlViewModel.InitColorStopsCollection();
            }            
        }

        /// <summary>
        /// Gets the object prefix.
        /// The prefix defines the type of control
        /// </summary>
        /// <returns></returns>
        public override string GetObjectPrefix()
        {
            // The same fixed string is returned for every cylinder instance.
            return "Cylinder1_";
        }

        /// <summary>
        /// Called when [control loaded].
        /// When the control is re-loaded, its properties are restored from the node.
        /// </summary>
        /// <param name="node">The node.</param>
        public override void OnControlLoaded(XElement node)
        {
            if (node != null)
            {
                // A null node restores nothing, so the view model keeps the values it already has.
                SetNodeProperties(node, ViewModel);
            }
        }
        #endregion

        #region Set The Node Properties If Needed
        /// <summary>
        /// Configures the Control colors based on their color stops collection initialized
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="viewModel">The ViewModel.</param>
        private void SetNodeProperties(XElement node, CylinderViewModel viewModel)
        {
            // Both collections are replaced before reading, so stops from an earlier load are
            // dropped rather than added to. If the node has no colors or ColorStopDataObjects
            // element, they stay empty.
            viewModel.ColorStopsCollection = new ColorStopCollection();
            viewModel.StopsConfiguration = new ObservableCollection<Caltalix.Ucprobe.Infrastructure.View.ColorStopDataObject>();

            // The expected layout is innercontent > content > definitions, colors and
            // ColorStopDataObjects. A missing level skips everything beneath it, but the bar reset
            // and reload below still run.
            XElement innerContent = node.Element("innercontent");
            if (innerContent != null)
            {
                XElement content = innerContent.Element("content");
                if (content != null)
                {
                    XElement definitions = content.Element("definitions");
                    XElement colors = content.Element("colors");
                    XElement colorConfiguration = content.Element("ColorStopDataObjects");
                    if (definitions != null)
                    {
                        SetNodeDefinitions(definitions, viewModel);
                    }
                    if (colors != null)
                    {
                        SetNodeColors(colors, viewModel);
                    }
                    if (colorConfiguration != null)
                    {
                        SetStopDataObjects(colorConfiguration, viewModel);
                    }                    
                }
            }            

            /* Bind color stops configuration and Color stops collection */
            viewModel.LinearBarValue = viewModel.RangeMin;
            // Runs last, so the reload sees the StopsConfiguration just read from the node, and
            // the bar value assigned above already uses the loaded RangeMin rather than the old
            // one.
            viewModel.ReloadColorStopsCollection();
        }
        #endregion

        #region Node Definitions
        /// <summary>
        /// Sets the node definitions.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="viewModel">The view model.</param>
        private void SetNodeDefinitions(XElement node, CylinderViewModel viewModel)
        {
            /* Range Definitions */
            try
            {
                // Each attribute has its own try. A missing attribute makes Attribute return null
                // and .Value throw, and bad text makes Parse throw; either way only this one
                // property is skipped. Invariant culture means "12.5" parses the same on any
                // locale, which matches how SetAttributeValue writes doubles.
                string scriptFilePath = node.Attribute("RangeMax").Value;
                viewModel.RangeMax = double.Parse(scriptFilePath, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }

            try
            {
                // Read after RangeMax with no check between them, so a node whose RangeMin exceeds
                // RangeMax is loaded as it stands.
                string scriptFilePath = node.Attribute("RangeMin").Value;
                viewModel.RangeMin = double.Parse(scriptFilePath, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }

            try
            {
                string scriptFilePath = node.Attribute("RangeIsLogarithmic").Value;
                // bool.Parse ignores case, so the "true"/"false" text that SetAttributeValue
                // writes for bools reads back correctly.
                viewModel.RangeIsLogarithmic = bool.Parse(scriptFilePath);
            }
            catch { }

            try
            {
                string scriptFilePath = node.Attribute("RangeIsReversed").Value;
                viewModel.RangeIsReversed = bool.Parse(scriptFilePath);
            }
            catch { }

            try
            {
                string scriptFilePath = node.Attribute("NumberOfRanges").Value;
                // Parsed as an integer, so text such as "3.5" fails and the previous count is
                // kept.
                viewModel.NumberOfRanges = int.Parse(scriptFilePath, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }

            try
            {
                string scriptFilePath = node.Attribute("MappingMode").Value;
                // The text is turned into a mode by the Definitions helper; any exception it
                // throws is swallowed like the parse failures.
                viewModel.MappingMode = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetMappingMode(scriptFilePath);
            }
            catch { }

            try
            {
                string scriptFilePath = node.Attribute("Transition").Value;
                viewModel.Transition = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetTransitionMode(scriptFilePath);
            }
            catch { }

            /* Scale Definitions */
            try
            {
                string scriptFilePath = node.Attribute("ScalingFactor").Value;
                viewModel.ScalingFactor = double.Parse(scriptFilePath, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }

            try
            {
                string scriptFilePath = node.Attribute("ScalingOffset").Value;
                viewModel.ScalingOffset = double.Parse(scriptFilePath, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }

            try
            {
                string scriptFilePath = node.Attribute("ScalingFormat").Value;
                // Stored as raw text with no parsing, so only a missing attribute skips it.
                viewModel.ScalingFormat = scriptFilePath;
            }
            catch { }

            try
            {
                string scriptFilePath = node.Attribute("LeadingZeroes").Value;
                viewModel.LeadingZeroes = int.Parse(scriptFilePath, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }

            try
            {
                string scriptFilePath = node.Attribute("DecimalPlaces").Value;
                viewModel.DecimalPlaces = int.Parse(scriptFilePath, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }
        }
        #endregion

        #region Node Colors of the Colors Palette
        /// <summary>
        /// Sets the node colors.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="viewModel">The view model.</param>
        private void SetNodeColors(XElement node, CylinderViewModel viewModel)
        {
            // Each color element becomes one ColorStop, appended to the view model in document
            // order.
            System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> colorNodes = node.Elements("color");
            if (colorNodes != null && colorNodes.Count() > 0)
            {
                foreach (XElement colorNode in colorNodes)
                {
                    // A new stop per element. If Color or Offset is missing or bad, the stop is
                    // still added with that property left at its default.
                    ColorStop colorStop = new ColorStop();                    
                    try
                    {
                        String colorString = colorNode.Attribute("Color").Value;
                        // ColorConverter reads strings such as "#FFFF0000", which is the form a
                        // Color takes when written with SetAttributeValue.
                        colorStop.Color = (Color)ColorConverter.ConvertFromString(colorString);
                    }
                    catch { }

                    try
                    {
                        String offset = colorNode.Attribute("Offset").Value;
                        // Offset uses invariant parsing for the same reason as the range values,
                        // so "0.25" is read identically everywhere.
                        colorStop.Offset = double.Parse(offset, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch { }                    
                    viewModel.ColorStopsCollection.Add(colorStop);                    
                }
            }
        }
        #endregion

        #region Stop Data Objects
        /// <summary>
        /// Sets the color configuration.
        /// This method will retrieve all the configuration selected elements (To refer to one
        /// class only).
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="viewModel">The view model.</param>
        private void SetStopDataObjects(XElement node, CylinderViewModel viewModel)
        {
            // Unlike the color reader, these attributes are read without a try. A missing or
            // malformed attribute throws out of SetNodeProperties, and the bar reset and reload
            // are then skipped.
            System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> stopDataNodes = node.Elements("ColorStopDataObject");
            if (stopDataNodes != null && stopDataNodes.Count() > 0)
            {
                foreach (XElement stopDataNode in stopDataNodes)
                {
                    Caltalix.Ucprobe.Infrastructure.View.ColorStopDataObject stopData = new Caltalix.Ucprobe.Infrastructure.View.ColorStopDataObject();
                    string colorString = stopDataNode.Attribute("CurrentColor").Value;
                    string displayName = stopDataNode.Attribute("DisplayName").Value;
                    string offset = stopDataNode.Attribute("Offset").Value;
                    // All four attributes are fetched before any is converted, so one missing
                    // attribute aborts the element before anything is assigned.
                    string index = stopDataNode.Attribute("Index").Value;

                    stopData.CurrentColor = (Color)ColorConverter.ConvertFromString(colorString);
                    stopData.DisplayName = displayName;
                    stopData.Offset = double.Parse(offset, System.Globalization.CultureInfo.InvariantCulture);
                    // Index is stored as read. The position in StopsConfiguration follows document
                    // order, not this value.
                    stopData.Index = int.Parse(index, System.Globalization.CultureInfo.InvariantCulture);

                    // Stops accumulate in the collection created empty in SetNodeProperties, so
                    // the configuration holds exactly the elements in this node.
                    viewModel.StopsConfiguration.Add(stopData);
                }

                // Default to the first in the list
                viewModel.SelectedStop = viewModel.StopsConfiguration[0];                
            }
        }
        #endregion
    }
}
