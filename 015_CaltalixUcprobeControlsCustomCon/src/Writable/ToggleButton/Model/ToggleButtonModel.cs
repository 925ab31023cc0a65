/*
 * Loads a toggle button's saved settings from XML into its ToggleButtonViewModel and refreshes the
 * enabled state of its click command. Settings are read from the definitions element under
 * innercontent/content. Each of the first ten attributes sits in its own empty try/catch, so a
 * missing attribute (null Attribute, then .Value) or an unparseable value keeps the default from
 * InitProperties and does not stop the rest. The last three attributes are null-checked instead,
 * and their parse errors reach the caller.
 */
using System;
using System.Windows.Media;
using System.Globalization;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.ToggleButton.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Microsoft.Practices.Prism.Commands;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.ToggleButton.Model
{
    public sealed class ToggleButtonModel : CustomControl
    {
        #region Properties

        /// <summary>
        /// This is null when ControlViewModel is not a ToggleButtonViewModel; the methods below
        /// then fail on it.
        /// </summary>
        private ToggleButtonViewModel ViewModel
        {
            get
            {
                return ControlViewModel as ToggleButtonViewModel;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The command's CanExecute depends on runtime mode, so raising CanExecuteChanged makes
        /// bound buttons query it again.
        /// </summary>
        public override void SetLayout()
        {
            var command = ViewModel.ButtonClickCommand;
            command.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// A null node leaves every setting at its InitProperties default.
        /// </summary>
        public override void OnControlLoaded(XElement node)
        {
            if (node != null)
            {
                SetNodeProperties(node, ViewModel);
            }
        }

        public override string GetObjectPrefix()
        {
            return "ToggleButton";
        }

        /// <summary>
        /// Missing innercontent, content or definitions elements end the method silently.
        /// </summary>
        private void SetNodeProperties(XElement node, ToggleButtonViewModel viewModel)
        {
            var inner = node.Element("innercontent");
            if (inner != null)
            {
                var content = inner.Element("content");
                if (content != null)
                {
                    var definitions = content.Element("definitions");
                    if (definitions != null)
                    {
                        try
                        {
                            // Reading with InvariantCulture matches how XAttribute writes doubles
                            // in GetXMLStructure, so "1.5" reads as 1.5 whatever the machine's
                            // culture.
                            var buttonValue = definitions.Attribute("ButtonValue").Value;
                            viewModel.ButtonValue = Double.Parse(buttonValue, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var toggleOnValue = definitions.Attribute("ToggleOnValue").Value;
                            viewModel.ToggleOnValue = Double.Parse(toggleOnValue, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var toggleOffValue = definitions.Attribute("ToggleOffValue").Value;
                            viewModel.ToggleOffValue = Double.Parse(toggleOffValue, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var buttonLabel = definitions.Attribute("ButtonLabel").Value;
                            viewModel.ButtonLabel = buttonLabel;
                        }
                        catch
                        {
                        }
                        try
                        {
                            var isButtonChecked = definitions.Attribute("IsButtonChecked").Value;
                            // XAttribute writes a bool as "true" or "false", and Boolean.Parse
                            // accepts either case.
                            viewModel.IsButtonChecked = Boolean.Parse(isButtonChecked);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var labelOffValue = definitions.Attribute("LabelOffValue").Value;
                            viewModel.LabelOffValue = labelOffValue;
                        }
                        catch
                        {
                        }
                        try
                        {
                            var labelOnValue = definitions.Attribute("LabelOnValue").Value;
                            viewModel.LabelOnValue = labelOnValue;
                        }
                        catch
                        {
                        }
                        try
                        {
                            var fontColor = definitions.Attribute("FontColor").Value;
                            // A SolidColorBrush saved through its ToString gives color text such
                            // as #FF000000, which ColorConverter reads back into the same color.
                            viewModel.FontColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(fontColor));
                        }
                        catch
                        {
                        }
                        try
                        {
                            var fontFamily = definitions.Attribute("FontFamily").Value;
                            // A FontFamily is saved as its Source text, which FontFamilyConverter
                            // turns back into a family.
                            viewModel.FontFamily = (FontFamily)new FontFamilyConverter().ConvertFromString(fontFamily);
                        }
                        catch
                        {
                        }
                        try
                        {
                            var fontSize = definitions.Attribute("FontSize").Value;
                            viewModel.FontSize = Double.Parse(fontSize, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        // An empty value is skipped; a value other than true or false throws out
                        // of this method because it is not wrapped in a try.
                        if (definitions.Attribute("ShowButtonTypeLabel") != null)
                        {
                            string value = definitions.Attribute("ShowButtonTypeLabel").Value;
                            if (!String.IsNullOrEmpty(value))
                            {
                                var show = Boolean.Parse(value);
                                viewModel.ShowButtonTypeLabel = show;
                            }
                        }
                        // Both colors are replaced only when the attribute exists; an unparseable
                        // color string throws to the caller.
                        if (definitions.Attribute("OnColor") != null)
                        {
                            string value = definitions.Attribute("OnColor").Value;
                            viewModel.OnColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value));
                        }
                        if (definitions.Attribute("OffColor") != null)
                        {
                            string value = definitions.Attribute("OffColor").Value;
                            viewModel.OffColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value));
                        }
                    }
                }
            }
        }

        #endregion
    }
}
