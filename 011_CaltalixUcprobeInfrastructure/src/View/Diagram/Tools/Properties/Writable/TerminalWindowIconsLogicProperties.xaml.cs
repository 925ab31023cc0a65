/*
 * A dialog that edits a list without knowing its element type. The caller supplies
 * listView1.ItemsSource, and the add and remove handlers call that collection's own Add and Remove
 * methods by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    public partial class TerminalWindowIconsLogicProperties : Window
    {
        public TerminalWindowIconsLogicProperties()
        {
            this.InitializeComponent();
        }

     

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            var iItems = (System.Collections.IEnumerable)listView1.ItemsSource;
            var listType = iItems.GetType();
            var typeInfo = (Type)typeof(Type).GetProperty("UnderlyingSystemType").GetValue(listType, null);
            // Adding needs a generic collection whose first type argument has a public
            // parameterless constructor; a List<T> yields T. A non-generic collection yields no
            // argument, and CreateInstance then throws on null.
            var typeArg = typeInfo.GetType().GetMethod("GetGenericArguments").Invoke(typeInfo, null);
            var generic = (Type)((IEnumerable<object>)typeArg).FirstOrDefault();
            var newItem = System.Activator.CreateInstance(generic);
            var addMeth = iItems.GetType().GetMethod("Add");
            addMeth.Invoke(iItems, new object[] { newItem });
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // This relies on the remove button sitting directly in an item's ContentPresenter,
            // whose Content is that item. Any other parent makes the cast throw.
            var cp = (ContentPresenter)System.Windows.Media.VisualTreeHelper.GetParent((Button)sender);
            var toBeRemoved = cp.Content;
            var iItems = (System.Collections.IEnumerable)listView1.ItemsSource;
            var addMeth = iItems.GetType().GetMethod("Remove");
            addMeth.Invoke(iItems, new object[] { toBeRemoved });
        }
    }
}
