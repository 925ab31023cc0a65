/*
 * Builds a row of group headers above a RadGridView and keeps it lined up with the grid's columns.
 * On load it adds one auto-width column per grid column, each sized by a Border bound to that
 * column's width. It then places the CommonHeader spans, a filler header and a trailing star
 * column. After that it follows the grid's horizontal scrolling.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls.HeaderGroups
{
    /// <summary>
    ///     Interaction logic for SecondaryHeader.xaml
    /// </summary>
    public partial class SecondaryHeader : UserControl
    {
        public SecondaryHeader()
        {
            InitializeComponent();
            Loaded += SecondaryHeader_Loaded;
        }

        /// <summary>
        /// Must be set before the control loads, because the Loaded handler reads its columns and
        /// its scroll viewer.
        /// </summary>
        public RadGridView ParentGridView { get; set; }

        public IList<CommonHeader> CommonHeaders { get; set; }

        private void SecondaryHeader_Loaded(object sender, RoutedEventArgs e)
        {
            //.Subscribe to the ScrollChanged event
            ((ScrollViewer) ParentGridView.ChildrenOfType<GridViewScrollViewer>().FirstOrDefault()).ScrollChanged +=
                Scroller_ScrollChanged;
            BindToColumns();

            PlaceCommonHeaders();
            SecondaryHeadersGrid.ColumnDefinitions.Add(
                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
        }

        private void BindToColumns()
        {
            for (var i = 0; i < ParentGridView.Columns.Count; i++)
            {
                var cd = new ColumnDefinition {Width = GridLength.Auto};
                SecondaryHeadersGrid.ColumnDefinitions.Add(cd);
                var b = new Border();
                b.SetValue(Grid.ColumnProperty, i);
                SecondaryHeadersGrid.Children.Add(b);
                // The Border's Width tracks the grid column's ActualWidth, so this Auto column
                // resizes with it and column i here stays over grid column i.
                b.SetBinding(FrameworkElement.WidthProperty, new Binding("ActualWidth") {Source = ParentGridView.Columns[i]});
            }
        }

        private void PlaceCommonHeaders()
        {
            // A parent on the first header means the headers are already in a panel, so adding
            // them again is skipped.
            if (CommonHeaders.Count > 0 && CommonHeaders[0].Parent != null)
            {
                return;
            }
            foreach (var ch in CommonHeaders)
            {
                ch.SetValue(Grid.ColumnSpanProperty, ch.ColumnSpan);
                ch.SetValue(Grid.ColumnProperty, ch.StartColumnIndex);
                SecondaryHeadersGrid.Children.Add(ch);
            }
            var newH = new CommonHeader();
            // Count is read before Loaded appends the star column. With 5 grid columns the filler
            // lands at index 5, the index the star column then takes.
            newH.SetValue(Grid.ColumnProperty, SecondaryHeadersGrid.ColumnDefinitions.Count);
            SecondaryHeadersGrid.Children.Add(newH);
        }

        private void Scroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only the horizontal offset is copied, which keeps the headers over their columns
            // when the grid scrolls sideways.
            ScrollViewer.ScrollToHorizontalOffset(e.HorizontalOffset);
        }
    }
}
