/*
 * Applies saved checkbox settings to the view model when a control is loaded, and refreshes
 * whether the click command can run when the layout is set. Settings are read from the
 * "definitions" element under innercontent/content, the same element that
 * CheckboxViewModel.GetXMLStructure writes. Each attribute is read inside its own try block, so a
 * missing or malformed attribute leaves that property at the default set by InitProperties while
 * the others still load.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml.Linq;
using static Caltalix.Ucprobe.Common.Definitions.TargetTaskType;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.Checkbox.ViewModel;
using System.Globalization;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.Checkbox.Model
{
    public class CheckboxModel : CustomControl
    {
        #region Properties
        /// <summary>
        /// Is null when the control's view model is not a CheckboxViewModel.
        /// </summary>
        CheckboxViewModel ViewModel { get { return ControlViewModel as CheckboxViewModel; } }

        #endregion
        #region Public methods

        /// <summary>
        /// Makes bound buttons query CanExecuteButtonClickCommand again, so the click command
        /// follows the switch between runtime mode and edit mode.
        /// </summary>
        public override void SetLayout()
        {
            (ControlViewModel as CheckboxViewModel).ButtonClickCommand.RaiseCanExecuteChanged();

        }

        /// <summary>
        /// A null node, as for a freshly created control, keeps the defaults from InitProperties.
        /// </summary>
        public override void OnControlLoaded(XElement node)
        {
            if (node != null)
                SetNodeProperties(node, ViewModel);
        }

        /// <summary>
        /// Specifies object prefix to be used for referencing
        /// </summary>
        /// <returns>Return object prefix</returns>
        public override String GetObjectPrefix()
        {
            return "Checkbox";
        }


        /// <summary>
        /// Each missing level in the path skips everything below it.
        /// </summary>
        private void SetNodeProperties(XElement node, CheckboxViewModel viewModel)
        {          
            XElement content = (XElement)node.Element("innercontent");
            if (content != null)
            {
                XElement xInnerContent = (XElement)content.Element("content");

                if (xInnerContent != null)
                {
                    XElement xCustom = (XElement)xInnerContent.Element("definitions");
                    if (xCustom != null)
                    {
                        // A missing attribute makes .Value throw on null, and bad text makes Parse
                        // throw; both are swallowed so that only this one property is skipped.
                        try
                        {
                            string buttonvalue = xCustom.Attribute("ButtonValue").Value;
                            // Invariant parsing matches how XAttribute writes doubles, so "1.5"
                            // reads the same under any system culture.
                            viewModel.ButtonValue = Double.Parse(buttonvalue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception) { }

                        try
                        {
                            string toggleOnValue = xCustom.Attribute("ToggleOnValue").Value;
                            viewModel.ToggleOnValue = Double.Parse(toggleOnValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception) { }

                        try
                        {
                            string toggleOffValue = xCustom.Attribute("ToggleOffValue").Value;
                            viewModel.ToggleOffValue = Double.Parse(toggleOffValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception) { }

                        try
                        {
                            string buttonLabel = xCustom.Attribute("ButtonLabel").Value;
                            viewModel.ButtonLabel = buttonLabel;
                        }
                        catch (Exception) { }

                        try
                        {
                            string isButtonChecked = xCustom.Attribute("IsButtonChecked").Value;
                            // Boolean.Parse ignores case, so it accepts the "true" or "false" that
                            // XAttribute writes for a bool.
                            viewModel.IsButtonChecked = Boolean.Parse(isButtonChecked);
                        }
                        catch (Exception) { }

                        try
                        {
                            string labelOffValue = xCustom.Attribute("LabelOffValue").Value;
                            viewModel.LabelOffValue = labelOffValue;
                        }
                        catch (Exception) { }

                        try
                        {
                            string labelOnValue = xCustom.Attribute("LabelOnValue").Value;
                            viewModel.LabelOnValue = labelOnValue;
                        }
                        catch (Exception) { }

                        try
                        {
                            string fontColor = xCustom.Attribute("FontColor").Value;
                            // The saved text is the brush's ToString, a color such as "#FF000000",
                            // which ColorConverter turns back into a Color.
                            viewModel.FontColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(fontColor));
                        }
                        catch (Exception) { }

                        try
                        {
                            string fontfamily = xCustom.Attribute("FontFamily").Value;
                            // FontFamily is written through its ToString, the family source name,
                            // which FontFamilyConverter can read back.
                            viewModel.FontFamily = (FontFamily)new FontFamilyConverter().ConvertFromString(fontfamily);
                        }
                        catch (Exception) { }

                        try
                        {
                            string fontSize = xCustom.Attribute("FontSize").Value;
                            viewModel.FontSize = Double.Parse(fontSize, CultureInfo.InvariantCulture);
                        }
                        catch (Exception) { }
                    }
                }

            }

        } 
        #endregion
    }
}
