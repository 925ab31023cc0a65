/*
 * Code-behind for the RS232 settings layout. Its only logic runs once, in the constructor:
 * depending on the licensed probe edition, it shows or collapses the checksum caption and
 * checkbox, and it makes the custom settings grid visible. The slider and safe-mode handlers that
 * the markup wires to this class have empty bodies.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Microsoft.Win32;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using System.Windows.Threading;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Infrastructure.License;
using SystemAlias = System;

namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools.Templates
{
    /// <summary>
    /// Interaction logic for RS232_Template.xaml
    /// </summary>
    public partial class RS232_Template : UserControl
    {
        public RS232_Template()
        {
            InitializeComponent();
            // The checksum caption and checkbox appear only in Pelrebex builds and collapse in all
            // others, decided once at construction.
            if (LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.Pelrebex)
            {
                txtChk_Sum.Visibility = System.Windows.Visibility.Visible;
                chk_ChkSum.Visibility = System.Windows.Visibility.Visible; 
            }
            else
            {
                txtChk_Sum.Visibility = System.Windows.Visibility.Collapsed;
                chk_ChkSum.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Unlike the checksum controls, the custom grid is shown in every edition.
            grdCustom.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// The body is empty, so a speed change triggers no code here.
        /// </summary>
        private void sliderSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void chkRunningOnSafeMode_Checked(object sender, RoutedEventArgs e)
        {
        }
    }
}
