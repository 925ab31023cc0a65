using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Target.JLink;
using SystemAlias = System;
using Caltalix.Ucprobe.Infrastructure.License;
using System.IO.Ports;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;

namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools.Templates
{
	/// <summary>
	/// Interaction logic for JLink_Template.xaml
	/// </summary>
	public partial class JLink_Template : UserControl
	{
		public JLink_Template()
		{
			this.InitializeComponent();

			// Pelrebex builds hide the device selection group, and every other build shows it. The
			// choice is made once, at construction.
			if (LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.Pelrebex)
				grdDeviceSelection.Visibility = System.Windows.Visibility.Collapsed;
			else
				grdDeviceSelection.Visibility = System.Windows.Visibility.Visible;
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// The data context is read as SeggerJLinkSettings but never used, and a different type just
			// yields null.
			SeggerJLinkSettings refSettings = this.DataContext as SeggerJLinkSettings;
		}

		private void grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Keeps the newly selected device row visible; a cleared selection leaves the scroll
			// position alone.
			if (grid.SelectedItem != null)
				grid.ScrollIntoView(grid.SelectedItem);
		}
	}
}
