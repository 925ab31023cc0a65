/*
 * Lays out ribbon controls in a fixed grid of three rows and four columns, all sized to content.
 * Once the grid has loaded, it walks its direct children and places each one by type and by its
 * label or tag. Ribbon buttons, drop-down buttons and brush pickers are matched on Label, check
 * boxes on a string Tag, and any nested Grid is given a fixed two-row slot. Labels are compared
 * with exact, case-sensitive string equality, so a label that differs in case or spelling is not
 * moved. A Header property raises PropertyChanged so bindings can follow its value.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.Windows.Tools.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram
{
    /// <summary>
    /// The class implements INotifyPropertyChanged only for Header; row and column placement is not
    /// observable.
    /// </summary>
    public class CustomGrid : Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// This is the backing store for Header, and it starts as null.
        /// </summary>
        private string _mheader;

        #region INotifyPropertyChanged Members

        /// <summary>
        /// This event is raised from OnPropertyChanged whenever Header actually changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public CustomGrid()
            : base()
        {
            // Every row uses GridLength.Auto, so each row is as tall as its largest child. An
            // empty row collapses to zero height.
            RowDefinition rowTitle = new RowDefinition() { Height = GridLength.Auto };
            RowDefinition rowSubTitle = new RowDefinition() { Height = GridLength.Auto };
            RowDefinition rowParameters = new RowDefinition() { Height = GridLength.Auto };

            // The rows are added in this order, so index 0 is the rowSubTitle definition and index
            // 1 is rowTitle. The placement code below refers to rows by index only.
            this.RowDefinitions.Add(rowSubTitle);
            this.RowDefinitions.Add(rowTitle);
            this.RowDefinitions.Add(rowParameters);

            // Four auto-width columns hold up to four side-by-side items per row. The placements
            // below use columns 0 to 2.
            ColumnDefinition columnName = new ColumnDefinition() { Width = GridLength.Auto };
            ColumnDefinition columnIcon = new ColumnDefinition() { Width = GridLength.Auto };
            ColumnDefinition columnIconNBut1 = new ColumnDefinition() { Width = GridLength.Auto };
            ColumnDefinition columnIconBut2 = new ColumnDefinition() { Width = GridLength.Auto };

            this.ColumnDefinitions.Add(columnName);
            this.ColumnDefinitions.Add(columnIcon);
            this.ColumnDefinitions.Add(columnIconNBut1);
            this.ColumnDefinitions.Add(columnIconBut2);
            // Placement is deferred to Loaded because children declared in XAML are not yet in
            // Children when the constructor runs.
            this.Loaded += new RoutedEventHandler(CustomGrid_Loaded);

        }



        /// <summary>
        /// Assigning the same value again raises no notification. Any change, including to or from
        /// null, raises "Header".
        /// </summary>
        public string Header
        {
            get { return _mheader; }
            set
            {
                if (_mheader != value)
                {
                    _mheader = value;
                    OnPropertyChanged("Header");
                }
            }
        }

        /// <summary>
        /// The override only calls the base, so initialization behaves like a plain Grid.
        /// </summary>
        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// This sets the Grid.Row, Grid.Column and sometimes Grid.RowSpan attached properties on
        /// each child. A child that matches no case keeps its existing values, which default to row
        /// 0 and column 0.
        /// </summary>
        private void CustomGrid_Loaded(object sender, RoutedEventArgs e)
        {

            // Only direct children are visited; controls inside a nested panel are not
            // repositioned here.
            foreach (UIElement child in this.Children)
            {
                // The same label always maps to the same cell, whichever ribbon group the grid
                // belongs to. For example, "Zoom In" and "Pointer Tool" both land at row 0, column
                // 0.
                if (child is RibbonButton)
                {
                    string label = ((RibbonButton)child).Label;
                    // "Settings" and "Run" are tested by their own if statements, not by the
                    // else-if chain below.
                    if (label.Equals("Settings"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 0);
                    }
                    if (label.Equals("Run"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 1);
                    }
                    // The "Stop" test heads the else-if chain. A Stop button goes to row 0, column
                    // 2, and no later branch in this chain is evaluated for it.
                    if (label.Equals("Stop"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 2);
                    }
                    else if (label.Equals("Cut"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 1);
                    }
                    else if (label.Equals("Copy"))
                    {
                        // Copy sits below Cut in column 1, which leaves column 0 free for Paste.
                        Grid.SetRow(child, 1);
                        Grid.SetColumn(child, 1);
                    }
                    else if (label.Equals("Paste"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 0);
                        // Paste spans two rows, so it occupies rows 0 and 1 of column 0 as one
                        // tall button beside Cut and Copy.
                        Grid.SetRowSpan(child, 2);
                    }
                    else if (label.Equals("Pointer Tool"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 0);
                    }
                    else if (label.Equals("Connector"))
                    {
                        // Pointer Tool, Text and Connector stack in column 0, in rows 0, 1 and 2.
                        Grid.SetRow(child, 2);
                        Grid.SetColumn(child, 0);
                    }
                    else if (label.Equals("Text"))
                    {
                        Grid.SetRow(child, 1);
                        Grid.SetColumn(child, 0);
                    }
                    else if (label.Equals("Pictures"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 1);
                    }
                    else if (label.Equals("Port"))
                    {
                        Grid.SetRow(child, 1);
                        Grid.SetColumn(child, 1);
                    }
                    else if (label.Equals("SelectText"))
                    {
                        Grid.SetRow(child, 2);
                        Grid.SetColumn(child, 1);
                    }
                    else if (label.Equals("Zoom In"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 0);
                    }
                    else if (label.Equals("Zoom Out"))
                    {
                        Grid.SetRow(child, 1);
                        Grid.SetColumn(child, 0);
                    }
                    else if (label.Equals("Fit To Page"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 1);
                    }
                    else if (label.Equals("Fit To Width"))
                    {
                        Grid.SetRow(child, 1);
                        Grid.SetColumn(child, 1);
                    }
                    else if (label.Equals("Top"))
                    {
                        // The alignment buttons form a 2×3 block. Top, Middle and Bottom fill row
                        // 0 in columns 0 to 2, and Left, Center and Right fill row 1.
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 0);
                    }
                    else if (label.Equals("Middle"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 1);
                    }
                    else if (label.Equals("Bottom"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 2);
                    }
                    else if (label.Equals("Left"))
                    {
                        Grid.SetRow(child, 1);
                        Grid.SetColumn(child, 0);
                    }
                    else if (label.Equals("Center"))
                    {
                        Grid.SetRow(child, 1);
                        Grid.SetColumn(child, 1);
                    }
                    else if (label.Equals("Right"))
                    {
                        Grid.SetRow(child, 1);
                        Grid.SetColumn(child, 2);
                    }
                    else if (label.Equals("Show"))
                    {
                        // Show, Hide and the exit button share row 0 in columns 0 to 2.
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 0);
                    }
                    else if (label.Equals("Hide"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 1);
                    }
                    else if (label.Equals("Exit µVision"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 2);
                    }
                    else if (label.Equals("Load"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 0);
                    }
                    else if (label.Equals("Close"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 1);
                    }
                    else if (label.Equals("Start"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 0);
                    }
                    else if (label.Equals("Stop"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 1);
                    }
                }
                else if (child is DropDownButton)
                {
                    // Drop-down buttons are also placed by Label. Those that span three rows take
                    // the full height of the grid.
                    string label = ((DropDownButton)child).Label;
                    if (label.Equals("DrawingTool"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 2);
                    }
                    else if (label.Equals("Align"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 0);
                        // Align and Position sit side by side in columns 0 and 1, each spanning
                        // all three rows.
                        Grid.SetRowSpan(child, 3);
                    }
                    else if (label.Equals("Position"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 1);
                        Grid.SetRowSpan(child, 3);
                    }
                    else if (label.Equals("Bring To Front"))
                    {
                        // Bring To Front, Send To Back and Group stack in column 2, in rows 0 to
                        // 2.
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 2);
                    }
                    else if (label.Equals("Send To Back"))
                    {
                        Grid.SetRow(child, 1);
                        Grid.SetColumn(child, 2);
                    }
                    else if (label.Equals("Group"))
                    {
                        Grid.SetRow(child, 2);
                        Grid.SetColumn(child, 2);
                    }
                    else if (label.Equals("Select"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 0);
                        Grid.SetRowSpan(child, 3);
                    }
                    else if (label.Equals("Connectors"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 1);
                        Grid.SetRowSpan(child, 3);
                    }
                }
                else if (child is BrushPicker)
                {
                    // Fill and Stroke stack in column 1, in rows 0 and 1. Column 0 stays free for
                    // whatever else the grid holds.
                    string label = ((BrushPicker)child).Label;
                    if (label.Equals("Fill"))
                    {
                        Grid.SetRow(child, 0);
                        Grid.SetColumn(child, 1);
                    }
                    else if (label.Equals("Stroke"))
                    {
                        Grid.SetRow(child, 1);
                        Grid.SetColumn(child, 1);
                    }
                }
                else if (child is Grid)
                {
                    // Every nested Grid gets the same slot, column 0 spanning rows 0 and 1,
                    // whatever its content. Two nested grids would overlap.
                    Grid.SetRow(child, 0);
                    Grid.SetColumn(child, 0);
                    Grid.SetRowSpan(child, 2);
                }
                else if (child is RibbonCheckBox)
                {
                    // Check boxes are placed by Tag rather than Label. A missing Tag or one that
                    // is not a string leaves the box where it is.
                    RibbonCheckBox ribbonCheckBox = child as RibbonCheckBox;
                    if (ribbonCheckBox != null && ribbonCheckBox.Tag != null)
                    {
                        string tag = ribbonCheckBox.Tag as string;
                        if (tag != null)
                        {
                            // The view toggles fill column 0 in rows 0 to 2, and the snapping and
                            // page toggles fill column 1.
                            if (tag.Equals("Ruler"))
                            {
                                Grid.SetRow(child, 0);
                                Grid.SetColumn(child, 0);
                            }
                            else if (tag.Equals("Grid"))
                            {
                                Grid.SetRow(child, 1);
                                Grid.SetColumn(child, 0);
                            }
                            else if (tag.Equals("PageBreaks"))
                            {
                                Grid.SetRow(child, 2);
                                Grid.SetColumn(child, 0);
                            }
                            else if (tag.Equals("MultiplePage"))
                            {
                                Grid.SetRow(child, 0);
                                Grid.SetColumn(child, 1);
                            }
                            else if (tag.Equals("SnapToObject"))
                            {
                                Grid.SetRow(child, 1);
                                Grid.SetColumn(child, 1);
                            }
                            else if (tag.Equals("SnapToGrid"))
                            {
                                Grid.SetRow(child, 2);
                                Grid.SetColumn(child, 1);
                            }
                        }
                    }
                }
            }
        }

        private void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
