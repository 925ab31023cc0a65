/*
 * Lays out one row of a property editor: a label plus an arbitrary element. Each is exposed as a
 * dependency property whose change callback pushes the new value straight into the named children
 * txtLabel and brdContent.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    /// <summary>
    /// Interaction logic for PropertyRow.xaml
    /// </summary>
    public partial class PropertyRow : UserControl
    {

        public PropertyRow() {
            InitializeComponent();
        }
      
        #region LabelText

        #region Property

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// The default "LabelText" exists only in the metadata. The callback runs on change, not
        /// for the default, so a row that never sets LabelText shows whatever txtLabel's XAML
        /// holds.
        /// </summary>
        public static DependencyProperty LabelTextProperty =
          DependencyProperty.Register("LabelText", typeof(string), typeof(PropertyRow), new FrameworkPropertyMetadata("LabelText", new PropertyChangedCallback(LabelTextPropertyChanged)));

        #endregion

        #region Callback

        public static void LabelTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
          
            PropertyRow view = d as PropertyRow;
            String newValue = ((string)e.NewValue);
            view.txtLabel.Text = newValue;
        }

        #endregion

        #endregion

        #region Content

        #region Property

        /// <summary>
        /// This hides the inherited ContentControl.Content. Setting it through a PropertyRow
        /// reference puts the element inside brdContent instead of replacing the control's own
        /// tree.
        /// </summary>
        public FrameworkElement Content
        {
            get { return (FrameworkElement)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public static DependencyProperty ContentProperty =
          DependencyProperty.Register("Content", typeof(FrameworkElement), typeof(PropertyRow), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(ContentPropertyChanged)));

        #endregion

        #region Callback

        public static void ContentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyRow view = d as PropertyRow;
            FrameworkElement newValue = ((FrameworkElement)e.NewValue);
            // Assigning the border's Child places the new element there. Setting null empties the
            // border.
            view.brdContent.Child = newValue;
        }

        #endregion

        #endregion

    }
}
