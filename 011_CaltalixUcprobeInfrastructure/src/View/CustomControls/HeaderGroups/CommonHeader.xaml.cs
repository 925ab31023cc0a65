using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls.HeaderGroups
{
    /// <summary>
    /// Interaction logic for CommonHeader.xaml
    /// </summary>
    public partial class CommonHeader : UserControl
    {
        /// <summary>
        /// StartColumnIndex
        /// </summary>
        public int StartColumnIndex { get; set; }

        /// <summary>
        /// ColumnSpan
        /// </summary>
        public int ColumnSpan { get; set; }

        /// <summary>
        /// Caption is a dependency property, so it can be bound or styled. StartColumnIndex and
        /// ColumnSpan are plain values read as set, with no change notification.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(
            "Caption",
            typeof(string),
            typeof(CommonHeader),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// Caption of the header, the text that is displayed in the header
        /// </summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// A transparent default shows whatever is behind the header until a background is set.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register(
            "HeaderBackground",
            typeof(Brush),
            typeof(CommonHeader),
            new PropertyMetadata(Brushes.Transparent));

        /// <summary>
        /// The background fill of the header
        /// </summary>
       public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CommonHeader()
        {
            InitializeComponent();
            // The header's own XAML binds to Caption and HeaderBackground. This also overrides any
            // inherited DataContext.
            DataContext = this;
        }
    }
}
