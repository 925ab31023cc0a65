/*
 * A list control that shows TargetResponse entries in listView1 and scrolls each new or grown
 * entry into view. AddItem records the item it adds, so AppendMessageToLastItem can later extend
 * that item's Message and output arriving in pieces lands on one entry. ListTheme swaps the merged
 * resource dictionary to restyle the list, and the DataContext is the control itself so its XAML
 * can bind to properties such as ListHeader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Model;
using Caltalix.Ucprobe.Infrastructure.Styles;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Views
{
    public partial  class TerminalWindowList : ProbeUserControl
    {
        #region Constructor

        public int MsgId=0;
        /// <summary>
        /// Most recent item passed to AddItem; it is null until the first add, and
        /// AppendMessageToLastItem does nothing while it is null.
        /// </summary>
        TargetResponse  workingItem;
        public TerminalWindowList()
        {
            this.InitializeComponent();

            this.DataContext = this;

        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// The default None does not invoke the callback, so no theme dictionary is merged until a
        /// different value is set.
        /// </summary>
        public static DependencyProperty ListThemeProperty
        = DependencyProperty.Register("ListTheme", typeof(TerminalWindowListTheme), typeof(TerminalWindowList), new FrameworkPropertyMetadata(TerminalWindowListTheme.None, ListThemePropertyChanged));

        public TerminalWindowListTheme ListTheme
        {
            get { return (TerminalWindowListTheme)GetValue(ListThemeProperty); }
            set { SetValue(ListThemeProperty, value); }
        }

        public string ListHeader
        {
            get { return (string)GetValue(ListHeaderProperty); }
            set { SetValue(ListHeaderProperty, value); }
        }

        public static DependencyProperty ListHeaderProperty
            = DependencyProperty.Register("ListHeader", typeof(string), typeof(TerminalWindowList), new PropertyMetadata(null));

        #endregion

        #region Callbacks

        /// <summary>
        /// Changes The Theme of Terminal Window,
        /// basically changes Resource Dictionary
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        public static void ListThemePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as TerminalWindowList;
            var theme = (TerminalWindowListTheme)e.NewValue;

            // Clearing first means only the dictionary for the new theme stays merged.
            sender.Resources.MergedDictionaries.Clear();

            ResourceDictionary resourceDict = new ResourceDictionary();

            // Values other than TrcDarkGreen and CmdDarkBlue, such as None, leave Source unset, so
            // an empty dictionary is merged and no theme resources are supplied.
            switch (theme)
            {
                case TerminalWindowListTheme.TrcDarkGreen:
                    resourceDict.Source = new Uri("pack://application:,,,/Caltalix.Ucprobe.Controls;component/CustomControls/Writable/TerminalWindow/Views/ResDicTrc.xaml");
                    break;
                case TerminalWindowListTheme.CmdDarkBlue:
                    resourceDict.Source = new Uri("pack://application:,,,/Caltalix.Ucprobe.Controls;component/CustomControls/Writable/TerminalWindow/Views/ResDicCmd.xaml");
                    break;
            }
            sender.Resources.MergedDictionaries.Add(resourceDict);
        }
        #endregion Callbacks
       

       
        public void AddItem(TargetResponse item)
        {
            workingItem = item;
                 this.listView1.Items.Add(item);
                 this.listView1.ScrollIntoView(item);
        }
        public void AppendMessageToLastItem(string msg)
        {
            if (workingItem == null)
                return;
            // Appends to the same object held in the list, so the entry's text grows in place and
            // no new row is added.
            workingItem.Message += msg;
            this.listView1.ScrollIntoView(workingItem);
        }
      
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {


             List<TargetResponse> sortedList = new List<TargetResponse>();
            foreach (TargetResponse t in (from a in sortedList orderby a.Time select a))
            {
                listView1.Items.Add(t);
            }

            
        }
    }
}
