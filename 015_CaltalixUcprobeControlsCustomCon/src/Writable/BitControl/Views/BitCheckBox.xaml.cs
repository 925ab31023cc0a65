/*
 * Provides a toggle for a single bit whose on/off state lives in the IsOn dependency property. A
 * mouse press on the hot spot flips IsOn unless IsProtected is set. Each accepted change plays the
 * checked or unchecked storyboard from the control's resources and raises OnValueChanged, unless
 * PreventRaisingEvents is set. A parent can use that flag to set bits without hearing its own
 * writes back. IsProtected swaps between disable and enable storyboards. The label font tracks the
 * root grid's size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Caltalix.Ucprobe.Infrastructure.Styles;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views
{
    /// <summary>
    /// Interaction logic for BitCheckBox.xaml
    /// </summary>
    public partial class BitCheckBox : ProbeUserControl
    { 

        public static DependencyProperty isOnProperty
          = DependencyProperty.Register("IsOn", typeof(bool), typeof(BitCheckBox), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(IsOnValuePropertyChanged)));

        /// <summary>
        /// The guard sits only in this CLR wrapper. Bindings and direct SetValue calls write
        /// isOnProperty without passing through it.
        /// </summary>
        public bool IsOn
        {
            get { return (bool)GetValue(isOnProperty); }
            set { if(!IsProtected) SetValue(isOnProperty, value); }
        }
        
      
        public delegate void OnValueChangedEventHandler(object sender, bool newValue);
        public event OnValueChangedEventHandler OnValueChanged;
        public bool PreventRaisingEvents = false;

        /// <summary>
        /// A disabled control returns before playing any storyboard or raising the event, so
        /// changes made while IsEnabled is false stay silent.
        /// </summary>
        private static void IsOnValuePropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            BitCheckBox ctrl = (BitCheckBox)dep;
            if(!ctrl.IsEnabled)
                return;

            if ((bool)e.NewValue)
                (ctrl.FindResource("StChecked") as Storyboard).Begin();            
            else
                (ctrl.FindResource("StUnchecked") as Storyboard).Begin();

            // The animation still plays when events are suppressed, so the visual state always
            // follows IsOn while enabled.
            if (ctrl.PreventRaisingEvents)
                return;

            if (ctrl.OnValueChanged != null)
                ctrl.OnValueChanged(ctrl, ctrl.IsOn); 
        }
        
        public static DependencyProperty labelContentProperty
          = DependencyProperty.Register("LabelContent", typeof(string), typeof(BitCheckBox), new FrameworkPropertyMetadata(String.Empty, new PropertyChangedCallback(LabelContentPropertyChanged)));

        public string LabelContent
        {
            get { return (string)GetValue(labelContentProperty).ToString(); }
            set { SetValue(labelContentProperty, value); }
        }

        /// <summary>
        /// Copies the new text straight into the XAML TextBlock; nothing else reads LabelContent
        /// here.
        /// </summary>
        private static void LabelContentPropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            BitCheckBox ctrl = (BitCheckBox)dep; 
            ctrl.txtLabel.Text = e.NewValue.ToString(); 
        }

        public static DependencyProperty isProtectedProperty
          = DependencyProperty.Register("IsProtected", typeof(bool), typeof(BitCheckBox), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(IsProtectedPropertyChanged)));

        public bool IsProtected
        {
            get { return (bool)GetValue(isProtectedProperty); }
            set { SetValue(isProtectedProperty, value); }
        }

        /// <summary>
        /// Turning protection on plays only StDisable and stops. Turning it off replays StEnable
        /// and then the storyboard for the current IsOn value, to restore the checked or unchecked
        /// look.
        /// </summary>
        private static void IsProtectedPropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            BitCheckBox ctrl = (BitCheckBox)dep;

            if ((bool)e.NewValue)
            {
                (ctrl.FindResource("StDisable") as Storyboard).Begin();
                return;
            }
            (ctrl.FindResource("StEnable") as Storyboard).Begin();


            if (ctrl.IsOn)
                (ctrl.FindResource("StChecked") as Storyboard).Begin();
            else
                (ctrl.FindResource("StUnchecked") as Storyboard).Begin(); 
        }
        public BitCheckBox()
        {
            InitializeComponent();

            // Watches ActualHeight of the root Grid through a property descriptor, because
            // ActualHeight raises no ordinary change event.
            System.ComponentModel.DependencyPropertyDescriptor dpd = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(System.Windows.FrameworkElement.ActualHeightProperty, typeof(Grid));
            dpd.AddValueChanged(root, OnRootActualHeightChanged);
        }

        /// <summary>
        /// Sizes the label at 27% of the smaller side of the root grid. For example, a 40 high by
        /// 100 wide grid gives 40 * 0.27 = 10.8. Before layout gives a size, it falls back to 12.
        /// </summary>
        void OnRootActualHeightChanged(object sender, EventArgs e)
        {
            if (root.ActualHeight > 0 && root.ActualWidth > 0)
            {
                if (root.ActualHeight < root.ActualWidth)
                {
                    txtLabel.FontSize = root.ActualHeight * 0.27;
                }
                else
                {
                    txtLabel.FontSize = root.ActualWidth * 0.27;
                }
            }
            else
            {
                txtLabel.FontSize = 12;
            }
        }


        private void HotSpotClick(object sender, MouseButtonEventArgs e)
        { 
        }
       

        private void HotSpotMouseEnter(object sender, MouseEventArgs e)
        {
        }
        private void HotSpotMouseLeave(object sender, MouseEventArgs e)
        { 
        }

        /// <summary>
        /// Toggles the bit through the IsOn setter, so the change callback drives the animation and
        /// OnValueChanged.
        /// </summary>
        private void HotSpot_MouseDown(object sender, MouseButtonEventArgs e)
        { 
            if (IsProtected)
                return;

            if (!IsOn)
                IsOn = true;
            else
                IsOn = false;
        } 
    }
}
