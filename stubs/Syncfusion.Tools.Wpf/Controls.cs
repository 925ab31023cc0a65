// Stand-in for Syncfusion Essential Studio for WPF (Syncfusion.Tools.Wpf): tab controls, tool bars,
// ribbon parts, the ribbon window, the busy indicator and the tree view. Plain WPF bases, no
// drawing logic.
using System;
using System.Collections;
using System.Collections.ObjectModel;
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

    /// <summary>Shows its top tool bar tray above its content; the tray is its logical child, so it
    /// inherits the DataContext.</summary>
    public class ToolBarManager : ContentControl
    {
        public static readonly DependencyProperty TopToolBarTrayProperty =
            DependencyProperty.Register("TopToolBarTray", typeof(ToolBarTrayAdv), typeof(ToolBarManager),
                new PropertyMetadata(null, OnTopToolBarTrayChanged));

        static ToolBarManager()
        {
            FrameworkElementFactory tray = new FrameworkElementFactory(typeof(ContentPresenter));
            tray.SetValue(DockPanel.DockProperty, Dock.Top);
            tray.SetBinding(ContentPresenter.ContentProperty,
                new Binding("TopToolBarTray") { RelativeSource = RelativeSource.TemplatedParent });
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(tray);
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            TemplateProperty.OverrideMetadata(typeof(ToolBarManager),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(ToolBarManager)) { VisualTree = panel }));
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

    /// <summary>A button of a ribbon bar, known by its label.</summary>
    public class RibbonButton : Button
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(RibbonButton));

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }
    }

    /// <summary>A button that drops down a menu, known by its label.</summary>
    public class DropDownButton : ItemsControl
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(DropDownButton));

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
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

    /// <summary>The ribbon: tabs of ribbon bars, context tab groups and a back stage opened by its button.</summary>
    public class Ribbon : ItemsControl
    {
        public static readonly DependencyProperty RibbonStateProperty =
            DependencyProperty.Register("RibbonState", typeof(RibbonState), typeof(Ribbon),
                new PropertyMetadata(RibbonState.Normal, (d, e) => ((Ribbon)d).RibbonStateChanged?.Invoke(d, e)));

        public static readonly DependencyProperty BackStageProperty =
            DependencyProperty.Register("BackStage", typeof(Backstage), typeof(Ribbon));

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

        /// <summary>Closes the back stage.</summary>
        public void HideBackStage() => IsBackStageVisible = false;
    }

    /// <summary>A tab of the ribbon holding ribbon bars.</summary>
    public class RibbonTab : ItemsControl
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(RibbonTab));

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }
    }

    /// <summary>A group of ribbon controls under a header, with an optional launcher button.</summary>
    public class RibbonBar : ItemsControl
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(RibbonBar));

        public static readonly DependencyProperty IsLauncherButtonVisibleProperty =
            DependencyProperty.Register("IsLauncherButtonVisible", typeof(bool), typeof(RibbonBar));

        public static readonly RoutedEvent LauncherClickEvent = EventManager.RegisterRoutedEvent(
            "LauncherClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RibbonBar));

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
    }

    /// <summary>Ribbon tabs shown only while the group is visible.</summary>
    public class ContextTabGroup : FrameworkElement
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(ContextTabGroup));

        public static readonly DependencyProperty IsGroupVisibleProperty =
            DependencyProperty.Register("IsGroupVisible", typeof(bool), typeof(ContextTabGroup));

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

    /// <summary>The main window that hosts a ribbon.</summary>
    public class RibbonWindow : Window
    {
        public static readonly DependencyProperty Office2010IconProperty =
            DependencyProperty.Register("Office2010Icon", typeof(ImageSource), typeof(RibbonWindow));

        public ImageSource Office2010Icon
        {
            get => (ImageSource)GetValue(Office2010IconProperty);
            set => SetValue(Office2010IconProperty, value);
        }
    }

    /// <summary>Covers its content with a busy message and progress while IsBusy.</summary>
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
    }

    public class TreeViewAdv : TreeView
    {
    }
}
