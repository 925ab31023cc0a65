/*
 * Restores a repeat button's settings from a saved layout and refreshes its command state.
 * OnControlLoaded walks innercontent, then content, then definitions, and copies each attribute
 * into the RepeatButtonViewModel. That is the same content/definitions shape
 * RepeatButtonViewModel.GetXMLStructure writes. SetLayout re-queries the click command's
 * CanExecute. Both methods reach the view model through ControlViewModel, which must already hold
 * a RepeatButtonViewModel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.PushButton.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.RepeatButton.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.RepeatButton.Model
{
    public sealed class RepeatButtonModel : CustomControl
    {
        #region PROPERTIES

        /// <summary>
        /// The as cast yields null for any other view model type, so the methods below depend on
        /// the pairing already being set up.
        /// </summary>
        private RepeatButtonViewModel ViewModel { get { return ControlViewModel as RepeatButtonViewModel; } }

        #endregion

        #region METHODS

        /// <summary>
        /// DelegateCommand does not requery by itself. Raising CanExecuteChanged here makes bound
        /// buttons re-read IsInRuntimeMode.
        /// </summary>
        public override void SetLayout()
        {
            ViewModel.ButtonClickCommand.RaiseCanExecuteChanged();
        }

        public override void OnControlLoaded(XElement node)
        {
            // With no node, the defaults from the view model's InitProperties stay in place.
            if (node == null)
            {
                return;
            }
            SetNodeProperties(node, ViewModel);
        }

        public override string GetObjectPrefix()
        {
            return "RepeatButton";
        }

        /// <summary>
        /// Set node attributes values into the given viewmodel
        /// </summary>
        /// <param name="node">Node to read attributes values from</param>
        /// <param name="viewModel">ViewModel container to store values</param>
        private void SetNodeProperties(XElement node, RepeatButtonViewModel viewModel)
        {
            // If any of the innercontent, content or definitions levels is missing, the restore
            // stops quietly and the remaining defaults are kept.
            var innerContentXAMLElement = node.Element("innercontent");
            if (innerContentXAMLElement == null)
            {
                return;
            }
            var contentXAMLElement = innerContentXAMLElement.Element("content");
            if (contentXAMLElement == null)
            {
                return;
            }
            var definitionsElement = contentXAMLElement.Element("definitions");
            if (definitionsElement == null)
            {
                return;
            }
            // Each attribute gets its own try block. A missing attribute makes .Value throw on
            // null, and an unparsable number throws too, but either case skips only that one
            // setting. Numbers are parsed with InvariantCulture, matching the form XElement
            // writes, such as 0.5.
            try
            {
                var value = definitionsElement.Attribute("ButtonValue").Value;
                viewModel.ButtonValue = Double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
            try
            {
                var value = definitionsElement.Attribute("ValueToWrite").Value;
                viewModel.ValueToWrite = Double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
            try
            {
                var value = definitionsElement.Attribute("ButtonLabel").Value;
                viewModel.ButtonLabel = value;
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
            try
            {
                var value = definitionsElement.Attribute("Interval").Value;
                viewModel.Interval = Double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
            try
            {
                var value = definitionsElement.Attribute("LabelOffValue").Value;
                viewModel.LabelOffValue = value;
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
            try
            {
                var value = definitionsElement.Attribute("LabelOnValue").Value;
                viewModel.LabelOnValue = value;
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
            // Turns the saved brush text, for example #FF000000, back into a new SolidColorBrush.
            // Text that is not a colour throws inside the try, and that setting is skipped.
            try
            {
                var value = definitionsElement.Attribute("FontColor").Value;
                viewModel.FontColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value));
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
            // FontFamilyConverter builds a family from the saved name directly rather than
            // matching it against the registered fonts, as InitProperties does.
            try
            {
                var value = definitionsElement.Attribute("FontFamily").Value;
                viewModel.FontFamily = (FontFamily)new FontFamilyConverter().ConvertFromString(value);
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
            try
            {
                var value = definitionsElement.Attribute("FontSize").Value;
                viewModel.FontSize = Double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }
            // These last three settings have no try block. If an attribute is absent, the default
            // is kept. If a value is present but not parseable, such as ShowButtonTypeLabel="yes"
            // or an unknown colour name, the exception propagates out of OnControlLoaded.
            if (definitionsElement.Attribute("ShowButtonTypeLabel") != null)
            {
                var value = definitionsElement.Attribute("ShowButtonTypeLabel").Value;
                if (!String.IsNullOrEmpty(value))
                {
                    // Boolean.Parse ignores case, so the "true" or "false" text that XElement
                    // writes reads back correctly.
                    var showLabel = Boolean.Parse(value);
                    viewModel.ShowButtonTypeLabel = showLabel;
                }
            }
            // When this attribute or OffColor is missing, the defaults LightGreen and LightCoral
            // from InitProperties remain.
            if (definitionsElement.Attribute("OnColor") != null)
            {
                var value = definitionsElement.Attribute("OnColor").Value;
                viewModel.OnColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value));
            }
            if (definitionsElement.Attribute("OffColor") != null)
            {
                var value = definitionsElement.Attribute("OffColor").Value;
                viewModel.OffColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value));
            }
        }
        #endregion
    }
}
