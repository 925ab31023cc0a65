// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls): theming, buttons, transition
// control, range base and the visual tree helpers. Plain WPF bases, no drawing logic.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    /// <summary>Base of the Telerik themes.</summary>
    public class Theme
    {
    }

    /// <summary>The Office Silver theme.</summary>
    public class Office_SilverTheme : Theme
    {
    }

    /// <summary>Holds the theme applied to the Telerik controls.</summary>
    public static class StyleManager
    {
        /// <summary>
        /// Setting this only stores the theme in this stub, whereas in Telerik UI for WPF assigning
        /// ApplicationTheme restyles the Telerik controls created afterwards.
        /// </summary>
        public static Theme ApplicationTheme { get; set; }

        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.RegisterAttached("Theme", typeof(Theme), typeof(StyleManager));

        public static Theme GetTheme(DependencyObject element) => (Theme)element.GetValue(ThemeProperty);

        /// <summary>
        /// Only stores the value here, whereas Telerik's StyleManager applies the theme's control
        /// styles to the element.
        /// </summary>
        public static void SetTheme(DependencyObject element, Theme value) => element.SetValue(ThemeProperty, value);
    }

    /// <summary>The size states of a fluid content control.</summary>
    public enum FluidContentControlState
    {
        Small,
        Normal,
        Large
    }

    /// <summary>
    /// The body is empty here, so this behaves and looks as a plain Button, whereas Telerik's
    /// RadButton adds its own properties such as CornerRadius and a themed template.
    /// </summary>
    public class RadButton : Button
    {
    }

    public class RadToggleButton : ToggleButton
    {
    }

    public class RadTransitionControl : ContentControl
    {
    }

    /// <summary>Event data of a RadRangeBase value change.</summary>
    public class RadRangeBaseValueChangedEventArgs : RoutedEventArgs
    {
        public RadRangeBaseValueChangedEventArgs(double? oldValue, double? newValue, RoutedEvent routedEvent)
            : base(routedEvent)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public double? OldValue { get; }

        public double? NewValue { get; }
    }

    /// <summary>Base of the Telerik range controls: a nullable value between Minimum and Maximum.</summary>
    public abstract class RadRangeBase : Control
    {
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(RadRangeBase), new PropertyMetadata(0.0));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(RadRangeBase), new PropertyMetadata(100.0));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(RadRangeBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(EventHandler<RadRangeBaseValueChangedEventArgs>), typeof(RadRangeBase));

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public event EventHandler<RadRangeBaseValueChangedEventArgs> ValueChanged
        {
            add => AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((RadRangeBase)d).RaiseEvent(new RadRangeBaseValueChangedEventArgs((double?)e.OldValue, (double?)e.NewValue, ValueChangedEvent));
    }

    /// <summary>Finds elements in the visual tree.</summary>
    public static class ChildrenOfTypeExtensions
    {
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                if (child is T match)
                    yield return match;
                foreach (T inner in child.ChildrenOfType<T>())
                    yield return inner;
            }
        }

        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            DependencyObject parent = element == null ? null : VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return (T)parent;
        }
    }
}
