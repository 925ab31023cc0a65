using System;
using Caltalix.Ucprobe.Common.Dialogs.Resources;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.Cube3D.ViewModel;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.Cube3D.View
{
    /// <summary>
    /// Cube 3D graph view
    /// </summary>
    public partial class Cube3DView : IView, IGauge
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Cube3DView"/> class.
        /// </summary>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        public Cube3DView(Boolean isEnabled)
        {
            InitializeComponent();

            //Build ball cube
            var bcBuilder = new BallCubeBuilder(this.visualModel);
            // All 27 balls share one bitmap, since each of the three slices is built from the same
            // image source.
            var imageSource = ResourceLocator.GetBitmapSource(Infrastructure.Resources.Language.Infrastructure.blue);
            // Slices sit at z = -2, 0 and 2, matching the 2-unit spacing BuildSlice uses on x and
            // y, so the balls form an evenly spaced 3 by 3 by 3 grid centred on the origin.
            bcBuilder.BuildSlice(imageSource, -2);
            bcBuilder.BuildSlice(imageSource,  0);
            bcBuilder.BuildSlice(imageSource,  2);

            IsEnabledWithCurrentLicense = isEnabled;

            // The license check runs only once the view is loaded, not in the constructor.
            Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);
        }

        #region IView interface implementation
        /// <summary>
        /// license information about control
        /// </summary>
        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        /// <summary>
        /// Checks if the control is enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is enabled with currently license; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsEnabledWithCurrentLicense { get; set; }

        /// <summary>
        /// Returns the view model
        /// </summary>
        public ViewModelBase ViewModelReference
        {
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Gets the control's instance value.
        /// </summary>
        /// <value>
        /// The control's instance value.
        /// </value>
        public System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }
        #endregion
    }
}
