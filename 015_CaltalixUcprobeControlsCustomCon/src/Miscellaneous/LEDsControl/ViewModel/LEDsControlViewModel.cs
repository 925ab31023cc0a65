/*
 * Holds the state an LED control shows and turns incoming values into its fill colour. Every
 * property setter raises a change notification. DefaultColor is the colour actually displayed, and
 * it is written only through SetMainColor. SetMainColor is called by the SelectedColor setter and
 * the RGB path of Update, and is handed as a delegate to each LEDDataObject. In mapping mode,
 * Update selects the first rule in Colors whose comparison matches. GetXMLStructure writes the
 * layout LEDsControlModel reads back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.LEDsControl;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.LEDsControl.ViewModel
{
    /// <summary>
    /// Update and GetXMLStructure are overrides, so IControlViewModel is a base class supplying
    /// OnPropertyChanged, ControlModel and ControlView.
    /// </summary>
    internal class LEDsControlViewModel : IControlViewModel, ILEDsControlProperties
    {
        #region Constants
        /// <summary>
        /// Defaults applied by InitProperties at construction, before any saved definitions are
        /// loaded.
        /// </summary>
        private readonly SolidColorBrush DEFAULT_boarderColor = Brushes.Gray;
        private const double DEFAULT_borderThickness = 2;
        private const bool DEFAULT_isWidthAndHeightSame = false;
        private const bool DEFAULT_useRGBFormatInsteadOfMappings = false;
        private const ShapeType DEFAULT_shapeType = ShapeType.Ellipse;
        private const double DEFAULT_rotationAngle = 0; 
        #endregion

        #region Members
        /// <summary>
        /// Despite its name, this is the LED's current fill, replaced whenever a new colour is
        /// chosen.
        /// </summary>
        private SolidColorBrush _defaultColor;
        private double _borderThickness;
        private SolidColorBrush _boarderColor;
        private bool _isWidthAndHeightSame;
        private bool _useRGBFormatInsteadOfMappings;
        private ShapeType _shapeType;
        private double _rotationAngle;
        private LEDDataObject _selectedColor;
        /// <summary>
        /// For the three handled shapes, exactly one of these is Visible. SetShapeVisibility keeps
        /// them in step with _shapeType.
        /// </summary>
        private Visibility _ellipseVisible;
        private Visibility _rectangleVisible;
        private Visibility _triangleVisible;
        #endregion

        #region Constructor
        public LEDsControlViewModel()
        {
            InitProperties();
        }
        #endregion

        #region ILEDsControlProperties Members
        public SolidColorBrush DefaultColor
        {
            get { return _defaultColor; }
            set { _defaultColor = value; OnPropertyChanged("DefaultColor"); }
        }
        public double BorderThickness
        {
            get { return _borderThickness; }
            set { _borderThickness = value; OnPropertyChanged("BorderThickness"); }
        }
        public SolidColorBrush BoarderColor
        {
            get { return _boarderColor; }
            set { _boarderColor = value; OnPropertyChanged("BoarderColor"); }
        }
        public bool IsWidthAndHeightSame
        {
            get { return _isWidthAndHeightSame; }
            set { _isWidthAndHeightSame = value; OnPropertyChanged("IsWidthAndHeightSame"); }
        }
        public bool UseRGBFormatInsteadOfMappings
        {
            get { return _useRGBFormatInsteadOfMappings; }
            set { _useRGBFormatInsteadOfMappings = value; OnPropertyChanged("UseRGBFormatInsteadOfMappings"); }
        }
        public ShapeType ShapeType
        {
            get { return _shapeType;}
            // Visibilities are switched before the ShapeType notification, so listeners see the
            // shapes already updated.
            set { _shapeType = value; SetShapeVisibility(); OnPropertyChanged("ShapeType"); }
        }
        public double RotationAngle
        {
            get { return _rotationAngle; }
            set { _rotationAngle = value; OnPropertyChanged("RotationAngle"); }
        }
        /// <summary>
        /// SetAndConfigureColor scans the rules in list order, so earlier entries win.
        /// </summary>
        public ObservableCollection<LEDDataObject> Colors { get; set; }
        public LEDDataObject SelectedColor
        {
            get
            {
                return _selectedColor;
            }
            set
            {
                _selectedColor = value;
                // A null selection means no rule matched, and the LED falls back to LightGray.
                if (_selectedColor != null)
                {
                    SetMainColor(_selectedColor.Color);
                }
                else
                {
                    SetMainColor(Brushes.LightGray);
                }

                OnPropertyChanged("SelectedColor");
            }
        }
        public Visibility EllipseVisible
        {
            get { return _ellipseVisible; }
            set { _ellipseVisible = value; OnPropertyChanged("EllipseVisible"); }
        }
        public Visibility RectangleVisible
        {
            get { return _rectangleVisible;}
            set { _rectangleVisible = value; OnPropertyChanged("RectangleVisible"); }
        }
        public Visibility TriangleVisible
        {
            get { return _triangleVisible;}
            set { _triangleVisible = value; OnPropertyChanged("TriangleVisible"); }
        }
        #endregion

        #region Methods
        public override void Update(ControlUpdate update)
        {
            double value;
            // FormattedValue must parse as a double for either mode to act. Otherwise the update
            // is ignored and the colour stays as it was.
            if (update.FormattedValue != null && double.TryParse(update.FormattedValue.ToString(), out value))
            {
                if (UseRGBFormatInsteadOfMappings)
                {
                    // Needs exactly four raw bytes, read as B, G, R, A. For example, {0, 128, 255,
                    // 255} gives A 255, R 255, G 128, B 0. Any other length changes nothing.
                    if (update.Value.Length == 4)
                    {
                        Color color = new Color() { A= update.Value[3], R = update.Value[2], G = update.Value[1], B = update.Value[0]};
                        SetMainColor(new SolidColorBrush(color));
                    }
                }
                else
                {
                    SetAndConfigureColor(value);
                }
            }
        }
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // Builds content, containing definitions with scalar attributes, and a colors child
            // with one color element per rule. This method writes no Mappings attribute, so its
            // output uses the colors form.
            XElement innerContentNode = new XElement("content");
            XElement defs = new XElement("definitions");
            XElement colors = new XElement("colors");
            innerContentNode.SetAttributeValue("ControlType", ControlModel.ControlType);
            innerContentNode.SetAttributeValue("Type", ControlModel.SpecifigControlType);
            defs.SetAttributeValue("Width", ControlView.Width);
            defs.SetAttributeValue("Height", ControlView.Height);
            //Serialize all colors 

            foreach (var colorItem in Colors)
            {
                XElement c = new XElement("color");
                c.SetAttributeValue("ComparisonValue", colorItem.ComparisonValue);
                // Brush and enum values are written through ToString, giving text like #AARRGGBB
                // and the ComparisonType member name.
                c.SetAttributeValue("Color", colorItem.Color);
                c.SetAttributeValue("Comparison", colorItem.Comparison);
                
                colors.Add(c);
            }
            defs.SetAttributeValue("DefaultColor", DefaultColor);
            defs.SetAttributeValue("BorderThickness", BorderThickness);
            // A null brush passes null, and SetAttributeValue with null removes the attribute.
            defs.SetAttributeValue("BoarderColor", BoarderColor != null ? (object)ColorToInt(BoarderColor) : null);
            defs.SetAttributeValue("IsWidthAndHeightSame", IsWidthAndHeightSame);
            defs.SetAttributeValue("UseRGBFormatInsteadOfMappings", UseRGBFormatInsteadOfMappings);
            defs.SetAttributeValue("ShapeType", ShapeType);
            defs.SetAttributeValue("RotationAngle", RotationAngle);

            defs.Add(colors);
            innerContentNode.Add(defs);
            return innerContentNode;
        }
        internal int ColorToInt(SolidColorBrush brush)
        {
            // Packs A, R, G, B in the machine's byte order, and IntToColor reads the same order
            // back. On a little-endian machine, A 255, R 0, G 0, B 1 gives bytes FF 00 00 01,
            // which is 0x010000FF = 16777471.
            return BitConverter.ToInt32(new byte[] { brush.Color.A, brush.Color.R, brush.Color.G, brush.Color.B }, 0);
        }
        internal SolidColorBrush IntToColor(int integer)
        {
            byte[] brush = BitConverter.GetBytes(integer);
            // Byte 0 is alpha, matching ColorToInt. For example, IntToColor(16777471) returns A
            // 255, R 0, G 0, B 1.
            return new SolidColorBrush(new Color() { A = brush[0], R = brush[1], G = brush[2], B = brush[3] });
        }
        internal void SetMainColor(SolidColorBrush color)
        {
            // Changes the displayed colour. It is passed to LEDDataObject instances as their
            // callback.
            DefaultColor = color;
        }
        private void InitProperties()
        {
            // Starts with one rule and selects it, so the list is non-empty after construction and
            // the LED shows that rule's colour.
            Colors = new ObservableCollection<LEDDataObject>();
            var firstItem = new LEDDataObject(SetMainColor);
            BorderThickness = DEFAULT_borderThickness;
            BoarderColor = DEFAULT_boarderColor;
            IsWidthAndHeightSame = DEFAULT_isWidthAndHeightSame;
            UseRGBFormatInsteadOfMappings = DEFAULT_useRGBFormatInsteadOfMappings;
            // Setting ShapeType here also initialises the visibilities, with the ellipse shown.
            ShapeType = DEFAULT_shapeType;
            RotationAngle = DEFAULT_rotationAngle;
            Colors.Add(firstItem);
            SelectedColor = firstItem;
        }
        private void SetShapeVisibility()
        {
            switch (ShapeType)
            {
                case ShapeType.Ellipse:
                    {
                        EllipseVisible = Visibility.Visible;
                        RectangleVisible = Visibility.Hidden;
                        TriangleVisible = Visibility.Hidden;
                        break;
                    }
                case ShapeType.Rectangle:
                    {
                        EllipseVisible = Visibility.Hidden;
                        RectangleVisible = Visibility.Visible;
                        TriangleVisible = Visibility.Hidden;
                        break;
                    }
                case ShapeType.Triangle:
                    {
                        EllipseVisible = Visibility.Hidden;
                        RectangleVisible = Visibility.Hidden;
                        TriangleVisible = Visibility.Visible;
                        break;
                    }
                // Any other ShapeType value leaves the three visibilities as they were.
                default:
                    {
                        break;
                    }
            }
        }
        /// <summary>
        /// The first matching rule wins. With rules [IsGreaterThan 10 → colour A, IsGreaterThan 5 →
        /// colour B], a value of 7 fails the first rule and selects B. A value of 3 matches
        /// neither, so the selection becomes null and the LED shows LightGray.
        /// </summary>
        private void SetAndConfigureColor(double value)
        {
            var founded = false;
            foreach (var item in Colors)
            {
                var res = false;
                // A rule whose Comparison is none of the six listed cases never matches.
                switch (item.Comparison)
                {
                    // Equality is an exact double comparison, so 1.0000001 does not equal 1.
                    case ComparisonType.IsEqualTo: if (value == item.ComparisonValue) res = true; break;
                    case ComparisonType.IsGreaterThan: if (value > item.ComparisonValue) res = true; break;
                    case ComparisonType.IsGreaterThanOrEqualTo: if (value >= item.ComparisonValue) res = true; break;
                    case ComparisonType.IsLessThan: if (value < item.ComparisonValue) res = true; break;
                    case ComparisonType.IsLessThanOrEqualTo: if (value <= item.ComparisonValue) res = true; break;
                    case ComparisonType.IsNotEqualTo: if (value != item.ComparisonValue) res = true; break;
                }
                if (res)
                {
                    SelectedColor = item;
                    founded = true;
                    break;
                }
            }
            if (!founded)
                SelectedColor = null;
        }

        public void AddColor()
        {
            // The new rule compares against the count before adding: with three rules, it compares
            // against 3. It then becomes the selection, so the LED takes its colour.
            var newColor = new LEDDataObject(SetMainColor) { ComparisonValue = Colors.Count() };
            Colors.Add(newColor);
            SelectedColor = newColor;
            OnPropertyChanged("SelectedColor");
        }
        
        public void RemoveColor()
        {
            // Removal is refused while only one rule remains, so this method never empties the
            // list.
            if (Colors.Count > 1)
            {
                if(SelectedColor!=null)
                {
                    // After removal, the selection moves to the first remaining rule, and the
                    // displayed colour follows it.
                    Colors.Remove(SelectedColor);
                    if (Colors.Any())
                        SelectedColor = Colors[0];
                    else
                        SelectedColor = null;
                }
                OnPropertyChanged("SelectedColor");
            }
        }
        #endregion
    }
}
