/*
 * WPF code-behind for a writable text box whose focus and key events drive an edit mode on the
 * bound view model. Entering the text box switches edit mode on and starts a focus animation.
 * Return sends the typed text to the view model's SetValueToWrite and leaves edit mode. Escape
 * leaves edit mode without sending. Both keys then move focus to txtLoseFocus. Edit mode and the
 * animation change only when the DataContext is a TextboxControlViewModel; the license flag comes
 * from the constructor and the license check runs on Loaded.
 */
using System.Windows;
using System.Windows.Input;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View;
using System.Windows.Controls;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TextboxControl.View
{
    /// <summary>
    /// Interaction logic for TextboxControlView.xaml
    /// </summary>
    public partial class TextboxControlView : UserControl, IView, ILicenseableObject, IGauge
	{
        /// <summary>
        /// The license flag is stored before Loaded fires, and the Loaded handler passes this view
        /// as both arguments to LicenseDefinitions.ControlView_Loaded.
        /// </summary>
        public TextboxControlView(bool isEnabled)
		{
			this.InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;
            Loaded += (s, eArgs) => LicenseDefinitions.ControlView_Loaded(this, this);
		}

        public ViewModelBase ViewModelReference
        {
            get
            {
                return this.DataContext as ViewModelBase;
            }
            set
            {
                this.DataContext = value;
            }
        }

        public LicenseObjects LicenseObject
        {
            get
            {
                return LicenseDefinitions.LicenseObjects;
            }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        public Control Gauge
        {
            get { return this; }
        }

        /// <summary>
        /// Focus moves away only when the text box holds it; its LostFocus handler then ends edit
        /// mode.
        /// </summary>
        internal void SetFocus()
        {
            if (txtValue.IsFocused)
            {
                txtLoseFocus.Focus();
            }
        }
	    /// <summary>
	    /// A LayoutTransform is used so layout measures the rotated size: -90 degrees for vertical
	    /// text, 0 otherwise. UpdateLayout applies the change at once.
	    /// </summary>
	    internal void SetVerticalTextValue(bool isVerticalText)
	    {
	        RotateTransform rotateTransform = new RotateTransform(){Angle = (isVerticalText?-90:0)};
          txtValue.RenderTransformOrigin = new Point(0.5, 0.5);
	        txtValue.LayoutTransform = rotateTransform;
	        txtValue.UpdateLayout();

	    }
		/// <summary>
		/// Only Return sends the text. Escape ends editing without writing, and any other key
		/// passes through to the text box unchanged.
		/// </summary>
		private void txtValue_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
                Keyboard.ClearFocus();
				SetValueToWrite(txtValue.Text);
                SetIsInEditMode(false);
                txtLoseFocus.Focus();
			}
			else
			{
                if (e.Key == Key.Escape)
				{
                    Keyboard.ClearFocus();
					SetIsInEditMode(false);
                    txtLoseFocus.Focus();
				}
			}
		}

		private void txtValue_GotFocus(object sender, RoutedEventArgs e)
		{
			Keyboard.Focus(txtValue);
            SetIsInEditMode(true);
		}

		private void txtValue_LostFocus(object sender, RoutedEventArgs e)
		{
			Keyboard.ClearFocus();
            SetIsInEditMode(false);
		}

        /// <summary>
        /// When the DataContext is some other type, neither the view model flag nor the animation
        /// is touched.
        /// </summary>
        private void SetIsInEditMode(bool isInEditMode)
        {
            if (DataContext is ViewModel.TextboxControlViewModel)
            {
                var viewModel = DataContext as ViewModel.TextboxControlViewModel;
                if(viewModel!=null)
                {
                    viewModel.IsInEditMode = isInEditMode;
                    SetAnimation(isInEditMode);
                }
            }
        }

        /// <summary>
        /// FindResource throws when no resource has this key. The focus border turns lime green
        /// while the storyboard runs; leaving edit mode clears it, stops the storyboard and hides
        /// the read-only caret.
        /// </summary>
        private void SetAnimation(bool isInEditMode)
        {
            var resource = FindResource("Focus_Storyboard");
            if (resource is System.Windows.Media.Animation.Storyboard)
            {
                var storyboard = resource as System.Windows.Media.Animation.Storyboard;
                if (storyboard != null)
                {
                    if (isInEditMode)
                    {
                        borderFocus.Background = Brushes.LimeGreen;
                        storyboard.Begin();
                    }
                    else
                    {
                        txtValue.IsReadOnlyCaretVisible = false;
                        borderFocus.Background = Brushes.Transparent;
                        storyboard.Stop();
                    }
                }
            }
            
        }

		/// <summary>
		/// The raw, unconverted text is handed over, so any parsing happens in the view model.
		/// </summary>
		private void SetValueToWrite(string text)
		{
            if (DataContext is ViewModel.TextboxControlViewModel)
            {
                var viewModel = DataContext as ViewModel.TextboxControlViewModel;
                if(viewModel!=null)
                {
                    viewModel.SetValueToWrite(text);
                }
            }
		}
    }
}
