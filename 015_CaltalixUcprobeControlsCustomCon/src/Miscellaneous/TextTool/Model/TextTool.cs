/*
 * Restores a text display control's saved settings when it is loaded. OnControlLoaded passes the
 * project XML element to SetNodeProperties, which walks down innercontent, content and
 * definitions. It then copies each attribute of definitions into the TextToolViewModel reached
 * through the base class's ControlViewModel. The attribute names are the ones
 * TextToolViewModel.GetXMLStructure writes under its content and definitions elements, so the two
 * must change together. Each attribute is read in its own try block, so a missing or unparsable
 * attribute leaves only that property at the value the view model already held.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using System.Xml.XPath;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TextTool.View;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TextTool.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TextTool.Model
{
    public class TextTool : CustomControl
    {
        /// <summary>
        /// Cast with 'as', so this is null when the base class holds a view model of another type;
        /// every assignment in SetNodeProperties would then throw inside its try block and be
        /// swallowed.
        /// </summary>
        private TextToolViewModel ViewModel	
        {
            get { return ControlViewModel as TextToolViewModel; }
        }

        #region Overide Methods

        //Called after this control is instantiated to receive basic simple layout
        public override void SetLayout()
        {
            ((TextToolView)ControlViewModel.ControlView).SetTextFocus();
        }

        /// <summary>
        /// Called when the control is loaded to receive input to begin initialize itself
        /// </summary>
        /// <param name="node">An XmlNode from an XmlDocument</param>
        public override void OnControlLoaded(XElement node)
        {
            //Set its view model properties
            if (node != null)
            {
                // A null node skips loading entirely, so the view model keeps its current values.
                SetNodeProperties(node, ViewModel);
            }
        }

        /// <summary>
        /// A fixed string naming this control type; it is the same for every instance.
        /// </summary>
        public override string GetObjectPrefix()
        {
            return "TextTool";
        }

        /// <summary>
        /// Sets the node with then parameter of the node (XML Node)
        /// </summary>
        private void SetNodeProperties(XElement node, TextToolViewModel viewModel)
        {
            // Each level is null-checked, so if innercontent, content or definitions is absent
            // nothing is loaded and no exception escapes.
            var innerContentElement = node.Element("innercontent");
            if (innerContentElement != null)
            {
                var mainContentElement = innerContentElement.Element("content");
                if (mainContentElement != null)
                {
                    var secondDefinitionsElement = mainContentElement.Element("definitions");
                    if (secondDefinitionsElement != null)
                    {
                        try
                        {
                            // Attribute returns null when the attribute is absent, so .Value
                            // throws and the empty catch skips just this property.
                            // InvariantCulture matches how XElement.SetAttributeValue writes
                            // doubles: 1.5 is stored as "1.5" whatever the machine's culture.
                            string valueScalingFactor = secondDefinitionsElement.Attribute("ScalingFactor").Value;
                            viewModel.ScalingFactor = double.Parse(valueScalingFactor, CultureInfo.InvariantCulture);
                        }
                        catch { }
                        try
                        {
                            var valueScalingOffset = secondDefinitionsElement.Attribute("ScalingOffset").Value;
                            viewModel.ScalingOffset = double.Parse(valueScalingOffset, CultureInfo.InvariantCulture);
                        }
                        catch { }
                        try
                        {
                            var valueScalingFormat = secondDefinitionsElement.Attribute("ScalingFormat").Value;
                            // Stored text is taken as is with no parsing, so only a missing
                            // attribute leaves the previous format in place.
                            viewModel.ScalingFormat = valueScalingFormat;
                        }
                        catch { }
                        try
                        {
                            var valueLeadingZeroes = secondDefinitionsElement.Attribute("LeadingZeroes").Value;
                            // int.Parse rejects fractional text such as "2.5", in which case
                            // LeadingZeroes keeps its prior value.
                            viewModel.LeadingZeroes = int.Parse(valueLeadingZeroes, CultureInfo.InvariantCulture);
                        }
                        catch { }
                        try
                        {
                            var valueDecimalPlaces = secondDefinitionsElement.Attribute("DecimalPlaces").Value;
                            viewModel.DecimalPlaces = int.Parse(valueDecimalPlaces, CultureInfo.InvariantCulture);
                        }
                        catch { }
                        try
                        {
                            var valueBackgroundValue = secondDefinitionsElement.Attribute("BackgroundValue").Value;
                            // GetXMLStructure saves the brush through its ToString, which for a
                            // SolidColorBrush is a hex colour such as "#FF000000". ColorConverter
                            // reads that back, and a fresh SolidColorBrush is built from the
                            // colour.
                            viewModel.BackgroundValue = new SolidColorBrush((Color)ColorConverter.ConvertFromString(valueBackgroundValue));
                        }
                        catch { }
                        try
                        {
                            var valueFontFamilyValue = secondDefinitionsElement.Attribute("FontFamilyValue").Value;
                            // The family is saved as its Source name, which FontFamilyConverter
                            // turns back into a FontFamily; if the saved family was null no
                            // attribute was written and this block is skipped.
                            viewModel.FontFamilyValue = (FontFamily)(new FontFamilyConverter().ConvertFromString(valueFontFamilyValue));
                        }
                        catch { }
                        try
                        {
                            var valueFontSizeValue = secondDefinitionsElement.Attribute("FontSizeValue").Value;
                            viewModel.FontSizeValue = double.Parse(valueFontSizeValue, CultureInfo.InvariantCulture);
                        }
                        catch { }
                        try
                        {
                            var valueFontStyleValue = secondDefinitionsElement.Attribute("FontStyleValue").Value;
                            // FontStyle and FontWeight are saved by name, e.g. "Italic" or "Bold",
                            // which their WPF converters parse back.
                            viewModel.FontStyleValue = (FontStyle)(new FontStyleConverter().ConvertFromString(valueFontStyleValue));
                        }
                        catch { }
                        try
                        {
                            var valueFontWeightValue = secondDefinitionsElement.Attribute("FontWeightValue").Value;
                            viewModel.FontWeightValue = (FontWeight)(new FontWeightConverter().ConvertFromString(valueFontWeightValue));
                        }
                        catch { }
                        try
                        {
                            var valueForegroundValue = secondDefinitionsElement.Attribute("ForegroundValue").Value;
                            viewModel.ForegroundValue = new SolidColorBrush((Color)ColorConverter.ConvertFromString(valueForegroundValue));
                        }
                        catch { }
                        try
                        {
                            var valueTextAlignmentValue = secondDefinitionsElement.Attribute("TextAlignmentValue").Value;
                            // The alignment enum is saved by its name, e.g. "Left", and mapped
                            // back through Definitions.GetTextAlignment.
                            viewModel.TextAlignmentValue = Definitions.GetTextAlignment(valueTextAlignmentValue);
                        }
                        catch { }
                        try
                        {
                            var valueIsThousandSeparatorEnabled = secondDefinitionsElement.Attribute("IsThousandSeparatorEnabled").Value;
                            // bool.Parse accepts "true" or "false" in any letter case, which
                            // covers the lowercase text XElement writes for booleans.
                            viewModel.IsThousandSeparatorEnabled = bool.Parse(valueIsThousandSeparatorEnabled);
                        }
                        catch { }
                        try
                        {
                            var value = secondDefinitionsElement.Attribute("IsVerticalText").Value;
                            // Setting IsVerticalText also forwards the value to the view when one
                            // is attached.
                            viewModel.IsVerticalText = bool.Parse(value);
                        }
                        catch { }
                        try
                        {
                            // Both attributes are read before branching, so a missing Text
                            // attribute leaves Value unchanged even when symbols are assigned.
                            var containsAssignedSymbols = bool.Parse(secondDefinitionsElement.Attribute("ContainsAssignedSymbols").Value);
                            var text = secondDefinitionsElement.Attribute("Text").Value;

                            // GetXMLStructure stores an empty Text whenever the control has
                            // symbols, so there is no saved text to show; "0" is also the default
                            // InitProperties sets.
                            if (containsAssignedSymbols)
                                viewModel.Value = "0"; //Let's just put zero instead of string.Empty because it will be updated soon
                            else
                                viewModel.Value = text;
                        }
                        catch { }
                    }
                }
            }
        }

        #endregion
    }
}
