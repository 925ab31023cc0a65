/*
 * Maps a palette choice and a range index to a single WPF colour for gauge range stops. GetColor
 * first resolves the enum to a ComponentArt palette through GetPalette, then reads one entry from
 * it in the private GetColor overload. The Default palette is built locally with three gauge
 * stops, and every other value is looked up by name in the library. An index the chosen colour
 * table cannot supply yields Transparent instead of an exception.
 */
using ComponentArt.Win.DataVisualization;
using ComponentArt.Win.DataVisualization.Utils;
using System.Windows.Media;
using Caltalix.Ucprobe.Common;

namespace Caltalix.Ucprobe.Controls.CustomControls.Common
{
    /// <summary>
    /// Stateless: each call resolves its palette anew, so nothing is cached between calls.
    /// </summary>
    public static class ColorPalettesManager
    {
               
        /// <summary>
        /// Names handed to ComponentArt's Palette.GetPalette, so each must match a palette name
        /// known to that library; note the "SharePoint" casing.
        /// </summary>
        private const string AtlanticPaletteName = "Atlantic";
        private const string BreezePaletteName = "Breeze";
        private const string ComponentArtPaletteName = "ComponentArt";
        private const string DeepPaletteName = "Deep";
        private const string EarthPaletteName = "Earth";
        private const string EvergreenPaletteName = "Evergreen";
        private const string HeatwavePaletteName = "Heatwave";
        private const string MontrealPaletteName = "Montreal";
        private const string PastelPaletteName = "Pastel";
        private const string RenaissancePaletteName = "Renaissance";
        private const string SharepointPaletteName = "SharePoint";
        private const string StudyPaletteName = "Study";
        private const string VibrantAPaletteName = "VibrantA";
        private const string VibrantBPaletteName = "VibrantB";
        private const string VibrantCPaletteName = "VibrantC";

        /// <summary>
        /// Default has no name constant: GetPalette builds it in code, and GetColor reads a
        /// different colour table for it than for the named palettes.
        /// </summary>
        public enum Palette { Atlantic, Breeze, ComponentArt, Deep, Earth, Evergreen, Heatwave, Montreal, Pastel, Renaissance, SharePoint, Study, VibrantA, VibrantB, VibrantC,Default };

        #region Get Color.
            /// <summary>
            /// Starts from Transparent and only overwrites it when a colour is found. Example:
            /// GetColor(Palette.Default, 1, 3) builds the Lime/Yellow/Red list and returns Yellow;
            /// index 3 with the same palette returns Transparent.
            /// </summary>
            internal static System.Windows.Media.Color GetColor(Palette palette, int index, int numberOfRanges) {
                System.Windows.Media.Color result = System.Windows.Media.Colors.Transparent;
                // Filled in by GetPalette through the ref parameter; it stays null only if that
                // lookup gives null, and then the result stays Transparent.
                ComponentArt.Win.DataVisualization.Palette current = null;
                GetPalette(palette,ref current);
                GetColor( index, ref result, current, numberOfRanges, palette);
                return result;
            }
        #endregion

        #region Auxiliaries
            /// <summary>
            /// Writes into result only on success, so the caller's initial value (Transparent) is
            /// the fallback for a null palette, a missing table or an index past the end.
            /// </summary>
            private static void GetColor(int index, ref System.Windows.Media.Color result, ComponentArt.Win.DataVisualization.Palette current, int numberOfRanges, Palette palette) {
                if (current!=null) {
                    // The Default palette carries only GaugesStops, so it is indexed directly and
                    // numberOfRanges plays no part.
                    if(palette == Palette.Default) {
                        var colorList = current.GaugesStops;
                        if(colorList != null && colorList.Count > index) {
                            result = colorList[index];
                        }
                    }else {
                        ColorTable colorList = current.ChartingDataPoints12;
                        // Named palettes keep one table per series count; numberOfRanges picks
                        // ChartingDataPoints1 to 11, and 12, zero, negative or anything above 12
                        // fall to ChartingDataPoints12. Example: Heatwave with 3 ranges and index
                        // 2 reads ChartingDataPoints3[2].
                        switch (numberOfRanges) {
                            case 1:
                                colorList = current.ChartingDataPoints1;
                                break;
                            case 2:
                                colorList = current.ChartingDataPoints2;
                                break;
                            case 3:
                                colorList = current.ChartingDataPoints3;
                                break;
                            case 4:
                                colorList = current.ChartingDataPoints4;
                                break;
                            case 5:
                                colorList = current.ChartingDataPoints5;
                                break;
                            case 6:
                                colorList = current.ChartingDataPoints6;
                                break;
                            case 7:
                                colorList = current.ChartingDataPoints7;
                                break;
                            case 8:
                                colorList = current.ChartingDataPoints8;
                                break;
                            case 9:
                                colorList = current.ChartingDataPoints9;
                                break;
                            case 10:
                                colorList = current.ChartingDataPoints10;
                                break;
                            case 11:
                                colorList = current.ChartingDataPoints11;
                                break;
                            case 12:
                            default:
                                colorList = current.ChartingDataPoints12;
                                break;
                        }
                        // Count > index guards the upper bound only; a negative index reaches the
                        // indexer.
                        if (colorList != null && colorList.Count > index) {
                            result = colorList[index];
                        }
                    }
                }
            }

            /// <summary>
            /// Enum values outside the declared members, such as an integer cast to Palette, fall
            /// through to VibrantA.
            /// </summary>
            private static void GetPalette(Palette palette, ref ComponentArt.Win.DataVisualization.Palette current)
            {
                switch (palette) {
                    case Palette.Atlantic:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(AtlanticPaletteName);
                        break;
                    case Palette.Breeze:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(BreezePaletteName);
                        break;
                    case Palette.ComponentArt:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(ComponentArtPaletteName);
                        break;
                    case Palette.Deep:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(DeepPaletteName);
                        break;
                    case Palette.Earth:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(EarthPaletteName);
                        break;
                    case Palette.Evergreen:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(EvergreenPaletteName);
                        break;
                    case Palette.Heatwave:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(HeatwavePaletteName);
                        break;
                    case Palette.Montreal:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(MontrealPaletteName);
                        break;
                    case Palette.Pastel:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(PastelPaletteName);
                        break;
                    case Palette.Renaissance:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(RenaissancePaletteName);
                        break;
                    case Palette.SharePoint:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(SharepointPaletteName);
                        break;
                    case Palette.Study:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(StudyPaletteName);
                        break;
                    case Palette.VibrantA:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(VibrantAPaletteName);
                        break;
                    case Palette.VibrantB:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(VibrantBPaletteName);
                        break;
                    case Palette.VibrantC:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(VibrantCPaletteName);
                        break;
                    case Palette.Default:
                        current = GetDefaultPalette();
                        break;
                    default:
                        current = ComponentArt.Win.DataVisualization.Palette.GetPalette(VibrantAPaletteName);
                        break;
                }
            }

            /// <summary>
            /// A new palette object is built on every call, so callers never share or change one
            /// instance. Order matters: index 0 is green (Lime), 1 yellow, 2 red, matching the
            /// three default gauge ranges in ColorStopsManager.
            /// </summary>
            private static ComponentArt.Win.DataVisualization.Palette GetDefaultPalette()
            {
                var defaultPalettePalette = new ComponentArt.Win.DataVisualization.Palette();
                var defaultPaletteList = new ComponentArt.Win.DataVisualization.Utils.ColorTable();
                var green = System.Windows.Media.Colors.Lime;
                var yellow = System.Windows.Media.Colors.Yellow;
                var red = System.Windows.Media.Colors.Red;

                defaultPaletteList.Add(green);
                defaultPaletteList.Add(yellow);
                defaultPaletteList.Add(red);

                // Only GaugesStops is assigned, which is the only table GetColor reads for
                // Palette.Default.
                defaultPalettePalette.GaugesStops = defaultPaletteList;
                return defaultPalettePalette;
            }

        #endregion
    }
}
