using System.Collections.Generic;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.License;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    /// <summary>
    /// Interaction logic for CustomBaudRatePicker.xaml
    /// </summary>
    public partial class CustomBaudRatePicker
    {
        readonly int[] Pelrebex_CustomBaudRates = new[] { 230400, 460800, 921600 }; 

        public CustomBaudRatePicker()
        {
            InitializeComponent();
            // This is a copy, so appending to Values never changes AppSettings.BaudRates.
            Values = new List<int>(AppSettings.BaudRates);
            ItemsSource = Values;
            // The three extra rates are appended only for the Pelrebex probe version, after the
            // standard list.
            if(LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.Pelrebex)
            {
                Values.AddRange(Pelrebex_CustomBaudRates);
            }
            
        }

        public List<int> Values { get; set; }
    }
}
