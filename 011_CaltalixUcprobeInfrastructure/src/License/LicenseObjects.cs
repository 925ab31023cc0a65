using System;

namespace Caltalix.Ucprobe.Infrastructure.License
{
    /// <summary>
    /// Dispatcher Property Keeper
    /// </summary>
    public sealed class LicenseObjects
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dispatcher">License Dispatcher</param>
        public LicenseObjects(LicenseDispatcher dispatcher)
        {
            LicenseDispatcher = dispatcher;
        }

        /*#####################################################################
                                Pricing Models Properties
        #####################################################################*/
        /// <summary>
        /// Gets the Pricing Model license properties
        /// </summary>
        public LicenseDefinitions.PricingModel PricingModel
        {
            get { return LicenseDispatcher.PricingModel; }
        }

        /// <summary>
        /// Gets the Version license properties
        /// </summary>
        public LicenseDefinitions.Version Version
        {
            get { return LicenseDispatcher.Version; }
        }

        /*#####################################################################
                                Header Modes Properties
        #####################################################################*/
        /// <summary>
        /// Gets license properties
        /// </summary>
        public LicenseDefinitions.Modes Modes
        {
            get { return LicenseDispatcher.Modes; }
        }

        /*#####################################################################
                                What User can add
        #####################################################################*/
        /// <summary>
        /// Gets LED license properties
        /// </summary>
        public LicenseDefinitions.LEDs LEDs
        {
            get { return LicenseDispatcher.LEDs; }
        }

        /// <summary>
        /// Gets Linear Gauge license properties
        /// </summary>
        public LicenseDefinitions.LinearGauges LinearGauges
        {
            get { return LicenseDispatcher.LinearGauges; }
        }

        /// <summary>
        /// Gets Horizontal Linear Gauge license properties
        /// </summary>
        public LicenseDefinitions.HorizontalLinearGauges HorizontalLinearGauges
        {
            get { return LicenseDispatcher.HorizontalLinearGauges; }
        }

        /// <summary>
        /// Gets Square Gauge license properties
        /// </summary>
        public LicenseDefinitions.SquareGauges SquareGauges
        {
            get { return LicenseDispatcher.SquareGauges; }
        }

        /// <summary>
        /// Gets Quadrant Gauge license properties
        /// </summary>
        public LicenseDefinitions.QuadrantGauges QuadrantGauges
        {
            get { return LicenseDispatcher.QuadrantGauges; }
        }

        /// <summary>
        /// Gets Semicircular Gauge license properties
        /// </summary>
        public LicenseDefinitions.SemicircularGauges SemicircularGauges
        {
            get { return LicenseDispatcher.SemicircularGauges; }
        }

        /// <summary>
        /// Gets Circular Gauge license properties
        /// </summary>
        public LicenseDefinitions.CircularGauges CircularGauges
        {
            get { return LicenseDispatcher.CircularGauges; }
        }

        /// <summary>
        /// Gets Half Donut Gauge license properties
        /// </summary>
        public LicenseDefinitions.HalfDonuts HalfDonuts
        {
            get { return LicenseDispatcher.HalfDonuts; }
        }

        /// <summary>
        /// Gets Cylinder Gauge license properties
        /// </summary>
        public LicenseDefinitions.Cylinders Cylinders
        {
            get { return LicenseDispatcher.Cylinders; }
        }

        /// <summary>
        /// Gets Chart Gauge license properties
        /// </summary>
        public LicenseDefinitions.Charts Charts
        {
            get { return LicenseDispatcher.Charts; }
        }

        /// <summary>
        /// Gets Numeric Indicator license properties
        /// </summary>
        public LicenseDefinitions.NumericIndicators NumericIndicators
        {
            get { return LicenseDispatcher.NumericIndicators; }
        }

        /// <summary>
        /// Gets Other Feature license properties
        /// </summary>
        public LicenseDefinitions.OtherFeatures OtherFeatures
        {
            get { return LicenseDispatcher.OtherFeatures; }
        }

        /// <summary>
        /// Gets Bitmap license properties
        /// </summary>
        public LicenseDefinitions.Bitmaps Bitmaps
        {
            get { return LicenseDispatcher.Bitmaps; }
        }

        /// <summary>
        /// Gets OS III-KA license properties
        /// </summary>
        public LicenseDefinitions.OS_III_KA_Features OS_III_KA_FEATURES
        {
            get { return LicenseDispatcher.OS_III_KA_FEATURES; }
        }

        /// <summary>
        /// Gets OS II-KA license properties
        /// </summary>
        public LicenseDefinitions.OS_II_KA_Features OS_II_KA_FEATURES
        {
            get { return LicenseDispatcher.OS_II_KA_FEATURES; }
        }

        /// <summary>
        /// Gets TCP Advanced Wizard license properties
        /// </summary>
        public LicenseDefinitions.TCP_AW_Features TCP_AW_FEATURES
        {
            get { return LicenseDispatcher.TCP_AW_FEATURES; }
        }

        /// <summary>
        /// Gets Interface licenses
        /// </summary>
        public LicenseDefinitions.Interfaces Interfaces
        {
            get { return LicenseDispatcher.Interfaces; }
        }

        /// <summary>
        /// Gets Advanced Features licenses
        /// </summary>
        public LicenseDefinitions.AdvancedFeatures AdvancedFeatures
        {
            get { return LicenseDispatcher.AdvancedFeatures; }
        }

        /// <summary>
        /// Gets Drawing Tool license properties
        /// </summary>
        /// <value>
        /// The drawing tool.
        /// </value>
        public LicenseDefinitions.DrawingTool DrawingTool
        {
            get { return LicenseDispatcher.DrawingTool; }
        }

        /// <summary>
        /// Gets Writable Control license properties
        /// </summary>
        /// <value>
        /// The writable control.
        /// </value>
        public LicenseDefinitions.WritableControl WritableControl
        {
            get { return LicenseDispatcher.WritableControl; }
        }

        /// <summary>
        /// Gets the CDFs.
        /// </summary>
        /// <value>
        /// The CDFs.
        /// </value>
        public LicenseDefinitions.CDFS CDFs
        {
            get { return LicenseDispatcher.CDFs; }
        }

        /*#####################################################################
                                Variables
        #####################################################################*/
        /// <summary>
        /// Gets or sets the License Dispatcher
        /// </summary>
        private LicenseDispatcher LicenseDispatcher { get; set; }
    }
    }
