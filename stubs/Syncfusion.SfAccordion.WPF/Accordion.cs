// Stand-in for Syncfusion Essential Studio for WPF (Syncfusion.SfAccordion.WPF): the accordion as
// a plain items control in a vertical scroll viewer. Each item is shown in an Expander, expanded:
// its header is the item through ItemTemplate, its content the item through ContentTemplate.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Syncfusion.Windows.Controls.Layout
{
    /// <summary>Stacks headered items of which the selected ones are expanded.</summary>
    public class SfAccordion : ItemsControl
    {
        /// <summary>The template of each item's content (ItemTemplate makes its header).</summary>
        public static readonly DependencyProperty ContentTemplateProperty =
            DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(SfAccordion), new PropertyMetadata(null));

        public SfAccordion()
        {
            // A local value, so the ItemsControl theme style's template does not replace it.
            FrameworkElementFactory scrollViewer = new FrameworkElementFactory(typeof(ScrollViewer));
            scrollViewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scrollViewer.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
            scrollViewer.SetValue(FocusableProperty, false);
            scrollViewer.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            Template = new ControlTemplate(typeof(SfAccordion)) { VisualTree = scrollViewer };
        }

        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is Expander;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new Expander { IsExpanded = true };
        }

        /// <summary>
        /// The base sets the item as the Expander's Header with ItemTemplate; the item is also its
        /// Content, shown through this accordion's ContentTemplate.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            Expander expander = element as Expander;
            if (expander != null && !ReferenceEquals(expander, item))
            {
                expander.Content = item;
                expander.SetBinding(ContentControl.ContentTemplateProperty,
                    new Binding("ContentTemplate") { Source = this });
            }
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            Expander expander = element as Expander;
            if (expander != null && !ReferenceEquals(expander, item))
            {
                BindingOperations.ClearBinding(expander, ContentControl.ContentTemplateProperty);
                expander.ClearValue(ContentControl.ContentProperty);
            }
        }
    }
}
