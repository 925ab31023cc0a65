// Stand-in for Syncfusion Essential Studio for WPF (Syncfusion.SfAccordion.WPF): the accordion as
// a plain items control, no drawing logic.
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Controls.Layout
{
    /// <summary>Stacks headered items of which the selected ones are expanded.</summary>
    public class SfAccordion : ItemsControl
    {
        /// <summary>The template of each item's content (ItemTemplate makes its header).</summary>
        public static readonly DependencyProperty ContentTemplateProperty =
            DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(SfAccordion), new PropertyMetadata(null));

        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }
    }
}
