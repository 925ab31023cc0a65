/*
 * Populates a Thermometer control's ThermometerViewModel from a saved XML element. OnControlLoaded
 * forwards the element to SetNodeProperties, which clears the two color-stop collections and then
 * reads the definitions, colors and ColorStopDataObjects children under innercontent/content
 * through three readers. Each attribute is parsed in an isolated try block, so a missing or
 * malformed attribute changes nothing but that one property. After reading, the bar value is set
 * to RangeMin and the view model rebuilds its color stops.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComponentArt.Win.DataVisualization.Gauges;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel;
using System.Globalization;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
#endregion

namespace Caltalix.Ucprobe.Controls.CustomControls.Common.Model
{
	/// <summary> Thermometer </summary>
	public sealed class Thermometer : CustomControl
	{
        /// <summary>
        /// Because this uses as, it returns null if ControlViewModel is not a ThermometerViewModel,
        /// and the loader below would then fail on its first assignment.
        /// </summary>
        private ThermometerViewModel ViewModel
        {
            get
            {
                return ControlViewModel as ThermometerViewModel;
            }
        }
        /// <summary>
        /// The default color stops are seeded only when initColors is true.
        /// </summary>
        public override void InitControl(bool initColors)
        {
            if(initColors)
                ControlViewModel.InitColorStopsCollection();
        }
        /// <summary>
        /// A null node leaves the view model exactly as it was.
        /// </summary>
        public override void OnControlLoaded(XElement node)
        {
            if(node != null)
                SetNodeProperties(node, ViewModel);
        }
        /// <summary>
        /// The same constant prefix is returned for every Thermometer instance.
        /// </summary>
        public override string GetObjectPrefix()
        {
            return "Thermometer1_";
        }

        /// <summary>
        /// Replacing both collections first discards stops from any earlier load, and leaves them
        /// empty if the XML lacks the matching section. Element picks only the first child of each
        /// name.
        /// </summary>
        private void SetNodeProperties(XElement node, ThermometerViewModel viewModel)
        {
            viewModel.ColorStopsCollection = new ColorStopCollection();
            viewModel.StopsConfiguration = new ObservableCollection<ColorStopDataObject>();

            XElement innercontentElement = node.Element("innercontent");
            if(innercontentElement != null)
            {
                XElement contentElement = innercontentElement.Element("content");
                if(contentElement != null)
                {
                    XElement definitionsElement = contentElement.Element("definitions");
                    XElement colorsElement = contentElement.Element("colors");
                    XElement colorDataObjectElements = contentElement.Element("ColorStopDataObjects");
                    // Definitions are read before colors and stops so the bar below starts from
                    // the freshly loaded RangeMin.
                    if(definitionsElement != null)
                        SetNodeDefinitions(definitionsElement, viewModel);
                    if(colorsElement != null)
                        SetNodeColors(colorsElement, viewModel);
                    if(colorDataObjectElements != null)
                        SetStopDataObjects(colorDataObjectElements, viewModel);
                }
            }

            // The thermometer uses LinearBarValue instead of a needle. With RangeMin="-40" read,
            // the bar starts at -40; if that attribute failed, the earlier RangeMin applies.
            viewModel.LinearBarValue = viewModel.RangeMin;
            // Placed last so the rebuild sees the newly loaded colors and stop objects.
            viewModel.ReloadColorStopsCollection();
        }

        /// <summary>
        /// A missing attribute makes .Value throw on null, and a bad value makes Parse throw. Each
        /// empty catch absorbs that and moves on to the next attribute, leaving the skipped
        /// property unchanged.
        /// </summary>
        private void SetNodeDefinitions(XElement node, ThermometerViewModel viewModel)
        {
            try
            {
                var value = node.Attribute("RangeMax").Value;
                // "37.5" parses as 37.5 under the invariant culture no matter what the system's
                // regional decimal separator is.
                viewModel.RangeMax = Double.Parse(value, CultureInfo.InvariantCulture);
            }
            catch { }
            try
            {
                var value = node.Attribute("RangeMin").Value;
                viewModel.RangeMin = Double.Parse(value, CultureInfo.InvariantCulture);
            }
            catch { }
            try
            {
                var value = node.Attribute("RangeIsLogarithmic").Value;
                // bool.Parse ignores letter case but throws on "0" or "1", leaving the flag as it
                // was.
                viewModel.RangeIsLogarithmic = bool.Parse(value);
            }
            catch { }
            try
            {
                var value = node.Attribute("RangeIsReversed").Value;
                viewModel.RangeIsReversed = bool.Parse(value);
            }
            catch { }
            try
            {
                var value = node.Attribute("NumberOfRanges").Value;
                viewModel.NumberOfRanges = int.Parse(value, CultureInfo.InvariantCulture);
            }
            catch { }
            try
            {
                var value = node.Attribute("MappingMode").Value;
                viewModel.MappingMode = Definitions.GetMappingMode(value);
            }
            catch { }
            try
            {
                var value = node.Attribute("Transition").Value;
                viewModel.Transition = Definitions.GetTransitionMode(value);
            }
            catch { }
            try
            {
                var value = node.Attribute("ScalingFactor").Value;
                viewModel.ScalingFactor = Double.Parse(value, CultureInfo.InvariantCulture);
            }
            catch { }
            try
            {
                var value = node.Attribute("ScalingOffset").Value;
                viewModel.ScalingOffset = Double.Parse(value, CultureInfo.InvariantCulture);
            }
            catch { }
            try
            {
                var value = node.Attribute("ScalingFormat").Value;
                viewModel.ScalingFormat = value;
            }
            catch { }
            try
            {
                var value = node.Attribute("LeadingZeroes").Value;
                // A fractional or non-numeric value throws, so LeadingZeroes keeps its earlier
                // value.
                viewModel.LeadingZeroes = int.Parse(value, CultureInfo.InvariantCulture);
            }
            catch { }
            try
            {
                string value = node.Attribute("DecimalPlaces").Value;
                viewModel.DecimalPlaces = int.Parse(value, CultureInfo.InvariantCulture);
            }
            catch { }
        }

        /// <summary>
        /// Appends one ColorStop per color element, in document order.
        /// </summary>
        private void SetNodeColors(XElement node, ThermometerViewModel viewModel)
        {
            IEnumerable<XElement> collection = node.Elements("color");
            if(collection != null && collection.Count() > 0)
            {
                foreach(XElement tempNode in collection)
                {
                    ColorStop temp = new ColorStop();

                    try
                    {
                        var value = tempNode.Attribute("Color").Value;
                        // Named colors and hex like "#FF0000FF" convert; an unrecognised string
                        // throws and the stop's color stays at its default.
                        temp.Color = (System.Windows.Media.Color?)(System.Windows.Media.ColorConverter.ConvertFromString(value));
                    }
                    catch { }
                    try
                    {
                        var value = tempNode.Attribute("Offset").Value;
                        temp.Offset = Double.Parse(value, CultureInfo.InvariantCulture);
                    }
                    catch { }

                    // Added regardless of failed attributes, so the stop count matches the number
                    // of color elements.
                    viewModel.ColorStopsCollection.Add(temp);
                }
            }
        }

        /// <summary>
        /// Builds one ColorStopDataObject per element in document order, even when its attributes
        /// are absent.
        /// </summary>
        private void SetStopDataObjects(XElement node, ThermometerViewModel viewModel)
        {
            IEnumerable<XElement> collection = node.Elements("ColorStopDataObject");
            if(collection != null && collection.Count() > 0)
            {
                foreach(XElement tempNode in collection)
                {
                    ColorStopDataObject temp = new ColorStopDataObject();

                    try
                    {
                        var value = tempNode.Attribute("CurrentColor").Value;
                        temp.CurrentColor = (System.Windows.Media.Color)(System.Windows.Media.ColorConverter.ConvertFromString(value));
                    }
                    catch { }
                    try
                    {
                        var value = tempNode.Attribute("DisplayName").Value;
                        temp.DisplayName = value;
                    }
                    catch { }
                    try
                    {
                        var value = tempNode.Attribute("Offset").Value;
                        temp.Offset = Double.Parse(value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        var value = tempNode.Attribute("Index").Value;
                        // The stored Index is read from the attribute, not derived from the
                        // element's position.
                        temp.Index = int.Parse(value, CultureInfo.InvariantCulture);
                    }
                    catch { }

                    viewModel.StopsConfiguration.Add(temp);
                }

                // The first stop in document order becomes selected, not the one with Index 0; the
                // Count() > 0 guard ensures [0] is present.
                viewModel.SelectedStop = viewModel.StopsConfiguration[0];
            }
        }
	}
}
