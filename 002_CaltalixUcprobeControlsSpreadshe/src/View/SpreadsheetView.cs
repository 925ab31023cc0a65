using System.Windows.Controls;
using System.Windows.Input;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Styles;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.Spreadsheet.View
{
    /// <summary>
    /// Spreadsheet control view: the diagram element standing for the Excel workbook the view
    /// model drives.
    /// </summary>
    public class SpreadsheetView : ProbeUserControl, IView, ISpreadsheetView, IGauge
    {
        public SpreadsheetView(bool isEnabled)
        {
            IsEnabledWithCurrentLicense = isEnabled;
            Width = 100;
            Height = 100;
            this.Loaded += delegate { LicenseDefinitions.ControlView_Loaded(this, this); };
        }

        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        public ViewModelBase ViewModelReference
        {
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }

        /// <summary>
        /// True between InitAnimation and StopAnimation, while the spreadsheet runs.
        /// </summary>
        public bool IsAnimating { get; private set; }

        public void InitAnimation()
        {
            IsAnimating = true;
        }

        public void StopAnimation()
        {
            IsAnimating = false;
        }

        public void SetBusyIndicator(bool isBusy)
        {
            Cursor = isBusy ? Cursors.Wait : null;
        }

        public Control Gauge
        {
            get { return this; }
        }

        public void DisableControl_ExcelNotInstalled()
        {
            IsEnabled = false;
            ToolTip = "MS Excel is not installed.";
        }
    }
}
