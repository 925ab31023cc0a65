using Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Styles;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Views
{
    /// <summary>
    /// Interaction logic for termwincontent.xaml
    /// </summary>
    public partial class TerminalWindowContent : ProbeUserControl
    {
        private TerminalWindowViewModel viewModelReference;
        private string tempHistory;
        private bool isTextSetByKeyHandler;

        #region Dependency Properties

        public static DependencyProperty ThemeProperty
    = DependencyProperty.Register("Theme", typeof(string), typeof(TerminalWindowContent), new FrameworkPropertyMetadata("Probe", new PropertyChangedCallback(ThemePropertyChanged)));

        /// <summary>
        /// DarkBlue, LightBlue.
        /// Please check corresponding Resource Dictionaries.
        /// 
        /// </summary>
        public string Theme
        {
            get { return (string)GetValue(ThemeProperty); }
            set { SetValue(ThemeProperty, value); }
        }
        #endregion

        #region Dependency Callbacks

        /// <summary>
        /// Changes Resource Dictionaries to make it look different.
        /// It doesn't change the behavior or layout, just the looks.
        /// </summary>
        /// 
        public static void ThemePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            var sender = d as TerminalWindowContent;

            // Any theme name containing "dark", in any case, picks the style set ending in 1;
            // every other name picks 2. So "DarkBlue" gives "GrdStyle1" and "LightBlue" gives
            // "GrdStyle2".
            int number = e.NewValue.ToString().ToLower().Contains("dark") ? 1 : 2;

            // FindResource throws if a style name built here is missing from the resources.
            sender.Root.Style = sender.FindResource("GrdStyle" + number) as Style;


            sender.SubCtrlTrcList.Style = sender.FindResource("LvTrcStyle" + number) as Style;
            sender.SubCtrlCmdList.Style = sender.FindResource("LvCmdStyle" + number) as Style;

            sender.txtCommand.Style = sender.FindResource("TxtBoxStyle" + number) as Style;

            sender.rectangle2.Style = sender.FindResource("RcStatusAdornerStyle" + number) as Style;

            sender.rectangle1.Style = sender.FindResource("RcStatusStyle" + number) as Style;

            Style lblStyle = sender.FindResource("LblStatusStyle" + number) as Style;


            // Only Labels that are direct children of the status bar are restyled.
            foreach (var item in sender.GrdStatusBar.Children)
                if (item is Label)
                    (item as Label).Style = lblStyle;
        }
        #endregion /Callbacks

        #region Constructor

        /// <summary>
        /// Counts steps back from the newest history entry; -1 means not browsing. With 3 entries,
        /// Up sets it to 0 and shows History[2].
        /// </summary>
        private int historyIndex = -1;

        /// <summary>
        /// Used only as a set of commands already sent, so that History holds each command once.
        /// </summary>
        private Dictionary<string,string> historyDictionary = new Dictionary<string, string>();
        public TerminalWindowContent()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles Up,Down keys and Enter Key.
        /// When Up Is pressed First,it caches what you already have in the texbox, 'into tempHistory'.
        /// The user can press 'down' to brings up the 'tempHistory'.
        /// We do all of this to make the User experence Terminal-Like.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdKeyDown(object sender, KeyEventArgs e)
        {
            // Marks the coming TextChanged as caused by this handler, so that it does not reset
            // the browsing state. Keys other than Enter, Up and Down clear the mark again at the
            // end.
            isTextSetByKeyHandler = true;
            if (e.Key == Key.Return)
            {
                string commandText = txtCommand.Text;

                // An empty Enter sends nothing and adds nothing to history.
                if (string.IsNullOrEmpty(commandText))
                {
                    return;
                }

                var vm = viewModelReference;

                
                // The echoed command becomes the latest list item, so replies from
                // TargetRespondedCmd are appended beneath it.
                TargetResponse t = new TargetResponse(vm.IconsLogicCmd, false) { Message = commandText + "\r\n" , Time = DateTime.Now };
                SubCtrlCmdList.AddItem(t);


                vm.SendCmd(commandText);

                //For the history
                //We have to add it into a list.
                // But first the entry had to be checked for uniqueness, to allow iterating through user commands.
                if (!historyDictionary.ContainsKey(commandText))
                {
                    historyDictionary.Add(commandText, commandText);
                    vm.History.Add(commandText);
                    historyIndex = -1;
                }
                else
                {
                    // A repeated command is moved to the end, so it becomes the first one Up
                    // shows. historyIndex is not reset on this path.
                    vm.History.Remove(commandText);
                    vm.History.Add(commandText);
                }


                txtCommand.Text = string.Empty;

                // Clearing this makes the next Up capture the text being typed afresh.
                tempHistory = null;
                return;
            }

            //IF 'HISTORY' IS PRESSED
            //GET LATEST HISTORY
            if (e.Key == Key.Up)
            {
                if (tempHistory == null)
                    tempHistory = txtCommand.Text;
                if (viewModelReference.History.Count > 0)
                {
                    historyIndex++;
                    var index = viewModelReference.History.Count - historyIndex - 1;
                    // Past the oldest entry, the step is undone and the text is left as it is.
                    if (index < 0) { historyIndex--; return; }
                    txtCommand.Text = viewModelReference.History[index];
                }
            }

            //IF 'FUTURE' IS PRESSED
            //RETRIVE FROM TEMP HISTORY
            else if (e.Key == Key.Down)
            {
                if (viewModelReference.History.Count > 0)
                {
                    //IF REACHES BOTTOM, BRING FROM HISTORY,
                    //INDEX IS INCREMENTED BY 2. BECAUSE IT HIT A BOTTOM.
                    //THIS HAS TO BE UNDONE FIRST. OTHERWISE DOWN WOULD WORK
                    //AS HISTORYINDEX WOULD ALREADY BE VERY LOW,
                    //INCREASE FROM HERE , IF DOWN IS CLICKED FURTHER
                    //UNTIL TEMP-HISTORY IS TRIGGERED
                    historyIndex--;
                    // The index is computed before the check, but is only used when historyIndex
                    // is still 0 or more.
                    var index = viewModelReference.History.Count - historyIndex - 1;
                    // Going below the newest entry brings back the text that was typed before
                    // browsing. The index is pulled back to -1 if it drops further.
                    if (historyIndex < 0)
                    {
                        if (historyIndex < -1)
                            historyIndex++;
                        if (tempHistory != null)
                            txtCommand.Text = tempHistory;
                        return;
                    }

                    txtCommand.Text = viewModelReference.History[index];
                }
            }

            //ELSE IF ANOTHER KEY IS PRESSED, KEEP QUIET.
            else isTextSetByKeyHandler = false;


           
        }

        private void TxtCommandTextChanged(object sender, TextChangedEventArgs e)
        {
            //Get 'isTextSetByKeyHandler' True when a up , down key was pressed.
            if (isTextSetByKeyHandler)
            {
                // Ignores the text change caused by Up or Down, and clears the mark.
                isTextSetByKeyHandler = false;
                return;
            }

            //Reset temp history when a new character is entered
            if (tempHistory != null)
            {
                // Typing while browsing keeps the typed text as the new scratch text and stops
                // browsing.
                tempHistory = txtCommand.Text;
                historyIndex = -1;
            }
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            UserControlLoaded();
        }

        #endregion

        #region Methods

        private void UserControlLoaded()
        {
            DependencyObject tw;

            try
            {
                // The view model comes from the nearest TerminalWindowView ancestor. If there is
                // none, or the search throws, no callbacks are wired.
                tw = TerminalWindowContent.ExVisualTreeHelper.FindVisualParent<TerminalWindowView>(this);
            }
            catch
            {
                return;
            }

            if (tw == null)
                return;

            TerminalWindowView GraphItemUIInstance = tw as TerminalWindowView;


            // Command handling afterwards assumes this is a TerminalWindowViewModel. Any other
            // type leaves it null.
            this.viewModelReference = GraphItemUIInstance.ViewModelReference as TerminalWindowViewModel;

            // Assigning replaces any earlier handlers, so only this instance receives responses.
            this.viewModelReference.ResponseCmd = TargetRespondedCmd;
            this.viewModelReference.ResponseTrace = TargetRespondedTrace;
        }

        private void TargetRespondedTrace(string msg)
        {
            SubCtrlTrcList.AddItem(new TargetResponse(viewModelReference.IconsLogicTrace,true) { Message = msg , Time = DateTime.Now });
           
        }

        /// <summary>
        /// When TracewriteString is executed, OR when MProbe sends back a response, 
        /// this gets called.
        /// </summary>
        private void TargetRespondedCmd(string msg)
        {
            SubCtrlCmdList.AppendMessageToLastItem(msg);
        }

        #endregion

        #region Helpers

        public static class ExVisualTreeHelper
        {
            /// <summary>
            /// Walks up the visual tree until a parent of type T is found.
            /// </summary>
            public static T FindVisualParent<T>(DependencyObject sender) where T : DependencyObject
            {
                // Returns null when the root is passed over without finding a match.
                if (sender == null)
                    return default(T);

                if (VisualTreeHelper.GetParent(sender) is T)
                    return VisualTreeHelper.GetParent(sender) as T;

                return FindVisualParent<T>(VisualTreeHelper.GetParent(sender));
            }
        }

        #endregion
       
    }
}
