using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls
{
    /// <summary>
    /// Interaction logic for CustomColorPicker.xaml
    /// </summary>
    public partial class CustomColorPicker
    {


        private PropertyInfo[] brushesDataSource;

        /// <summary>
        /// Gets or sets the colors data source property.
        /// </summary>
        /// <value>The colors data source.</value>
        public PropertyInfo[] BrushesDataSource
        {
            get { return brushesDataSource; }
            set { brushesDataSource = value; }
        }


        /// <summary>
        /// Gets or sets the selected brush property.
        /// </summary>
        /// <value>The selected brush.</value>
        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(CustomColorPicker), new PropertyMetadata(Brushes.Red));

        /// <summary>
        /// Defaults to Brushes.Red for any instance that never sets it.
        /// </summary>
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }




        public CustomColorPicker()
        {
            InitializeComponent();
            // Each entry is a PropertyInfo for a named static brush, not the brush itself. A
            // consumer gets the Brush via GetValue(null).
            BrushesDataSource = typeof(Brushes).GetProperties();
        }
    }
}
