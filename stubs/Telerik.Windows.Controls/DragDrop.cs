// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls.DragDrop): the RadDragAndDropManager
// routed events, their event data and the drag cues. Nothing starts a drag here.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.DragDrop
{
    public enum DragStatus
    {
        None,
        DragQuery,
        DragInProgress,
        DragComplete,
        DragCancel,
        DropSourceQuery,
        DropDestinationQuery,
        DropPossible,
        DropImpossible,
        DropComplete,
        DropCancel
    }

    public enum DragExecutionMode
    {
        Legacy,
        Preview
    }

    /// <summary>Describes the drag in progress.</summary>
    public class DragDropOptions
    {
        public DragStatus Status { get; set; }

        public object Payload { get; set; }

        public object DragCue { get; set; }

        public ContentControl ArrowCue { get; set; }

        public FrameworkElement Source { get; set; }

        public FrameworkElement Destination { get; set; }

        public Point RelativeDragPoint { get; set; }
    }

    public class DragDropEventArgs : RadRoutedEventArgs
    {
        public DragDropEventArgs(RoutedEvent routedEvent, object source, DragDropOptions options)
            : base(routedEvent, source)
        {
            Options = options;
        }

        public DragDropOptions Options { get; }
    }

    public class DragDropQueryEventArgs : DragDropEventArgs
    {
        public DragDropQueryEventArgs(RoutedEvent routedEvent, object source, DragDropOptions options)
            : base(routedEvent, source, options)
        {
        }

        public bool? QueryResult { get; set; }
    }

    public static class RadDragAndDropManager
    {
        public static readonly RoutedEvent DragQueryEvent = Register<DragDropQueryEventArgs>("DragQuery");
        public static readonly RoutedEvent DragInfoEvent = Register<DragDropEventArgs>("DragInfo");
        public static readonly RoutedEvent DropQueryEvent = Register<DragDropQueryEventArgs>("DropQuery");
        public static readonly RoutedEvent DropInfoEvent = Register<DragDropEventArgs>("DropInfo");

        public static readonly DependencyProperty AllowDragProperty =
            DependencyProperty.RegisterAttached("AllowDrag", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false));

        public static readonly DependencyProperty AllowDropProperty =
            DependencyProperty.RegisterAttached("AllowDrop", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false));

        public static DragExecutionMode ExecutionMode { get; set; }

        public static bool GetAllowDrag(DependencyObject element) => (bool)element.GetValue(AllowDragProperty);

        public static void SetAllowDrag(DependencyObject element, bool value) => element.SetValue(AllowDragProperty, value);

        public static bool GetAllowDrop(DependencyObject element) => (bool)element.GetValue(AllowDropProperty);

        public static void SetAllowDrop(DependencyObject element, bool value) => element.SetValue(AllowDropProperty, value);

        /// <summary>Makes the arrow shown from the drag source to the pointer.</summary>
        public static ContentControl GenerateArrowCue() => new ContentControl();

        private static RoutedEvent Register<T>(string name) =>
            EventManager.RegisterRoutedEvent(name, RoutingStrategy.Bubble, typeof(EventHandler<T>), typeof(RadDragAndDropManager));
    }
}
