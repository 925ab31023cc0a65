// Stand-in for ComponentArt Data Visualization for WPF (ComponentArt.Win.DataVisualization.Common):
// dashboard layout and panels, palettes and colour tables. Plain WPF bases, no drawing logic. A
// dashboard panel shows its caption above its body: CaptionTemplate (bound to the panel itself, so
// {Binding Caption} reads the panel's Caption) where given, else Caption, else Title. No collapse or
// maximize buttons, and Mode changes nothing.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using ComponentArt.Win.DataVisualization.Utils;

namespace ComponentArt.Win.DataVisualization
{
    /// <summary>Variants of a named theme.</summary>
    public enum ThemeVariant
    {
        Default,
        Variant1,
        Variant2,
        Variant3
    }

    /// <summary>Colour tables for charts and gauges, looked up by palette name.</summary>
    public class Palette
    {
        private static readonly Dictionary<string, Palette> Registered = new Dictionary<string, Palette>();

        public string Name { get; set; }

        public ColorTable GaugesStops { get; set; }

        public ColorTable ChartingDataPoints1 { get; set; }
        public ColorTable ChartingDataPoints2 { get; set; }
        public ColorTable ChartingDataPoints3 { get; set; }
        public ColorTable ChartingDataPoints4 { get; set; }
        public ColorTable ChartingDataPoints5 { get; set; }
        public ColorTable ChartingDataPoints6 { get; set; }
        public ColorTable ChartingDataPoints7 { get; set; }
        public ColorTable ChartingDataPoints8 { get; set; }
        public ColorTable ChartingDataPoints9 { get; set; }
        public ColorTable ChartingDataPoints10 { get; set; }
        public ColorTable ChartingDataPoints11 { get; set; }
        public ColorTable ChartingDataPoints12 { get; set; }

        /// <summary>Makes a palette known by its name.</summary>
        public static void Register(Palette palette) => Registered[palette.Name] = palette;

        /// <summary>The palette registered under the name, or null; the stand-in ships no palettes.</summary>
        public static Palette GetPalette(string name) =>
            name != null && Registered.TryGetValue(name, out Palette palette) ? palette : null;
    }
}

namespace ComponentArt.Win.DataVisualization.Utils
{
    /// <summary>An ordered list of colours.</summary>
    public class ColorTable : List<Color>
    {
    }
}

namespace ComponentArt.Win.DataVisualization.Common
{
    public enum DashboardPanelMode
    {
        Normal,
        Expanded,
        Collapsed,
        Maximized
    }

    public enum DashboardPanelButtons
    {
        None,
        Collapse,
        Maximize,
        All
    }

    /// <summary>Stacks the dashboard panels it holds.</summary>
    public class DashboardLayout : StackPanel
    {
    }

    /// <summary>
    /// A captioned panel whose body is its content: the caption (CaptionTemplate, else Caption, else
    /// Title) shows above the body.
    /// </summary>
    [ContentProperty("Body")]
    public class DashboardPanel : ContentControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(DashboardPanel),
                new PropertyMetadata(null, OnCaptionSourceChanged));

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(object), typeof(DashboardPanel),
                new PropertyMetadata(null, OnCaptionSourceChanged));

        public static readonly DependencyProperty CaptionTemplateProperty =
            DependencyProperty.Register("CaptionTemplate", typeof(DataTemplate), typeof(DashboardPanel),
                new PropertyMetadata(null, OnCaptionSourceChanged));

        /// <summary>What the caption row shows: the loaded CaptionTemplate, else Caption, else Title.</summary>
        private static readonly DependencyProperty ShownCaptionProperty =
            DependencyProperty.Register("ShownCaption", typeof(object), typeof(DashboardPanel));

        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(DashboardPanelMode), typeof(DashboardPanel));

        public static readonly DependencyProperty ShowButtonsProperty =
            DependencyProperty.Register("ShowButtons", typeof(DashboardPanelButtons), typeof(DashboardPanel),
                new PropertyMetadata(DashboardPanelButtons.All));

        /// <summary>The template that CaptionTemplate's content was last loaded from.</summary>
        private DataTemplate loadedCaptionTemplate;

        /// <summary>
        /// Sets the template (caption on top, body filling the rest) as a local value, which
        /// ContentControl's theme style, a bare ContentPresenter, would otherwise replace.
        /// </summary>
        public DashboardPanel()
        {
            var caption = new FrameworkElementFactory(typeof(ContentPresenter));
            caption.SetValue(DockPanel.DockProperty, Dock.Top);
            caption.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ShownCaptionProperty));

            // Left unset, the body presenter shows the panel's Content (the Body).
            var body = new FrameworkElementFactory(typeof(ContentPresenter));

            var dock = new FrameworkElementFactory(typeof(DockPanel));
            dock.AppendChild(caption);
            dock.AppendChild(body);

            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.SetValue(Border.PaddingProperty, new TemplateBindingExtension(PaddingProperty));
            border.AppendChild(dock);

            Template = new ControlTemplate(typeof(DashboardPanel)) { VisualTree = border };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public object Caption
        {
            get => GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public DataTemplate CaptionTemplate
        {
            get => (DataTemplate)GetValue(CaptionTemplateProperty);
            set => SetValue(CaptionTemplateProperty, value);
        }

        public DashboardPanelMode Mode
        {
            get => (DashboardPanelMode)GetValue(ModeProperty);
            set => SetValue(ModeProperty, value);
        }

        public DashboardPanelButtons ShowButtons
        {
            get => (DashboardPanelButtons)GetValue(ShowButtonsProperty);
            set => SetValue(ShowButtonsProperty, value);
        }

        /// <summary>The panel's body, shown as its content.</summary>
        public object Body
        {
            get => Content;
            set => Content = value;
        }

        private static void OnCaptionSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((DashboardPanel)d).UpdateShownCaption();

        /// <summary>
        /// A CaptionTemplate is loaded once per template with the panel as its data, so the project's
        /// {Binding Caption} in it follows the panel's Caption; without one, Caption or else Title shows.
        /// </summary>
        private void UpdateShownCaption()
        {
            DataTemplate template = CaptionTemplate;
            if (template == null)
            {
                loadedCaptionTemplate = null;
                SetValue(ShownCaptionProperty, Caption ?? Title);
                return;
            }
            if (template == loadedCaptionTemplate)
                return;
            loadedCaptionTemplate = template;
            var loaded = template.LoadContent() as FrameworkElement;
            if (loaded != null)
                loaded.DataContext = this;
            SetValue(ShownCaptionProperty, loaded);
        }
    }
}
