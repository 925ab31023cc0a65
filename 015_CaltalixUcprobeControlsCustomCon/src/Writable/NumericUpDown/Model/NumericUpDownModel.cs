/*
 * Restores a numeric up-down control's saved settings from a screen's XML onto its view model when
 * the control is loaded. OnControlLoaded hands the node and the control's view model to
 * SetNodeProperties. SetNodeProperties goes down through innercontent, content and definitions and
 * reads eleven attributes, whose names match those the view model writes in GetXMLStructure. An
 * attribute is applied only when it is present, non-empty and parses; otherwise the view model
 * keeps what it already holds, normally the defaults set by its constructor. The order of
 * assignments matters because the Value setter checks the bounds already in place.
 */
using Caltalix.Ucprobe.Controls.CustomControls.Writable.NumericUpDown.View;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.NumericUpDown.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.NumericUpDown.Model
{
    /// <summary>
    /// Ties the generic custom control to the numeric up-down view model; the only state it reads
    /// on load is ControlViewModel.
    /// </summary>
    public class NumericUpDownModel : CustomControl
    {
        /// <summary>
        /// Gets the object prefix.
        /// </summary>
        public override string GetObjectPrefix()
        {
            // Returns the same constant for every instance; nothing here depends on the control's
            // state.
            return "NumericUpDown";
        }

        /// <summary>
        /// Call when one control was loaded from a screen.
        /// </summary>
        /// <param name="node">Loaded control node.</param>
        public override void OnControlLoaded(XElement node)
        {
            // A null node is ignored, so the control keeps its current settings.
            if (node != null)
            {
                // Properties are written straight onto this cast result, so ControlViewModel must
                // be a NumericUpDownViewModel whenever the saved definitions hold any usable
                // attribute.
                SetNodeProperties(node, this.ControlViewModel as NumericUpDownViewModel);
            }
        }

        /// <summary>
        /// Sets the node properties.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="viewModel">The view model.</param>
        private void SetNodeProperties(XElement node, NumericUpDownViewModel viewModel)
        {
            // A missing innercontent, content or definitions element ends the load silently and
            // leaves every property unchanged.
            XElement innercontent = node.Element("innercontent");
            if (innercontent != null)
            {
                XElement content = innercontent.Element("content");
                if (content != null)
                {
                    XElement definitions = content.Element("definitions");
                    if (definitions != null)
                    {
                        // All eleven attributes are looked up first by exact, case-sensitive name;
                        // renaming one here without changing the writer makes that setting
                        // silently keep its current value.
                        XAttribute projectValuesXml_IsScrollingOnCircle = definitions.Attribute("IsScrollingOnCircle");
                        XAttribute projectValuesXml_Max_Validation = definitions.Attribute("Max_Validation");
                        XAttribute projectValuesXml_Min_Validation = definitions.Attribute("Min_Validation");
                        XAttribute projectValuesXml_UseNullOption = definitions.Attribute("UseNullOption");
                        XAttribute projectValuesXml_Value = definitions.Attribute("Value");
                        XAttribute projectValuesXml_MinimumValue = definitions.Attribute("MinimumValue");
                        XAttribute projectValuesXml_MaximumValue = definitions.Attribute("MaximumValue");
                        XAttribute projectValuesXml_EnableExtendedScrolling = definitions.Attribute("EnableExtendedScrolling");
                        XAttribute projectValuesXml_EnableRangeAdorner = definitions.Attribute("EnableRangeAdorner");
                        XAttribute projectValuesXml_Step = definitions.Attribute("Step");
                        XAttribute projectValuesXml_IsReadOnly = definitions.Attribute("IsReadOnly");

                        if (projectValuesXml_IsScrollingOnCircle != null)
                        {
                            String projectValuesXml_IsScrollingOnCircleItem = projectValuesXml_IsScrollingOnCircle.Value;
                            Boolean projectValuesXml_IsScrollingOnCircleItemConverted = false;
                            // Boolean.TryParse ignores case and surrounding white space, so "True"
                            // or " false " are accepted, while "1" or "yes" fail and leave the
                            // flag as it was.
                            if (!String.IsNullOrEmpty(projectValuesXml_IsScrollingOnCircleItem) && Boolean.TryParse(projectValuesXml_IsScrollingOnCircleItem, out projectValuesXml_IsScrollingOnCircleItemConverted))
                            {
                                viewModel.IsScrollingOnCircle = projectValuesXml_IsScrollingOnCircleItemConverted;
                            }
                        }

                        if (projectValuesXml_Max_Validation != null)
                        {
                            String projectValuesXml_Max_ValidationItem = projectValuesXml_Max_Validation.Value;
                            if (!String.IsNullOrEmpty(projectValuesXml_Max_ValidationItem))
                            {
                                // Unlike the boolean and numeric attributes, the text reaches
                                // Definitions.StrToEnum with no parse check in this method, so the
                                // result for a name that is not a MaxValidation member depends on
                                // StrToEnum.
                                viewModel.Max_Validation = Caltalix.Ucprobe.Infrastructure.Model.Definitions.StrToEnum<Syncfusion.Windows.Shared.MaxValidation>(projectValuesXml_Max_ValidationItem);
                            }
                        }

                        if (projectValuesXml_Min_Validation != null)
                        {
                            String projectValuesXml_Min_ValidationItem = projectValuesXml_Min_Validation.Value;
                            if (!String.IsNullOrEmpty(projectValuesXml_Min_ValidationItem))
                            {
                                viewModel.Min_Validation = Caltalix.Ucprobe.Infrastructure.Model.Definitions.StrToEnum<Syncfusion.Windows.Shared.MinValidation>(projectValuesXml_Min_ValidationItem);
                            }
                        }

                        if (projectValuesXml_UseNullOption != null)
                        {
                            String projectValuesXml_UseNullOptionItem = projectValuesXml_UseNullOption.Value;
                            Boolean projectValuesXml_UseNullOptionItemConverted = false;
                            if (!String.IsNullOrEmpty(projectValuesXml_UseNullOptionItem) && Boolean.TryParse(projectValuesXml_UseNullOptionItem, out projectValuesXml_UseNullOptionItemConverted))
                            {
                                viewModel.UseNullOption = projectValuesXml_UseNullOptionItemConverted;
                            }
                        }

                        // MinimumValue and MaximumValue are assigned with no check against each
                        // other. A saved minimum of 5 with a maximum of 3 is taken as is, and the
                        // Value setter then rejects every value, including the saved one.
                        if (projectValuesXml_MinimumValue != null)
                        {
                            String projectValuesXml_MinimumValueItem = projectValuesXml_MinimumValue.Value;
                            Double projectValuesXml_MinimumValueItemConverted;
                            // NumberStyles.Float with the invariant culture accepts a leading
                            // sign, a "." decimal point and an exponent, so "1.5e3" gives 1500,
                            // but a group separator as in "1,000" fails and leaves the minimum
                            // unchanged.
                            if (!String.IsNullOrEmpty(projectValuesXml_MinimumValueItem) && Double.TryParse(projectValuesXml_MinimumValueItem, NumberStyles.Float, CultureInfo.InvariantCulture, out projectValuesXml_MinimumValueItemConverted))
                            {
                                viewModel.MinimumValue = projectValuesXml_MinimumValueItemConverted;
                            }
                        }

                        if (projectValuesXml_MaximumValue != null)
                        {
                            String projectValuesXml_MaximumValueItem = projectValuesXml_MaximumValue.Value;
                            Double projectValuesXml_MaximumValueItemConverted;
                            // A maximum that fails to parse keeps the current one, 10 on a fresh
                            // view model, so a saved Value above 10 is then rejected by the Value
                            // setter even though it was within the saved bounds.
                            if (!String.IsNullOrEmpty(projectValuesXml_MaximumValueItem) && Double.TryParse(projectValuesXml_MaximumValueItem, NumberStyles.Float, CultureInfo.InvariantCulture, out projectValuesXml_MaximumValueItemConverted))
                            {
                                viewModel.MaximumValue = projectValuesXml_MaximumValueItemConverted;
                            }
                        }

                        // Value is restored after MinimumValue and MaximumValue, so it is checked
                        // against the saved bounds. Example: saved Value 50 with Max 100 is kept,
                        // though the default Max is 10.
                        if (projectValuesXml_Value != null)
                        {
                            // An attribute written as an empty string counts as absent here, and
                            // Value keeps its current setting.
                            String projectValuesXml_ValueItem = projectValuesXml_Value.Value;
                            Double projectValuesXml_ValueItemConverted;
                            if (!String.IsNullOrEmpty(projectValuesXml_ValueItem) && Double.TryParse(projectValuesXml_ValueItem, NumberStyles.Float, CultureInfo.InvariantCulture, out projectValuesXml_ValueItemConverted))
                            {
                                // The Value setter also ignores a value equal to the current one,
                                // so a saved 0 over the default 0 raises no change notification.
                                viewModel.Value = projectValuesXml_ValueItemConverted;
                            }
                        }

                        if (projectValuesXml_EnableExtendedScrolling != null)
                        {
                            String projectValuesXml_EnableExtendedScrollingItem = projectValuesXml_EnableExtendedScrolling.Value;
                            Boolean projectValuesXml_EnableExtendedScrollingItemConverted;
                            if (!String.IsNullOrEmpty(projectValuesXml_EnableExtendedScrollingItem) && Boolean.TryParse(projectValuesXml_EnableExtendedScrollingItem, out projectValuesXml_EnableExtendedScrollingItemConverted))
                            {
                                viewModel.EnableExtendedScrolling = projectValuesXml_EnableExtendedScrollingItemConverted;
                            }
                        }

                        if (projectValuesXml_EnableRangeAdorner != null)
                        {
                            String projectValuesXml_EnableRangeAdornerItem = projectValuesXml_EnableRangeAdorner.Value;
                            Boolean projectValuesXml_EnableRangeAdornerItemConverted;
                            if (!String.IsNullOrEmpty(projectValuesXml_EnableRangeAdornerItem) && Boolean.TryParse(projectValuesXml_EnableRangeAdornerItem, out projectValuesXml_EnableRangeAdornerItemConverted))
                            {
                                viewModel.EnableRangeAdorner = projectValuesXml_EnableRangeAdornerItemConverted;
                            }
                        }

                        // Step is restored after Value and has no effect on it; it only sets the
                        // amount the increase and decrease commands add or subtract, e.g. with
                        // Step 0.5 an increase from 2 targets 2.5.
                        if (projectValuesXml_Step != null)
                        {
                            String projectValuesXml_StepItem = projectValuesXml_Step.Value;
                            Double projectValuesXml_StepItemConverted;
                            if (!String.IsNullOrEmpty(projectValuesXml_StepItem) && Double.TryParse(projectValuesXml_StepItem, NumberStyles.Float, CultureInfo.InvariantCulture, out projectValuesXml_StepItemConverted))
                            {
                                viewModel.Step = projectValuesXml_StepItemConverted;
                            }
                        }

                        if (projectValuesXml_IsReadOnly != null)
                        {
                            String projectValuesXml_IsReadOnlyItem = projectValuesXml_IsReadOnly.Value;
                            Boolean projectValuesXml_IsReadOnlyItemConverted;
                            if (!String.IsNullOrEmpty(projectValuesXml_IsReadOnlyItem) && Boolean.TryParse(projectValuesXml_IsReadOnlyItem, out projectValuesXml_IsReadOnlyItemConverted))
                            {
                                // IsReadOnly's setter also raises a change for AllowEdit, its
                                // inverse, so bindings on either are refreshed together.
                                viewModel.IsReadOnly = projectValuesXml_IsReadOnlyItemConverted;
                            }
                        }
                    }
                }
            }
        }
    }
}
