/*
 * Restores a slider's saved settings from a screen XML node into its SliderViewModel when the
 * control loads. OnControlLoaded passes the node to SetNodeProperties. That method walks
 * innercontent/content/definitions and copies each attribute through the view model's property
 * setters, so those setters' side effects run in the order of the reads below. Each attribute is
 * read in its own try block, so a missing or unparsable attribute keeps the view model's current
 * value and the remaining settings still load.
 */
using ComponentArt.Win.DataVisualization.Gauges;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.Slider.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.Slider.Model
{
    public sealed class SliderModel : CustomControl
    {
        #region Properties

        /// <summary>
        /// Null when the attached ControlViewModel is not a SliderViewModel.
        /// </summary>
        private SliderViewModel ViewModel { get { return this.ControlViewModel as SliderViewModel; } }

        #endregion

        #region Method Calls

        public override void OnControlLoaded(XElement node)
        {
            // A null node leaves the view model unchanged.
            if (node != null)
            {
                SetNodeProperties(node, ViewModel);
            }
        }

        public override string GetObjectPrefix()
        {
            return "Slider";
        }

        #endregion

        #region Private Method Calls

        /// <summary>
        /// If any of innercontent, content or definitions is absent, nothing is loaded and no
        /// exception escapes.
        /// </summary>
        private void SetNodeProperties(XElement node, SliderViewModel viewModel)
        {
            var innerNode = node.Element("innercontent");
            if (innerNode != null)
            {
                var content = innerNode.Element("content");
                if (content != null)
                {
                    var definitions = content.Element("definitions");
                    if (definitions != null)
                    {
                        // Whenever definitions is present, both color collections are replaced
                        // with empty ones, and this method adds no stops to them.
                        viewModel.StopsConfiguration = new ObservableCollection<ColorStopDataObject>();
                        viewModel.ColorStopsCollection = new ColorStopCollection();

                        //Range
                        try
                        {
                            // Attribute returns null when the name is absent, so .Value throws and
                            // the empty catch skips just this setting; the same pattern repeats
                            // below. RangeMax and RangeMin each recompute TickFrequency and
                            // StepValue as a tenth of the range (for example, 0..200 gives 20)
                            // until the saved StepValue and TickFrequency are read at the end.
                            string val = definitions.Attribute("RangeMax").Value;
                            viewModel.RangeMax = Double.Parse(val, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        try
                        {
                            // Setting RangeMin also moves SliderValue to the new minimum; the
                            // saved SliderValue read further down restores the position.
                            string val = definitions.Attribute("RangeMin").Value;
                            viewModel.RangeMin = Double.Parse(val, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("RangeIsLogarithmic").Value;
                            // bool.Parse accepts true or false in any letter case; other text,
                            // such as 1, throws and the setting is skipped.
                            viewModel.RangeIsLogarithmic = bool.Parse(val);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("RangeIsReversed").Value;
                            // A changed RangeIsReversed resets SliderValue to RangeMin, which the
                            // later SliderValue read overrides.
                            viewModel.RangeIsReversed = bool.Parse(val);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("NumberOfRanges").Value;
                            viewModel.NumberOfRanges = Int32.Parse(val, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        //Color Stop
                        try
                        {
                            string val = definitions.Attribute("MappingMode").Value;
                            viewModel.MappingMode = Definitions.GetMappingMode(val);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("Transition").Value;
                            viewModel.Transition = Definitions.GetTransitionMode(val);
                        }
                        catch { }

                        //Scale
                        try
                        {
                            string val = definitions.Attribute("ScalingFactor").Value;
                            // Numbers are parsed with the invariant culture, so a saved 0.5 reads
                            // the same under any system locale.
                            viewModel.ScalingFactor = Double.Parse(val, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("ScalingOffset").Value;
                            viewModel.ScalingOffset = Double.Parse(val, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("ScalingFormat").Value;
                            // Taken as raw text, so this read fails only when the attribute is
                            // absent.
                            viewModel.ScalingFormat = val;
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("LeadingZeroes").Value;
                            viewModel.LeadingZeroes = Int32.Parse(val, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("DecimalPlaces").Value;
                            viewModel.DecimalPlaces = Int32.Parse(val, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        //Customization
                        try
                        {
                            string val = definitions.Attribute("SliderValue").Value;
                            // Read after the range and reverse flags so their resets of the value
                            // do not win. Because the view model allows updates outside a drag,
                            // this does not queue a write to the target.
                            viewModel.SliderValue = Double.Parse(val, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("ShowImages").Value;
                            viewModel.ShowImages = Boolean.Parse(val);
                        }
                        catch { }

                        try
                        {
                            // NumberOfDecimals also sets DecimalPlaces, so it overrides the
                            // DecimalPlaces read above; for example, DecimalPlaces 1 and
                            // NumberOfDecimals 3 end with both at 3.
                            string val = definitions.Attribute("NumberOfDecimals").Value;
                            viewModel.NumberOfDecimals = Int32.Parse(val, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("FontFamily").Value;
                            // FontFamilyConverter throws on text it cannot convert, and the font
                            // setting is then skipped.
                            viewModel.FontFamily = (FontFamily)new FontFamilyConverter().ConvertFromString(val);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("FontColor").Value;
                            // ColorConverter throws on text that is not a color, and the brush
                            // stays as it was.
                            viewModel.FontColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(val));
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("FontSize").Value;
                            viewModel.FontSize = Double.Parse(val, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("ShowLabel").Value;
                            viewModel.ShowLabel = Boolean.Parse(val);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("UseDiscreteValues").Value;
                            viewModel.UseDiscreteValues = Boolean.Parse(val);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("StepValue").Value;
                            // StepValue also sets TickFrequency, so it is read before the saved
                            // TickFrequency, which then wins.
                            viewModel.StepValue = Double.Parse(val, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        try
                        {
                            string val = definitions.Attribute("TickFrequency").Value;
                            viewModel.TickFrequency = Double.Parse(val, CultureInfo.InvariantCulture);
                        }
                        catch { }
                    }
                }
            }
        }

        #endregion
    }
}
