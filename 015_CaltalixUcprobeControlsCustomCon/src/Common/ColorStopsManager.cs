/*
 * Builds the gauge colour-stop collections for the custom controls from the range count and colour
 * settings held in IControlProperties. GetColorStopsCollection produces a fresh default
 * configuration: InitColorStopConfiguration creates one ColorStopDataObject per range, taking its
 * offset from GetColorOffset and its colour from GetStopColor. GetStopColor picks a helper by
 * control type, and each helper picks a palette by the control's specific type string through
 * ColorPalettesManager.GetColor. The default configuration is also stored back on the properties
 * object, reversed. ReloadColorStopsCollection rebuilds stops from a configuration the caller
 * already holds, so any edits to those items are kept.
 */
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls;
using gauge = ComponentArt.Win.DataVisualization.Gauges;
using ComponentArt.Win.DataVisualization.Gauges;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;


namespace Caltalix.Ucprobe.Controls.CustomControls.Common
{
    /// <summary>
    /// Holds no state; every method works only on its arguments.
    /// </summary>
    internal static class ColorStopsManager
    {
        /// <summary>
        /// default value for range 1 (green color)
        /// </summary>
        private const double DefaultOffsetRange1 = 00d;
        /// <summary>
        /// default value for range 2 (yellow color)
        /// </summary>
        private const double DefaultOffsetRange2 = 70d;
        /// <summary>
        /// default value for range 3 (red color)
        /// </summary>
        private const double DefaultOffsetRange3 = 90d;      
       
        #region Preview Color Scheme.
            /// <summary>
            /// Returns the stops in ascending index order, and through the out parameter the
            /// configuration they were built from. Example with NumberOfRanges 3 and a "Radial1"
            /// control: stops at 0.0 Lime, 0.7 Yellow, 0.9 Red.
            /// </summary>
            internal static gauge.ColorStopCollection GetColorStopsCollection(ControlType controlType, out ObservableCollection<ColorStopDataObject> configuration, string specificType, IControlProperties properties) {
                var result = new ColorStopCollection();

                // Must run first: the stops and StopsConfiguration are both derived from the
                // configuration it creates.
                InitColorStopConfiguration(controlType, out configuration, specificType, properties);
                // Stores a reversed copy, with highest index first, as a new collection; it holds
                // the same ColorStopDataObject instances as configuration, so editing an item
                // through either collection changes both.
                properties.StopsConfiguration = new ObservableCollection<ColorStopDataObject>(configuration.Reverse());
                foreach (var item in configuration) {
                    var temp = new ColorStop();
                    temp.Color = item.CurrentColor;
                    // Offset is a double, so 70 becomes 0.7; gauge mapping mode expects fractions
                    // of the scale.
                    temp.Offset = item.Offset/100;
                    result.Add(temp);
                }
                // Both builders set the same mapping mode and take Transition from properties, so
                // rebuilt stops look like freshly built ones.
                result.MappingMode = ColorStopMappingMode.Gauge;
                result.Transition = properties.Transition;

                return result;
            }
            /// <summary>
            /// Reads configuration by position from 0 up to NumberOfRanges - 1, so the collection
            /// must hold at least NumberOfRanges items, in ascending order. The reversed
            /// StopsConfiguration would give the stops in the opposite order. Colours and offsets
            /// are taken as stored, with no palette lookup.
            /// </summary>
            internal static gauge.ColorStopCollection ReloadColorStopsCollection(ControlType controlType, ObservableCollection<ColorStopDataObject> configuration, string specificType, IControlProperties properties) {
                var result = new ColorStopCollection();
                for (var i = 0;i < properties.NumberOfRanges; i++){
                    var temp = new ColorStop();
                    temp.Color = configuration[i].CurrentColor;
                    temp.Offset = configuration[i].Offset/100;
                    result.Add(temp);
                }
                result.MappingMode = ColorStopMappingMode.Gauge;
                result.Transition = properties.Transition;

                return result;
            }
                    
        #endregion

        #region Auxiliaries
            /// <summary>
            /// Always assigns a new collection to configuration; a range count of zero or less
            /// leaves it empty, so GetColorStopsCollection then returns an empty stop collection.
            /// </summary>
            private static void InitColorStopConfiguration(ControlType controlType, out ObservableCollection<ColorStopDataObject> configuration, string type, IControlProperties properties) {
                configuration = new ObservableCollection<ColorStopDataObject>();
                if(properties.NumberOfRanges != 0) {
                    for (int i = 0;i < properties.NumberOfRanges;i++) {
                        ColorStopDataObject item = null;
                        item = new ColorStopDataObject(); 
                        item.Offset = GetColorOffset(i);
                        item.CurrentColor = GetStopColor(controlType,type, i, properties.NumberOfRanges);
                        // Index records the item's position in ascending order; it still
                        // identifies the item after StopsConfiguration reverses the order.
                        item.Index = i;
                        configuration.Add(item);
                    }
                }
            }
            /// <summary>
            /// Only the first three ranges have set offsets, 0, 70 and 90. A fourth or later range
            /// gets 0 through the default case, so it shares the first range's offset.
            /// </summary>
            private static double GetColorOffset(int iXRanges) {
                double result = 0d;
                switch (iXRanges)
                {
                    case 0:
                        result = DefaultOffsetRange1;
                        break;
                    case 1:
                        result = DefaultOffsetRange2;
                        break;
                    case 2:
                        result = DefaultOffsetRange3;
                        break;
                    default:
                        result = 0d;
                        break;
                }
                return result;
            }
            /// <summary>
            /// Dispatches on control type only; the specific type string is checked inside each
            /// helper. Control types without a case, and type strings a helper does not list, give
            /// no palette colour.
            /// </summary>
            private static Color GetStopColor(ControlType controlType ,string type, int iXRanges, int numberOfRanges) {
                var result = new Color();
                switch (controlType) {
                    case ControlType.Cylinder:
                        result = GetCylinderRangeColor(type,iXRanges, numberOfRanges);
                        break;
                    case ControlType.HalfDonut:
                        result = GetHalfDonutRangeColor(type,iXRanges, numberOfRanges);
                        break;
                    case ControlType.Linear:
                        result = GetLinearRangeColor(type,iXRanges, numberOfRanges);
                        break;
                    case ControlType.Quadrant:
                        result = GetQuadrantRangeColor(type,iXRanges, numberOfRanges);
                        break;
                    case ControlType.Radial:
                        result = GetRadialRangeColor(type,iXRanges, numberOfRanges);
                        break;
                    case ControlType.Semicircle:
                        result = GetSemicircleRangeColor(type,iXRanges, numberOfRanges);
                        break;
                    case ControlType.Thermometer:
                        result = GetThermometerRangeColor(type,iXRanges, numberOfRanges);
                        break;
                    default:
                        // Unknown control types give Transparent explicitly, while unknown type
                        // strings inside a helper give the default Color with all channels zero.
                        result = Colors.Transparent;
                        break;
                }
                return result;            
            }
            /// <summary>
            /// Every listed cylinder type gets Black regardless of range index, so all cylinder
            /// stops share one colour.
            /// </summary>
            private static Color GetCylinderRangeColor(string type, int iXRanges, int numberOfRanges) {
                 var result = new Color();
                switch (type) {
                    case "Cylinder1":
                        result = Colors.Black;
                        break;
                    case "Cylinder2":
                        result = Colors.Black;
                        break;
                    case "Cylinder3":
                        result = Colors.Black;
                        break;
                    default:
                        break;
                }     
                return result;
            }
            /// <summary>
            /// All three half-donut types use the Default palette, so ranges 0 to 2 are Lime,
            /// Yellow and Red, and a range index of 3 or more gets Transparent.
            /// </summary>
            private static Color GetHalfDonutRangeColor(string type, int iXRanges, int numberOfRanges) {
                 var result = new Color();
                 switch (type) {
                    case "HalfDonut1":
                        result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "HalfDonut2":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "HalfDonut3":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     default:
                         break;
                 }
                return result;
            }
            /// <summary>
            /// The horizontal ("HLinear") variants share the vertical ones' colours, taken from the
            /// Default palette.
            /// </summary>
            private static Color GetLinearRangeColor(string type, int iXRanges, int numberOfRanges) {
                 var result = new Color();
                 switch (type) {
                    case "Linear1":
                        result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "Linear2":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "Linear3":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "HLinear1":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "HLinear2":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "HLinear3":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     default:
                         break;
                 }
                return result;
            }
            /// <summary>
            /// Same Default palette mapping as the other gauge shapes: index 0 Lime, 1 Yellow, 2
            /// Red.
            /// </summary>
            private static Color GetQuadrantRangeColor(string type, int iXRanges, int numberOfRanges) {
                 var result = new Color();
                 switch (type) {
                    case "Quadrant1":
                        result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "Quadrant2":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "Quadrant3":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     default:
                         break;
                 }
                
                return result;
            }
            /// <summary>
            /// Radial types follow the Default palette too; numberOfRanges is passed along but is
            /// ignored for that palette.
            /// </summary>
            private static Color GetRadialRangeColor(string type, int iXRanges, int numberOfRanges) {
                 var result = new Color();
                switch (type) {
                    case "Radial1":
                        result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "Radial2":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "Radial3":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     default:
                         break;
                 }
                return result;
            }
            /// <summary>
            /// Semicircle types share the Default palette mapping, so any type string not listed
            /// here yields an all-zero colour.
            /// </summary>
            private static Color GetSemicircleRangeColor(string type, int iXRanges, int numberOfRanges) {
                 var result = new Color();
                 switch (type) {
                    case "Semicircle1":
                        result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "Semicircle2":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     case "Semicircle3":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Default, iXRanges, numberOfRanges);
                         break;
                     default:
                         break;
                 }
                return result;
            }
            /// <summary>
            /// Thermometers are the only shape using a named palette, Heatwave, so here
            /// numberOfRanges matters: it picks which of that palette's ChartingDataPoints tables
            /// the index reads. Example: 3 ranges and index 0 read ChartingDataPoints3[0].
            /// </summary>
            private static Color GetThermometerRangeColor(string type, int iXRanges, int numberOfRanges) {
                 var result = new Color();
                 switch (type) {
                    case "Thermometer1":
                        result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Heatwave, iXRanges, numberOfRanges);
                         break;
                     case "Thermometer2":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Heatwave, iXRanges, numberOfRanges);
                         break;
                     case "Thermometer3":
                         result = Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.GetColor(Caltalix.Ucprobe.Controls.CustomControls.Common.ColorPalettesManager.Palette.Heatwave, iXRanges, numberOfRanges);
                         break;
                     default:
                         break;
                 }
                return result;
            }
        #endregion

    }
}
