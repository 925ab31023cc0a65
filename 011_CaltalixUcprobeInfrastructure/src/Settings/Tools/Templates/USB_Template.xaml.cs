/*
 * Code-behind for the USB settings layout. When the device combo box changes, it copies the
 * selected device string into the DevicePath of the USBSettings data context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using SystemAlias = System;
using Caltalix.Ucprobe.Common.Settings.Target;

namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools.Templates
{
    /// <summary>
    /// Interaction logic for USB_Template.xaml
    /// </summary>
    public partial class USB_Template : UserControl
    {
        public USB_Template()
        {
            this.InitializeComponent();
        }

        private void sliderSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void cboUsbDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The direct cast requires the items to be strings. A null selection passes through
            // and is filtered out on the next line.
            string strselecteddevice = (string)cboUsbDevice.SelectedItem;
            object objectDataContext = this.DataContext;
            // A null or empty selection, or a data context that is not USBSettings, leaves
            // DevicePath as it was.
            if ((strselecteddevice != null) && (strselecteddevice != String.Empty) && (strselecteddevice != (String)null) && (objectDataContext is USBSettings))
            {
                (objectDataContext as USBSettings).DevicePath = System.Convert.ToString(cboUsbDevice.SelectedItem);
            }
        }

        /// <summary>
        /// Returns the empty string for any path.
        /// </summary>
        private String GetDeviceDetails(String path)
        {
            return String.Empty;
        }

    }
}
