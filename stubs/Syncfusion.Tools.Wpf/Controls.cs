// Stand-in for Syncfusion Essential Studio for WPF (Syncfusion.Tools.Wpf): tab controls, tool bars,
// ribbon parts, the ribbon window, the busy indicator and the tree view. Plain WPF bases, no
// drawing logic. The tool bar manager shows its tray above its content; the ribbon shows its tabs
// (and the visible context groups' tabs) under their captions, each bar its items, header and
// launcher button, each button its label; the busy indicator covers its content with its message
// and progress while busy. Templates are local values set in the constructors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace Syncfusion.Windows.Tools
{
    /// <summary>How the ribbon is shown.</summary>
    public enum RibbonState
    {
        Normal,
        Adorner,
        Hide
    }
}

namespace Syncfusion.Windows.Tools.Controls
{
    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(TabItemExt oldSelectedItem, TabItemExt newSelectedItem)
        {
            OldSelectedItem = oldSelectedItem;
            NewSelectedItem = newSelectedItem;
        }

        public TabItemExt OldSelectedItem { get; }

        public TabItemExt NewSelectedItem { get; }
    }

    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);

    /// <summary>A tab control that reports the tab item selected.</summary>
    public class TabControlExt : TabControl
    {
        public event SelectedItemChangedEventHandler SelectedItemChangedEvent;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            TabItemExt oldItem = e.RemovedItems.Count > 0 ? ContainerFor(e.RemovedItems[0]) : null;
            TabItemExt newItem = e.AddedItems.Count > 0 ? ContainerFor(e.AddedItems[0]) : null;
            SelectedItemChangedEvent?.Invoke(this, new SelectedItemChangedEventArgs(oldItem, newItem));
        }

        protected override DependencyObject GetContainerForItemOverride() => new TabItemExt();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is TabItemExt;

        private TabItemExt ContainerFor(object item) => item as TabItemExt ?? ItemContainerGenerator.ContainerFromItem(item) as TabItemExt;
    }

    public class TabItemExt : TabItem
    {
    }

    /// <summary>Shows its top tool bar tray above its content, which fills the rest; the tray is its
    /// logical child, so it inherits the DataContext.</summary>
    public class ToolBarManager : ContentControl
    {
        public static readonly DependencyProperty TopToolBarTrayProperty =
            DependencyProperty.Register("TopToolBarTray", typeof(ToolBarTrayAdv), typeof(ToolBarManager),
                new PropertyMetadata(null, OnTopToolBarTrayChanged));

        private static readonly ControlTemplate ManagerTemplate = CreateTemplate();

        /// <summary>The template is a local value: ContentControl's theme style would replace a default.</summary>
        public ToolBarManager()
        {
            Template = ManagerTemplate;
        }

        public ToolBarTrayAdv TopToolBarTray
        {
            get => (ToolBarTrayAdv)GetValue(TopToolBarTrayProperty);
            set => SetValue(TopToolBarTrayProperty, value);
        }

        protected override IEnumerator LogicalChildren
        {
            get
            {
                ArrayList children = new ArrayList();
                if (TopToolBarTray != null)
                {
                    children.Add(TopToolBarTray);
                }
                IEnumerator content = base.LogicalChildren;
                while (content != null && content.MoveNext())
                {
                    children.Add(content.Current);
                }
                return children.GetEnumerator();
            }
        }

        private static void OnTopToolBarTrayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToolBarManager manager = (ToolBarManager)d;
            manager.RemoveLogicalChild(e.OldValue);
            manager.AddLogicalChild(e.NewValue);
        }

        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory tray = new FrameworkElementFactory(typeof(ContentPresenter));
            tray.SetValue(DockPanel.DockProperty, Dock.Top);
            tray.SetBinding(ContentPresenter.ContentProperty,
                new Binding("TopToolBarTray") { RelativeSource = RelativeSource.TemplatedParent });
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(tray);
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            return new ControlTemplate(typeof(ToolBarManager)) { VisualTree = panel };
        }
    }

    [ContentProperty("ToolBars")]
    public class ToolBarTrayAdv : ItemsControl
    {
        /// <summary>The tool bars of the tray.</summary>
        public ItemCollection ToolBars => Items;
    }

    public class ToolBarAdv : ToolBar
    {
    }

    public class RibbonMenuItem : MenuItem
    {
    }

    /// <summary>A button of a ribbon bar that shows its label.</summary>
    public class RibbonButton : Button
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(RibbonButton));

        /// <summary>The button's content follows its label, so the theme's button shows it.</summary>
        public RibbonButton()
        {
            SetBinding(ContentProperty, new Binding("Label") { RelativeSource = RelativeSource.Self });
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }
    }

    /// <summary>A menu of one item, showing the label, that drops down the button's items.</summary>
    public class DropDownButton : ItemsControl
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(DropDownButton));

        private const string MenuPart = "PART_Menu";

        private static readonly ControlTemplate MenuTemplate = CreateTemplate();

        private readonly ObservableCollection<object> dropDownItems = new ObservableCollection<object>();

        /// <summary>The template is a local value: ItemsControl's theme style would replace a default.</summary>
        public DropDownButton()
        {
            Template = MenuTemplate;
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild(MenuPart) is Menu menu)
            {
                MenuItem dropDown = new MenuItem { ItemsSource = dropDownItems };
                dropDown.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding("Label") { Source = this });
                menu.Items.Clear();
                menu.Items.Add(dropDown);
            }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            ShownItems.Update(dropDownItems, Items.Cast<object>().ToList());
        }

        private static ControlTemplate CreateTemplate()
        {
            // Not the window's main menu, so the Alt key does not go to it.
            FrameworkElementFactory menu = new FrameworkElementFactory(typeof(Menu), MenuPart);
            menu.SetValue(Menu.IsMainMenuProperty, false);
            return new ControlTemplate(typeof(DropDownButton)) { VisualTree = menu };
        }
    }

    public class RibbonCheckBox : CheckBox
    {
    }

    /// <summary>A gallery of items; SelectedItemChanged follows the selected item.</summary>
    public class RibbonGallery : Selector
    {
        public event PropertyChangedCallback SelectedItemChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            object oldItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
            SelectedItemChanged?.Invoke(this, new DependencyPropertyChangedEventArgs(SelectedItemProperty, oldItem, SelectedItem));
        }
    }

    /// <summary>Picks a brush, known by its label.</summary>
    public class BrushPicker : Control
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(BrushPicker));

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }
    }

    /// <summary>
    /// The ribbon: its tabs, followed by the tabs of every context tab group while the group is
    /// visible, shown in a tab control under their captions. The groups and their tabs are its
    /// logical descendants, so they take its DataContext. The back stage is kept, not shown.
    /// </summary>
    public class Ribbon : ItemsControl
    {
        public static readonly DependencyProperty RibbonStateProperty =
            DependencyProperty.Register("RibbonState", typeof(RibbonState), typeof(Ribbon),
                new PropertyMetadata(RibbonState.Normal, (d, e) => ((Ribbon)d).RibbonStateChanged?.Invoke(d, e)));

        public static readonly DependencyProperty BackStageProperty =
            DependencyProperty.Register("BackStage", typeof(Backstage), typeof(Ribbon));

        private readonly ObservableCollection<RibbonTab> shownTabs = new ObservableCollection<RibbonTab>();

        private readonly CaptionTabControl tabs = new CaptionTabControl();

        private ContentPresenter host;

        /// <summary>The template is a local value (ItemsControl's theme style would replace a default)
        /// holding the tab control.</summary>
        public Ribbon()
        {
            Template = ShownItems.HostTemplate(typeof(Ribbon));
            tabs.ItemsSource = shownTabs;
            ContextTabGroups.CollectionChanged += OnContextTabGroupsChanged;
        }

        public event PropertyChangedCallback RibbonStateChanged;

        public RibbonState RibbonState
        {
            get => (RibbonState)GetValue(RibbonStateProperty);
            set => SetValue(RibbonStateProperty, value);
        }

        public Backstage BackStage
        {
            get => (Backstage)GetValue(BackStageProperty);
            set => SetValue(BackStageProperty, value);
        }

        public ObservableCollection<ContextTabGroup> ContextTabGroups { get; } = new ObservableCollection<ContextTabGroup>();

        public Button BackStageButton { get; } = new Button();

        public bool IsBackStageVisible { get; private set; }

        protected override IEnumerator LogicalChildren
        {
            get
            {
                ArrayList children = new ArrayList();
                IEnumerator items = base.LogicalChildren;
                while (items != null && items.MoveNext())
                {
                    children.Add(items.Current);
                }
                children.AddRange(ContextTabGroups);
                return children.GetEnumerator();
            }
        }

        /// <summary>Closes the back stage.</summary>
        public void HideBackStage() => IsBackStageVisible = false;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            host = ShownItems.Show(host, GetTemplateChild(ShownItems.HostPart), tabs);
        }

        /// <summary>Shows the ribbon's tabs, then those of the visible context tab groups; a tab
        /// stays selected while it is shown, else the first is.</summary>
        internal void ShowTabs()
        {
            List<RibbonTab> wanted = Items.OfType<RibbonTab>().ToList();
            foreach (ContextTabGroup group in ContextTabGroups)
            {
                if (group.IsGroupVisible)
                {
                    wanted.AddRange(group.ContextTabItems);
                }
            }
            ShownItems.Update(shownTabs, wanted);
            if (tabs.SelectedIndex < 0 && shownTabs.Count > 0)
            {
                tabs.SelectedIndex = 0;
            }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            ShowTabs();
        }

        private void OnContextTabGroupsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (ContextTabGroup group in e.OldItems)
                {
                    RemoveLogicalChild(group);
                }
            }
            if (e.NewItems != null)
            {
                foreach (ContextTabGroup group in e.NewItems)
                {
                    AddLogicalChild(group);
                }
            }
            ShowTabs();
        }

        /// <summary>Shows each ribbon tab under its caption.</summary>
        private sealed class CaptionTabControl : TabControl
        {
            protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
            {
                base.PrepareContainerForItemOverride(element, item);
                if (element is HeaderedContentControl tab && item is RibbonTab ribbonTab && !ReferenceEquals(element, item))
                {
                    tab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding("Caption") { Source = ribbonTab });
                }
            }

            protected override void ClearContainerForItemOverride(DependencyObject element, object item)
            {
                BindingOperations.ClearBinding(element, HeaderedContentControl.HeaderProperty);
                base.ClearContainerForItemOverride(element, item);
            }
        }
    }

    /// <summary>A tab of the ribbon: its ribbon bars side by side.</summary>
    public class RibbonTab : ItemsControl
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(RibbonTab));

        private static readonly ItemsPanelTemplate RowPanel =
            new ItemsPanelTemplate(ShownItems.HorizontalStackPanel());

        public RibbonTab()
        {
            ItemsPanel = RowPanel;
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }
    }

    /// <summary>
    /// A group of ribbon controls: its items side by side above its header and, while
    /// IsLauncherButtonVisible, a launcher button beside the header that raises LauncherClick.
    /// </summary>
    public class RibbonBar : ItemsControl
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(RibbonBar));

        public static readonly DependencyProperty IsLauncherButtonVisibleProperty =
            DependencyProperty.Register("IsLauncherButtonVisible", typeof(bool), typeof(RibbonBar));

        public static readonly RoutedEvent LauncherClickEvent = EventManager.RegisterRoutedEvent(
            "LauncherClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RibbonBar));

        private const string LauncherPart = "PART_Launcher";

        private static readonly ControlTemplate BarTemplate = CreateTemplate();

        private static readonly ItemsPanelTemplate RowPanel =
            new ItemsPanelTemplate(ShownItems.HorizontalStackPanel());

        private ButtonBase launcher;

        /// <summary>The template is a local value: ItemsControl's theme style would replace a default.</summary>
        public RibbonBar()
        {
            Template = BarTemplate;
            ItemsPanel = RowPanel;
        }

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public bool IsLauncherButtonVisible
        {
            get => (bool)GetValue(IsLauncherButtonVisibleProperty);
            set => SetValue(IsLauncherButtonVisibleProperty, value);
        }

        public event RoutedEventHandler LauncherClick
        {
            add => AddHandler(LauncherClickEvent, value);
            remove => RemoveHandler(LauncherClickEvent, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (launcher != null)
            {
                launcher.Click -= OnLauncherClick;
            }
            launcher = GetTemplateChild(LauncherPart) as ButtonBase;
            if (launcher != null)
            {
                launcher.Click += OnLauncherClick;
            }
        }

        private void OnLauncherClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            RaiseEvent(new RoutedEventArgs(LauncherClickEvent, this));
        }

        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory launcherButton = new FrameworkElementFactory(typeof(Button), LauncherPart);
            launcherButton.SetValue(DockPanel.DockProperty, Dock.Right);
            launcherButton.SetValue(ContentControl.ContentProperty, "...");
            launcherButton.SetBinding(FrameworkElement.ToolTipProperty,
                new Binding("Header") { RelativeSource = RelativeSource.TemplatedParent });
            launcherButton.SetBinding(UIElement.VisibilityProperty,
                new Binding("IsLauncherButtonVisible") { RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });

            FrameworkElementFactory header = new FrameworkElementFactory(typeof(TextBlock));
            header.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);
            header.SetBinding(TextBlock.TextProperty, new Binding("Header") { RelativeSource = RelativeSource.TemplatedParent });

            FrameworkElementFactory footer = new FrameworkElementFactory(typeof(DockPanel));
            footer.SetValue(DockPanel.DockProperty, Dock.Bottom);
            footer.AppendChild(launcherButton);
            footer.AppendChild(header);

            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(footer);
            panel.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));

            // A line after each bar tells where one bar's items end and the next begin.
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 1, 0));
            border.SetValue(Border.BorderBrushProperty, SystemColors.ControlDarkBrush);
            border.SetValue(Border.PaddingProperty, new Thickness(2));
            border.AppendChild(panel);
            return new ControlTemplate(typeof(RibbonBar)) { VisualTree = border };
        }
    }

    /// <summary>Ribbon tabs that join the ribbon's tabs while the group is visible; the tabs are its
    /// logical children, and it is the ribbon's, so they take the ribbon's DataContext.</summary>
    public class ContextTabGroup : FrameworkElement
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(ContextTabGroup));

        public static readonly DependencyProperty IsGroupVisibleProperty =
            DependencyProperty.Register("IsGroupVisible", typeof(bool), typeof(ContextTabGroup),
                new PropertyMetadata(false, (d, e) => ((ContextTabGroup)d).ShowInRibbon()));

        public ContextTabGroup()
        {
            ContextTabItems.CollectionChanged += OnContextTabItemsChanged;
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public bool IsGroupVisible
        {
            get => (bool)GetValue(IsGroupVisibleProperty);
            set => SetValue(IsGroupVisibleProperty, value);
        }

        public ObservableCollection<RibbonTab> ContextTabItems { get; } = new ObservableCollection<RibbonTab>();

        protected override IEnumerator LogicalChildren => ContextTabItems.ToList().GetEnumerator();

        private void OnContextTabItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (RibbonTab tab in e.OldItems)
                {
                    RemoveLogicalChild(tab);
                }
            }
            if (e.NewItems != null)
            {
                foreach (RibbonTab tab in e.NewItems)
                {
                    AddLogicalChild(tab);
                }
            }
            ShowInRibbon();
        }

        private void ShowInRibbon() => (LogicalTreeHelper.GetParent(this) as Ribbon)?.ShowTabs();
    }

    /// <summary>The back stage: command buttons and tabs shown over the window.</summary>
    public class Backstage : ItemsControl
    {
    }

    /// <summary>A back stage entry that runs a command.</summary>
    public class BackStageCommandButton : Button
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(BackStageCommandButton));

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }
    }

    /// <summary>A back stage entry that shows a page.</summary>
    public class BackstageTabItem : TabItem
    {
    }

    /// <summary>The main window that hosts a ribbon; Office2010Icon is the window's icon.</summary>
    public class RibbonWindow : Window
    {
        public static readonly DependencyProperty Office2010IconProperty =
            DependencyProperty.Register("Office2010Icon", typeof(ImageSource), typeof(RibbonWindow),
                new PropertyMetadata(null, (d, e) => ((Window)d).Icon = (ImageSource)e.NewValue));

        public ImageSource Office2010Icon
        {
            get => (ImageSource)GetValue(Office2010IconProperty);
            set => SetValue(Office2010IconProperty, value);
        }
    }

    /// <summary>
    /// Fills its space with its content and, while IsBusy, covers it (taking the clicks) with its
    /// header, LoadingDescription and a progress bar: ProgressValue out of 100, or running while
    /// IsIndeterminate.
    /// </summary>
    public class BusyIndicator : HeaderedContentControl
    {
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof(bool), typeof(BusyIndicator));

        public static readonly DependencyProperty IsIndeterminateProperty =
            DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(BusyIndicator), new PropertyMetadata(true));

        public static readonly DependencyProperty LoadingDescriptionProperty =
            DependencyProperty.Register("LoadingDescription", typeof(string), typeof(BusyIndicator));

        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.Register("ProgressValue", typeof(double), typeof(BusyIndicator));

        private static readonly ControlTemplate IndicatorTemplate = CreateTemplate();

        /// <summary>The template is a local value: HeaderedContentControl's theme style would replace
        /// a default with a StackPanel that gives the content unlimited height.</summary>
        public BusyIndicator()
        {
            Template = IndicatorTemplate;
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public bool IsIndeterminate
        {
            get => (bool)GetValue(IsIndeterminateProperty);
            set => SetValue(IsIndeterminateProperty, value);
        }

        public string LoadingDescription
        {
            get => (string)GetValue(LoadingDescriptionProperty);
            set => SetValue(LoadingDescriptionProperty, value);
        }

        public double ProgressValue
        {
            get => (double)GetValue(ProgressValueProperty);
            set => SetValue(ProgressValueProperty, value);
        }

        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentSourceProperty, "Header");

            FrameworkElementFactory description = new FrameworkElementFactory(typeof(TextBlock));
            description.SetBinding(TextBlock.TextProperty, new Binding("LoadingDescription") { RelativeSource = RelativeSource.TemplatedParent });

            FrameworkElementFactory progress = new FrameworkElementFactory(typeof(ProgressBar));
            progress.SetValue(FrameworkElement.WidthProperty, 240.0);
            progress.SetValue(FrameworkElement.HeightProperty, 16.0);
            progress.SetValue(RangeBase.MaximumProperty, 100.0);
            progress.SetBinding(RangeBase.ValueProperty, new Binding("ProgressValue") { RelativeSource = RelativeSource.TemplatedParent });
            progress.SetBinding(ProgressBar.IsIndeterminateProperty, new Binding("IsIndeterminate") { RelativeSource = RelativeSource.TemplatedParent });

            FrameworkElementFactory lines = new FrameworkElementFactory(typeof(StackPanel));
            lines.AppendChild(header);
            lines.AppendChild(description);
            lines.AppendChild(progress);

            FrameworkElementFactory box = new FrameworkElementFactory(typeof(Border));
            box.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            box.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            box.SetValue(Border.BackgroundProperty, SystemColors.WindowBrush);
            box.SetValue(Border.BorderBrushProperty, SystemColors.ControlDarkBrush);
            box.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            box.SetValue(Border.PaddingProperty, new Thickness(8));
            box.AppendChild(lines);

            // A transparent background takes the clicks meant for the covered content.
            FrameworkElementFactory cover = new FrameworkElementFactory(typeof(Grid));
            cover.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
            cover.SetBinding(UIElement.VisibilityProperty,
                new Binding("IsBusy") { RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });
            cover.AppendChild(box);

            FrameworkElementFactory root = new FrameworkElementFactory(typeof(Grid));
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            root.AppendChild(cover);
            return new ControlTemplate(typeof(BusyIndicator)) { VisualTree = root };
        }
    }

    public class TreeViewAdv : TreeView
    {
    }

    /// <summary>What the stand-ins share to show what they are handed.</summary>
    internal static class ShownItems
    {
        /// <summary>The name of the presenter in <see cref="HostTemplate"/>.</summary>
        internal const string HostPart = "PART_Host";

        /// <summary>Makes <paramref name="shown"/> hold <paramref name="wanted"/> in order, keeping the
        /// items already there, so a selector showing it keeps its selection.</summary>
        internal static void Update<T>(ObservableCollection<T> shown, IList<T> wanted)
        {
            for (int i = shown.Count - 1; i >= 0; i--)
            {
                if (!wanted.Contains(shown[i]))
                {
                    shown.RemoveAt(i);
                }
            }
            for (int i = 0; i < wanted.Count; i++)
            {
                int at = shown.IndexOf(wanted[i]);
                if (at < 0)
                {
                    shown.Insert(i, wanted[i]);
                }
                else if (at != i)
                {
                    shown.Move(at, i);
                }
            }
        }

        /// <summary>A panel that puts items side by side.</summary>
        internal static FrameworkElementFactory HorizontalStackPanel()
        {
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            return panel;
        }

        /// <summary>A template of one presenter, into which the control puts what it builds in code.</summary>
        internal static ControlTemplate HostTemplate(Type owner) =>
            new ControlTemplate(owner) { VisualTree = new FrameworkElementFactory(typeof(ContentPresenter), HostPart) };

        /// <summary>Shows <paramref name="root"/> in the template's presenter, released by the one before.</summary>
        internal static ContentPresenter Show(ContentPresenter before, DependencyObject templateChild, UIElement root)
        {
            ContentPresenter presenter = templateChild as ContentPresenter;
            if (before != null && before != presenter)
            {
                before.Content = null;
            }
            if (presenter != null)
            {
                presenter.Content = root;
            }
            return presenter;
        }
    }
}
