/*
 * Model for the tree-view control on a diagram. It reports "TreeViewControl" as its object prefix.
 * When the control is restored from XML, it copies the saved decimal-place counts and notation
 * check states into its TreeViewModel. InitControl builds the color stops only when asked.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TreeView.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TreeView.Model
{
    public class TreeModel : CustomControl
    {
        #region Public properties

        /// <summary>
        /// This uses an 'as' cast, so it is null when ControlViewModel is some other type. In that
        /// case, any saved attribute would make SetNodeProperties throw a NullReferenceException.
        /// </summary>
        private TreeViewModel ViewModel => ControlViewModel as TreeViewModel;

        #endregion

        #region Public methods

        public override void InitControl(bool initColors)
        {
            if (initColors)
            {
                // Define color stops collection
                ControlViewModel.InitColorStopsCollection();
            }
        }

        public override string GetObjectPrefix()
        {
            return "TreeViewControl";
        }

        /// <summary>
        /// A null node restores nothing, and the view model keeps whatever values it already has.
        /// </summary>
        public override void OnControlLoaded(XElement node)
        {
            if (node != null)
            {
                SetNodeProperties(node, ViewModel);
            }
        }

        /// <summary>
        /// Expects the shape innercontent/content/definitions. If any level is missing, everything
        /// is skipped silently. Each attribute is optional, and an absent one leaves its property
        /// untouched.
        /// </summary>
        private void SetNodeProperties(XElement node, TreeViewModel viewModel)
        {
            var innerContentXml = node.Element("innercontent");
            if (innerContentXml != null)
            {
                var innerContentNodeXml = innerContentXml.Element("content");
                if (innerContentNodeXml != null)
                {
                    var innerDefinitions = innerContentNodeXml.Element("definitions");
                    
                    // Define Decimals
                    if (innerDefinitions != null)
                    {
                        var decimalsForScientificNotationAttribute = innerDefinitions.Attribute("DecimalPlacesForScientificNotation");
                        if (decimalsForScientificNotationAttribute != null)
                        {
                            var decimals = decimalsForScientificNotationAttribute.Value;
                            // int.Parse uses the current culture and allows whitespace, a sign and
                            // group separators. Invalid or out-of-range text throws, and no later
                            // settings in this method are applied.
                            viewModel.DecimalPlacesForScientificNotation = int.Parse(decimals, NumberStyles.Any);
                        }

                        var decimalsForNumericNotationAttribute = innerDefinitions.Attribute("DecimalPlacesForNumericNotation");
                        if (decimalsForNumericNotationAttribute != null)
                        {
                            var decimals = decimalsForNumericNotationAttribute.Value;
                            viewModel.DecimalPlacesForNumericNotation = int.Parse(decimals, NumberStyles.Any);
                        }

                        var decimalsForEngineeringNotationAttribute = innerDefinitions.Attribute("DecimalPlacesForEngineeringNotation");
                        if (decimalsForEngineeringNotationAttribute != null)
                        {
                            var decimals = decimalsForEngineeringNotationAttribute.Value;
                            viewModel.DecimalPlacesForEngineeringNotation = int.Parse(decimals, NumberStyles.Any);
                        }

                        // Define checks for the notations - engineering - scientific - numeric
                        var engineeringOptionCheckedAttribute = innerDefinitions.Attribute("EngineeringOptionChecked");
                        if (engineeringOptionCheckedAttribute != null)
                        {
                            var state = engineeringOptionCheckedAttribute.Value;
                            // Boolean.Parse accepts "True" or "False" in any case, with whitespace
                            // trimmed. Any other text throws FormatException, which stops the
                            // remaining check states from being set.
                            viewModel.EngineeringOptionChecked = Boolean.Parse(state);
                        }

                        var numericOptionCheckedAttribute = innerDefinitions.Attribute("NumericOptionChecked");
                        if (numericOptionCheckedAttribute != null)
                        {
                            var state = numericOptionCheckedAttribute.Value;
                            viewModel.NumericOptionChecked = Boolean.Parse(state);
                        }

                        var scientificOptionCheckedAttribute = innerDefinitions.Attribute("ScientificOptionChecked");
                        if (scientificOptionCheckedAttribute != null)
                        {
                            var state = scientificOptionCheckedAttribute.Value;
                            viewModel.ScientificOptionChecked = Boolean.Parse(state);
                        }
                    }
                }
            }
        }
        #endregion

    }
}
