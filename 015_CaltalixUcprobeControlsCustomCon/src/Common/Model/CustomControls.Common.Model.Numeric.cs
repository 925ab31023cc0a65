/*
 * Loads a numeric display control's formatting settings from a saved XML element into its
 * NumericViewModel. OnControlLoaded passes a non-null element to SetNodeProperties, which forwards
 * innercontent/content/definitions to SetNodeDefinitions. If any of those levels is missing,
 * nothing changes. Each attribute (scaling, digit counts, font, foreground, alignment, thousand
 * separator) is parsed in its own try block, so one bad value does not stop the others. No
 * collections are reset and no display value is set afterwards, so anything absent from the
 * element keeps what the view model already held.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Common.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Views.Numeric;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Common.Model
{
    /// <summary>
    /// Provides the business logic and interaction with the data model of a numeric
    /// </summary>
    public sealed class Numeric : CustomControl
    {
        #region Fields & Properties

        /// <summary>
        /// The as cast gives null when ControlViewModel is not a NumericViewModel.
        /// SetNodeDefinitions reads ControlView and assigns members on it without checking.
        /// </summary>
        private NumericViewModel ViewModel
        {
            get { return ControlViewModel as NumericViewModel; }
        }

        #endregion

        /// <summary>
        /// Initializes the numeric
        /// </summary>
        /// <param name="initColors"></param>
        public override void InitControl(Boolean initColors)
        {
            // Uses the base ControlViewModel directly; false leaves everything as it is.
            if (initColors)
            {
                ControlViewModel.InitColorStopsCollection();
            }
        }

        /// <summary>
        /// Loads the numeric control
        /// </summary>
        /// <param name="node">The node.</param>
        public override void OnControlLoaded(XElement node)
        {
            // With no element, the method returns and every current setting stays in place.
            if (node == null)
            {
                return;
            }

            SetNodeProperties(node, ViewModel);
        }

        public override string GetObjectPrefix()
        {
            return "Numeric1_";
        }

        private void SetNodeProperties(XElement node, NumericViewModel viewModel)
        {
            // Only the definitions child is read; the innercontent and content levels are each
            // optional.
            XElement innerContent = node.Element("innercontent");
            if (innerContent != null)
            {
                XElement content = innerContent.Element("content");
                if (content != null)
                {
                    XElement definitions = content.Element("definitions");
                    if (definitions != null)
                    {
                        SetNodeDefinitions(definitions, viewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Each block catches everything. A missing attribute throws on .Value and bad text throws
        /// in Parse or a converter, so only that one property keeps its previous value.
        /// </summary>
        private void SetNodeDefinitions(XElement node, NumericViewModel viewModel)
        {
            try
            {
                String scalingFactor = node.Attribute("ScalingFactor").Value;
                // The invariant culture means "0.001" parses the same on machines that use a comma
                // as decimal separator.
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
                viewModel.ScalingFormat = scalingFormat;
            }
            catch
            {
            }

            try
            {
                String leadingZeroes = node.Attribute("LeadingZeroes").Value;
                // Int32.Parse rejects "3.0" or values beyond the Int32 range, leaving
                // LeadingZeroes unchanged.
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

            try
            {
                String numericFontFamilyValue = node.Attribute("NumericFontFamilyValue").Value;
                // FontFamilyConverter builds the family from its name, for example "Arial". A
                // value it cannot convert throws, and the current font family is kept.
                viewModel.NumericFontFamilyValue = (FontFamily)new FontFamilyConverter().ConvertFromString(numericFontFamilyValue);
            }
            catch
            {
            }

            try
            {
                String numericFontSizeValue = node.Attribute("NumericFontSizeValue").Value;
                // Parsed as a double with the invariant culture, for example "12.5". No range
                // check is made here.
                viewModel.NumericFontSizeValue = Double.Parse(numericFontSizeValue, CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            try
            {
                String argb = node.Attribute("NumericForegroundValue").Value;
                // The colour text, for example "#FFFF0000" or "Red", is converted first. If
                // conversion throws, the assignment below is never reached and the existing
                // foreground brush stays.
                SolidColorBrush numericForeground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(argb));

                // The white check runs only for Numeric2View and Numeric3View. Any other view uses
                // the saved colour as is.
                if (viewModel.ControlView is Numeric2View || viewModel.ControlView is Numeric3View)
                {
                    //The resulting color should be black, in case it is still white
                    if (numericForeground.Color == Brushes.White.Color)
                    {
                        // The comparison is on Color values, so only opaque white "#FFFFFFFF" is
                        // swapped. "#FEFFFFFF" differs in alpha and is kept. The replacement is
                        // the shared Brushes.Black instance.
                        numericForeground = Brushes.Black;
                    }
                }

                viewModel.NumericForegroundValue = numericForeground;
            }
            catch
            {
            }

            try
            {
                String numericTextAlignmentValue = node.Attribute("NumericTextAlignmentValue").Value;
                // Definitions.GetHorizontalAlignment maps the saved text to an alignment. Any
                // exception it throws leaves the current alignment.
                viewModel.NumericTextAlignmentValue = Definitions.GetHorizontalAlignment(numericTextAlignmentValue);
            }
            catch
            {
            }

            try
            {
                String isThousandSeparatorEnabled = node.Attribute("IsThousandSeparatorEnabled").Value;
                // Accepts "True" or "false" in any case. Other text throws and the separator
                // setting stays as it was.
                viewModel.IsThousandSeparatorEnabled = Boolean.Parse(isThousandSeparatorEnabled);
            }
            catch
            {
            }
        }
    }
}
