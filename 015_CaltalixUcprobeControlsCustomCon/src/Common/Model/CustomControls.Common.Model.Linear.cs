/*
 * Loads a Linear control's saved settings from an XML element into its LinearViewModel.
 * OnControlLoaded hands a non-null element to SetNodeProperties. That method empties the
 * colour-stop collections and reads the optional definitions, colors and ColorStopDataObjects
 * children found under innercontent/content. Each attribute sits in its own try block, so a
 * missing or unparsable value leaves just that property at its current value. Once parsing ends,
 * LinearBarValue is moved to RangeMin and the colour stops are reloaded from the freshly filled
 * collections.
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
    /// Provides the business logic and interaction with the data model of a linear
    /// </summary>
    public sealed class Linear : CustomControl
    {
        #region Fields & Properties

        /// <summary>
        /// The as cast returns null if ControlViewModel is some other view model type.
        /// SetNodeProperties and its helpers require a LinearViewModel, since they use its members
        /// directly.
        /// </summary>
        private LinearViewModel ViewModel
        {
            get { return ControlViewModel as LinearViewModel; }
        }

        #endregion

        /// <summary>
        /// Initializes the linear
        /// </summary>
        /// <param name="initColors"></param>
        public override void InitControl(Boolean initColors)
        {
            // Works on the base ControlViewModel, so it does not depend on the cast above. A false
            // argument makes the call a no-op.
            if (initColors)
            {
                ControlViewModel.InitColorStopsCollection();
            }
        }

        /// <summary>
        /// Loads the linear control
        /// </summary>
        /// <param name="node">The node.</param>
        public override void OnControlLoaded(XElement node)
        {
            // A null element returns before the collections are reset, so existing stops and
            // settings survive untouched.
            if (node == null)
            {
                return;
            }

            SetNodeProperties(node, ViewModel);
        }

        public override string GetObjectPrefix()
        {
            return "Linear1_";
        }

        private void SetNodeProperties(XElement node, LinearViewModel viewModel)
        {
            // Both lists are recreated first, so a reload never mixes in stops from a previous
            // load. This is also why SetStopDataObjects can treat item 0 as the first stop of this
            // element.
            viewModel.ColorStopsCollection = new ColorStopCollection();
            viewModel.StopsConfiguration = new ObservableCollection<ColorStopDataObject>();

            // If innercontent or content is missing, no attribute is read, yet the lists remain
            // empty and the bar and reload steps below still execute.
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

            // Ordered after SetNodeDefinitions so the bar starts at the freshly parsed minimum.
            // For example, RangeMin="0" sets LinearBarValue to 0. A failed RangeMin read leaves
            // the earlier minimum in use.
            viewModel.LinearBarValue = viewModel.RangeMin;
            // Runs only after both collections hold everything parsed for this load.
            viewModel.ReloadColorStopsCollection();
        }

        /// <summary>
        /// Every attribute has its own try. Attribute returns null for a missing name and .Value
        /// then throws, while Parse throws on bad text. Either way the empty catch skips that one
        /// property, which keeps its old value.
        /// </summary>
        private void SetNodeDefinitions(XElement node, LinearViewModel viewModel)
        {
            try
            {
                String rangeMax = node.Attribute("RangeMax").Value;
                // The invariant culture makes "250.75" parse identically on every machine,
                // independent of its regional decimal separator.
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
                // Matching is case-insensitive and trims white space, so "TRUE" works. Text such
                // as "on" throws and the flag is unchanged.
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
                // Text like "4.5" or a value past Int32.MaxValue throws, leaving NumberOfRanges as
                // it was.
                viewModel.NumberOfRanges = Int32.Parse(numberOfRanges, CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            try
            {
                String mappingMode = node.Attribute("MappingMode").Value;
                // The text-to-mode conversion happens in Definitions.GetMappingMode. Whatever it
                // throws is caught here and the mode stays unchanged.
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
                // Copied verbatim with no format check. The assignment is skipped only when the
                // attribute is absent.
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

        private void SetNodeColors(XElement node, LinearViewModel viewModel)
        {
            IEnumerable<XElement> colors = node.Elements("color");
            // Children are visited in document order, so stop order matches the saved file. No
            // color children means an empty collection.
            if (colors != null && colors.Count() > 0)
            {
                foreach (XElement color in colors)
                {
                    // Each color element always adds a stop. If neither attribute parses, the stop
                    // keeps ColorStop's default colour and offset.
                    ColorStop colorStop = new ColorStop();

                    try
                    {
                        String argb = color.Attribute("Color").Value;
                        // Accepts hex forms like "#FF00FF00" or named colours like "Blue". A
                        // string ColorConverter cannot read throws, and the default colour
                        // remains.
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

        private void SetStopDataObjects(XElement node, LinearViewModel viewModel)
        {
            IEnumerable<XElement> stops = node.Elements("ColorStopDataObject");
            if (stops != null && stops.Count() > 0)
            {
                foreach (XElement stop in stops)
                {
                    // One StopsConfiguration entry is produced per element, even when none of its
                    // four attributes parse.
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
                        // The saved Index is used as is. It is not compared with the element's
                        // position or with other stops.
                        colorStopDataObject.Index = Int32.Parse(index, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                    }

                    viewModel.StopsConfiguration.Add(colorStopDataObject);
                }

                // Index 0 is safe: at least one stop was just added to a list that
                // SetNodeProperties had emptied. When there are no stop elements, the current
                // SelectedStop is kept.
                viewModel.SelectedStop = viewModel.StopsConfiguration[0];
            }
        }
    }
}
