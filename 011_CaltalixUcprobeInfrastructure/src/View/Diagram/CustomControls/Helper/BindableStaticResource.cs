/*
 * Helpers for diagram controls. BindableStaticResource builds a multi-binding of the target
 * element and its data context. ResourceKeyToResourceConverter turns that pair into the style
 * found under the key plus "Style", and along the way recolors the first child of a Grid parent
 * from that style's Tag setter. Ext adds an ARGB string parser and a DoubleCollection copy.
 * GalarySelection is an attached property that runs a command with the text of a RibbonGallery's
 * newly selected item.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Input;
using Syncfusion.Windows.Tools.Controls;
using System.Text.RegularExpressions;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.CustomControls.Helper
{
    /// <summary>
    /// Used in XAML in place of a static resource whose key comes from the data context.
    /// </summary>
    public class BindableStaticResource : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The first binding yields the element itself and the second, having no path, yields
            // its current DataContext; the converter receives them in that order.
            return new MultiBinding
            {
                Bindings =
                            {
                                new Binding { RelativeSource = new RelativeSource { Mode = RelativeSourceMode.Self } },
                           
                                new Binding()
                            },

                Converter = new ResourceKeyToResourceConverter()
            }.ProvideValue(serviceProvider);
        }


    }

    public static class Ext
    {
      
        public static Color ToColor(this string value)
        {
            // Expects #AARRGGBB, and the first such match anywhere in the string is used. Example:
            // "#FF102030" gives A 255, R 16, G 32, B 48.
            var color = Regex.Match(value, @"#([0-9A-Fa-f]{2})([0-9A-Fa-f]{2})([0-9A-Fa-f]{2})([0-9A-Fa-f]{2})");
            var A = Convert.ToInt32(color.Groups[1].Value, 16);
            var R = Convert.ToInt32(color.Groups[2].Value, 16);
            var G = Convert.ToInt32(color.Groups[3].Value, 16);
            var B = Convert.ToInt32(color.Groups[4].Value, 16);

           return Color.FromArgb((byte)A, (byte)R, (byte)G, (byte)B);
        }

        /// <summary>
        /// Returns a new collection holding the same values, so changing it leaves the source
        /// untouched.
        /// </summary>
        public static DoubleCollection Clone(this DoubleCollection item)
        {
            var array = new DoubleCollection();
            foreach (double x in item)
            {
                array.Add(x);
            }
            return array;
        }

    }

    public class GalarySelection
    {
        public static readonly DependencyProperty SelectCommandProperty =
   DependencyProperty.RegisterAttached("SelectCommand", typeof(ICommand), typeof(GalarySelection),
   new PropertyMetadata(null, OnPropertyChanged));

        public static ICommand SelectCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(SelectCommandProperty);
        }

        public static void SetSelectCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(SelectCommandProperty, value);
        }

        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription per gallery,
        /// however often the command is set.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as RibbonGallery).SelectedItemChanged -= new PropertyChangedCallback(rg_SelectedItemChanged);
            (d as RibbonGallery).SelectedItemChanged += new PropertyChangedCallback(rg_SelectedItemChanged);
        }

        static void rg_SelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
           

            // The command is read from the gallery at selection time, so a later SetSelectCommand
            // takes effect without resubscribing.
            ICommand command = SelectCommand(d);
            // Clearing the selection runs nothing.
            if (e.NewValue == null)
                return;
            string selectedItem = e.NewValue.ToString();
            if (command != null)
                command.Execute(selectedItem);
        }
    }

    public class ResourceKeyToResourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length < 2)
            {
                return null;
            }

            //0- Element itself  (Passed by relative binding)
            //1- Passed argument (Resource key)

            var e = values[0] as FrameworkElement;

            DependencyObject parent = e.Parent;

            object resourceKey = values[1];
            // Example: a data context of "Warning" looks up the resource "WarningStyle".
            resourceKey = string.Format("{0}Style", resourceKey);
            var resource = e.TryFindResource(resourceKey);
            
            // Recoloring needs both a parent and a found resource; when no style is found, the
            // method returns null and changes nothing.
            if (parent != null && resource != null)
            {
                // Only a Grid with at least two children qualifies, and the element recolored is
                // that Grid's first child, not the bound element.
                if(parent is Grid && (parent as Grid).Children.Count > 1)
                {
                    var brushConvertor = new BrushConverter();
                    if ((parent as Grid).Children[0] is TextBlock)
                    {
                        TextBlock str = (parent as Grid).Children[0] as TextBlock;
                        
                        foreach(Setter x in (resource as Style).Setters)
                        {
                            // The Tag setter's value is parsed as a brush string such as
                            // "#FF0000"; if several Tag setters exist, the last one wins.
                            if (x.Property == FrameworkElement.TagProperty)
                            {
                                Brush color = (Brush)brushConvertor.ConvertFromString(x.Value.ToString());
                                str.Foreground = color;
                            }
                        }
                    }
                    else if ((parent as Grid).Children[0] is Path)
                    {
                        Path path = (parent as Grid).Children[0] as Path;
                        foreach(Setter x in (resource as Style).Setters)
                        {
                            if (x.Property == FrameworkElement.TagProperty)
                            {
                                Brush color = (Brush)brushConvertor.ConvertFromString(x.Value.ToString());
                                path.Fill = color;
                            }
                        }
                    }
                }
                
            }
            return resource;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }


    }
}
