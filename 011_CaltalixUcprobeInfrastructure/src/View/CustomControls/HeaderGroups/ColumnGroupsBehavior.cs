using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Windows.Interactivity;

namespace Caltalix.Ucprobe.Infrastructure.View.CustomControls.HeaderGroups
{
    /// <summary>
    /// The Behavior class that can be attached to a RadGridView
    /// </summary>
    public sealed class ColumnGroupsBehavior : System.Windows.Interactivity.Behavior<RadGridView>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ColumnGroupsBehavior()
        {
            CommonHeaders = new ObservableCollection<CommonHeader>();
        }

        /// <summary>
        /// Common headers, collection of CommonHeader objects
        /// </summary>
        public ObservableCollection<CommonHeader> CommonHeaders { get; set; }

        /// <summary>
        /// Called when the behavior is attached to the associated object
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // The template parts searched for below only exist once data has loaded, not at attach
            // time.
            this.AssociatedObject.DataLoaded += AssociatedObject_DataLoaded;
            this.AssociatedObject.ShowGroupPanel = false;
            // Group headers are placed by column index, so column order and freezing must stay
            // fixed.
            this.AssociatedObject.CanUserFreezeColumns = false;
            this.AssociatedObject.CanUserReorderColumns = false;
        }

        void AssociatedObject_DataLoaded(object sender, EventArgs e)
        {
            PlaceSecondaryHeader();
        }

        /// <summary>
        /// Creates a SecondaryHeader object and places it in the position of the SecondaryHeaderRow
        /// </summary>
        private void PlaceSecondaryHeader()
        {
            var _SecondaryHeader = new SecondaryHeader();
            _SecondaryHeader.ParentGridView = this.AssociatedObject;

            // The name must match the template part exactly, spelling included.
            var _HeaderGrid = AssociatedObject.ChildrenOfType<Grid>()
                .Where(c => c.Name == "HierrarchyBackground")
                .FirstOrDefault();
            if (_HeaderGrid.Children.OfType<SecondaryHeader>().Any())
                return;
            _HeaderGrid.Children.Add(_SecondaryHeader);

            // The secondary header goes in the second row of that grid, under the grid's own
            // header.
            _SecondaryHeader.SetValue(Grid.RowProperty, 1);
            // The behavior's collection instance is shared, not copied.
            _SecondaryHeader.CommonHeaders = CommonHeaders;
        }
    }
}
