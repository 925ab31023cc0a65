/*
 * Attached property that makes a RibbonMenuItem run an ICommand when clicked, passing the item's
 * Header as the parameter. Setting the property on a RibbonMenuItem subscribes one shared static
 * Click handler. The handler reads the command again at click time, so a later value takes effect
 * without a new subscription. On other elements the value is stored but never runs.
 */
using System.Windows;
using System.Windows.Input;
using Syncfusion.Windows.Tools.Controls;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram
{
    public sealed class ListViewCommand
    {
        public static readonly DependencyProperty CommandProperty =
          DependencyProperty.RegisterAttached(
              "Command", typeof(ICommand), typeof(ListViewCommand),
              new PropertyMetadata(null, PropertyChangedCallback));

        public static void PropertyChangedCallback(DependencyObject depObj,
          DependencyPropertyChangedEventArgs args)
        {
            var item = depObj as RibbonMenuItem;
            if (item != null)
            {
                // Any earlier handler is removed before adding, so setting the property again
                // keeps one subscription and one click runs the command once.
                item.Click -= Listview_Click;
                item.Click += Listview_Click;
            }
        }

        public static ICommand GetCommand(UIElement element)
        {
            return (ICommand)element.GetValue(CommandProperty);
        }

        public static void SetCommand(UIElement element, ICommand command)
        {
            element.SetValue(CommandProperty, command);
        }

        static void Listview_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as RibbonMenuItem;
            if (item != null)
            {
                // A null or non-command value makes the click do nothing, so clearing the property
                // needs no unsubscription.
                ICommand command = item.GetValue(CommandProperty) as ICommand;
                if (command != null)
                {
                    command.Execute(item.Header);
                }
            }
        }
    }
}
