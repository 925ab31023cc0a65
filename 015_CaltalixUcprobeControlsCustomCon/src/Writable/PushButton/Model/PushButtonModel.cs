/*
 * Restores a push button's saved settings from a screen's XML onto its view model when loaded, and
 * refreshes the click command's enabled state on layout. SetNodeProperties walks innercontent,
 * content and definitions, then reads each attribute inside its own try block. A missing attribute
 * or unparsable text is swallowed there, and that property keeps its current value while later
 * ones still load. The last three attributes sit outside any try block: they are applied only when
 * present, but unparsable text there throws out of OnControlLoaded and skips the ones after it.
 */
using Caltalix.Ucprobe.Controls.CustomControls.Writable.PushButton.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.PushButton.Model
{
    public sealed class PushButtonModel : CustomControl
    {
        #region Properties
        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        private PushButtonViewModel ViewModel
        {
            // SetLayout and the unguarded attribute blocks use this without a null check, so the
            // control's view model must be a PushButtonViewModel.
            get
            {
                return ControlViewModel as PushButtonViewModel;
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Sets the layout.
        /// </summary>
        public override void SetLayout()
        {
            // Makes controls bound to ButtonClickCommand query its CanExecute again, so their
            // enabled state matches the view model after a layout change.
            ViewModel.ButtonClickCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Call when one control was loaded from a screen.
        /// </summary>
        /// <param name="node">Loaded control node.</param>
        public override void OnControlLoaded(XElement node)
        {
            // A null node leaves every setting as it was.
            if (node != null)
            {
                SetNodeProperties(node, ViewModel);
            }
        }
        #endregion

        /// <summary>
        /// Gets the object prefix.
        /// </summary>
        public override string GetObjectPrefix()
        {
            return "PushButton";
        }

        /// <summary>
        /// Sets the node properties.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="viewModel">The view model.</param>
        private void SetNodeProperties(XElement node, PushButtonViewModel viewModel)
        {
            XElement innercontent = node.Element("innercontent");
            if (innercontent != null)
            {
                XElement content = innercontent.Element("content");
                if (content != null)
                {
                    XElement definitions = content.Element("definitions");
                    if (definitions != null)
                    {
                        //ButtonValue > TargetValue
                        try
                        {
                            // When the attribute is absent, Attribute returns null and reading
                            // Value throws, which the empty catch absorbs; this is how a partial
                            // definition falls back to the current value.
                            String buttonValue = definitions.Attribute("ButtonValue").Value;
                            // Double.Parse with only a format provider also allows thousands
                            // separators, so "1,5" parses as 15 rather than failing, while "1.5"
                            // gives 1.5.
                            viewModel.ButtonValue = Double.Parse(buttonValue, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        //ValueToWrite
                        try
                        {
                            String valueToWrite = definitions.Attribute("ValueToWrite").Value;
                            viewModel.ValueToWrite = Double.Parse(valueToWrite, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        //ButtonLabel > Button Text when in push button mode
                        try
                        {
                            string buttonLabel = definitions.Attribute("ButtonLabel").Value;
                            // Labels are taken verbatim, and an empty string is applied rather
                            // than treated as absent.
                            viewModel.ButtonLabel = buttonLabel;
                        }
                        catch { }

                        //ToggleOnValue > Value to write when toggle switch is switched ON
                        try
                        {
                            String toggleOnValue = definitions.Attribute("ToggleOnValue").Value;
                            viewModel.ToggleOnValue = Double.Parse(toggleOnValue, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        //ToggleOffValue > Value to write when toggle switch is switched OFF
                        try
                        {
                            String toggleOffValue = definitions.Attribute("ToggleOffValue").Value;
                            viewModel.ToggleOffValue = Double.Parse(toggleOffValue, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        //LabelOffValue > Text to display when toggle is Off in toggle mode.
                        try
                        {
                            string labelOffValue = definitions.Attribute("LabelOffValue").Value;
                            viewModel.LabelOffValue = labelOffValue;
                        }
                        catch { }

                        //LabelOnValue > Text to display when toggle is On in toggle mode.
                        try
                        {
                            string labelOnValue = definitions.Attribute("LabelOnValue").Value;
                            viewModel.LabelOnValue = labelOnValue;
                        }
                        catch { }

                        //FontColor
                        try
                        {
                            string fontColor = definitions.Attribute("FontColor").Value;
                            // ColorConverter accepts named colors and hex forms, e.g. "Red" or
                            // "#FFFF0000"; unrecognised text throws and is caught, leaving the
                            // previous brush.
                            viewModel.FontColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(fontColor));
                        }
                        catch { }

                        //FontFamily
                        try
                        {
                            String textFontFamily = definitions.Attribute("FontFamily").Value;
                            // FontFamilyConverter turns the stored family name text into a
                            // FontFamily; an absent attribute is caught like the others.
                            viewModel.FontFamily = (FontFamily)new FontFamilyConverter().ConvertFromString(textFontFamily);
                        }
                        catch { }

                        //Font Size
                        try
                        {
                            String textFontSize = definitions.Attribute("FontSize").Value;
                            viewModel.FontSize = Double.Parse(textFontSize, CultureInfo.InvariantCulture);
                        }
                        catch { }

                        //ShowButtonTypeLabel
                        if (definitions.Attribute("ShowButtonTypeLabel") != null)
                        {
                            String showButtonTypeLabel = definitions.Attribute("ShowButtonTypeLabel").Value;
                            if (!String.IsNullOrEmpty(showButtonTypeLabel))
                            {
                                // Boolean.Parse throws on text such as "1" or "yes", and with no
                                // try block here that exception leaves the load, so OnColor and
                                // OffColor are not applied.
                                bool showButtonTypeLabelBool = Boolean.Parse(showButtonTypeLabel);
                                viewModel.ShowButtonTypeLabel = showButtonTypeLabelBool;
                            }
                        }

                        //ON color 
                        if (definitions.Attribute("OnColor") != null)
                        {
                            string onColor = definitions.Attribute("OnColor").Value;
                            // Color text that is present but unparsable throws from this method
                            // instead of being ignored.
                            viewModel.OnColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(onColor));
                        }

                        //Off color 
                        if (definitions.Attribute("OffColor") != null)
                        {
                            string offColor = definitions.Attribute("OffColor").Value;
                            viewModel.OffColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(offColor));
                        }
                    }
                }
            }
        }
    }
}
