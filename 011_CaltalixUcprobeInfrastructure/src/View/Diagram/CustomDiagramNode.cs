/*
 * Hosts one element of a diagram screen on the Syncfusion diagram. A node is either an instrument
 * control (a CustomControl with its view model) or a drawing shape: a geometry, a text box or an
 * image. The drawing-shape constructor never sets InnerControl, so most members check
 * IsDrawingShape first and return early for shapes. GetPersistanceNode writes the node to XML, and
 * the constructors read that XML back through SetNodeProperties or SetDrawingNodeProperties.
 * Symbols dropped from the tree view pass a type check and a duplicate check before they are
 * stored in Symbols and pushed to the control view model. Start refreshes the symbols and sends
 * them to the symbols dispatcher for reading; changed-file notices that arrive while running are
 * queued and replayed by Stop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Syncfusion.UI.Xaml.Diagram;
using Syncfusion.UI.Xaml.Diagram.Controls;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.StatusBar;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Bitmap;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Common.Definitions;
using System.Xml.Linq;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Controls.TreeView;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;

using System.Windows.Media.Imaging;
using System.Globalization;
using System.ComponentModel;

using Caltalix.Ucprobe.Infrastructure.License;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram
{
    /// <summary>
    /// A node view model for the Syncfusion diagram. There are two construction paths: one wraps a
    /// CustomControl, the other builds a drawing shape, and IsDrawingShape tells the two apart for
    /// the rest of the node's life.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("OffsetX={OffsetX},OffsetY={OffsetY}")]
    public sealed class CustomDiagramNode : NodeVM, IUpdate, IRegistrable, IStatusBarMessageRequester, ILicenseableObject
    {
        #region Constant values
        /// <summary>
        /// Side length used for new text-tool nodes. Drawing shapes also fall back to it when a
        /// saved Width or Height cannot be parsed.
        /// </summary>
        const int DEFAULT_SHAPE_SIZE = 150;
        /// <summary>
        /// Requester id stamped on every status bar command this node sends.
        /// </summary>
        private const string EventAggregatorRequesterId = "CustomDiagramNode1";
        #endregion Constant values

        #region Private members
        /// <summary>
        /// Set when a changed-file notice arrives in runtime mode. Stop replays the queued notices
        /// only while this is true. Set_DefaultProperties resets it; Start does too, but only for
        /// licensed control nodes.
        /// </summary>
        bool symbolFilesChanged = false;
        /// <summary>
        /// Changed-file notices that arrive during runtime, kept in arrival order. Stop replays
        /// them, and Start clears them.
        /// </summary>
        List<SymbolBrowserGetChangedFilepathsCommandResponse> changedSymbolFiles = new List<SymbolBrowserGetChangedFilepathsCommandResponse>();
        /// <summary>
        /// Backing field for IsEnabledWithCurrentLicense. The property setter also re-applies the
        /// move and resize permissions.
        /// </summary>
        bool _isEnabledWithCurrentLicense= false;
        /// <summary>
        /// Backing field for UpdateWhenVisible. The public setter forwards the value to
        /// InnerControl for control nodes.
        /// </summary>
        bool _updateWhenVisible;
        /// <summary>
        /// Backing field for NodeView. The setter attaches the drag-and-drop handlers to the view.
        /// </summary>
        NodeView nodeView;
        #endregion Private members

        #region Save and Load
        /// <summary>
        /// Builds the "node" element: first the common attributes, then either the control's inner
        /// content and symbols, or the shape properties. The control branch dereferences
        /// InnerControl.ControlViewModel, so it needs a fully built control node.
        /// </summary>
        public XElement GetPersistanceNode(string fileName, bool isSaveAsCall)
        {
            var result = new XElement("node");

            // The attributes are written first, so the child elements that follow are added under
            // an element that already carries the position and size.
            SetNodeXMLStructure(result);

            if (!IsDrawingShape)
            {
                SetInnerControlXMLStructure(result, fileName, isSaveAsCall);
                SetSymbolsXMLStructure(result);
            }
            else
            {
                SetDrawingNodeProperties(result);
            }

            return result;
        }

        /// <summary>
        /// Stores position as the top-left corner rather than the centre kept in OffsetX and
        /// OffsetY. For example, OffsetX 300 with width 200 is saved as 200, and
        /// LoadSavedProperties adds half the width back on load. When SetAttributeValue gets a null
        /// value it removes or omits the attribute, so null images or brushes leave no attribute
        /// behind.
        /// </summary>
        private void SetNodeXMLStructure(XElement node)
        {
            node.SetAttributeValue("ScreenId", this.ScreenId);
            node.SetAttributeValue("NodeId", this.RegisteredName);
            node.SetAttributeValue("OffsetX", this.CalcOffSetX());
            node.SetAttributeValue("OffsetY", this.CalcOffSetY());
            node.SetAttributeValue("AllowMove", this.AllowMove);
            node.SetAttributeValue("AllowResize", this.AllowResize);
            node.SetAttributeValue("AllowRotate", this.AllowRotate);
            node.SetAttributeValue("AllowSelect", this.AllowSelect);
            node.SetAttributeValue("IsInRuntimeMode", this.IsInRuntimeMode);
            node.SetAttributeValue("Width", this.UnitWidth);
            node.SetAttributeValue("Height", this.UnitHeight);
            node.SetAttributeValue("ZIndex", ZIndex);
            node.SetAttributeValue("IsLocked", this.IsLocked);
            node.SetAttributeValue("RotateAngle", this.RotateAngle);
            node.SetAttributeValue("Pivot", this.Pivot);

            // UpdateWhenVisible is written only when both an inner control and its view model
            // exist, so drawing shapes never carry this attribute.
            if (this.InnerControl != null)
            {
                if (this.InnerControl.ControlViewModel != null)
                {
                    node.SetAttributeValue("UpdateWhenVisible", this.UpdateWhenVisible);
                }
            }

            node.SetAttributeValue("IsWritableControl", this.IsWritableControl);
            node.SetAttributeValue("WritableValue", this.WritableValue);
            node.SetAttributeValue("IsDrawingShape", this.IsDrawingShape);
            node.SetAttributeValue("ShapeTypeStr", this.ShapeTypeStr);
			node.SetAttributeValue("RibbonTool", this.RibbonTool);
            // ImageRepresentation is set only by SetImageNodeContent. For every other node it is
            // null, so the attribute is omitted.
            node.SetAttributeValue("ImageRepresentation", this.ImageRepresentation);
            node.SetAttributeValue("ImageExtension", this.ImageExtension);
        }

        /// <summary>
        /// Writes a "shape" element holding one "properties" element. Fill goes through
        /// GetStringFromBrush. The other values are written in their own text form and parsed back
        /// one by one in LoadShapeProperties.
        /// </summary>
        private void SetDrawingNodeProperties(XElement result)
        {
            var shape = new XElement("shape");
            var properties = new XElement("properties");

            properties.SetAttributeValue("Fill", GetStringFromBrush(this.Fill));
            properties.SetAttributeValue("Thickness", this.Thickness);
            properties.SetAttributeValue("Stroke", this.Stroke);
            properties.SetAttributeValue("DashDot", this.DashDot);
            properties.SetAttributeValue("Opacity", this.Opacity);

            properties.SetAttributeValue("Label", this.Label);
            properties.SetAttributeValue("Font", this.Font);
            properties.SetAttributeValue("FontSize", this.FontSize);
            properties.SetAttributeValue("FontWeight", this.FontWeight);
            properties.SetAttributeValue("FontStyle", this.FontStyle);
            properties.SetAttributeValue("Bold", this.Bold);
            properties.SetAttributeValue("UnderLine", this.UnderLine);
            properties.SetAttributeValue("Strike", this.Strike);
            properties.SetAttributeValue("Italic", this.Italic);
            properties.SetAttributeValue("TextAlignment", this.TextAlignment);
            properties.SetAttributeValue("LabelHAlign", this.LabelHAlign);
            properties.SetAttributeValue("LabelVAlign", this.LabelVAlign);
            properties.SetAttributeValue("LabelMargin", this.LabelMargin);
            properties.SetAttributeValue("LabelBackground", this.LabelBackground);
            properties.SetAttributeValue("LabelForeground", this.LabelForeground);

            shape.Add(properties);                        

            result.Add(shape);
        }

        /// <summary>
        /// Serialises a brush to text. A solid brush becomes its colour string. A linear gradient
        /// becomes start, end and stops joined by "--", with each stop written as offset and colour
        /// and followed by "|". For example, (0,0) to (1,1) with stops 0 red and 1 blue gives
        /// "0,0--1,1--0,#FFFF0000|1,#FF0000FF|--". Any other brush, and null, returns null, so the
        /// Fill attribute is dropped.
        /// </summary>
        private string GetStringFromBrush(Brush mainBrush)
        {
            var linearBrush = mainBrush as LinearGradientBrush;

            if (linearBrush != null)
            {
                StringBuilder builder = new StringBuilder();

                builder.Append(string.Format("{0}",
                                             linearBrush.StartPoint.ToString()));
                builder.Append("--");

                builder.Append(string.Format("{0}",
                                             linearBrush.EndPoint.ToString()));
                builder.Append("--");

                foreach (var item in linearBrush.GradientStops)
                {
                    builder.Append(string.Format("{0},{1}",
                                                item.Offset,
                                                item.Color.ToString()));
                    builder.Append("|");
                }

                // The trailing separator leaves an empty last piece, which GetBrushFromString
                // drops with RemoveEmptyEntries, so the split still gives three parts.
                builder.Append("--");

                return builder.ToString();
            }
            else
            {
                var solidBrush = mainBrush as SolidColorBrush;

                if (solidBrush != null)
                {
                    return solidBrush.Color.ToString();
                }
            }

            return null;
        }

        /// <summary>
        /// Reverses GetStringFromBrush. The text is tried as a single colour first. If that throws,
        /// it is parsed as the gradient format. If the gradient parsing throws as well, the result
        /// is a transparent brush.
        /// </summary>
        private Brush GetBrushFromString(string attrValue)
        {
            try
            {
                Color color = (Color)ColorConverter.ConvertFromString(attrValue);
                return new SolidColorBrush(color);
            }
            catch (System.Exception)
            {
                try
                {
                    //try to load as gradient
                    var gradientBrush = new LinearGradientBrush();

                    // For the example "0,0--1,1--0,#FFFF0000|1,#FF0000FF|--", this split gives
                    // three parts: "0,0", "1,1" and the stops text. Any other count skips the
                    // block below and returns a gradient brush with no stops and default points.
                    var brushStops = attrValue.Split(new string[] { "--" }, StringSplitOptions.RemoveEmptyEntries);

                    if (brushStops != null && brushStops.Length == 3)
                    {
                        var startPoint = brushStops[0];
                        var endPoint = brushStops[1];
                        var stopsStr = brushStops[2];

                        if (!string.IsNullOrEmpty(startPoint) && !string.IsNullOrEmpty(endPoint) && !string.IsNullOrEmpty(stopsStr))
                        {
                            Point sPoint = Point.Parse(startPoint);
                            Point ePoint = Point.Parse(endPoint);

                            GradientStopCollection stops = new GradientStopCollection();
                            var gradientStops = stopsStr.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);


                            if (gradientStops != null && gradientStops.Any())
                            {
                                foreach (var item in gradientStops)
                                {
                                    // Each stop must split into exactly two parts, offset and
                                    // colour. A stop that splits into more or fewer parts is
                                    // skipped silently rather than failing the whole brush.
                                    var gStr = item.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                                    if (gStr != null && gStr.Length == 2)
                                    {
                                        var offset = gStr[0];
                                        var color = gStr[1];

                                        if (!string.IsNullOrEmpty(offset) && !string.IsNullOrEmpty(color))
                                        {
                                            GradientStop gradientStop = new GradientStop();

                                            double d;
                                            // If the offset does not parse, the stop keeps offset
                                            // 0 but is still added with its colour.
                                            if (double.TryParse(offset, out d))
                                            {
                                                gradientStop.Offset = d;
                                            }

                                            gradientStop.Color = (Color)ColorConverter.ConvertFromString(color);

                                            stops.Add(gradientStop);
                                        }
                                    }
                                }
                            }

                            gradientBrush.StartPoint = sPoint;
                            gradientBrush.EndPoint = ePoint;
                            gradientBrush.GradientStops = stops;
                        }
                    }

                    return gradientBrush;

                }
                catch (System.Exception)
                {
                    //nothing to do
                }
            }

            return Brushes.Transparent;
        }

        /// <summary>
        /// The inner control's view model builds its own XML. The file name and the save-as flag
        /// are passed through untouched.
        /// </summary>
        private void SetInnerControlXMLStructure(XElement node, string fileName, bool isSaveAsCall)
        {
            var innerContent = new XElement("innercontent");

            innerContent.Add(this.InnerControl.ControlViewModel.GetXMLStructure(fileName, isSaveAsCall));

            node.Add(innerContent);
        }

        /// <summary>
        /// Writes one element per entry in Symbols, in collection order. LoadSavedSymbols walks
        /// these elements in reverse.
        /// </summary>
        private void SetSymbolsXMLStructure(XElement node)
        {
            var symbols = new XElement("symbols");

            foreach (var item in this.Symbols)
            {
                var symbol = item.GetSymbol_ToXML();

                symbols.Add(symbol);
            }

            node.Add(symbols);
        }

        /// <summary>
        /// Resets runtime state, then picks the UpdateWhenVisible default from the control type,
        /// and only then applies the saved attributes. Because of this order, a saved
        /// UpdateWhenVisible value overrides the type default.
        /// </summary>
        private void SetNodeProperties(XElement node, bool isCopy)
        {
            Set_DefaultProperties();

            switch (InnerControl.ControlType)
            {
                case ControlType.XYGraph:
                case ControlType.Spreadsheet:
                case ControlType.TerminalWindow:
                case ControlType.Trigger:
                case ControlType.CustomXYChart:
                    // These control types default to updating even when hidden; all other types
                    // update only while visible.
                    this.SetUpdateWhenVisibleProperty(false);
                    break;
                default :
                    this.SetUpdateWhenVisibleProperty(true);
                    break;
            }

            if (node != null)
            {
                LoadSavedProperties(node, isCopy);
            }
        }

        /// <summary>
        /// The shape counterpart of SetNodeProperties. Defaults are reset first, then the saved
        /// attributes and shape properties are applied when an element is given.
        /// </summary>
        private void SetDrawingNodeProperties(XElement node, bool isCopy)
        {
            Set_DefaultProperties();

            if (node != null)
            {
                LoadSavedDrawingProperties(node, isCopy);
            }
        }

        /// <summary>
        /// Applies the saved common attributes. A missing attribute leaves the current value
        /// unchanged. Size uses TryParse with the invariant culture. The boolean flags and
        /// WritableValue use Parse, so a malformed non-empty value throws out of this method.
        /// isCopy is not read here.
        /// </summary>
        private void LoadSavedProperties(XElement node, bool isCopy)
        {
            var allowmove = node.Attribute("AllowMove");
            var allowresize = node.Attribute("AllowResize");
            var allowrotate = node.Attribute("AllowRotate");
            var allowselect = node.Attribute("AllowSelect");
            var isinruntimemode = node.Attribute("IsInRuntimeMode");
            var iswritablecontrol = node.Attribute("IsWritableControl");
            var writablevalue = node.Attribute("WritableValue");

            var unitWidth = node.Attribute("Width");
            if (unitWidth != null)
            {
                double uW;
                if (double.TryParse(unitWidth.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out uW))
                {
                    UnitWidth = uW;
                }
                else
                {
                    // When a saved width is unreadable, only drawing shapes fall back to the
                    // default size; control nodes keep the size taken from their gauge.
                    if (this.IsDrawingShape)
                    {
                        UnitWidth = DEFAULT_SHAPE_SIZE;
                    }
                }
            }

            var unitHeight = node.Attribute("Height");
            if (unitHeight != null)
            {
                double uH;
                if (double.TryParse(unitHeight.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out uH))
                {
                    UnitHeight = uH;
                }
                else
                {
                    if (IsDrawingShape)
                    {
                        UnitHeight = DEFAULT_SHAPE_SIZE;
                    }
                }
            }

            if (!IsDrawingShape)
            {
                // The hosted gauge is resized to the restored node size, so the control and the
                // node frame agree before the node is shown.
                var localControl = this.InnerControl.ControlViewModel.ControlView as IGauge;

                if (localControl != null)
                {
                    localControl.Gauge.Height = this.UnitHeight;
                    localControl.Gauge.Width = this.UnitWidth;
                }
            }

            if (allowmove != null)
            {
                var result = allowmove.Value;

                if (!string.IsNullOrEmpty(result))
                {
                    this.AllowMove = bool.Parse(result);
                }
            }

            if (allowresize != null)
            {
                var result = allowresize.Value;

                if (!string.IsNullOrEmpty(result))
                {
                    this.AllowResize = bool.Parse(result);
                }
            }

            if (allowrotate != null)
            {
                var result = allowrotate.Value;

                if (!string.IsNullOrEmpty(result))
                {
                    this.AllowRotate = bool.Parse(result);
                }
            }

            if (allowselect != null)
            {
                var result = allowselect.Value;

                if (!string.IsNullOrEmpty(result))
                {
                    this.AllowSelect = bool.Parse(result);
                }
            }

            if (isinruntimemode != null)
            {
                var result = isinruntimemode.Value;

                if (!string.IsNullOrEmpty(result))
                {
                    this.IsInRuntimeMode = bool.Parse(result);
                }
            }

            if (iswritablecontrol != null)
            {
                var result = iswritablecontrol.Value;

                if (!string.IsNullOrEmpty(result))
                {
                    this.IsWritableControl = bool.Parse(result);
                }
            }

            if (writablevalue != null)
            {
                var result = writablevalue.Value;

                if (!string.IsNullOrEmpty(result))
                {
                    this.WritableValue = double.Parse(result, CultureInfo.InvariantCulture);
                }
            }

            if (node.Attribute("UpdateWhenVisible") != null)
            {
                var result = node.Attribute("UpdateWhenVisible").Value;

                if (!string.IsNullOrEmpty(result))
                {
                    var update = bool.Parse(result);

                    SetUpdateWhenVisibleProperty(update);
                }
            }

            if (node.Attribute("IsLocked") != null)
            {
                var result = node.Attribute("IsLocked").Value;

                if (!string.IsNullOrEmpty(result))
                {
                    var lockStatus = bool.Parse(result);
                    IsLocked = lockStatus;
                }
            }

            int zindex;
            // ZIndex is parsed with the current culture and without NumberStyles, unlike the size
            // and angle values.
            if (node.Attribute("ZIndex") != null
                &&
                int.TryParse(node.Attribute("ZIndex").Value, out zindex))
            {
                this.ZIndex = zindex;
            }

            if (node.Attribute("RotateAngle") != null)
            {
                var result = node.Attribute("RotateAngle").Value;

                double rotateAngle;
                if (!string.IsNullOrEmpty(result) && double.TryParse(result, NumberStyles.Float, CultureInfo.InvariantCulture, out rotateAngle))
                {
                    this.RotateAngle = rotateAngle;
                }
            }

            // Turns the saved top-left corner back into a centre. A saved OffsetX of 200 with
            // width 200 becomes 300. A NaN size leaves that axis as read.
            if (!double.IsNaN(this.UnitWidth))
            {
                this.OffsetX += (this.UnitWidth / 2);
            }

            if (!double.IsNaN(this.UnitHeight))
            {
                this.OffsetY += (this.UnitHeight / 2);
            }

            // DataLogger and Spreadsheet nodes do not reload symbols from the "symbols" element
            // here. Drawing shapes are excluded because they have no InnerControl.
            if (!IsDrawingShape
                &&
                InnerControl.ControlType != ControlType.DataLogger
                &&
                InnerControl.ControlType != ControlType.Spreadsheet)
            {
                LoadSavedSymbols(node);
            }
        }
        /// <summary>
        /// Converts the centre-based OffsetX to the left edge written on save. For example, 300 -
        /// 200/2 = 200.
        /// </summary>
        private double CalcOffSetX()
        {
            return OffsetX - (UnitWidth / 2);
        }
        /// <summary>
        /// Converts the centre-based OffsetY to the top edge written on save.
        /// </summary>
        private double CalcOffSetY()
        {
            return OffsetY - (UnitHeight / 2);
        }

        /// <summary>
        /// Applies the common attributes first, then the "shape/properties" element. Either element
        /// level may be missing; the method then returns having applied only what it found.
        /// </summary>
        private void LoadSavedDrawingProperties(XElement node, bool isCopy)
        {
            LoadSavedProperties(node, isCopy);

            var shape = node.Element("shape");

            if (shape != null)
            {
                var properties = shape.Element("properties");

                if (properties != null)
                {
                    //load shape properties
                    this.LoadShapeProperties(properties);
                }
            }
        }    

        /// <summary>
        /// Applies saved shape and label styling. Each attribute is optional, and an empty value is
        /// ignored. Around the conversions only NotSupportedException is caught, so any other
        /// exception type leaves this method, and the label colours are converted with no guard at
        /// all.
        /// </summary>
        private void LoadShapeProperties(XElement properties)
        {
            var fill = properties.Attribute("Fill");
            var thickness = properties.Attribute("Thickness");
            var stroke = properties.Attribute("Stroke");
            var dashDot = properties.Attribute("DashDot");
            var opacity = properties.Attribute("Opacity");

            var label = properties.Attribute("Label");
            var font = properties.Attribute("Font");
            var fontSize = properties.Attribute("FontSize");
            var fontWeight = properties.Attribute("FontWeight");
            var fontStyle = properties.Attribute("FontStyle");
            var bold = properties.Attribute("Bold");
            var underLine = properties.Attribute("UnderLine");
            var strike = properties.Attribute("Strike");
            var italic = properties.Attribute("Italic");
            var textAlignment = properties.Attribute("TextAlignment");
            var labelHAlign = properties.Attribute("LabelHAlign");
            var labelVAlign = properties.Attribute("LabelVAlign");
            var labelMargin = properties.Attribute("LabelMargin");
            var labelBackground = properties.Attribute("LabelBackground");
            var labelForeground = properties.Attribute("LabelForeground");

            if (fill != null &&
                !string.IsNullOrEmpty(fill.Value))
            {
                var fillStr = fill.Value;

                try
                {
                    // GetBrushFromString already falls back to a transparent brush when parsing
                    // fails, so this catch is seldom reached.
                    this.Fill = this.GetBrushFromString(fillStr);
                }
                catch (NotSupportedException)
                {

                }
            }

            double th;
            if (thickness != null &&
                !string.IsNullOrEmpty(thickness.Value) &&
                double.TryParse(thickness.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out th))
            {
                Thickness = th;
            }

            if (stroke != null &&
                !string.IsNullOrEmpty(stroke.Value))
            {
                var strokeStr = stroke.Value;

                try
                {
                    // Stroke is always restored as a solid brush, whatever kind of brush was
                    // saved.
                    Color color = (Color)ColorConverter.ConvertFromString(strokeStr);

                    this.Stroke = new SolidColorBrush(color);
                }
                catch (NotSupportedException)
                {

                }
            }
           
            if (dashDot != null &&
                !string.IsNullOrEmpty(dashDot.Value))
            {
                this.DashDot = dashDot.Value;
            }

            double op;
            if (opacity != null &&
                !string.IsNullOrEmpty(opacity.Value) &&
                double.TryParse(opacity.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out op))
            {
                Opacity = op;
            }


            if (label != null &&
                !string.IsNullOrEmpty(label.Value))
            {
                this.Label = label.Value;
            }

            if (font != null &&
                !string.IsNullOrEmpty(font.Value))
            {
                var fontStr = font.Value;

                try
                {
                    TypeConverter converter = new FontFamilyConverter();
                    this.Font = (FontFamily)converter.ConvertFromString(fontStr);
                }
                catch (NotSupportedException)
                {
                }
            }

            // Font size is parsed as an integer only. A saved value with a fraction, such as 12.5,
            // is skipped and the current size is kept.
            int fsz;
            if (fontSize != null &&
                !string.IsNullOrEmpty(fontSize.Value) &&
                int.TryParse(fontSize.Value, out fsz))
            {
                this.FontSize = fsz;
            }

            if (fontWeight != null &&
                !string.IsNullOrEmpty(fontWeight.Value))
            {
                var fontWeightStr = fontWeight.Value;

                try
                {
                    TypeConverter converter = new FontWeightConverter();

                    System.Windows.FontWeight fw = (System.Windows.FontWeight)converter.ConvertFromString(fontWeightStr);

                    this.FontWeight = fw;
                }
                catch (NotSupportedException)
                {
                }
            }

            if (fontStyle != null &&
                !string.IsNullOrEmpty(fontStyle.Value))
            {
                var fontStyleStr = fontStyle.Value;

                try
                {
                    TypeConverter converter = new FontStyleConverter();
                    System.Windows.FontStyle fs = (System.Windows.FontStyle)converter.ConvertFromString(fontStyleStr);

                    this.FontStyle = fs;
                }
                catch (NotSupportedException)
                {

                }
            }

            bool bld;
            if (bold != null && !string.IsNullOrEmpty(bold.Value) && bool.TryParse(bold.Value, out bld))
            {
                Bold = bld;
            }

            bool UL;
            if (underLine != null && !string.IsNullOrEmpty(underLine.Value) && bool.TryParse(underLine.Value, out UL))
            {
                UnderLine = UL;
            }

            bool Stk;
            if (strike != null && !string.IsNullOrEmpty(strike.Value) && bool.TryParse(strike.Value, out Stk))
            {
                Strike = Stk;
            }

            bool Itl;
            if (italic != null && !string.IsNullOrEmpty(italic.Value) && bool.TryParse(italic.Value, out Itl))
            {
                Italic = Itl;
            }

            if (textAlignment != null && !string.IsNullOrEmpty(textAlignment.Value))
            {
                var txtAlign = textAlignment.Value;

                // Definitions maps the saved text to an alignment value. The alignment helpers on
                // the next lines do the same for the label.
                this.TextAlignment = Definitions.GetTextAlignment(txtAlign);
            }

            if (labelHAlign != null && !string.IsNullOrEmpty(labelHAlign.Value))
            {
                var lblHAlign = labelHAlign.Value;

                this.LabelHAlign = Definitions.GetHorizontalAlignment(lblHAlign);
            }

            if (labelVAlign != null && !string.IsNullOrEmpty(labelVAlign.Value))
            {
                var lblVAlign = labelVAlign.Value;

                this.LabelVAlign = Definitions.GetVerticalAlignment(lblVAlign);
            }

            if (labelMargin != null && !string.IsNullOrEmpty(labelMargin.Value))
            {
                var lblMargin = labelMargin.Value;

                try
                {
                    TypeConverter converter = new ThicknessConverter();
                    // The margin is parsed with the invariant culture, for example "1,2,3,4" for
                    // left, top, right and bottom.
                    System.Windows.Thickness margin = (System.Windows.Thickness)converter.ConvertFromInvariantString(lblMargin);

                    this.LabelMargin = margin;
                }
                catch (NotSupportedException)
                {
                }
            }

            if (labelBackground != null && !string.IsNullOrEmpty(labelBackground.Value))
            {
                var lblBkgd = labelBackground.Value;
                Color color = (Color)ColorConverter.ConvertFromString(lblBkgd);

                this.LabelBackground = new SolidColorBrush(color);
            }

            if (labelForeground != null && !string.IsNullOrEmpty(labelForeground.Value))
            {
                var lblFrgd = labelForeground.Value;
                Color color = (Color)ColorConverter.ConvertFromString(lblFrgd);

                this.LabelForeground = new SolidColorBrush(color);
            }
        }
        /// <summary>
        /// Rebuilds Symbols from the saved "symbol" elements in reverse order. Each path is
        /// resolved through GetSymbolInformationCommand, and paths that resolve to null are
        /// skipped. A symbol whose address reads "N/A" gets default saved properties instead of the
        /// saved ones. The list is then added in loading mode, which skips the array and structure
        /// checks.
        /// </summary>
        private void LoadSavedSymbols(XElement node)
        {
            var symbols = node.Element("symbols");

            if (symbols == null)
            {
                return;
            }

            var symbolsList = symbols.Elements("symbol").Reverse();

            var list = new List<ProbeSymbol>();

            foreach (var item in symbolsList)
            {
                var attrPath = item.Attribute("path");

                if (attrPath != null)
                {
                    var path = attrPath.Value;

                    var probeSymbol = GetSymbolInformationCommand(path, false, false);

                    if (probeSymbol != null)
                    {
                        if (!probeSymbol.MemoryAddressInHex.Equals("N/A"))
                        {
                            //set the properties
                            var data = probeSymbol.Set_XMLProperties(item);

                            list.Add(data);
                        }
                        else
                        {
                            //set the default properties
                            var data = probeSymbol.Set_Default_SavedXML_Properties(item);

                            list.Add(data);
                        }
                    }
                }
            }

            // Loading mode still goes through the duplicate check. A single-symbol control that
            // receives a second saved symbol therefore asks whether to replace it.
            AddSymbolsToDiagramNode(true, list);
        }

        #endregion

        #region Migrated Methods: CustomNode1 ViewModel

        /// <summary>
        /// Returns the application-wide license objects, so every node reports the same instance.
        /// </summary>
        public Caltalix.Ucprobe.Infrastructure.License.LicenseObjects LicenseObject
        {
            get
            {
                return LicenseDefinitions.LicenseObjects;
            } 
        }
		
		/// <summary>
		/// Screen that owns the node. It is stamped as ActiveGroup on each added symbol and passed
		/// to the symbols dispatcher.
		/// </summary>
		public string ScreenId { get; set; }

        /// <summary>
        /// Builds a control node. innerControl and its ControlViewModel must not be null, because
        /// both are dereferenced at once. The symbol delegate is set first because
        /// SetNodeProperties may reload symbols through it. The duplicate offset is applied after
        /// the saved size is restored, and the change-file subscription is made last.
        /// </summary>
        public CustomDiagramNode(CustomControl innerControl, 
            bool setProperties, 
            XElement node, 
            GetSymbolInformationDelegate symbolsdelegate, 
            string screenId,
            bool isCopy,
            Point location,
            PersistanceOperation operation)
        {
            GetSymbolInformationCommand = symbolsdelegate;

            this.ScreenId = screenId;
            this.IsDrawingShape = false;
            this.ShapeType = DrawingShapeType.None;
            this.ShapeTypeStr = string.Empty;
			this.RibbonTool = DrawingRibbonTool.None;

            this.InnerControl = innerControl;

            var localControl = this.InnerControl.ControlViewModel.ControlView as IGauge;

            if (localControl != null)
            {
                this.UnitWidth = localControl.Gauge.Width;
                this.UnitHeight = localControl.Gauge.Height;
                localControl.Gauge.Height = this.UnitHeight;
                localControl.Gauge.Width = this.UnitWidth;
            }
            else
            {
                // A view that is not an IGauge leaves the node size unset and stops in the
                // debugger.
                System.Diagnostics.Debugger.Break();
            }

            this.OffsetX = location.X;
            this.OffsetY = location.Y;

            // Hit testing is off in design mode so clicks select and drag the node instead of
            // reaching the control. SetNodeForStart turns it back on.
            InnerControl.ControlViewModel.ControlView.IsHitTestVisible = false;
            this.Content = InnerControl.ControlViewModel.ControlView;

            this.IsDrawingShape = false;
            this.ShapeType = DrawingShapeType.None;

            // With setProperties false, no defaults are reset and no UpdateWhenVisible value is
            // chosen. The node keeps the gauge size and the given location.
            if (setProperties)
            {
                this.SetNodeProperties(node, isCopy);
            }

            SetNodeLocation(operation);

            this.SubscribeToCommands();

            this.AllowDelete = true;

            // Control nodes hide their annotations; only drawing shapes show an editable label.
            InitAnnotations();
        }

        /// <summary>
        /// Builds a drawing node: a geometry, a text box or an image. Text boxes start at 150 by
        /// 150. Images take the bitmap's Width and Height. Other shapes get their size only from
        /// saved attributes. The shape name must parse as a DrawingShapeType (case-insensitive), or
        /// Enum.Parse throws. RibbonTool is used only while building, then reset to None.
        /// </summary>
        public CustomDiagramNode(string shapeType, 
            bool setProperties, 
            XElement node, 
            GetSymbolInformationDelegate symbolsdelegate, 
            string screenId,
            bool isCopy,
			DrawingRibbonTool ribbonTool,
            string imageExtension, 
            BitmapSource imageSource,
            Point location,
            PersistanceOperation operation)
        {
            this.GetSymbolInformationCommand = symbolsdelegate;

            this.ScreenId = screenId;
            this.IsDrawingShape = true;

            // Merges the Syncfusion shape dictionaries before GetShapeFromResources looks up the
            // shape geometry by key. Each drawing node construction adds two more merged
            // dictionaries to the application resources.
            this.Init_NodeResources();
            this.RibbonTool = ribbonTool;
						
			if(this.RibbonTool == DrawingRibbonTool.Text)
			{
				this.UnitWidth = this.UnitHeight =  DEFAULT_SHAPE_SIZE;
			}
			else if(this.RibbonTool == DrawingRibbonTool.Image)
			{
				if(imageSource != null)
				{
					this.UnitWidth = imageSource.Width;
					this.UnitHeight = imageSource.Height;
				}                
			}

            // Text and image tools get a transparent outline. Plain shapes get a black 2-pixel
            // outline. Both kinds keep a transparent fill until saved properties override it.
            if (this.RibbonTool == DrawingRibbonTool.Text || this.RibbonTool == DrawingRibbonTool.Image)
            {
                this.SetToolRibbonStyle();
            }
            else
            {
                this.SetStyle();
            }
			
			if(this.RibbonTool != DrawingRibbonTool.Image)
			{
				this.ShapeType = (DrawingShapeType)Enum.Parse(typeof(DrawingShapeType), shapeType, true);
				// The resource lookup returns the path markup for the shape name, or an empty
				// string when the key is missing.
				this.Shape = Geometry.Parse(this.GetShapeFromResources(shapeType));
				this.ShapeTypeStr = shapeType;
			}
			else
			{
				this.ShapeType = DrawingShapeType.None;
				this.Shape = string.Empty;
				this.ShapeTypeStr = shapeType;

				this.SetImageNodeContent(imageExtension, imageSource);
			}
			
            this.OffsetX = location.X;
            this.OffsetY = location.Y;

            if (setProperties)
            {
                this.SetDrawingNodeProperties(node, isCopy);
            }

            SetNodeLocation(operation);

            this.SubscribeToCommands();

            this.AllowDelete = true;

			// Reset after building, so the value written by SetNodeXMLStructure reflects the state
			// after construction.
			this.RibbonTool = DrawingRibbonTool.None;

            InitAnnotations();
        }

        #endregion

        #region Migrated Code: CustomNode1, CustomNode2 and CustomNode3 idl files implementation

        #region CustomNode 1: IUpdate
        /// <summary>
        /// Whether the hosted control refreshes only while visible. For control nodes the setter
        /// forwards the value to InnerControl; drawing shapes only keep it locally.
        /// </summary>
        public bool UpdateWhenVisible
        {
            get
            {
                return _updateWhenVisible;
            }
            set
            {
                _updateWhenVisible = value;

                if (!IsDrawingShape)
                {
                    this.InnerControl.UpdateWhenVisible = value;
                }
            }
        }

        /// <summary>
        /// Attaches the drag-and-drop handlers only when a different view is assigned, so setting
        /// the same view again adds no duplicate handlers.
        /// </summary>
        public NodeView NodeView
        {
            get
            {
                return nodeView;
            }
            set
            {
                if (nodeView != value)
                {
                    nodeView = value;
                    SetDragDropProperties();
                }
            }
        }

        /// <summary>
        /// The name the node is registered under. It is saved as the NodeId attribute.
        /// </summary>
        public string RegisteredName
        {
            get;
            set;
        }
		
		/// <summary>
		/// Set with ImageRepresentation by SetImageNodeContent and written back on save.
		/// </summary>
		public string ImageExtension { get; private set; }

        public string ImageRepresentation { get; private set; }
		
		/// <summary>
		/// Drawing tool chosen when the node is built. It is read only inside the drawing
		/// constructor.
		/// </summary>
		DrawingRibbonTool RibbonTool { get; set; }
		
		public string ShapeTypeStr { get; set; }

        public bool IsDrawingShape { get; set; }
        public DrawingShapeType ShapeType { get; set; }

        public CustomControl InnerControl { get; set; }

        public bool IsWritableControl { get; set; }
        public double WritableValue { get; set; }

        /// <summary>
        /// Resolves a symbol path to a ProbeSymbol; it is always called here with two false flags.
        /// The callers treat a null result as a path that no longer resolves.
        /// </summary>
        public GetSymbolInformationDelegate GetSymbolInformationCommand { get; set; }
		
        /// <summary>
        /// Keeps the hosted gauge the same size as the node and notifies the control. Nodes without
        /// a gauge view are left alone.
        /// </summary>
        public void OnSizeChanged(Size newSize)
        {
            if (!IsDrawingShape && InnerControl != null)
            {
                var localControl = this.InnerControl.ControlViewModel.ControlView as IGauge;

                if (localControl != null)
                {
                    localControl.Gauge.Width = newSize.Width;
                    localControl.Gauge.Height = newSize.Height;

                    this.InnerControl.OnSizeChanged(newSize);
                }
            }
        }

        public bool IsInRuntimeModeValue()
        {
            return IsInRuntimeMode;
        }

        public string GetRegisteredName()
        {
            return this.RegisteredName;
        }

        /// <summary>
        /// Registration type is the runtime type name of this class.
        /// </summary>
        public string GetRegistrableType()
        {
            return this.GetType().ToString();
        }

        public string GetObjectPrefix()
        {
            return "CustomDiagramNode";
        }

        /// <summary>
        /// Returns a new collection filled from Symbols. Adding or removing items on it does not
        /// change the node, but the symbol objects are shared.
        /// </summary>
        public ObservableCollection<ProbeSymbol> GetSymbols()
        {
            var symbols = new ObservableCollection<ProbeSymbol>(this.Symbols);

            return symbols;
        }

        public void ClearSymbols()
        {
            if (!IsDrawingShape)
            {
                this.Symbols.Clear();
            }
        }

        public void Close()
        {
            if (!IsDrawingShape)
            {
                this.InnerControl.ControlViewModel.Close();
            }
        }

        /// <summary>
        /// DataLogger and TreeView controls get their colour-stop collection initialised.
        /// Spreadsheets then lose the resize and rotate permissions.
        /// </summary>
        public void InitNode()
        {
            if (!IsDrawingShape)
            {
                if (InnerControl.ControlType == ControlType.DataLogger ||
                    InnerControl.ControlType == ControlType.TreeView)
                {
                    this.InnerControl.ControlViewModel.InitColorStopsCollection();
                }

                SetPropertiesBasedOnInnerControlType();
            }
        }

        public CustomDiagramNode GetNode()
        {
            return this;
        }

        /// <summary>
        /// Unsubscribes from changed-file notices so a deleted node stops reacting to them, then
        /// closes the control view model. Spreadsheets get an extra deletion callback.
        /// </summary>
        public void OnDeleteNode()
        {
            if (!IsDrawingShape)
            {
                EventAggregator.Unsubscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);

                this.InnerControl.ControlViewModel.Close();

                if (InnerControl.ControlType == ControlType.Spreadsheet)
                {
                    InnerControl.OnControlDeleted();
                }
            }
        }

        public void OnNodeSelected()
        {
            if (!IsDrawingShape)
            {
                InnerControl.OnControlSelected();
            }
        }

        public void OnNodeUnSelected()
        {
            if (!IsDrawingShape)
            {
                InnerControl.OnControlUnSelected();
            }
        }

        public void ActivateControl()
        {
            if (!IsDrawingShape)
            {
                InnerControl.ActivateControl();
            }
        }

        public void DeactivateControl()
        {
            if (!IsDrawingShape)
            {
                InnerControl.DeactivateControl();
            }
        }

        /// <summary>
        /// When the update carries a symbol with a positive size, the raw value is formatted from
        /// the symbol's data type and size before the control sees it. A missing symbol or a size
        /// of 0 leaves FormattedValue as received.
        /// </summary>
        public void Update(ControlUpdate update)
        {
            if (!IsDrawingShape)
            {
                if (update.Symbol != null && update.Symbol.SizeInBytes > 0)
                {
                    update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, this);
                }
                InnerControl.Update(update);
            }
        }
        #endregion

        #region CustomNode 1: ILicenseableObject

        /// <summary>
        /// Setting this also re-applies the move and resize permissions through
        /// SetPropertiesBasedOnLicense.
        /// </summary>
        public bool IsEnabledWithCurrentLicense
        {
            get
            {
                return _isEnabledWithCurrentLicense;
            }
            set
            {
                _isEnabledWithCurrentLicense = value;
                SetPropertiesBasedOnLicense();
            }
        }

        #endregion

        #region CustomNode 1: ISymbolsManager

        /// <summary>
        /// Symbols can be managed for control nodes other than Trigger and Cube3D, and only while
        /// the node is unlocked.
        /// </summary>
        public override bool IsSymbolsManager_Allowed()
        {
            if (this.IsDrawingShape)
            {
                return false;
            }

            switch (InnerControl.ControlType)
            {
                case ControlType.Trigger:
                case ControlType.Cube3D:
                    return false;
                default:
                    return !IsLocked;
            }
        }

        #endregion

        #region CustomNode 1: IPropertieEditor

        /// <summary>
        /// The properties editor is offered for control nodes other than CompassControl, Trigger
        /// and Cube3D, and only while the node is unlocked.
        /// </summary>
        public override bool IsPropertiesEditor_Allowed()
        {
            if (this.IsDrawingShape)
            {
                return false;
            }

            switch (InnerControl.ControlType)
            {
                case ControlType.CompassControl:
                case ControlType.Trigger:
                case ControlType.Cube3D:
                    return false;
                default:
                    return !IsLocked;
            }
        }

        #endregion

        #region CustomNode 1: IRangesAndColorsEditor

        /// <summary>
        /// Gets the flag that indicates if the Ranges and Colors editor is available for the current control
        /// </summary>
        public override bool IsRangeAndColors_Allowed()
        {
            if (this.IsDrawingShape)
            {
                return false;
            }

            // Only the gauge-style control types listed below offer ranges and colours, and only
            // while unlocked; all other types return false.
            switch (InnerControl.ControlType)
            {
                case ControlType.Cylinder:
                case ControlType.HalfDonut:
                case ControlType.HLinear:
                case ControlType.Linear:
                case ControlType.Quadrant:
                case ControlType.Radial:
                case ControlType.Semicircle:
                case ControlType.Thermometer:
                    return !IsLocked;
                default:
                    return false;
            }
        }

        #endregion

        #region CustomNode 1: IGraphSeriesEditor

        /// <summary>
        /// Gets the flag that indicates if the Graph Series editor is available for the current control
        /// </summary>
        public override bool IsGraphSeries_Allowed()
        {          
            if (this.IsDrawingShape)
            {
                return false;
            }

            // Only TBChart and XYGraph offer the series editor, and only while unlocked.
            switch (InnerControl.ControlType)
            {
                case ControlType.TBChart:
                case ControlType.XYGraph:
                    return !IsLocked;
                default:
                    return false;
            }
        }
        #endregion
        #endregion

        #region IsEnabledWithCurrentLicense Methods
        /// <summary>
        /// Without a license the node cannot be moved or resized. With a license, IsLocked is
        /// assigned its current value again through Lock or Unlock.
        /// </summary>
        private void SetPropertiesBasedOnLicense()
        {
            this.AllowMove = IsEnabledWithCurrentLicense;
            this.AllowResize = IsEnabledWithCurrentLicense;

            if(IsEnabledWithCurrentLicense)
            {
                if (IsLocked)
                {
                    this.Lock();
                }
                else
                {
                    this.Unlock();
                }             
            }
          
        }
        #endregion


        #region Helpers
        /// <summary>
        /// Leaves runtime mode and drops any queued changed-file notices by replacing the list.
        /// </summary>
        private void Set_DefaultProperties()
        {
            this.IsInRuntimeMode = false;
            symbolFilesChanged = false;
            changedSymbolFiles = new List<SymbolBrowserGetChangedFilepathsCommandResponse>();
        }

        /// <summary>
        /// Drawing shapes ignore this call. The UpdateWhenVisible setter already forwards the flag
        /// to InnerControl; the lines below forward it again and also pass it to the control view
        /// model through IUpdate.
        /// </summary>
        public void SetUpdateWhenVisibleProperty(bool updateStatus)
        {
            if (this.IsDrawingShape)
            {
                return;
            }

            this.UpdateWhenVisible = updateStatus;

            this.InnerControl.UpdateWhenVisible = updateStatus;
            this.InnerControl.UpdateWhenVisible = updateStatus;
            var controlViewModel = this.InnerControl.ControlViewModel;
            var updatable = controlViewModel as IUpdate;
            if (controlViewModel != null)
            {
                updatable.UpdateWhenVisible = updateStatus;
            }
        }

        /// <summary>
        /// Spreadsheets may not be resized or rotated; other control types keep their permissions.
        /// </summary>
        private void SetPropertiesBasedOnInnerControlType()
        {
            if (!this.IsDrawingShape)
            {
                if (InnerControl.ControlType == ControlType.Spreadsheet)
                {
                    this.AllowResize = false;
                    this.AllowRotate = false;
                }
            }
        }

        /// <summary>
        /// Removes every entry whose address text and name both match the given symbol. The matches
        /// are collected first so the collection is not changed while it is being enumerated.
        /// </summary>
        private void RemoveSymbol(ProbeSymbol symbol, ICollection<ProbeSymbol> symbols)
        {
            if (IsDrawingShape)
            {
                return;
            }

            var allowedToBeRemovedSymbols = new Collection<ProbeSymbol>();

            foreach (var item in symbols)
            {
                if (item.MemoryAddressInHex == symbol.MemoryAddressInHex &&
                    item.Name == symbol.Name)
                {
                    allowedToBeRemovedSymbols.Add(item);
                }
            }

            if (allowedToBeRemovedSymbols.Count > 0)
            {
                foreach (var item in allowedToBeRemovedSymbols)
                {
                    symbols.Remove(item);   
                }
            }
        }

        /// <summary>
        /// Lets symbols be dropped straight onto a control node's view. Drawing shapes, or a call
        /// made before a view is assigned, attach nothing.
        /// </summary>
        private void SetDragDropProperties()
        {
            if (!IsDrawingShape && this.NodeView != null)
            {
                RadDragAndDropManager.SetAllowDrop(this.NodeView, true);

                this.NodeView.AddHandler(RadDragAndDropManager.DropQueryEvent,
                                        new EventHandler<DragDropQueryEventArgs>(OnDropQuery));

                this.NodeView.AddHandler(RadDragAndDropManager.DropInfoEvent,
                    new EventHandler<Telerik.Windows.Controls.DragDrop.DragDropEventArgs>(OnDropInfo));
            }
        }

        /// <summary>
        /// Every drop is accepted at query time. OnDropInfo then checks the drag cue and the
        /// payload.
        /// </summary>
        private void OnDropQuery(object sender, DragDropQueryEventArgs e)
        {
            e.QueryResult = true;
        }

        /// <summary>
        /// Acts only on a completed drop whose tree-view drag cue reports the drop as possible,
        /// with a payload of ProbeSymbol items. Anything else is ignored.
        /// </summary>
        private void OnDropInfo(object sender, Telerik.Windows.Controls.DragDrop.DragDropEventArgs e)
        {
            if (e.Options.Status == DragStatus.DropComplete)
            {
                var dragCue = e.Options.DragCue as TreeViewDragCue;

                if (dragCue != null && dragCue.IsDropPossible)
                {  
                    var payload = e.Options.Payload as IEnumerable<ProbeSymbol>;

                    if (payload != null)
                    {
                        AddSymbolsToDiagramNode(false, payload);
                    }

                }
            }
        }

        /// <summary>
        /// Adds the <typeparamref name="ProbeSymbol"/> to the diagram node.
        /// </summary>
        /// <param name="symbols">The list of <seealso cref="ProbeSymbol"/>.</param>
        public void AddSymbolsToDiagramNode(bool iSLoadingControl, IEnumerable<ProbeSymbol> symbols)
        {
            // Symbol files, and symbols whose Path is "N/A", are accepted only by Spreadsheet;
            // other controls show the "drop impossible" alert for each one. Every accepted symbol
            // is added with showAddingMessages set to true, so outside loading mode the array and
            // structure checks apply.
            if (!IsDrawingShape)
            {
                foreach (var item in symbols)
                {
                    if (item.IsSymbolFile)
                    {
                        if (InnerControl.ControlType == ControlType.Spreadsheet)
                        {
                            AddSymbol(iSLoadingControl, item, Symbols, true);
                        }
                        else
                        {
                            this.ShowSymbolNotSupportedMessage();
                        }
                    }
                    else if (!item.IsSymbolFile && item.Path.Equals("N/A"))
                    {
                        if (InnerControl.ControlType == ControlType.Spreadsheet)
                        {
                            AddSymbol(iSLoadingControl, item, Symbols, true);
                        }
                        else
                        {
                            this.ShowSymbolNotSupportedMessage();
                        }
                    }
                    else
                    {
                        AddSymbol(iSLoadingControl, item, Symbols, true);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the <typeparamref name="ProbeSymbol"/> to the diagram node.
        /// </summary>
        /// <param name="symbols">The list of <seealso cref="ProbeSymbol"/>.</param>
        public void AddSymbolsToDiagramNode(IEnumerable<ProbeSymbol> symbols, bool showAddingMessages)
        {
            // Same routing as the other overload, except that compile units are treated like
            // symbol files. Loading mode is always off here, and the caller decides whether the
            // array and structure checks run.
            if (!IsDrawingShape)
            {
                foreach (var item in symbols)
                {
                    if (item.IsSymbolFile ||
                        item.IsCompileUnit)
                    {
                        if (InnerControl.ControlType == ControlType.Spreadsheet)
                        {
                            AddSymbol(false, item, Symbols, showAddingMessages);
                        }
                        else
                        {
                            this.ShowSymbolNotSupportedMessage();
                        }
                    }
                    else if (!item.IsSymbolFile && item.Path.Equals("N/A"))
                    {
                        if (InnerControl.ControlType == ControlType.Spreadsheet)
                        {
                            AddSymbol(false, item, Symbols, showAddingMessages);
                        }
                        else
                        {
                            this.ShowSymbolNotSupportedMessage();
                        }
                    }
                    else
                    {
                        AddSymbol(false, item, Symbols, showAddingMessages);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the symbol directly unless the control is single-symbol and already has one. In
        /// that case the user is asked whether to replace it.
        /// </summary>
        private void AddSymbol(bool iSLoadingControl, ProbeSymbol symbol, ICollection<ProbeSymbol> symbols, bool showAddingMessages)
        {
            if (!IsDrawingShape)
            {
                if (!CheckForDuplicate())
                {
                    AddSymbolToControl(iSLoadingControl, symbol, symbols, showAddingMessages);
                }
                else
                {
                    this.ShowUnableToAddSymbolsMessage(symbol);
                }
            }
        }

        /// <summary>
        /// True only for a control type that is not in the multi-symbol list and already holds a
        /// symbol. For example, a Radial gauge with one symbol returns true, while a Spreadsheet
        /// always returns false.
        /// </summary>
        private bool CheckForDuplicate()
        {
            if (!IsDrawingShape)
            {
                return !(InnerControl.ControlType == ControlType.XYGraph ||
                        InnerControl.ControlType == ControlType.Spreadsheet ||
                        InnerControl.ControlType == ControlType.TerminalWindow ||
                        InnerControl.ControlType == ControlType.CustomXYChart ||
                        InnerControl.ControlType == ControlType.DataLogger ||
                        InnerControl.ControlType == ControlType.HidControl ||
                        InnerControl.ControlType == ControlType.TreeView ||
                        InnerControl.ControlType == ControlType.TBChart ||
                        InnerControl.ControlType == ControlType.Cube3D) && Symbols.Any();
            }

            return false;
        }

        /// <summary>
        /// Shows a modal alert owned by the main window.
        /// </summary>
        private void ShowSymbolNotSupportedMessage()
        {
            if (IsDrawingShape)
            {
                return;
            }

            var alertWindow = new Caltalix.Ucprobe.Common.AlertWindow
                              {
                                  Message = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure.SB_DropImpossible,
                                  Owner = Caltalix.Ucprobe.Infrastructure.Model.Definitions.MainWindow
                              };

            alertWindow.ShowDialog();
        }

        /// <summary>
        /// The rejected symbol travels in the dialog's Tag. OnConfirmDialogClosed reads it once the
        /// modal dialog closes.
        /// </summary>
        private void ShowUnableToAddSymbolsMessage(ProbeSymbol symbol)
        {
            if (!IsDrawingShape)
            {
                var confirmWindow = new ConfirmWindow
                    {
                        Owner = Definitions.MainWindow,
                        Message = "It is not possible to add the symbol. Do you want to replace it ?"
                    };

                confirmWindow.Closed += OnConfirmDialogClosed;
                confirmWindow.Tag = symbol;
                confirmWindow.ShowDialog();
            }
        }

        /// <summary>
        /// When the answer is Yes, all current symbols are cleared from Symbols and the rejected
        /// one is added without a second duplicate check. The array and structure checks still
        /// apply.
        /// </summary>
        private void OnConfirmDialogClosed(object sender, EventArgs e)
        {
            var window = sender as ConfirmWindow;

            if (window != null)
            {
                var symbolToAdd = window.Tag as ProbeSymbol;

                if (window.Result != ConfirmWindow.WindowResult.Yes)
                {
                    return;
                }

                if (symbolToAdd != null)
                {
                    Symbols.Clear();

                    AddSymbolToControl(false, symbolToAdd, Symbols, true);
                }
            }
        }

        /// <summary>
        /// Hands one symbol to the control view model and records it in the given collection. With
        /// showAddingMessages, a clone is checked by GetSymbolToAdd and may be rejected. Without
        /// it, the original instance is added unchecked. OriginalPath is set from Path after the
        /// control receives the symbol.
        /// </summary>
        private void AddSymbolToControl(bool iSLoadingControl, ProbeSymbol symbol, ICollection<ProbeSymbol> symbols, bool showAddingMessages)
        {
            if (!IsDrawingShape)
            {
                if (symbol == null)
                {
                    return ;
                }

                var newSymbol = symbol.Clone() as ProbeSymbol;

                var symbolToAdd = showAddingMessages?GetSymbolToAdd(newSymbol, symbol, iSLoadingControl) : symbol;

                if (symbolToAdd == null)
                {
                    return;
                }

                symbolToAdd.ActiveGroup = ScreenId;

                var symbolsToAdd = new List<ProbeSymbol>() { symbolToAdd };

                this.InnerControl.ControlViewModel.AddSymbolsToControl(symbolsToAdd);


                symbolToAdd.OriginalPath = symbolToAdd.Path;

                symbols.Add(symbolToAdd);
            }
        }

        

        /// <summary>
        /// Decides whether a symbol may be added. In loading mode it is always accepted. An array
        /// element is always accepted. A whole array is accepted only by controls that support
        /// arrays, and a structure only by TreeView or Spreadsheet. A rejection shows a message box
        /// and returns null. For example, a whole array dropped on a Radial gauge is refused.
        /// </summary>
        private ProbeSymbol GetSymbolToAdd(ProbeSymbol symbol, ProbeSymbol currentSymbol, bool iSLoadingControl)
        {
            ProbeSymbol symbolToAdd;

            if (iSLoadingControl)
            {
                symbolToAdd = symbol;
                return symbolToAdd;
            }

            if (symbol.IsArray)
            {
                if(symbol.IsAnArrayElement)
                {
                    symbolToAdd = symbol;
                    return symbolToAdd;
                }
                else
                {
                    if (Control_Support_Arrays())
                    {
                        symbolToAdd = symbol;
                        return symbolToAdd;
                    }
                    else
                    {
                        symbolToAdd = null;

                        MessageBox.Show("The control that you are attemping to use does not support arrays.");
                        return symbolToAdd;
                    }
                }
            }

            if (symbol.IsStruct)
            {
                if (Control_Support_Structs())
                {
                    symbolToAdd = symbol;
                    return symbolToAdd;
                }
                else
                {
                    symbolToAdd = null;

                    MessageBox.Show("The control that you are attemping to use does not support structures.");
                    return symbolToAdd;
                }
            }

            symbolToAdd = symbol;
            return symbolToAdd;
        }

        /// <summary>
        /// Only TreeView and Spreadsheet controls accept whole structures.
        /// </summary>
        private bool Control_Support_Structs()
        {
            if (IsDrawingShape)
            {
                return false;
            }

            return InnerControl.ControlType == ControlType.TreeView ||
                   InnerControl.ControlType == ControlType.Spreadsheet;
        }

        /// <summary>
        /// Only the controls listed below accept a whole array; any control accepts a single array
        /// element.
        /// </summary>
        private bool Control_Support_Arrays()
        {
            if (IsDrawingShape)
            {
                return false;
            }

            return InnerControl.ControlType == ControlType.TreeView ||
                InnerControl.ControlType == ControlType.Spreadsheet ||
                InnerControl.ControlType == ControlType.XYGraph ||
                InnerControl.ControlType == ControlType.CustomXYChart ||
                InnerControl.ControlType == ControlType.TBChart ||
                InnerControl.ControlType == ControlType.TextTool ||
                InnerControl.ControlType == ControlType.TextboxControl;
        }

        /// <summary>
        /// Posts the message through the shared event aggregator, tagged with this node's requester
        /// id.
        /// </summary>
        public void SetStatusBarMessage(AppSettings.MessagePosition position, string message, bool status)
        {
            var command = new StatusBarRequestCommand(EventAggregatorRequesterId)
                          {
                              Position = position,
                              Message = message,
                              Status = status
                          };

            Caltalix.Ucprobe.Infrastructure.Model.Definitions.EventAggregator.SendMessage(command);
        }

        /// <summary>
        /// Runs only for licensed control nodes. It enters runtime mode, starts the view model,
        /// clears queued notices and re-resolves the symbols before sending them for reading. The
        /// first group of types sends whatever symbols it has without checks, and Spreadsheet sends
        /// none here. For the other types, the symbols go to the dispatcher only if validation
        /// passes.
        /// </summary>
        public void Start(SettingsType settings)
        {
            if (!IsDrawingShape && IsEnabledWithCurrentLicense)
            {
                SetNodeForStart(settings);
                this.symbolFilesChanged = false;
                this.changedSymbolFiles.Clear();

                this.UpdateAddedSymbols();

                switch (this.InnerControl.ControlType)
                {
                    case ControlType.TerminalWindow:
                    case ControlType.TextTool:
                    case ControlType.Bitmap:
                    case ControlType.Trigger:
                    case ControlType.TargetConfig:
                        this.AddSymbolsToSymbolsDispatcher(); 
                        break;
                    case ControlType.Spreadsheet:

                        break;
                    default:
                        //check for symbol type existence
                        string errorMsg = null;

                        // Checks run in this order: no symbols is an error. A first symbol marked
                        // invalid is sent at once and skips the remaining checks. Otherwise any
                        // symbol with size 0 is an error, and only after that is an address of 0
                        // checked.
                        if (this.Symbols == null || this.Symbols.Count == 0)
                        {
                            errorMsg = "Error: Make sure this control has a valid symbol assigned to it.";
                        }
                        else
                        {
                            if (Symbols.First().SymbolInternalType == SymbolsDefinitions.SymbolType.InvalidSymbol)
                            {
                                AddSymbolsToSymbolsDispatcher();
                                return;
                            }
                            var checkSymbolSize = Symbols.Where(x => x.SizeInBytes == 0).FirstOrDefault();
                            var checkSymbolAddress = Symbols.Where(x => x.MemoryAddress == 0).FirstOrDefault();

                            if (checkSymbolSize != null)
                            {
                                errorMsg = "Error: Make sure this control has a valid symbol assigned to it (Variable size > 0).";
                            }
                            else if (checkSymbolAddress != null)
                            {
                                errorMsg = "Error: Assigned symbol has an invalid memory address.";
                            }
                        }

                        //If error, display it
                        if (!string.IsNullOrEmpty(errorMsg))
                        {
                            // When an error is found, the message goes to DisplayErrorOnControl
                            // and no symbols are sent to the dispatcher.
                            DisplayErrorOnControl(errorMsg);
                            break;
                        }

                        this.AddSymbolsToSymbolsDispatcher();
                        break;
                }
            }
        }

        public void DisplayErrorOnControl(string errorMsg)
        {
        }

        /// <summary>
        /// Leaves runtime mode, then replays the changed-file notices queued while running, in
        /// arrival order. The queue itself is cleared by the next Start.
        /// </summary>
        public void Stop()
        {
            if (!IsDrawingShape)
            {
                SetNodeForStop();

                if (symbolFilesChanged)
                {
                    foreach (var command in changedSymbolFiles)
                    {
                        UpdateChangedSymbolFile(command);
                    } 
                }
            }
        }

        /// <summary>
        /// Removes the matching entries from Symbols first, then tells the control view model to
        /// drop the same symbols.
        /// </summary>
        public void RemoveSymbols(IEnumerable<ProbeSymbol> symbols)
        {
            if (!IsDrawingShape)
            {
                RemoveSymbolsToDiagramNode(symbols);

                this.InnerControl.ControlViewModel.RemoveSymbolsToControl(symbols);
            }
        }

        #endregion

        #region CustomNode 2: IStandardLock

        /// <summary>
        /// When locked, all editing permissions are turned off, only the Selectable constraint is
        /// kept, and the node is deselected. When unlocked, the default constraints are restored
        /// and the node is selected.
        /// </summary>
        protected override void SetLock()
        {
            var canPerformAction = !IsLocked;

            AllowDelete = canPerformAction;
            AllowDrag = canPerformAction;
            AllowMove = canPerformAction;
            AllowPortDrag = canPerformAction;
            AllowResize = canPerformAction;
            AllowRotate = canPerformAction;
            PortVisibility = IsLocked ?
                                          Syncfusion.UI.Xaml.Diagram.PortVisibility.PortHover :
                                              Syncfusion.UI.Xaml.Diagram.PortVisibility.ValidConnection;

            if (IsLocked)
            {
                Constraints = NodeConstraints.None;
                ((INode)this).Constraints = ((INode)this).Constraints | NodeConstraints.Selectable;
                IsSelected = false;
            }
            else
            {
                Constraints = NodeConstraints.Default;

                IsSelected = true;
            }
        }

        void Lock()
        {
            IsLocked = true;
        }

        void Unlock()
        {
            IsLocked = false;
        }

        #endregion

        #region CustomNode 3: IChangedFilepath
        /// <summary>
        /// Unsubscribing first means repeated calls never register the handler twice.
        /// </summary>
        private void SubscribeToCommands()
        {
			if (!IsDrawingShape)
			{
                EventAggregator.Unsubscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
				EventAggregator.Subscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
			}
        }

        /// <summary>
        /// In design mode the changed symbol file is applied at once. In runtime mode it is queued
        /// and the flag is set, so Stop applies it later.
        /// </summary>
        private void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
			if (!IsDrawingShape)
			{
				if (!IsInRuntimeMode)
				{
					UpdateChangedSymbolFile(command);
				}
				else
				{
					symbolFilesChanged = true;
					EnqueueChangedSymbolFile(command);
				}
            }
        }

        private void UpdateChangedSymbolFile(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
			if (!IsDrawingShape)
			{
                UpdateAddedSymbols(command);
            }
        }

        private void EnqueueChangedSymbolFile(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
			if (!IsDrawingShape)
			{
				changedSymbolFiles.Add(command);
            }
        }

        #region For drop symbols

        /// <summary>
        /// Removes each requested symbol by matching address and name.
        /// </summary>
        private void RemoveSymbolsToDiagramNode(IEnumerable<ProbeSymbol> symbols)
        {
			if (!IsDrawingShape)
			{
				foreach (var item in symbols)
				{
					this.RemoveSymbol(item, Symbols);
				}
			}
        }

        /// <summary>
        /// Sends each symbol as a read task, passing this node and its screen id to the dispatcher.
        /// </summary>
        private void AddSymbolsToSymbolsDispatcher()
        {
			if (!IsDrawingShape)
			{
                foreach (var item in this.Symbols)
                {
                    SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(item, this, ScreenId, TargetTaskType.TaskType.Read, 0, null, false, false, true);
                }
			}
        }

        #endregion For drop symbols

        #region Helpers For updates definition
        /// <summary>
        /// Re-resolves every symbol against the current symbol data and keeps the saved per-symbol
        /// settings. Symbols that no longer resolve are dropped. For example, if 2 of 3 resolve,
        /// Symbols is replaced by those 2. If none resolve, the list is empty and
        /// Set_UpdatedSymbols leaves Symbols unchanged.
        /// </summary>
        private void UpdateAddedSymbols()
        {
			if (!IsDrawingShape)
			{
                List<ProbeSymbol> updatedSymbols = new List<ProbeSymbol>();

                if (Symbols.Count > 0)
                {
                    foreach (var symbol in Symbols)
                    {
                        var updatedSymbol = Get_UpdatedSymbol(symbol);

                        if (updatedSymbol != null)
                        {
                            updatedSymbol.ActiveGroup = GetNode().ScreenId;
                            updatedSymbol.OriginalPath = symbol.OriginalPath;
                            updatedSymbol.Set_SymbolProperties(symbol);

                            updatedSymbols.Add(updatedSymbol);
                        }
                    }

                    Set_UpdatedSymbols(updatedSymbols);
                }
			}
        }

        /// <summary>
        /// Handles one changed-file notice. Symbols whose FilePath equals the changed path get the
        /// notice's processor, device and interface, then are re-resolved. Processor selection is
        /// enabled only for the ManyTCPServers interface. When any symbol resolves, Symbols is
        /// replaced by just the refreshed symbols.
        /// </summary>
        private void UpdateAddedSymbols(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
			if (!IsDrawingShape)
			{
				if (this.Symbols != null &&
					this.Symbols.Count > 0)
				{
					if (command != null &&
						!string.IsNullOrEmpty(command.FilepathChanged))
					{
						List<ProbeSymbol> updatedSymbols = new List<ProbeSymbol>();

						foreach (var symbol in this.Symbols)
						{
							if (symbol != null &&
								!string.IsNullOrEmpty(symbol.FilePath) &&
								symbol.FilePath.Equals(command.FilepathChanged))
							{
								symbol.Processor_Id = command.Processor_Id;
								symbol.Device_Id = command.Device_Id;
								symbol.SelectedInterface = command.Selected_Interface;
								symbol.Is_Processor_Selection_Enabled = command.Selected_Interface == SettingsType.ManyTCPServers;
								symbol.OriginalPath = symbol.Path;

								var updatedSymbol = Get_UpdatedSymbol(symbol);

								if (updatedSymbol != null)
								{
									updatedSymbol.Set_SymbolProperties(symbol);
									updatedSymbol.ActiveGroup = GetNode().ScreenId;
									updatedSymbol.OriginalPath = symbol.OriginalPath;

									updatedSymbols.Add(updatedSymbol);
								}

							}
						}

						if (updatedSymbols.Any())
						{
							Set_UpdatedSymbols(updatedSymbols);
						}
					}
				}
			}
        }

        /// <summary>
        /// Re-resolves one symbol. A plain symbol is looked up again by OriginalPath. A structure
        /// member re-resolves every parent, and fails with null if any parent path no longer
        /// resolves. It then loads the main folder's members when they are missing and picks the
        /// member with the same name. That clone takes the folder's load command and the old
        /// symbol's settings.
        /// </summary>
        private ProbeSymbol Get_UpdatedSymbol(ProbeSymbol symbol)
        {
            ProbeSymbol updatedSymbol = null;

            var symbols = new List<ProbeSymbol>();

            if (symbol.ParentCollection != null &&
                symbol.ParentCollection.Any())
            {
                // ParentCollection builds a new list, nearest parent first, on every read, so this
                // Reverse leaves the list the loop reads untouched. The loop then treats the first
                // resolved entry, the struct that holds the symbol, as the main folder.
                symbol.ParentCollection.Reverse();

                foreach (var item in symbol.ParentCollection)
                {
                    var itemCopy = item.Clone() as ProbeSymbol;

                    // If a parent path no longer resolves, the member cannot be resolved either.
                    ProbeSymbol updatedItem = GetSymbolInformationCommand(item.OriginalPath, false, false);
                    if (updatedItem == null)
                    {
                        return null;
                    }
                    updatedItem.Set_SymbolProperties(itemCopy);

                    symbols.Add(updatedItem);
                }

                if (symbols.Any())
                {
                    var mainFolder = symbols.FirstOrDefault();

                    if (mainFolder != null && mainFolder.IsStruct)
                    {
                        if (mainFolder.StructureMembers == null || !mainFolder.StructureMembers.Any())
                        {
                            if (mainFolder.Load_Symbol_Properties_Command != null)
                            {
                                // Loading members may overwrite the folder's settings, so a clone
                                // is kept and its settings are copied back afterwards.
                                var folderBackup = mainFolder.Clone() as ProbeSymbol;
                                mainFolder.Load_Symbol_Properties_Command(mainFolder, true, false, 0);
                                mainFolder.Set_SymbolProperties(folderBackup);
                            }
                        }

                        if (mainFolder.StructureMembers != null && mainFolder.StructureMembers.Any())
                        {
                            updatedSymbol = mainFolder.StructureMembers.FirstOrDefault(m => m.Name.Equals(symbol.Name));

                            if (updatedSymbol != null)
                            {
                                updatedSymbol = updatedSymbol.Clone() as ProbeSymbol;
                                updatedSymbol.Load_Symbol_Properties_Command = mainFolder.Load_Symbol_Properties_Command;
                                updatedSymbol.Set_SymbolProperties(symbol);
                            }
                        }
                    }
                }
            }
            else
            {
                updatedSymbol = GetSymbolInformationCommand(symbol.OriginalPath, false, false);
            }

            return updatedSymbol;
        }

        /// <summary>
        /// Replaces the whole Symbols collection with the given list and passes the list to the
        /// control. An empty list changes nothing.
        /// </summary>
        private void Set_UpdatedSymbols(List<ProbeSymbol> updatedSymbols)
        {
            if (!IsDrawingShape)
            {
                if (updatedSymbols.Any())
                {
                    Symbols.Clear();

                    foreach (var item in updatedSymbols)
                    {
                        Symbols.Add(item);
                    }

                   InnerControl.ControlViewModel.UpdateSymbolsInControl(updatedSymbols); 
                }
            }
        }

        #endregion Helpers For updates definition

        #endregion Helpers

        #region DrawingShapes helpers

        /// <summary>
        /// FindResource throws when the key is missing; that case, like any other failure, yields
        /// an empty string.
        /// </summary>
        private string GetShapeFromResources(string shapeType)
        {
            string shapePath = string.Empty;

            try
            {
                shapePath = (string)Application.Current.FindResource(shapeType);
            }
            catch
            {
                shapePath = string.Empty;
            }

            return shapePath;
        }

        /// <summary>
        /// Runtime mode for drawing shapes: they are not selectable and their labels become
        /// read-only.
        /// </summary>
        public void SetStartOnDrawingShapes()
        {
            this.IsInRuntimeMode = true;
            this.IsSelected = false;
            this.AllowSelect = false;

            foreach (LabelVM item in this.Annotations as List<IAnnotation>)
            {
                item.ReadOnly = true;
            }

            SetCursorOnStart();
        }

        /// <summary>
        /// Back in design mode the shape becomes selectable again. Labels are editable only on
        /// drawing shapes.
        /// </summary>
        public void SetStopOnDrawingShapes()
        {
            this.IsInRuntimeMode = false;
            this.IsSelected = false;
            this.AllowSelect = true;

            foreach (LabelVM item in this.Annotations as List<IAnnotation>)
            {
                item.ReadOnly = !this.IsDrawingShape;
            }

            SetCursorOnStop();
        }

        /// <summary>
        /// Puts a control node into runtime mode: deselects it, starts its view model and layout,
        /// and turns on hit testing so the user can work the control.
        /// </summary>
        private void SetNodeForStart(SettingsType settings)
        {
            this.IsInRuntimeMode = true;
            this.IsSelected = false;
            this.AllowSelect = false;

            SetCursorOnStart();

            var cusCtrl = this.InnerControl;

            if (cusCtrl != null)
            {
                var ctrlVm = cusCtrl.ControlViewModel;

                if (cusCtrl != null && ctrlVm != null)
                {
                    ctrlVm.Start(settings);
                    cusCtrl.SetLayout();
                }
            }

            this.SetHitTestProperty(true);
        }

        /// <summary>
        /// Leaves runtime mode, stops the view model and turns hit testing off again so clicks go
        /// back to the node.
        /// </summary>
        private void SetNodeForStop()
        {
            this.IsInRuntimeMode = false;
            this.IsSelected = false;
            this.AllowSelect = true;

            SetCursorOnStop();

            var cusCtrl = this.InnerControl;

            if (cusCtrl != null)
            {
                var ctrlVm = cusCtrl.ControlViewModel;

                if (cusCtrl != null && ctrlVm != null)
                {
                    ctrlVm.Stop();
                }
            }

            this.SetHitTestProperty(false);
        }

        private void SetCursorOnStop()
        {
            if (this.NodeView != null)
            {
                this.NodeView.Stop();
            }
        }

        private void SetCursorOnStart()
        {
            if (this.NodeView != null)
            {
                this.NodeView.Start();
            }
        }

        /// <summary>
        /// Labels are shown and editable in text mode only on drawing shapes. On control nodes they
        /// are collapsed and read-only.
        /// </summary>
        private void InitAnnotations()
        {
            foreach (LabelVM item in this.Annotations as List<IAnnotation>)
            {
                item.Mode = Syncfusion.UI.Xaml.Diagram.Controls.ContentEditorMode.Text;
                item.ReadOnly = !this.IsDrawingShape;
                item.Constraints = AnnotationConstraints.None;
                item.Visibility = this.IsDrawingShape ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Only content that is a UserControl is affected. An image or a missing view is left as it
        /// is.
        /// </summary>
        private void SetHitTestProperty(bool started)
        {
            var userControl = this.Content as UserControl;
            if (userControl != null)
            {
                userControl.IsHitTestVisible = started;
            }
        }

        /// <summary>
        /// A duplicated node is shifted right by its width plus 50, and its Y stays the same. For
        /// example, OffsetX 300 with width 200 becomes 550.
        /// </summary>
        private void SetNodeLocation(PersistanceOperation operation)
        {
            //In case of operation of type duplicate -> offset the window

            if (operation == PersistanceOperation.Duplicate)
            {
                OffsetX = OffsetX + UnitWidth + 50;
                OffsetY = OffsetY;
            }
        }

        /// <summary>
        /// Stores the bitmap's text form for saving and shows the bitmap stretched to fill the
        /// node's size.
        /// </summary>
        private void SetImageNodeContent(string imageExtension, BitmapSource imageSource)
        {
            this.ImageExtension = imageExtension;
            this.ImageRepresentation = BitmapDefinitions.GetImageRepresentation(imageSource, imageExtension);

            Image img = new Image();
            img.Source = imageSource;
            img.Stretch = System.Windows.Media.Stretch.Fill;

            this.Content = img;
        }
		
		private void SetStyle()
        {
            this.Stroke = Brushes.Black;
            this.Fill = Brushes.Transparent;
            this.Thickness = 2;
        }
		
		private void SetToolRibbonStyle()
        {
            this.Stroke = Brushes.Transparent;
            this.Fill = Brushes.Transparent;
            this.Thickness = 2;
        }

        /// <summary>
        /// Merges Syncfusion's basic shapes and binding styles into the application resources, so
        /// shape keys and node styles can be found.
        /// </summary>
        private void Init_NodeResources()
        {
            var nodeStyles = new ResourceDictionary
                          {
                              Source = new Uri("/Syncfusion.SfDiagram.Wpf;component/Resources/BasicShapes.xaml", UriKind.Relative)
                          };

            var bindingStyles = new ResourceDictionary
                             {
                                 Source = new Uri("/Syncfusion.SfDiagram.Wpf;component/Resources/BindingStyle.xaml", UriKind.Relative)
                             };

            Application.Current.Resources.MergedDictionaries.Add(nodeStyles);
            Application.Current.Resources.MergedDictionaries.Add(bindingStyles);
        }
        #endregion
    }
}
