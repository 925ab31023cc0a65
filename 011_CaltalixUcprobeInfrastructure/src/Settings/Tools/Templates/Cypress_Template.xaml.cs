using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using SystemAlias = System;

namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools.Templates
{
	/// <summary>
	/// Interaction logic for Cypress_Template.xaml
	/// </summary>
	public partial class Cypress_Template : UserControl
	{
		/// <summary>
		/// The layout has no event handlers; its port, debugger choices and power toggle are bound in
		/// XAML.
		/// </summary>
		public Cypress_Template()
		{
			// Creates the named controls; nothing else happens here.
			this.InitializeComponent();
		}
	}
}
