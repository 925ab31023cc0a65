/*
 * Loads a half-donut control's saved settings from an XML element into its HalfDonutViewModel.
 * OnControlLoaded passes the element to SetNodeProperties. That method clears the view model's two
 * colour-stop collections, then walks innercontent/content to three optional children: definitions
 * (range, mapping, scaling and number-format attributes), colors (ColorStop objects) and
 * ColorStopDataObjects (the stop list). Each attribute is read in its own try block, so a missing
 * or malformed value leaves only that property unchanged and the rest still load. After parsing,
 * the bar value is set to the loaded minimum and the view model reloads its colour stops.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;
using ComponentArt.Win.DataVisualization.Gauges;
using Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Common.Model
{
    /// <summary>
    /// Provides the business logic and interaction with the data model of a half donut
    /// </summary>
    public sealed class HalfDonut : CustomControl
    {
        #region Fields & Properties

        /// <summary>
        /// Uses the as cast, so this yields null when ControlViewModel is not a HalfDonutViewModel.
        /// The loading methods below need it to be one, because they touch its members without a
        /// null check.
        /// </summary>
        private HalfDonutViewModel ViewModel
        {
            get { return ControlViewModel as HalfDonutViewModel; }
        }

        #endregion

        /// <summary>
        /// Initializes the half donut
        /// </summary>
        /// <param name="initColors"></param>
        public override void InitControl(Boolean initColors)
        {
            // Goes through the base-typed ControlViewModel, so it works whatever the concrete view
            // model is. With initColors false, nothing happens.
            if (initColors)
            {
                ControlViewModel.InitColorStopsCollection();
            }
        }

        /// <summary>
        /// Loads the half donut control
        /// </summary>
        /// <param name="node">The node.</param>
        public override void OnControlLoaded(XElement node)
        {
            // A null element leaves the view model exactly as it is, including its colour stops,
            // because the reset in SetNodeProperties is never reached.
            if (node == null)
            {
                return;
            }

            SetNodeProperties(node, ViewModel);
        }

        public override string GetObjectPrefix()
        {
            return "HalfDonut1_";
        }

        private void SetNodeProperties(XElement node, HalfDonutViewModel viewModel)
        {
            // Both collections are replaced before any parsing. Stops from an earlier load are
            // therefore dropped even when the new element has no colors or ColorStopDataObjects
            // child. SetStopDataObjects also relies on this fresh, empty list when it picks item
            // 0.
            viewModel.ColorStopsCollection = new ColorStopCollection();
            viewModel.StopsConfiguration = new ObservableCollection<ColorStopDataObject>();

            // Every level is optional. If innercontent or content is absent, nothing is parsed,
            // but the collections stay empty and the two final steps below still run.
            XElement innerContent = node.Element("innercontent");
            if (innerContent != null)
            {
                XElement content = innerContent.Element("content");
                if (content != null)
                {
                    XElement definitions = content.Element("definitions");
                    XElement colors = content.Element("colors");
                    XElement stops = content.Element("ColorStopDataObjects");

                    if (definitions != null)
                    {
                        SetNodeDefinitions(definitions, viewModel);
                    }

                    if (colors != null)
                    {
                        SetNodeColors(colors, viewModel);
                    }

                    if (stops != null)
                    {
                        SetStopDataObjects(stops, viewModel);
                    }
                }
            }

            // Runs after SetNodeDefinitions, so the bar starts at the RangeMin just read. For
            // example, RangeMin="-20" puts it at -20. If the attribute was absent or invalid, the
            // bar uses the RangeMin the view model already had.
            viewModel.LinearBarValue = viewModel.RangeMin;
            // Called last, once both collections hold their final contents for this load.
            viewModel.ReloadColorStopsCollection();
        }

        /// <summary>
        /// Reads each attribute on its own. A missing attribute makes Attribute return null, so
        /// .Value throws; a bad value makes Parse throw. The empty catch then skips just that
        /// property, which keeps its previous value, and the next block still runs.
        /// </summary>
        private void SetNodeDefinitions(XElement node, HalfDonutViewModel viewModel)
        {
            try
            {
                String rangeMax = node.Attribute("RangeMax").Value;
                // Parses with the invariant culture, so "1.5" reads as one and a half whatever the
                // machine's regional settings are.
                viewModel.RangeMax = Double.Parse(rangeMax, CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            try
            {
                String rangeMin = node.Attribute("RangeMin").Value;
                viewModel.RangeMin = Double.Parse(rangeMin, CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            try
            {
                String rangeIsLogarithmic = node.Attribute("RangeIsLogarithmic").Value;
                // Boolean.Parse ignores case and surrounding white space, so "True" and "false"
                // both work. "1" or "yes" throws and keeps the old setting.
                viewModel.RangeIsLogarithmic = Boolean.Parse(rangeIsLogarithmic);
            }
            catch
            {
            }

            try
            {
                String rangeIsReversed = node.Attribute("RangeIsReversed").Value;
                viewModel.RangeIsReversed = Boolean.Parse(rangeIsReversed);
            }
            catch
            {
            }

            try
            {
                String numberOfRanges = node.Attribute("NumberOfRanges").Value;
                // Int32.Parse rejects fractions and out-of-range text such as "2.0" or
                // "3000000000", leaving the previous count.
                viewModel.NumberOfRanges = Int32.Parse(numberOfRanges, CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            try
            {
                String mappingMode = node.Attribute("MappingMode").Value;
                // Definitions.GetMappingMode turns the text into the mode value. Any exception it
                // raises is swallowed here like a parse failure.
                viewModel.MappingMode = Definitions.GetMappingMode(mappingMode);
            }
            catch
            {
            }

            try
            {
                String transitionMode = node.Attribute("Transition").Value;
                viewModel.Transition = Definitions.GetTransitionMode(transitionMode);
            }
            catch
            {
            }

            try
            {
                String scalingFactor = node.Attribute("ScalingFactor").Value;
                viewModel.ScalingFactor = Double.Parse(scalingFactor, CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            try
            {
                String scalingOffset = node.Attribute("ScalingOffset").Value;
                viewModel.ScalingOffset = Double.Parse(scalingOffset, CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            try
            {
                String scalingFormat = node.Attribute("ScalingFormat").Value;
                // Stored as the raw string with no validation. Only a missing attribute prevents
                // the assignment.
                viewModel.ScalingFormat = scalingFormat;
            }
            catch
            {
            }

            try
            {
                String leadingZeroes = node.Attribute("LeadingZeroes").Value;
                viewModel.LeadingZeroes = Int32.Parse(leadingZeroes, CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            try
            {
                String decimalPlaces = node.Attribute("DecimalPlaces").Value;
                viewModel.DecimalPlaces = Int32.Parse(decimalPlaces, CultureInfo.InvariantCulture);
            }
            catch
            {
            }
        }

        private void SetNodeColors(XElement node, HalfDonutViewModel viewModel)
        {
            IEnumerable<XElement> colors = node.Elements("color");
            // Elements yields the color children in document order, so stops are added in saved
            // order. With no color children, nothing is added and the collection stays empty.
            if (colors != null && colors.Count() > 0)
            {
                foreach (XElement color in colors)
                {
                    // One ColorStop is added per color element even if both attribute reads fail.
                    // In that case it keeps ColorStop's default colour and offset.
                    ColorStop colorStop = new ColorStop();

                    try
                    {
                        String argb = color.Attribute("Color").Value;
                        // ColorConverter accepts hex strings such as "#FF0000FF" and named colours
                        // such as "Red". An unknown string throws, and the stop keeps its default
                        // colour.
                        colorStop.Color = (Color)ColorConverter.ConvertFromString(argb);
                    }
                    catch
                    {
                    }

                    try
                    {
                        String offset = color.Attribute("Offset").Value;
                        colorStop.Offset = Double.Parse(offset, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                    }

                    viewModel.ColorStopsCollection.Add(colorStop);
                }
            }
        }

        private void SetStopDataObjects(XElement node, HalfDonutViewModel viewModel)
        {
            IEnumerable<XElement> stops = node.Elements("ColorStopDataObject");
            if (stops != null && stops.Count() > 0)
            {
                foreach (XElement stop in stops)
                {
                    // Each ColorStopDataObject element yields exactly one entry in
                    // StopsConfiguration, whatever its attributes contain.
                    ColorStopDataObject colorStopDataObject = new ColorStopDataObject();

                    try
                    {
                        String stringColor = stop.Attribute("CurrentColor").Value;
                        colorStopDataObject.CurrentColor = (Color)ColorConverter.ConvertFromString(stringColor);
                    }
                    catch
                    {
                    }

                    try
                    {
                        String displayName = stop.Attribute("DisplayName").Value;
                        colorStopDataObject.DisplayName = displayName;
                    }
                    catch
                    {
                    }

                    try
                    {
                        String offset = stop.Attribute("Offset").Value;
                        colorStopDataObject.Offset = Double.Parse(offset, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                    }

                    try
                    {
                        String index = stop.Attribute("Index").Value;
                        // Index is taken as saved. Nothing here checks that it matches the
                        // element's position or is unique.
                        colorStopDataObject.Index = Int32.Parse(index, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                    }

                    viewModel.StopsConfiguration.Add(colorStopDataObject);
                }

                // Selects the first loaded stop. Index 0 exists because the count check passed and
                // SetNodeProperties emptied the list just before. With no stop elements,
                // SelectedStop is left as it was.
                viewModel.SelectedStop = viewModel.StopsConfiguration[0];
            }
        }
    }
}
