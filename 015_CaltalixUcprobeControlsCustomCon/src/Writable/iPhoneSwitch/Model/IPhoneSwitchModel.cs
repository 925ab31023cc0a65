/*
 * Restores an iPhone-style switch's saved settings from a screen XML node into its view model, and
 * supplies the prefix and layout hook that the diagram base class calls. OnControlLoaded walks the
 * innercontent, content and definitions elements and copies each recognized attribute onto the
 * view model. Numbers are parsed with the invariant culture, and colors and font families are
 * parsed with the WPF converters. SetLayout makes the view model's click command re-check whether
 * it can run. Both reach the view model by casting ControlViewModel, so that must already hold an
 * IPhoneSwitchViewModel.
 */
using System.Globalization;
using System.Windows.Media;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.iPhoneSwitch.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.iPhoneSwitch.Model
{
    /// <summary>
    /// Model for iPhone style switch.
    /// </summary>
    public sealed class IPhoneSwitchModel : CustomControl
    {
        /// <summary>
        /// Reference to ViewModel.
        /// </summary>
        private IPhoneSwitchViewModel ViewModel
        {
            get
            {
                // Because of the "as" cast, this is null when ControlViewModel is unset or holds a
                // different view model type.
                return ControlViewModel as IPhoneSwitchViewModel;
            }
        }

        /// <summary>
        /// Sets layout.
        /// </summary>
        public override void SetLayout()
        {
            (ControlViewModel as IPhoneSwitchViewModel).ButtonClickCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Called when control is loaded.
        /// </summary>
        /// <param name="node">Xml structure node.</param>
        public override void OnControlLoaded(XElement node)
        {
            // A null node leaves every view model property at its current value.
            if (node != null)
            {
                SetNodeProperties(node, ViewModel);
            }
        }

        /// <summary>
        /// Gets object prefix.
        /// </summary>
        /// <returns>Object prefix.</returns>
        public override string GetObjectPrefix()
        {
            return "IPhoneSwitch";
        }


        /// <summary>
        /// Sets properties from xml node to specific view model.
        /// </summary>
        /// <param name="node">Xml node with properties to be set.</param>
        /// <param name="viewModel">ViewModel that are properties being set.</param>
        private void SetNodeProperties(XElement node, IPhoneSwitchViewModel viewModel)
        {
            // If any level of the innercontent/content/definitions path is missing, the method
            // returns without changing anything.
            XElement innercontent = node.Element("innercontent");
            if (innercontent != null)
            {
                XElement content = innercontent.Element("content");
                if (content != null)
                {
                    XElement definitions = content.Element("definitions");
                    if (definitions != null)
                    {
                        // Each attribute has its own try block. A missing attribute makes
                        // Attribute return null, so reading .Value throws, and a bad value makes
                        // the parse throw. Either way only that one property is skipped, and the
                        // remaining attributes are still applied.
                        try
                        {
                            string buttonValue = definitions.Attribute("ButtonValue").Value;
                            // With the invariant culture, "2.5" reads as 2.5 whatever the
                            // machine's decimal separator is, which matches how XAttribute writes
                            // doubles.
                            viewModel.ButtonValue = double.Parse(buttonValue, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }

                        try
                        {
                            string buttonValue = definitions.Attribute("ToggleOnValue").Value;
                            viewModel.ToggleOnValue = double.Parse(buttonValue, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }

                        try
                        {
                            string buttonValue = definitions.Attribute("ToggleOffValue").Value;
                            viewModel.ToggleOffValue = double.Parse(buttonValue, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }


                        try
                        {
                            string buttonLabel = definitions.Attribute("ButtonLabel").Value;
                            viewModel.ButtonLabel = buttonLabel;
                        }
                        catch
                        {
                        }

                        try
                        {
                            string isButtonChecked = definitions.Attribute("IsButtonChecked").Value;
                            // bool.Parse ignores case, so it accepts the "true"/"false" text that
                            // XAttribute writes for a bool.
                            viewModel.IsButtonChecked = bool.Parse(isButtonChecked);
                        }
                        catch
                        {
                        }


                        try
                        {
                            string labelOff = definitions.Attribute("LabelOffValue").Value;
                            viewModel.LabelOffValue = labelOff;
                        }
                        catch
                        {
                        }

                        try
                        {
                            string labelOn = definitions.Attribute("LabelOnValue").Value;
                            viewModel.LabelOnValue = labelOn;
                        }
                        catch
                        {
                        }
                        try
                        {
                            string fontColor = definitions.Attribute("FontColor").Value;
                            // ColorConverter takes named colors or hex text such as "#FF000000". A
                            // SolidColorBrush's ToString, which GetXMLStructure writes, produces
                            // that hex form.
                            viewModel.FontColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(fontColor));
                        }
                        catch
                        {
                        }

                        try
                        {
                            string fontFamily = definitions.Attribute("FontFamily").Value;
                            // The family is built straight from the saved name. It is not checked
                            // against the registered fonts that InitProperties picks its default
                            // from.
                            viewModel.FontFamily = (FontFamily)new FontFamilyConverter().ConvertFromString(fontFamily);
                        }
                        catch
                        {

                        }

                        try
                        {
                            string fontSize = definitions.Attribute("FontSize").Value;
                            // FontSize is parsed the same culture-invariant way as the value
                            // attributes, so "12.5" stays 12.5.
                            viewModel.FontSize = double.Parse(fontSize, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch
                        {

                        }
                    }

                }
            }
        }
    }
}
