/*
 * A Grid whose four edge parts, named top, bottom, left and right, all take their size from the
 * single BoardersThickness value.
 */
using System.Windows.Controls;
using System.Windows;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Views
{
    /// <summary>
    /// Interaction logic for TerminalWindowBorder.xaml
    /// </summary>
    public partial class TerminalWindowBorder : Grid
    {
        public TerminalWindowBorder()
        {
            InitializeComponent();

            this.DataContext = this;
        }

        #region Dependency Properties

        /// <summary>
        /// The default of 9 does not run the callback, so edge sizes come from the XAML until the
        /// property is set to another value.
        /// </summary>
        public static DependencyProperty BoardersThicknessProperty
            = DependencyProperty.Register("BoardersThickness", typeof(GridLength), typeof(TerminalWindowBorder), new FrameworkPropertyMetadata(new GridLength(9),BoardersThicknessPropertyChanged));

        public GridLength BoardersThickness
        {
            get { return (GridLength)GetValue(BoardersThicknessProperty); }
            set { SetValue(BoardersThicknessProperty , value); }
        }

        #endregion

        #region Dependency Callbacks

        /// <summary>
        /// Setting 4, for example, gives top and bottom a Height of 4 and left and right a Width of
        /// 4.
        /// </summary>
        public static void BoardersThicknessPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as TerminalWindowBorder;
            var newValue = (GridLength)e.NewValue;

            sender.top.Height = newValue;
            sender.bottom.Height = newValue;
            sender.left.Width = newValue;
            sender.right.Width = newValue;
        }

        #endregion
    }
}
