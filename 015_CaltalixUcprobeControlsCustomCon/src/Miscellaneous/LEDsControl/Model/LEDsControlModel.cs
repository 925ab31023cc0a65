/*
 * Restores an LED control's saved settings from a project-file XML node into its view model.
 * OnControlLoaded hands the node to SetNodeProperties. SetNodeProperties first sizes the view from
 * the diagram node's unit dimensions, then walks innercontent/content/definitions. The colour
 * rules come either from a compact Mappings attribute or from a colors element with one color
 * child per rule. Each remaining appearance setting is parsed in its own try block, so a missing
 * or malformed attribute leaves only that property at its current value.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using System.Windows;
using System.Windows.Media;
using System.Text.RegularExpressions;

using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.LEDsControl;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.LEDsControl.View;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.LEDsControl.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;
using System.Globalization;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.LEDsControl.Model
{
    //! LED control from miscellaneous category in control library Class
    /*!
     * \class LEDsControlModel
     * \version 1.0.0
     * \date Nov 2012
    */
    public class LEDsControlModel : CustomControl
    {
        /// <summary>
        /// Gets the object prefix.
        /// </summary>
        /// <returns></returns>
        public override string GetObjectPrefix()
        {
            // Fixed prefix for this control type, independent of any instance state.
            return "LEDsControl";
        }

        /// <summary>
        /// Called when [control loaded].
        /// This function is used to initialize control. Called from UC probe.
        /// <param name="node">(XElement)xml node from project file to parse parameters from.</param>
        /// </summary>
        public override void OnControlLoaded(XElement node)
        {
            // With no node, the view model keeps whatever values it already holds.
            if (node != null)
            {
                SetNodeProperties(node, ControlViewModel);
            }
        }
        /// <summary>
        /// Sets the node properties from saved UCP file.
        /// </summary>
        /// <param name="node">(XElement)xml node from project file to parse parameters from.</param>
        /// <param name="viewModel">(LEDsControlViewModel)View model of control.</param>
        private void SetNodeProperties(XElement node, IControlViewModel viewModel)
        {
            // Expects an LEDsControlView and a NodeVM diagram node. The size comes from the node's
            // UnitHeight and UnitWidth, not from the XML.
            var thisView = viewModel.ControlView as LEDsControlView;
            thisView.Height = ((viewModel.ControlModel as LEDsControlModel).GetNode() as Infrastructure.ViewModel.Diagram.NodeVM).UnitHeight;
            thisView.Width = ((viewModel.ControlModel as LEDsControlModel).GetNode() as Infrastructure.ViewModel.Diagram.NodeVM).UnitWidth;
            var vm = viewModel as LEDsControlViewModel;
            // Lookups use no namespace. If innercontent, content or definitions is absent, nothing
            // below is loaded.
            var innerContent = node.Element(XNamespace.None + "innercontent");
            if (innerContent != null)
            {
                var content = innerContent.Element(XNamespace.None + "content");

                if (content != null)
                {
                    var def = content.Element(XNamespace.None + "definitions");
                    if (def != null)
                    {
                        //Obsolete:Call routine for backward compatibility.
                        try
                        {
                            // Clearing first makes the loaded rules replace the existing list
                            // instead of appending to it. If parsing fails partway, the catch
                            // keeps the entries added so far.
                            vm.Colors.Clear();
                            if (def.Attribute("Mappings") != null)
                            {
                                // The regex extracts every signed integer regardless of
                                // separators, and consecutive pairs form value/colour rules. For
                                // example, "3 100 7 200" gives [3, 100, 7, 200]: rules comparing
                                // against 3 and 7, coloured IntToColor(100) and IntToColor(200).
                                // An odd count makes the last [i + 1] lookup throw, which the
                                // catch absorbs.
                                var matchList = Regex.Matches(def.Attribute("Mappings").Value, @"-?\d+").Cast<Match>().ToList();
                                var listOfLongs = matchList.Select(x => long.Parse(x.Value)).ToList();
                                for (int i = 0; i < listOfLongs.Count; i += 2)
                                {
                                    var comparisonValue = listOfLongs[i];
                                    // The long is narrowed to int before IntToColor splits it into
                                    // A, R, G, B bytes.
                                    SolidColorBrush color = vm.IntToColor((int)listOfLongs[i + 1]);
                                    // Each rule receives vm.SetMainColor as its callback, the same
                                    // delegate used by InitProperties and AddColor.
                                    vm.Colors.Add(new LEDDataObject(vm.SetMainColor)
                                    {
                                        ComparisonValue = (double)comparisonValue,
                                        Color = color
                                    });
                                }
                            }
                            else
                            {
                                
                                // In this form, each color element may carry ComparisonValue,
                                // Color and Comparison attributes. A missing or empty attribute
                                // leaves that field at the LEDDataObject default.
                                var Colors = def.Element(XNamespace.None + "colors");
                                if (Colors != null)
                                {
                                    var ColorsElement = Colors.Elements(XNamespace.None + "color");
                                    foreach (var colorElement in ColorsElement)
                                    {
                                        var item = new LEDDataObject(vm.SetMainColor);
                                        var ComparisonValue = colorElement.Attribute("ComparisonValue");
                                        var Color = colorElement.Attribute("Color");
                                        var Comparison = colorElement.Attribute("Comparison");
                                        if (ComparisonValue != null && !string.IsNullOrEmpty(ComparisonValue.Value))
                                        {
                                            // Parsed with the invariant culture, so a saved
                                            // decimal point reads the same under any locale.
                                            item.ComparisonValue = double.Parse(ComparisonValue.Value, CultureInfo.InvariantCulture);
                                        }
                                        if (Color != null && !string.IsNullOrEmpty(Color.Value))
                                        {
                                            // The text must be something ColorConverter accepts,
                                            // such as the #AARRGGBB string a SolidColorBrush gives
                                            // when written out.
                                            item.Color = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(Color.Value)));
                                        }

                                        if (Comparison != null && !string.IsNullOrEmpty(Comparison.Value))
                                        {
                                            // The saved comparison text is turned back into the
                                            // rule's ComparisonType by Definitions.GetComparison.
                                            item.Comparison = Definitions.GetComparison(Comparison.Value);
                                        }

                                        vm.Colors.Add(item);
                                    }
                                }
                                
                            }
                            if (vm.Colors.Any())
                            {
                                // Going through the SelectedColor setter also makes the first
                                // rule's colour the LED's displayed colour.
                                vm.SelectedColor = vm.Colors.First();
                            }
                        }
                        catch { }

                        //Load BorderThickness
                        try
                        {
                            // Each setting has its own try. A missing attribute (a null reference
                            // on .Value) or unparsable text skips only that property.
                            vm.BorderThickness = double.Parse(def.Attribute("BorderThickness").Value);
                        }
                        catch { }
                        //Load Boarder color
                        try
                        {
                            // Stored as the packed integer from ColorToInt and unpacked with
                            // IntToColor.
                            vm.BoarderColor = vm.IntToColor(int.Parse(def.Attribute("BoarderColor").Value));
                        }
                        catch { }
                        //Load IsWidthAndHeightSame
                        try
                        {
                            vm.IsWidthAndHeightSame = bool.Parse(def.Attribute("IsWidthAndHeightSame").Value);
                        }
                        catch { }
                        //Load UseRGBFormatInsteadOfMappings
                        try
                        {
                            vm.UseRGBFormatInsteadOfMappings = bool.Parse(def.Attribute("UseRGBFormatInsteadOfMappings").Value);
                        }
                        catch { }
                        //Load Shape type
                        try
                        {
                            // Enum.Parse takes the member name GetXMLStructure writes, such as
                            // Rectangle. The ShapeType setter then switches the shape
                            // visibilities.
                            vm.ShapeType = (ShapeType)Enum.Parse(typeof(ShapeType), def.Attribute("ShapeType").Value);
                        }
                        catch { }
                        //Load Rotation angle
                        try
                        {
                            vm.RotationAngle = double.Parse(def.Attribute("RotationAngle").Value);
                        }
                        catch { }
                    }
                }
            }
        }
    }
}
