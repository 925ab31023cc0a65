// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls.DragDrop): the RadDragAndDropManager
// routed events, their event data and the drag cues, handing on to System.Windows.DragDrop. A left
// press on an element whose AllowDrag is true and a move past the system's drag distance raise
// DragQuery on it; if the answer is true, DoDragDrop carries the options. Over the nearest element
// whose AllowDrop is true, DropQuery is raised there and then DragInfo (DropPossible or
// DropImpossible) on the source; a drop raises DragInfo (DragComplete) on the source, then DropInfo
// (DropComplete) on the destination; a cancelled drag raises DragInfo (DragCancel). The drag and
// arrow cues are handed to the handlers but not drawn: the pointer shows whether a drop is possible.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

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

    /// <summary>
    /// Raises the drag and drop routed events for the elements marked with AllowDrag and AllowDrop,
    /// handing the drag itself on to System.Windows.DragDrop.
    /// </summary>
    public static class RadDragAndDropManager
    {
        public static readonly RoutedEvent DragQueryEvent = Register<DragDropQueryEventArgs>("DragQuery");
        public static readonly RoutedEvent DragInfoEvent = Register<DragDropEventArgs>("DragInfo");
        public static readonly RoutedEvent DropQueryEvent = Register<DragDropQueryEventArgs>("DropQuery");
        public static readonly RoutedEvent DropInfoEvent = Register<DragDropEventArgs>("DropInfo");

        public static readonly DependencyProperty AllowDragProperty =
            DependencyProperty.RegisterAttached("AllowDrag", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false, OnAllowDragChanged));

        public static readonly DependencyProperty AllowDropProperty =
            DependencyProperty.RegisterAttached("AllowDrop", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false, OnAllowDropChanged));

        /// <summary>The data format under which the options travel in the drag's data object.</summary>
        private const string OptionsFormat = "Telerik.Windows.Controls.DragDrop.DragDropOptions";

        private static readonly MouseButtonEventHandler SourceMouseDownHandler = OnSourceMouseDown;
        private static readonly MouseEventHandler RootMouseMoveHandler = OnRootMouseMove;
        private static readonly MouseButtonEventHandler RootMouseUpHandler = OnRootMouseUp;
        private static readonly GiveFeedbackEventHandler SourceGiveFeedbackHandler = OnSourceGiveFeedback;
        private static readonly DragEventHandler DestinationDragOverHandler = OnDestinationDragOver;
        private static readonly DragEventHandler DestinationDropHandler = OnDestinationDrop;

        // The press that may become a drag: its source, the root that follows the mouse until the
        // drag distance is passed, and the press point in the root's coordinates.
        private static MouseButtonEventArgs pressArgs;
        private static FrameworkElement pressSource;
        private static UIElement pressRoot;
        private static Point pressPoint;

        // The drag in progress: its options, the last destination that answered yes, and the drop.
        private static DragDropOptions activeDrag;
        private static DragEventArgs lastDragArgs;
        private static FrameworkElement possibleDestination;
        private static bool answeredSinceFeedback;
        private static FrameworkElement dropDestination;
        private static Point dropPoint;

        public static DragExecutionMode ExecutionMode { get; set; }

        public static bool GetAllowDrag(DependencyObject element) => (bool)element.GetValue(AllowDragProperty);

        public static void SetAllowDrag(DependencyObject element, bool value) => element.SetValue(AllowDragProperty, value);

        public static bool GetAllowDrop(DependencyObject element) => (bool)element.GetValue(AllowDropProperty);

        public static void SetAllowDrop(DependencyObject element, bool value) => element.SetValue(AllowDropProperty, value);

        /// <summary>Makes the arrow shown from the drag source to the pointer.</summary>
        public static ContentControl GenerateArrowCue() => new ContentControl();

        private static RoutedEvent Register<T>(string name) =>
            EventManager.RegisterRoutedEvent(name, RoutingStrategy.Bubble, typeof(EventHandler<T>), typeof(RadDragAndDropManager));

        /// <summary>A drag source listens for the left press, handled or not (list items handle it).</summary>
        private static void OnAllowDragChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = d as FrameworkElement;
            if (element == null)
            {
                return;
            }

            element.RemoveHandler(UIElement.MouseLeftButtonDownEvent, SourceMouseDownHandler);
            if ((bool)e.NewValue)
            {
                element.AddHandler(UIElement.MouseLeftButtonDownEvent, SourceMouseDownHandler, true);
            }
        }

        /// <summary>A drop destination takes WPF drops and answers the drag over it and the drop.</summary>
        private static void OnAllowDropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = d as FrameworkElement;
            if (element == null)
            {
                return;
            }

            element.RemoveHandler(System.Windows.DragDrop.DragEnterEvent, DestinationDragOverHandler);
            element.RemoveHandler(System.Windows.DragDrop.DragOverEvent, DestinationDragOverHandler);
            element.RemoveHandler(System.Windows.DragDrop.DropEvent, DestinationDropHandler);
            if ((bool)e.NewValue)
            {
                element.AllowDrop = true;
                element.AddHandler(System.Windows.DragDrop.DragEnterEvent, DestinationDragOverHandler, true);
                element.AddHandler(System.Windows.DragDrop.DragOverEvent, DestinationDragOverHandler, true);
                element.AddHandler(System.Windows.DragDrop.DropEvent, DestinationDropHandler, true);
            }
            else
            {
                element.ClearValue(UIElement.AllowDropProperty);
            }
        }

        /// <summary>
        /// Remembers the press on the nearest drag source (the press bubbles from the innermost one)
        /// and follows the mouse on the source's root until the button is released or the drag
        /// distance is passed. A press on a text box or a button inside the source starts no drag.
        /// </summary>
        private static void OnSourceMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (activeDrag != null || ReferenceEquals(e, pressArgs))
            {
                return;
            }

            CancelPress();
            pressArgs = e;
            FrameworkElement source = (FrameworkElement)sender;
            if (IsPressOnInnerControl(e.OriginalSource as DependencyObject, source))
            {
                return;
            }

            PresentationSource presentationSource = PresentationSource.FromVisual(source);
            UIElement root = presentationSource != null ? presentationSource.RootVisual as UIElement : null;
            if (root == null)
            {
                return;
            }

            pressSource = source;
            pressRoot = root;
            pressPoint = e.GetPosition(root);
            root.AddHandler(UIElement.PreviewMouseMoveEvent, RootMouseMoveHandler, true);
            root.AddHandler(UIElement.PreviewMouseLeftButtonUpEvent, RootMouseUpHandler, true);
        }

        private static void OnRootMouseMove(object sender, MouseEventArgs e)
        {
            if (pressSource == null || e.LeftButton != MouseButtonState.Pressed)
            {
                CancelPress();
                return;
            }

            Point point = e.GetPosition(pressRoot);
            if (Math.Abs(point.X - pressPoint.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(point.Y - pressPoint.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            FrameworkElement source = pressSource;
            CancelPress();
            if (RunDrag(source))
            {
                // The move that started the drag goes no further (a list would select on it).
                e.Handled = true;
            }
        }

        private static void OnRootMouseUp(object sender, MouseButtonEventArgs e)
        {
            CancelPress();
        }

        /// <summary>Forgets the press and stops following the mouse.</summary>
        private static void CancelPress()
        {
            if (pressRoot != null)
            {
                pressRoot.RemoveHandler(UIElement.PreviewMouseMoveEvent, RootMouseMoveHandler);
                pressRoot.RemoveHandler(UIElement.PreviewMouseLeftButtonUpEvent, RootMouseUpHandler);
            }

            pressSource = null;
            pressRoot = null;
        }

        /// <summary>
        /// Asks the source with DragQuery; if the answer is true, drags the options with
        /// System.Windows.DragDrop and, when DoDragDrop returns, raises DragInfo (DragComplete) on
        /// the source and DropInfo (DropComplete) on the destination, or DragInfo (DragCancel).
        /// </summary>
        /// <returns>Whether a drag was run.</returns>
        private static bool RunDrag(FrameworkElement source)
        {
            DragDropOptions options = new DragDropOptions { Source = source, Status = DragStatus.DragQuery };
            DragDropQueryEventArgs query = new DragDropQueryEventArgs(DragQueryEvent, source, options);
            source.RaiseEvent(query);
            if (query.QueryResult != true)
            {
                return false;
            }

            options.Status = DragStatus.DragInProgress;
            activeDrag = options;
            possibleDestination = null;
            answeredSinceFeedback = false;
            dropDestination = null;
            source.AddHandler(System.Windows.DragDrop.GiveFeedbackEvent, SourceGiveFeedbackHandler, true);
            FrameworkElement destination;
            Point point;
            try
            {
                System.Windows.DragDrop.DoDragDrop(source, new DataObject(OptionsFormat, options), DragDropEffects.Copy | DragDropEffects.Move);
            }
            finally
            {
                source.RemoveHandler(System.Windows.DragDrop.GiveFeedbackEvent, SourceGiveFeedbackHandler);
                destination = dropDestination;
                point = dropPoint;
                activeDrag = null;
                lastDragArgs = null;
                possibleDestination = null;
                dropDestination = null;
            }

            if (destination != null)
            {
                // The source sees the completion first (the toolbox turns its payload into the
                // "Type,IsDrawing" text there), then the destination gets the drop. The system drag
                // loop leaves Mouse.GetPosition stale, so the mouse is synchronised for the handlers.
                Mouse.Synchronize();
                options.Destination = destination;
                options.RelativeDragPoint = point;
                options.Status = DragStatus.DragComplete;
                source.RaiseEvent(new DragDropEventArgs(DragInfoEvent, source, options));
                options.Status = DragStatus.DropComplete;
                destination.RaiseEvent(new DragDropEventArgs(DropInfoEvent, destination, options));
            }
            else
            {
                options.Status = DragStatus.DragCancel;
                source.RaiseEvent(new DragDropEventArgs(DragInfoEvent, source, options));
            }

            return true;
        }

        /// <summary>
        /// Over a destination (enter and every move): the nearest AllowDrop element above the hit
        /// element is asked, and the answer sets the pointer. Nested destinations see the same
        /// event; only the first, the innermost, answers it.
        /// </summary>
        private static void OnDestinationDragOver(object sender, DragEventArgs e)
        {
            if (activeDrag == null || ReferenceEquals(e, lastDragArgs))
            {
                return;
            }

            lastDragArgs = e;
            FrameworkElement destination = FindDestination(e.OriginalSource as DependencyObject) ?? sender as FrameworkElement;
            e.Effects = QueryDrop(destination, e) ? DragDropEffects.Move & e.AllowedEffects : DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>The drop: asked once more, and kept for when DoDragDrop returns.</summary>
        private static void OnDestinationDrop(object sender, DragEventArgs e)
        {
            if (activeDrag == null || ReferenceEquals(e, lastDragArgs))
            {
                return;
            }

            lastDragArgs = e;
            FrameworkElement destination = FindDestination(e.OriginalSource as DependencyObject) ?? sender as FrameworkElement;
            if (QueryDrop(destination, e))
            {
                dropDestination = destination;
                dropPoint = e.GetPosition(destination);
                e.Effects = DragDropEffects.Move & e.AllowedEffects;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Raises DropQuery on the destination (DropDestinationQuery, with the point relative to
        /// it), then DragInfo on the source: DropPossible when the answer was true, else
        /// DropImpossible.
        /// </summary>
        private static bool QueryDrop(FrameworkElement destination, DragEventArgs e)
        {
            DragDropOptions options = activeDrag;
            options.Destination = destination;
            options.RelativeDragPoint = e.GetPosition(destination);
            options.Status = DragStatus.DropDestinationQuery;
            DragDropQueryEventArgs query = new DragDropQueryEventArgs(DropQueryEvent, destination, options);
            destination.RaiseEvent(query);
            bool possible = query.QueryResult == true;

            options.Status = possible ? DragStatus.DropPossible : DragStatus.DropImpossible;
            options.Source.RaiseEvent(new DragDropEventArgs(DragInfoEvent, options.Source, options));
            possibleDestination = possible ? destination : null;
            answeredSinceFeedback = true;
            return possible;
        }

        /// <summary>
        /// The source hears after every move. When no destination answered since the last time
        /// and the pointer has left the one that said yes, the source hears DropImpossible.
        /// </summary>
        private static void OnSourceGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            DragDropOptions options = activeDrag;
            if (options == null)
            {
                return;
            }

            if (!answeredSinceFeedback && possibleDestination != null)
            {
                possibleDestination = null;
                options.Destination = null;
                options.Status = DragStatus.DropImpossible;
                options.Source.RaiseEvent(new DragDropEventArgs(DragInfoEvent, options.Source, options));
            }

            answeredSinceFeedback = false;
        }

        /// <summary>The nearest element at or above the given one whose AllowDrop is true.</summary>
        private static FrameworkElement FindDestination(DependencyObject element)
        {
            while (element != null)
            {
                FrameworkElement frameworkElement = element as FrameworkElement;
                if (frameworkElement != null && GetAllowDrop(frameworkElement))
                {
                    return frameworkElement;
                }

                element = GetParent(element);
            }

            return null;
        }

        /// <summary>Whether the press hit a text box, button or thumb inside the drag source.</summary>
        private static bool IsPressOnInnerControl(DependencyObject element, FrameworkElement source)
        {
            while (element != null && !ReferenceEquals(element, source))
            {
                if (element is TextBoxBase || element is ButtonBase || element is Thumb)
                {
                    return true;
                }

                element = GetParent(element);
            }

            return false;
        }

        /// <summary>The visual parent, or the logical one for content elements and popup roots.</summary>
        private static DependencyObject GetParent(DependencyObject element)
        {
            DependencyObject parent = null;
            if (element is Visual || element is Visual3D)
            {
                parent = VisualTreeHelper.GetParent(element);
            }
            else
            {
                ContentElement contentElement = element as ContentElement;
                if (contentElement != null)
                {
                    parent = ContentOperations.GetParent(contentElement);
                }
            }

            return parent ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
