/*
 * Restores a textbox control's saved appearance and scaling settings from its XML node into the
 * matching view model. It also gives the control its object prefix and puts focus in the box at
 * layout time. The model reaches the view model only through the ViewModel cast of
 * ControlViewModel. On load, OnControlLoaded hands the node to SetNodeProperties, which walks
 * innercontent, content and definitions and copies each attribute it finds onto a view model
 * property. Every attribute name read here is also written by
 * TextboxControlViewModel.GetXMLStructure, so a rename on one side must be repeated on the other.
 */
using System;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using static Caltalix.Ucprobe.Common.Definitions.TargetTaskType;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.TextboxControl.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using System.Xml.Linq;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TextboxControl.Model
{
    public class TextboxControlModel : CustomControl
    {
        public override string GetObjectPrefix()
        {
            // Same constant for every instance of this control.
            return "TextboxControl";
        }

       

        /// <summary>
        /// Typed view of ControlViewModel; the as cast gives null for any other view model type, so
        /// the members below assume this control was built with a TextboxControlViewModel.
        /// </summary>
        private TextboxControlViewModel ViewModel
        {
            get { return ControlViewModel as TextboxControlViewModel; }
        }

        /// <summary>
        /// Layout for this control only means moving keyboard focus into the text box; the view
        /// model forwards the call to its view.
        /// </summary>
        public override void SetLayout()
        {
            ViewModel.SetFocus();
        }

        /// <summary>
        /// A null node leaves the view model with the defaults its constructor set through
        /// InitProperties.
        /// </summary>
        public override void OnControlLoaded(XElement node)
        {
            if (node != null)
                SetNodeProperties(node, ViewModel); 
        }

        #region Privates
        
        /// <summary>
        /// Each attribute has its own try block because XElement.Attribute returns null for a
        /// missing attribute and reading Value then throws. The empty catch swallows that or any
        /// parse error, so one absent or malformed attribute leaves only that property at its
        /// current value while the rest still load.
        /// </summary>
        private void SetNodeProperties(XElement node, TextboxControlViewModel viewModel)
        {
            var view = viewModel.ControlView;

            // Load additional data to control with XML file
            XElement innerContent = node.Element("innercontent");
            // A missing level anywhere in the innercontent, content, definitions chain skips the
            // whole restore without any error.
            if (innerContent != null)
            {
                XElement content = innerContent.Element("content");
                if (content != null)
                {
                    XElement definition = content.Element("definitions");
                    if (definition != null)
                    {
                        try
                        {
                            string value = definition.Attribute("ScalingFactor").Value;
                            // Numbers are parsed with the invariant culture, so a saved "1.5"
                            // reads as one and a half whatever the user's locale.
                            viewModel.ScalingFactor = Double.Parse(value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("ScalingOffset").Value;
                            viewModel.ScalingOffset = Double.Parse(value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("ScalingFormat").Value;
                            // The format string is copied as is, with no check.
                            viewModel.ScalingFormat = value;
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("LeadingZeroes").Value;
                            // Int32.Parse rejects fractional text such as "2.0", which leaves
                            // LeadingZeroes at its previous value.
                            viewModel.LeadingZeroes = Int32.Parse(value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("NumberOfDecimalPlaces").Value;
                            viewModel.DecimalPlaces = Int32.Parse(value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("ColorBackground").Value;
                            // ColorConverter accepts color names and hex strings such as
                            // #FFF5F5F5; the parsed color is wrapped in a new SolidColorBrush.
                            viewModel.BackgroundValue =
                                new SolidColorBrush(
                                    (Color) ColorConverter.ConvertFromString(
                                        value));
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("Font").Value;
                            // FontFamilyConverter builds the family from its name; unlike
                            // InitProperties, nothing checks that the font is among the registered
                            // fonts.
                            viewModel.FontFamilyValue =
                                (FontFamily) new FontFamilyConverter().ConvertFromString(value);
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("FontSizeValue").Value;
                            viewModel.FontSizeValue = Double.Parse(value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("FontStyleValue").Value;
                            // FontStyleConverter and FontWeightConverter take names such as Italic
                            // or Bold, the string forms the view model saves for these values.
                            viewModel.FontStyleValue =
                                (FontStyle) new FontStyleConverter().ConvertFromString(value);
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("FontWeightValue").Value;
                            viewModel.FontWeightValue =
                                (FontWeight) new FontWeightConverter().ConvertFromString(value);
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("ColorFont").Value;
                            viewModel.ForegroundValue =
                                new SolidColorBrush(
                                    (Color) ColorConverter.ConvertFromString(
                                        value));
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("TextAlignmentValue").Value;
                            // Definitions.GetHorizontalAlignment turns the text into an alignment;
                            // any exception it throws is swallowed like the parse errors.
                            viewModel.TextAlignmentValue = Definitions.GetHorizontalAlignment(value);
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value =
                                definition.Attribute("SeparateThousandsWithComma").Value;
                            // Boolean.Parse accepts True or False in any letter case, which covers
                            // the lower-case text XElement writes for bool values.
                            viewModel.IsThousandSeparatorEnabled = Boolean.Parse(value);
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("IsVerticalText").Value;
                            // The setter also pushes the value into the view; if no
                            // TextboxControlView is attached yet, only the property changes.
                            viewModel.IsVerticalText = Boolean.Parse(value);
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("ColorBorder").Value;
                            viewModel.BorderBrush =
                                new SolidColorBrush(
                                    (Color) ColorConverter.ConvertFromString(
                                        value));
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("BorderThickness").Value;
                            // BorderThickness and CornerRadius are each restored as one number,
                            // which the view model applies uniformly to all sides and corners.
                            viewModel.BorderThickness = Double.Parse(value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            string value = definition.Attribute("CornerRadius").Value;
                            viewModel.CornerRadius = Double.Parse(value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            // Both attributes are read inside one try, so if
                            // ContainsAssignedSymbols is missing or unparsable the saved Text is
                            // not applied either.
                            bool contains = Boolean.Parse(definition.Attribute("ContainsAssignedSymbols").Value);
                            string text = definition.Attribute("Text").Value;
                            // A box bound to symbols starts at "0" until data arrives; only a box
                            // without symbols shows its saved literal text, matching
                            // GetXMLStructure, which saves an empty Text whenever symbols are
                            // assigned.
                            if (contains)
                                viewModel.SetTextBoxValue("0");
                            else
                                viewModel.SetTextBoxValue(text);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        #endregion
    }
}
