/*
 * Builds a lookup from numeric ids to enum members that name licensable features, and declares the
 * enums those members come from. FeaturesIds calls GetDictionary on every read, and GetDictionary
 * fills a new dictionary by running the group setters in a fixed sequence, each adding its own
 * block of ids. Most enums are [Flags] with power-of-two members, so a set of features in one
 * group fits in a single value; PricingModel, Version and SpecialProbeVersion are plain sequences
 * instead. Static properties hold product-wide settings shared by all callers, and
 * ControlView_Loaded dims and disables a UI element whose object is not enabled under the current
 * license.
 */
namespace Caltalix.Ucprobe.Infrastructure.License
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Media.Imaging;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Every member is static, so the feature table, the enums and the product settings are shared
    /// by the whole process; the settable properties below use no locking, so readers see whatever
    /// value was assigned last.
    /// </summary>
    public static class LicenseDefinitions
    {
        #region FRAMEWORK AREA

        #region DICTIONARY AREA

        /// <summary>
        /// These are the features, with each one, the correspond product id.
        /// </summary>
        public static Dictionary<int, Enum> FeaturesIds
        {
            get
            {
                // Each read calls GetDictionary and gets a new dictionary, so reading this inside
                // a loop rebuilds every entry each time, and changes a caller makes to the
                // returned instance are not seen by the next read.
                return GetDictionary();
            }
        }

        /// <summary>
        /// This method returns the dictionary object.
        /// </summary>
        /// <returns></returns>
        private static Dictionary<int, Enum> GetDictionary()
        {
            // Values are typed as Enum so that members of many different enum types can share one
            // table; a caller must check the runtime type (for example value is LinearGauges)
            // before casting back.
            Dictionary<int, Enum> result = new Dictionary<int, Enum>();

            // The setters add into the same instance in this sequence. Dictionary.Add throws
            // ArgumentException on a key that is already present, so a new id must not reuse a key
            // from any setter, or every read of FeaturesIds will throw. No setter adds a None or
            // All member, so each value found by id is a single named feature.
            SetPricingModel(result);
            SetVersion(result);
            SetModes(result);
            SetLEDs(result);
            SetLinearGauges(result);
            SetHorizontalLinearGauges(result);
            SetSquareGauges(result);
            SetQuadrantGauges(result);
            SetSemicircularGauges(result);
            SetCircularGauges(result);
            SetHalfDonuts(result);
            SetCylinders(result);
            SetCharts(result);
            SetNumericIndicators(result);
            SetOtherFeatures(result);
            SetBitmaps(result);
            SetProductAwareness(result);
            SetInterfaces(result);
            SetAdvancedFeatures(result);
            
            SetDrawingTool(result);
            SetWritableControls(result);
            
            // The call sequence does not change what a lookup returns; it only decides which Add
            // throws first if two keys collide.
            SetCDFs(result);

            // The dictionary is not cached anywhere, so the caller is its only owner.
            return result;
        }

        #region SETTER METHODS

        #region PRICING MODEL SETTER

        /// <summary>
        /// This method sets the pricing model section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetPricingModel(Dictionary<int, Enum> result)
        {
            // Ids in a group are a base value plus a running offset, here 1000000 + 0 and 1000000
            // + 1; each mapped value is one enum member, not a combination of flags.
            result.Add(1000000, PricingModel.Month);
            result.Add(1000001, PricingModel.Year);
        }

        #endregion

        #region VERSION SETTER

        /// <summary>
        /// This method sets the version section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetVersion(Dictionary<int, Enum> result)
        {
            // Ids 2000000 through 2000003 map to Version members 1 through 4; Version.None has no
            // id, so a zero Version never comes out of this table.
            result.Add(2000000, Version.Evaluation_Educational);
            result.Add(2000001, Version.Basic);
            result.Add(2000002, Version.Pro);
            result.Add(2000003, Version.Ultra);
        }

        #endregion

        #region MODES SETTER

        /// <summary>
        /// This method sets the modes section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetModes(Dictionary<int, Enum> result)
        {
            // Modes is a flags enum, but only its two single bits get ids; the combined Modes.All
            // (Edit | Run = 3) has no entry.
            result.Add(3000000, Modes.Edit);
            result.Add(3000001, Modes.Run);
        }

        #endregion

        #region LEDS SETTER

        /// <summary>
        /// This method sets the LEDs section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetLEDs(Dictionary<int, Enum> result)
        {
            // The ids from 5000000 up are split into one sub-block per control group: 5000000
            // LEDs, 5001000 linear, 5002000 horizontal linear, 5003000 square, then from 5004000
            // in steps of 100 for quadrant, semicircular, circular, half-donut, cylinder, chart
            // and numeric groups.
            result.Add(5000000, LEDs.Round_Oval);
            result.Add(5000001, LEDs.Square);
            result.Add(5000002, LEDs.MultiColor);
        }

        #endregion

        #region LINEAR GAUGES SETTER

        /// <summary>
        /// This method sets the linear gauges section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetLinearGauges(Dictionary<int, Enum> result)
        {
            // Bargraph maps to id 5001003 and flag value 8, while Linear1 to Linear3 use 1, 2 and
            // 4; the key offset is n while the flag is 1 << n, so 3 becomes 8.
            result.Add(5001000, LinearGauges.Linear1);
            result.Add(5001001, LinearGauges.Linear2);
            result.Add(5001002, LinearGauges.Linear3);
            result.Add(5001003, LinearGauges.Bargraph);
        }

        #endregion

        #region HORIZONTAL LINEAR GAUGES SETTER

        /// <summary>
        /// This method sets the horizontal Linear gauges section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetHorizontalLinearGauges(Dictionary<int, Enum> result)
        {
            // Three ids, one for each of the flag bits 1, 2 and 4 of HorizontalLinearGauges.
            result.Add(5002000, HorizontalLinearGauges.HLinear1);
            result.Add(5002001, HorizontalLinearGauges.HLinear2);
            result.Add(5002002, HorizontalLinearGauges.HLinear3);
        }

        #endregion

        #region SQUARE GAUGES SETTER

        /// <summary>
        /// This method sets the Square gauges section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetSquareGauges(Dictionary<int, Enum> result)
        {
            // VU takes offset 0 and flag 1; the id sequence here follows the order in which the
            // enum declares its members.
            result.Add(5003000, SquareGauges.VU);
            result.Add(5003001, SquareGauges.Square1);
            result.Add(5003002, SquareGauges.Square2);
        }

        #endregion

        #region QUADRANT GAUGES SETTER

        /// <summary>
        /// This method sets the quadrant gauges
        /// </summary>
        /// <param name="result"></param>
        private static void SetQuadrantGauges(Dictionary<int, Enum> result)
        {
            // Quadrant ids begin the 5004000 range; later groups start at 5004100, 5004200 and so
            // on, which leaves 100 ids per group before one would run into the next.
            result.Add(5004000, QuadrantGauges.Quadrant1);
            result.Add(5004001, QuadrantGauges.Quadrant2);
            result.Add(5004002, QuadrantGauges.Quadrant3);
        }

        #endregion

        #region SEMICIRCULAR GAUGES SETTER

        /// <summary>
        /// This method sets the Semicircular gauges section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetSemicircularGauges(Dictionary<int, Enum> result)
        {
            // Id 5004100 + n maps to Semicircle(n+1), whose flag is 1 << n; for example 5004102
            // maps to Semicircle3 = 4.
            result.Add(5004100, SemicircularGauges.Semicircle1);
            result.Add(5004101, SemicircularGauges.Semicircle2);
            result.Add(5004102, SemicircularGauges.Semicircle3);
        }

        #endregion

        #region CIRCULAR GAUGES SETTER

        /// <summary>
        /// This method sets the Circular gauges section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetCircularGauges(Dictionary<int, Enum> result)
        {
            // The two pie chart members get ids 5004203 and 5004204 right after the radial ones,
            // with flag values 8 and 16.
            result.Add(5004200, CircularGauges.Radial1);
            result.Add(5004201, CircularGauges.Radial2);
            result.Add(5004202, CircularGauges.Radial3);
            result.Add(5004203, CircularGauges.Piechart_Flat);
            result.Add(5004204, CircularGauges.Piechart_3D);
        }

        #endregion

        #region HALF DONUTS SETTER

        /// <summary>
        /// This method sets the Half Donut gauges section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetHalfDonuts(Dictionary<int, Enum> result)
        {
            // Ids 5004300 to 5004302 map to flag bits 1, 2 and 4 in declaration order.
            result.Add(5004300, HalfDonuts.HalfDonut1);
            result.Add(5004301, HalfDonuts.HalfDonut2);
            result.Add(5004302, HalfDonuts.HalfDonut3);
        }

        #endregion

        #region CYLINDERS SETTER

        /// <summary>
        /// This method sets the Cylinders and thermometers
        /// </summary>
        /// <param name="result"></param>
        private static void SetCylinders(Dictionary<int, Enum> result)
        {
            // Only Cylinder1 and Thermometer1 get ids here; the enum's members with values 4 to 32
            // have no id in this table.
            result.Add(5004400, Cylinders.Cylinder1);
            result.Add(5004401, Cylinders.Thermometer1);
        }

        #endregion

        #region CHARTS SETTER

        /// <summary>
        /// This method sets the Chart section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetCharts(Dictionary<int, Enum> result)
        {
            // Charts gets five ids for flag values 1 through 16; Oscilloscope (32) and TBChart
            // (64) have no id in this table.
            result.Add(5004500, Charts.Marker);
            result.Add(5004501, Charts.Line);
            result.Add(5004502, Charts.Area);
            result.Add(5004503, Charts.TimeOrSampleNumber);
            result.Add(5004504, Charts.XYChart);
        }

        #endregion

        #region NUMERIC INDICATORS SETTER

        /// <summary>
        /// This method sets the Numeric indicators section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetNumericIndicators(Dictionary<int, Enum> result)
        {
            // Ids 5004600 to 5004602 map to Numeric1 through Numeric3, flags 1, 2 and 4.
            result.Add(5004600, NumericIndicators.Numeric1);
            result.Add(5004601, NumericIndicators.Numeric2);
            result.Add(5004602, NumericIndicators.Numeric3);
        }

        #endregion

        #region OTHER FEATURES SETTER

        /// <summary>
        /// This method sets the other features section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetOtherFeatures(Dictionary<int, Enum> result)
        {
            // OtherFeatures spans two ranges: DataLoggingAndPlayback at 6000000 and the screen
            // features from 30000000 up, so the ids of one enum are not always contiguous.
            result.Add(6000000, OtherFeatures.DataLoggingAndPlayback);
            result.Add(30000000, OtherFeatures.ButtonToLinkOtherScreens);
            result.Add(30000001, OtherFeatures.ImportScreen);
            result.Add(30000002, OtherFeatures.ExportScreen);
        }

        #endregion

        #region BITMAPS SETTER

        /// <summary>
        /// This method sets the Bitmaps section.
        /// </summary>
        /// <param name="result"></param>
        private static void SetBitmaps(Dictionary<int, Enum> result)
        {
            // Bitmap ids 7000000 to 7000004 map to flag values 1, 2, 4, 8 and 16 in the same
            // order.
            result.Add(7000000, Bitmaps.Rabbit_Turtle);
            result.Add(7000001, Bitmaps.Volume_Mute_Full);
            result.Add(7000002, Bitmaps.TrafficLights);
            result.Add(7000003, Bitmaps.Arrows);
            result.Add(7000004, Bitmaps.SignalStrength);
        }

        #endregion

        #region PRODUCT AWARENESS SETTER

        /// <summary>
        /// Adds three groups into separate blocks: OS_III_KA_Features ids start at 8000000,
        /// OS_II_KA_Features ids at 8006000 and TCP_AW_Features ids at 8007000.
        /// </summary>
        private static void SetProductAwareness(Dictionary<int, Enum> result)
        {
            result.Add(8000000, OS_III_KA_Features.uC_OSIII_Tasks);
            result.Add(80000001, OS_III_KA_Features.uC_OSIII_Miscellaneous);
            result.Add(8000002, OS_III_KA_Features.uC_OSIII_Semaphores);
            result.Add(8000003, OS_III_KA_Features.uC_OSIII_Constants);
            result.Add(8000004, OS_III_KA_Features.uC_OSIII_Mutexes);
            result.Add(8000005, OS_III_KA_Features.uC_OSIII_EventFlags);
            result.Add(8000006, OS_III_KA_Features.uC_OSIII_MessageQueues);
            result.Add(8000007, OS_III_KA_Features.uC_OSIII_MemoryPool);
            result.Add(8000008, OS_III_KA_Features.uC_OSIII_Timers);
            // TickLists takes offset 14 but is added between Timers and DisplayRAMUsage; insertion
            // order does not affect lookups by key.
            result.Add(8000014, OS_III_KA_Features.uC_OSIII_TickLists);
            result.Add(8000009, OS_III_KA_Features.uC_OSIII_DisplayRAMUsage);
            result.Add(8000010, OS_III_KA_Features.uC_OSIII_CPUUsageColors);
            result.Add(8000011, OS_III_KA_Features.uC_OSIII_StackUsageColors);
            result.Add(8000012, OS_III_KA_Features.uC_OSIII_PerTaskCPUUsage);
            result.Add(8000013, OS_III_KA_Features.uC_OSIII_GlobalPeakCPUUsage);

            // OS_II ids do not follow the enum's flag order: Tasks has offset 0 but flag 256, and
            // Constants has offset 8 but flag 2.
            result.Add(8006000, OS_II_KA_Features.uC_OSII_Tasks);
            result.Add(8006001, OS_II_KA_Features.uC_OSII_Semaphores);
            result.Add(8006002, OS_II_KA_Features.uC_OSII_Mailboxes);
            result.Add(8006003, OS_II_KA_Features.uC_OSII_Mutexes);
            result.Add(8006004, OS_II_KA_Features.uC_OSII_MsgQ);
            result.Add(8006005, OS_II_KA_Features.uC_OSII_MemoryPartitions);
            result.Add(8006006, OS_II_KA_Features.uC_OSII_Timers);
            result.Add(8006007, OS_II_KA_Features.uC_OSII_EventFlags);
            result.Add(8006008, OS_II_KA_Features.uC_OSII_Constants);

            // TCP_AW_Features ids run from 8007000 to 8007010.
            result.Add(8007000, TCP_AW_Features.uC_TCP_ARP);
            result.Add(8007001, TCP_AW_Features.uC_TCP_AllSockets);
            result.Add(8007002, TCP_AW_Features.uC_TCP_ARP);
            result.Add(8007003, TCP_AW_Features.uC_TCP_Connections);
            result.Add(8007004, TCP_AW_Features.uC_TCP_IP);
            result.Add(8007005, TCP_AW_Features.uC_TCP_InterfaceStatistics);
            result.Add(8007006, TCP_AW_Features.uC_TCP_Interfaces);
            result.Add(8007007, TCP_AW_Features.uC_TCP_Overview);
            result.Add(8007008, TCP_AW_Features.uC_TCP_Sockets);
            result.Add(8007009, TCP_AW_Features.uC_TCP_TCP);
            result.Add(8007010, TCP_AW_Features.uC_TCP_UDP);
        }

        #endregion

        #region INTERFACES SETTER

        /// <summary>
        /// Interface ids 9000000 to 9000005 map to flag values 1 through 32, one bit per connection
        /// type.
        /// </summary>
        private static void SetInterfaces(Dictionary<int, Enum> result)
        {
            result.Add(9000000, Interfaces.JLink);
            result.Add(9000001, Interfaces.TCPIP);
            result.Add(9000002, Interfaces.TCPIP_CSpy);
            result.Add(9000003, Interfaces.TCPIP_DS5);
            result.Add(9000004, Interfaces.RS232);
            result.Add(9000005, Interfaces.USB);
        }

        #endregion

        #region ADVANCED FEATURES SETTER

        /// <summary>
        /// This method sets the advanced features.
        /// </summary>
        /// <param name="result"></param>
        private static void SetAdvancedFeatures(Dictionary<int, Enum> result)
        {
            // AdvancedFeatures ids use two sub-blocks: 10000000 to 10000009 for the first ten
            // flags, and from 10000100 up for the rest.
            result.Add(10000000, AdvancedFeatures.TextTool);
            result.Add(10000001, AdvancedFeatures.BitmapAnimation);
            result.Add(10000002, AdvancedFeatures.TerminalWindow);
            result.Add(10000003, AdvancedFeatures.TargetCfg);
            result.Add(10000004, AdvancedFeatures.Spreadsheets);
            result.Add(10000005, AdvancedFeatures.Spreadsheets_Write);
            result.Add(10000006, AdvancedFeatures.uCTraceTrigger);
            result.Add(10000007, AdvancedFeatures.ExecuteCommands);
            result.Add(10000008, AdvancedFeatures.MemoryDump);
            result.Add(10000009, AdvancedFeatures.ObjectScripting);

            // Cube3D (16384) has no id, so the sequence goes from GraphicDisplaySimulation_128_128
            // at 10000103 straight to Drawing at 10000104.
            result.Add(10000100, AdvancedFeatures.GraphicDisplaySimulation_64_64);
            result.Add(10000101, AdvancedFeatures.GraphicDisplaySimulation_128_64);
            result.Add(10000102, AdvancedFeatures.GraphicDisplaySimulation_64_128);
            result.Add(10000103, AdvancedFeatures.GraphicDisplaySimulation_128_128);
            result.Add(10000104, AdvancedFeatures.Drawing);
            result.Add(10000105, AdvancedFeatures.DataLogger);
            result.Add(10000106, AdvancedFeatures.HidControl);
            result.Add(10000107, AdvancedFeatures.TLEDsControl);
            result.Add(10000108, AdvancedFeatures.JlinkHss);
            result.Add(10000109, AdvancedFeatures.RgbPalette);
            result.Add(10000110, AdvancedFeatures.CompassControl);
            result.Add(10000111, AdvancedFeatures.ClinometerControl);
            result.Add(10000112, AdvancedFeatures.TreeViewControl);
        }

        #endregion

        #region DRAWING TOOL

        private static void SetDrawingTool(Dictionary<int, Enum> result)
        {
            // Drawing tool ids 11000000 and 11000001 map to flag values 1 and 2.
            result.Add(11000000, DrawingTool.Boxes);
            result.Add(11000001, DrawingTool.Lines);
        }

        #endregion

        #region WRITABLE CONTROLS

        /// <summary>
        /// This method sets the writable controls.
        /// </summary>
        /// <param name="result"></param>
        private static void SetWritableControls(Dictionary<int, Enum> result)
        {
            // Fourteen writable controls map to ids 12000000 through 12000013, with offset n
            // matching flag 1 << n; for example 12000013 maps to RadioButtonsControl = 8192.
            result.Add(12000000, WritableControl.Slider);
            result.Add(12000001, WritableControl.CustomSlider);
            result.Add(12000002, WritableControl.CustomSwitch);
            result.Add(12000003, WritableControl.Checkbox);
            result.Add(12000004, WritableControl.PushButton);
            result.Add(12000005, WritableControl.ToggleButton);
            result.Add(12000006, WritableControl.RepeatButton);
            result.Add(12000007, WritableControl.BitControl);
            result.Add(12000008, WritableControl.Knobs);
            result.Add(12000009, WritableControl.PulldownMenu);
            result.Add(12000010, WritableControl.RadioButtons);
            result.Add(12000011, WritableControl.NumericUpDown);
            result.Add(12000012, WritableControl.TextboxControl);
            result.Add(12000013, WritableControl.RadioButtonsControl);
        }

        #endregion

        #region CDFS

        /// <summary>
        /// This method sets the CDFS.
        /// </summary>
        /// <param name="result"></param>
        private static void SetCDFs(Dictionary<int, Enum> result)
        {
            // Eight ids, 20000000 to 20000007, with offset n matching flag 1 << n; for example
            // 20000005 maps to the member valued 32.
            result.Add(20000000, CDFS.ARM);
            result.Add(20000001, CDFS.Atmel);
            result.Add(20000002, CDFS.Cypress);
            result.Add(20000003, CDFS.Freescale);
            result.Add(20000004, CDFS.Microchip);
            result.Add(20000005, CDFS.NXP);
            result.Add(20000006, CDFS.Renesas);
            result.Add(20000007, CDFS.Other);
        }

        #endregion

        #endregion

        #endregion

        #region ENUMS

        /// <summary>
        /// These are the pricing model features.
        /// </summary>
        public enum PricingModel
        {
            /// <summary>
            /// This enum is not [Flags], so a value holds one pricing model; None = 0 is what an
            /// unassigned field of this type holds.
            /// </summary>
            None = 0,
            Month = 1,
            Year = 2
        }

        /// <summary>
        /// These are the versions of all the products.
        /// </summary>
        public enum Version
        {
            /// <summary>
            /// A plain 0 to 4 sequence rather than flag bits, so a value names exactly one version,
            /// running from Evaluation_Educational = 1 up to Ultra = 4.
            /// </summary>
            None = 0,
            Evaluation_Educational = 1,
            Basic = 2,
            Pro = 3,
            Ultra = 4
        }

        /// <summary>
        /// These are the special product versions.
        /// </summary>
        public enum SpecialProbeVersion
        {
            /// <summary>
            /// This enum has no ids in FeaturesIds; in this class it is used only as the type of
            /// CustomProbeVersion.
            /// </summary>
            None = 0,
            Pelrebex = 1,
            SiLabs = 2,
            ValmeRix = 3,
            ValidationLib = 4,
            GenericProbe = 5
        }

        /// <summary>
        /// These are the possible modes of all the products.
        /// </summary>
        [Flags]
        public enum Modes
        {
            /// <summary>
            /// All = Edit | Run = 3; the [Flags] attribute lets one value carry both modes at once.
            /// </summary>
            None = 0,
            Edit = 1,
            Run = 2,
            All = Edit | Run
        }

        /// <summary>
        /// These are the possible different leds for all the products.
        /// </summary>
        [Flags]
        public enum LEDs
        {
            /// <summary>
            /// All = 1 | 2 | 4 = 7.
            /// </summary>
            None = 0,
            Round_Oval = 1,
            Square = 2,
            MultiColor = 4,
            All = Round_Oval | Square | MultiColor
        }

        /// <summary>
        /// These are the possible different linear gauges for all the products.
        /// </summary>
        [Flags]
        public enum LinearGauges
        {
            /// <summary>
            /// All = 1 | 2 | 4 | 8 = 15; a value v includes the bar graph when (v &amp;
            /// LinearGauges.Bargraph) != 0, whatever other bits are set.
            /// </summary>
            None = 0,
            Linear1 = 1,
            Linear2 = 2,
            Linear3 = 4,
            Bargraph = 8,
            All = Linear1 | Linear2 | Linear3 | Bargraph
        }

        /// <summary>
        /// These are the possible horizontal different linear gauges for all the products.
        /// </summary>
        [Flags]
        public enum HorizontalLinearGauges
        {
            /// <summary>
            /// All = 1 | 2 | 4 = 7.
            /// </summary>
            None = 0,
            HLinear1 = 1,
            HLinear2 = 2,
            HLinear3 = 4,
            All = HLinear1 | HLinear2 | HLinear3
        }

        /// <summary>
        /// These are the possible different square gauges for all the products.
        /// </summary>
        [Flags]
        public enum SquareGauges
        {
            /// <summary>
            /// All = 1 | 2 | 4 = 7.
            /// </summary>
            None = 0,
            VU = 1,
            Square1 = 2,
            Square2 = 4,
            All = VU | Square1 | Square2
        }

        /// <summary>
        /// These are the possible different gauges quadrant styles.
        /// </summary>
        [Flags]
        public enum QuadrantGauges
        {
            /// <summary>
            /// All = 1 | 2 | 4 = 7.
            /// </summary>
            None = 0,
            Quadrant1 = 1,
            Quadrant2 = 2,
            Quadrant3 = 4,
            All = Quadrant1 | Quadrant2 | Quadrant3
        }

        /// <summary>
        /// These are the possible different gauges semicircle styles.
        /// </summary>
        [Flags]
        public enum SemicircularGauges
        {
            /// <summary>
            /// All = 1 | 2 | 4 = 7.
            /// </summary>
            None = 0,
            Semicircle1 = 1,
            Semicircle2 = 2,
            Semicircle3 = 4,
            All = Semicircle1 | Semicircle2 | Semicircle3
        }

        /// <summary>
        /// These are the possible different gauges circular styles.
        /// </summary>
        [Flags]
        public enum CircularGauges
        {
            /// <summary>
            /// The radial members take bits 1, 2 and 4 and the pie charts take 8 and 16; All is
            /// built from the three radial members only, so it equals 7.
            /// </summary>
            None = 0,
            Radial1 = 1,
            Radial2 = 2,
            Radial3 = 4,
            Piechart_Flat = 8,
            Piechart_3D = 16,
            All = Radial1 | Radial2 | Radial3 
        }

        /// <summary>
        /// These are the possible different gauges Donut styles.
        /// </summary>
        [Flags]
        public enum HalfDonuts
        {
            /// <summary>
            /// All = 1 | 2 | 4 = 7.
            /// </summary>
            None = 0,
            HalfDonut1 = 1,
            HalfDonut2 = 2,
            HalfDonut3 = 4,
            All = HalfDonut1 | HalfDonut2 | HalfDonut3
        }

        /// <summary>
        /// These are the different types of Cylinders and Thermometers
        /// </summary>
        [Flags]
        public enum Cylinders
        {
            /// <summary>
            /// All combines only Cylinder1 and Thermometer1 and equals 3; the members from 4 to 32
            /// are not part of it.
            /// </summary>
            None = 0,
            Cylinder1 = 1,
            Thermometer1 = 2,
            Cylinder2 = 4,
            Cylinder3 = 8,
            Thermometer2 = 16,
            Thermometer3 = 32,
            All = Cylinder1 | Thermometer1
        }

        /// <summary>
        /// These are the possible charts for all the products.
        /// </summary>
        [Flags]
        public enum Charts
        {
            /// <summary>
            /// All = 127 and covers all seven chart bits.
            /// </summary>
            None = 0,
            Marker = 1,
            Line = 2,
            Area = 4,
            TimeOrSampleNumber = 8,
            XYChart = 16,
            Oscilloscope = 32,
            TBChart = 64,
            All = Marker | Line | Area | TimeOrSampleNumber | XYChart | Oscilloscope | TBChart
        }

        /// <summary>
        /// These are the possible numeric indicators for all the products.
        /// </summary>
        [Flags]
        public enum NumericIndicators
        {
            /// <summary>
            /// All = 1 | 2 | 4 = 7.
            /// </summary>
            None = 0,
            Numeric1 = 1,
            Numeric2 = 2,
            Numeric3 = 4,
            All = Numeric1 | Numeric2 | Numeric3
        }

        /// <summary>
        /// These are the mix features of Ucprobe.
        /// </summary>
        [Flags]
        public enum OtherFeatures
        {
            /// <summary>
            /// All = 15; it lists ImportScreen after ExportScreen, but | gives the same result in
            /// any order.
            /// </summary>
            None = 0,
            DataLoggingAndPlayback = 1,
            ButtonToLinkOtherScreens = 2,
            ImportScreen = 4,
            ExportScreen = 8,
            All = DataLoggingAndPlayback | ButtonToLinkOtherScreens | ExportScreen | ImportScreen
        }

        /// <summary>
        /// Five bitmap sets on bits 1 to 16; All = 31.
        /// </summary>
        [Flags]
        public enum Bitmaps
        {
            None = 0,
            Rabbit_Turtle = 1,
            Volume_Mute_Full = 2,
            TrafficLights = 4,
            Arrows = 8,
            SignalStrength = 16,
            All = Rabbit_Turtle | Volume_Mute_Full | TrafficLights | Arrows | SignalStrength
        }

        /// <summary>
        /// Fifteen distinct bits from 1 to 16384, so ALL = 32767 (2^15 − 1); TickLists holds the
        /// highest bit.
        /// </summary>
        [Flags]
        public enum OS_III_KA_Features
        {
            None = 0,
            uC_OSIII_Tasks = 1,
            uC_OSIII_Miscellaneous = 2,
            uC_OSIII_Semaphores = 4,
            uC_OSIII_Constants = 8,
            uC_OSIII_Mutexes = 16,
            uC_OSIII_EventFlags = 32,
            uC_OSIII_MessageQueues = 64,
            uC_OSIII_MemoryPool = 128,
            uC_OSIII_Timers = 256,
            uC_OSIII_DisplayRAMUsage = 512,
            uC_OSIII_CPUUsageColors = 1024,
            uC_OSIII_StackUsageColors = 2048,
            uC_OSIII_PerTaskCPUUsage = 4096,
            uC_OSIII_GlobalPeakCPUUsage = 8192,
            uC_OSIII_TickLists = 16384,
            ALL = uC_OSIII_Tasks | uC_OSIII_Miscellaneous | uC_OSIII_Semaphores | uC_OSIII_Constants | uC_OSIII_Mutexes | uC_OSIII_EventFlags | uC_OSIII_MessageQueues | uC_OSIII_MemoryPool | uC_OSIII_Timers | uC_OSIII_DisplayRAMUsage | uC_OSIII_CPUUsageColors | uC_OSIII_StackUsageColors | uC_OSIII_PerTaskCPUUsage | uC_OSIII_GlobalPeakCPUUsage | uC_OSIII_TickLists
        }

        /// <summary>
        /// Values start at 2, so bit 1 is not used here; ALL combines the nine members into 1022.
        /// </summary>
        [Flags]
        public enum OS_II_KA_Features
        {
            None = 0,
            uC_OSII_Constants = 2,
            uC_OSII_EventFlags = 4,
            uC_OSII_Mailboxes = 8,
            uC_OSII_MemoryPartitions = 16,
            uC_OSII_MsgQ = 32,
            uC_OSII_Mutexes = 64,
            uC_OSII_Semaphores = 128,
            uC_OSII_Tasks = 256,
            uC_OSII_Timers = 512,
            ALL = uC_OSII_Constants | uC_OSII_EventFlags | uC_OSII_Mailboxes | uC_OSII_MemoryPartitions | uC_OSII_MsgQ | uC_OSII_Mutexes | uC_OSII_Semaphores | uC_OSII_Tasks | uC_OSII_Timers
        }

        /// <summary>
        /// ALL comes to 2046 and covers bits 2 through 1024.
        /// </summary>
        [Flags]
        public enum TCP_AW_Features
        {
            None = 0,
            uC_TCP_AllSockets = 2,
            uC_TCP_ARP = 4,
            uC_TCP_Buffers_Timers = 4,
            uC_TCP_Connections = 8,
            uC_TCP_Interfaces = 16,
            uC_TCP_InterfaceStatistics = 32,
            uC_TCP_IP = 64,
            uC_TCP_Overview = 128,
            uC_TCP_Sockets = 256,
            uC_TCP_TCP = 512,
            uC_TCP_UDP = 1024,
            ALL = uC_TCP_AllSockets | uC_TCP_ARP | uC_TCP_Buffers_Timers | uC_TCP_Connections | uC_TCP_Interfaces | uC_TCP_InterfaceStatistics | uC_TCP_IP | uC_TCP_Overview | uC_TCP_Sockets | uC_TCP_TCP | uC_TCP_UDP
        }

        /// <summary>
        /// All = 63, covering all six interface bits.
        /// </summary>
        [Flags]
        public enum Interfaces
        {
            None = 0,
            JLink = 1,
            TCPIP = 2,
            TCPIP_CSpy = 4,
            TCPIP_DS5 = 8,
            RS232 = 16,
            USB = 32,
            All = JLink | TCPIP | TCPIP_CSpy | TCPIP_DS5 | RS232 | USB
        }

        /// <summary>
        /// These are the possible advanced features for all the products.
        /// </summary>
        [Flags]
        public enum AdvancedFeatures
        {
            /// <summary>
            /// Each member is one bit from 1 up to 8388608 (2^23), which still fits the int
            /// underlying type; All is built from every member except Cube3D, so (All &amp; Cube3D)
            /// is 0.
            /// </summary>
            None = 0,//0000000000000000000000
            TextTool = 1, //0000000000000000000001
            BitmapAnimation = 2, //0000000000000000000010
            TerminalWindow = 4, //0000000000000000000100
            TargetCfg = 8, //0000000000000000001000
            Spreadsheets = 16, //0000000000000000010000
            Spreadsheets_Write = 32, //0000000000000000100000
            uCTraceTrigger = 64, //0000000000000001000000
            ExecuteCommands = 128, //0000000000000010000000
            MemoryDump = 256, //0000000000000100000000
            ObjectScripting = 512, //0000000000001000000000
            GraphicDisplaySimulation_64_64 = 1024,//0000000000010000000000
            GraphicDisplaySimulation_128_64 = 2048, //0000000000100000000000
            GraphicDisplaySimulation_64_128 = 4096, //0000000001000000000000
            GraphicDisplaySimulation_128_128 = 8192, //0000000010000000000000
            Cube3D = 16384, //0000000100000000000000
            Drawing = 32768, //0000001000000000000000
            DataLogger = 65536, //0000010000000000000000
            HidControl = 131072, // 0000100000000000000000
            TLEDsControl = 262144, //0001000000000000000000
            JlinkHss = 524288, //0010000000000000000000
            RgbPalette = 1048576,//0100000000000000000000
            CompassControl = 2097152,//1000000000000000000000
            ClinometerControl = 4194304,                            // 00000 10000000000000000000000
            TreeViewControl = 8388608,                              // 00000100000000000000000000000
            All = TextTool | BitmapAnimation | TerminalWindow | TargetCfg | Spreadsheets | Spreadsheets_Write | uCTraceTrigger | ExecuteCommands | MemoryDump | ObjectScripting | GraphicDisplaySimulation_64_64 | GraphicDisplaySimulation_128_64 | GraphicDisplaySimulation_64_128 | GraphicDisplaySimulation_128_128 | Drawing | DataLogger | HidControl | TLEDsControl | JlinkHss | RgbPalette | CompassControl | ClinometerControl| TreeViewControl
        }

        /// <summary>
        /// These are the possible Drawing tools.
        /// </summary>
        [Flags]
        public enum DrawingTool
        {
            /// <summary>
            /// All = 3.
            /// </summary>
            None = 0,
            Boxes = 1,
            Lines = 2,
            All = Boxes | Lines
        }

        /// <summary>
        /// These are the possible writable controls for all the products.
        /// </summary>
        [Flags]
        public enum WritableControl
        {
            /// <summary>
            /// All leaves out CustomSwitch (4), so it equals 16383 − 4 = 16379.
            /// </summary>
            None = 0,
            Slider = 1,
            CustomSlider = 2,
            CustomSwitch = 4,
            Checkbox = 8,
            PushButton = 16,
            ToggleButton = 32,
            RepeatButton = 64,
            BitControl = 128,
            Knobs = 256,
            PulldownMenu = 512,
            RadioButtons = 1024,
            NumericUpDown = 2048,
            TextboxControl = 4096,
            RadioButtonsControl = 8192,
            All = Slider | CustomSlider | Checkbox | PushButton | ToggleButton | RepeatButton | BitControl | Knobs | PulldownMenu | RadioButtons | NumericUpDown | TextboxControl | RadioButtonsControl
        }

        /// <summary>
        /// These are the CF types for all the products.
        /// </summary>
        [Flags]
        public enum CDFS
        {
            /// <summary>
            /// All = 255 and covers all eight bits.
            /// </summary>
            None = 0,
            ARM = 1,
            Atmel = 2,
            Cypress = 4,
            Freescale = 8,
            Microchip = 16,
            NXP = 32,
            Renesas = 64,
            Other = 128,
            All = ARM | Atmel | Cypress | Freescale | Microchip | NXP | Renesas | Other
        }

        #endregion

        #endregion

        #region "OTHER INFORMATION"

        /// <summary>
        /// Static, so every caller reads the same instance; nothing in this class assigns it.
        /// </summary>
        public static LicenseObjects LicenseObjects { get; set; }

        /// <summary>
        /// These settings are plain static auto-properties. Until something assigns them they hold
        /// their defaults: false for the bools, None (0) for CustomProbeVersion, null for the
        /// strings, brush and bitmap, and a zero Thickness for the margin.
        /// </summary>
        public static bool IsBetaVersion { get; set; }
        public static bool UseNormalActivationProcess { get; set; }
        public static SpecialProbeVersion CustomProbeVersion { get; set; }
        public static string ProductEditionLabel { get; set; }
        public static string ProductName { get; set; }
        public static SolidColorBrush ProductEditionLabel_Foreground { get; set; }
        public static BitmapSource Product_Logo { get; set; }
        public static Thickness Product_Logo_Margin { get; set; }

        #region "PERMISSIONS METHODS"

        /// <summary>
        /// The license check runs when this is called, not when the control's Loaded event fires. A
        /// control whose object is not enabled under the license is dimmed and disabled at once,
        /// and an enabled one is left as it is, so this never re-enables a control that was
        /// disabled earlier.
        /// </summary>
        public static RoutedEventHandler ControlView_Loaded(ILicenseableObject licenseableObject, UIElement control)
        {
            // A null licenseableObject throws NullReferenceException here; control is only used
            // when the object is not enabled, so a null control throws only in that case.
            if (!licenseableObject.IsEnabledWithCurrentLicense)
            {
                // Opacity 0.4 makes the control look inactive and IsEnabled = false stops it from
                // taking input; both are set so it looks and behaves inactive.
                control.Opacity = 0.4;
                control.IsEnabled = false;
            }
            // Returns OnLoaded, which does nothing, so attaching the result to a Loaded event adds
            // no behaviour; every effect has already happened above.
            return OnLoaded;
        }

        /// <summary>
        /// Empty handler; its only job is to be the delegate that ControlView_Loaded returns.
        /// </summary>
        static void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #endregion
    }
}
