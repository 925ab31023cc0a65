/*
 * Code-behind for the TCP settings layout that keeps the dialog's OK button in step with input
 * validation. Each text change calls ManageError, which takes the SettingsManager from the data
 * context of the DashboardPanel stored in Tag. ManageError then enables OK only when no TextBox in
 * this template's logical tree is in a validation error state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using SystemAlias = System;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;

namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools.Templates
{
    /// <summary>
    /// Interaction logic for TCP_Template.xaml
    /// </summary>
    public partial class TCP_Template : UserControl
    {
        public TCP_Template()
        {
            InitializeComponent();
        }

        void TxtChanged(object sender, TextChangedEventArgs e)
        {
            ManageError(sender as TextBox);
        }

		/// <summary>
		/// If Tag is not a DashboardPanel, the as-cast yields null and the resulting exception is
		/// swallowed by the empty catch, leaving OK as it was. The same happens when a null sender
		/// reaches this method.
		/// </summary>
		private void ManageError(TextBox txtOnHandled)
		{
			try
			{
				if (this.Tag != null)
				{
					object objectDataContext = (this.Tag as ComponentArt.Win.DataVisualization.Common.DashboardPanel).DataContext;
					if (objectDataContext != null && (objectDataContext is SettingsManager))
					{
						SettingsManager refSettingsManager = (objectDataContext as SettingsManager);
						// Every text box in this template is checked, so OK stays disabled
						// while any of them still has an error.
						if (Validation.GetHasError(txtOnHandled) || AnyTextBoxHasError(this))
							refSettingsManager.btnOK.IsEnabled = false;
						else
							refSettingsManager.btnOK.IsEnabled = true;
					}
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Walks the logical tree depth-first and returns at the first TextBox with a validation
		/// error. Children that are not DependencyObjects, such as plain strings, are skipped. An
		/// empty tree yields false.
		/// </summary>
		private static bool AnyTextBoxHasError(DependencyObject parent)
		{
			foreach (object child in LogicalTreeHelper.GetChildren(parent))
			{
				DependencyObject dep = child as DependencyObject;
				if (dep == null)
					continue;
				if ((dep is TextBox && Validation.GetHasError(dep)) || AnyTextBoxHasError(dep))
					return true;
			}
			return false;
		}

		private void sliderSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
		}

		private void chkRunningOnSafeMode_Checked(object sender, RoutedEventArgs e)
		{
		}
    }
}
