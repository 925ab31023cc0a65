/*
 * Code-behind for the uVision settings layout. The constructor loads the XAML, and the Loaded
 * handler reads the data context as uVision_Settings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Target.uVision;
using SystemAlias = System;

namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools.Templates
{
	/// <summary>
	/// Interaction logic for uVision_Template.xaml
	/// </summary>
	public partial class uVision_Template : UserControl
	{
		public uVision_Template()
		{
			this.InitializeComponent();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// The as-cast yields null when the data context is some other type, rather than
			// throwing.
			uVision_Settings refuVisionCompilerToolParameters = this.DataContext as uVision_Settings;
		}
	}
}
