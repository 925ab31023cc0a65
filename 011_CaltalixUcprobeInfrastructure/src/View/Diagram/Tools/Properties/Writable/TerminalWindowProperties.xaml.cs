/*
 * Presents a terminal window's display settings as a bindable user control. Each property writes
 * straight through to the ITerminalWindowProperties object given to the constructor. Every
 * property except Theme then raises PropertyChanged, so bindings against the control, its own
 * DataContext, refresh. The two icon-logic buttons open a modal editor on the trace or command
 * icon list. The editor receives the same collection object, so its adds and removes change the
 * stored list directly. The theme combo box is mapped both ways between its index and a theme
 * string by the two handlers at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    /// <summary>
    /// Interaction logic for TerminalWindowProperties.xaml
    /// </summary>
    public partial class TerminalWindowProperties : UserControl, ITerminalWindowProperties, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the named property. With no subscriber it does nothing.
        /// </summary>
        public void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }


        #endregion INotifyPropertyChanged Members
        private ITerminalWindowProperties terminalWindowProperties;
        /// <summary>
        /// The wrapped object is stored before the DataContext is set, so the bindings evaluated at
        /// that point find it.
        /// </summary>
        public TerminalWindowProperties(ITerminalWindowProperties properties)
        {
            this.terminalWindowProperties = properties;
            InitializeComponent();
            this.DataContext = this;
        }
        public int FontSizeTrace
        {
            get
            {
                return           terminalWindowProperties.FontSizeTrace            ;
            }

            set
            {
				terminalWindowProperties.FontSizeTrace  = value;
                OnPropertyChanged("FontSizeTrace");
            }
        }
        public List<string> History
        {
            get
            {
                return           terminalWindowProperties.History            ;
            }

            set
            {
				terminalWindowProperties.History  = value;
                OnPropertyChanged("History");
            }
        }
        
        public int FontSizeCmd
        {
            get
            {
                return           terminalWindowProperties.FontSizeCmd            ;
            }

            set
            {
				terminalWindowProperties.FontSizeCmd  = value;
                OnPropertyChanged("FontSizeCmd");
            }
        }
        public bool DisplayTrace
        {
            get
            {
                return           terminalWindowProperties.DisplayTrace            ;
            }

            set
            {
				terminalWindowProperties.DisplayTrace  = value;
                OnPropertyChanged("DisplayTrace");
            }
        }

        public bool DisplayCmd
        {
            get
            {
                return           terminalWindowProperties.DisplayCmd            ;
            }

            set
            {
				terminalWindowProperties.DisplayCmd  = value;
                OnPropertyChanged("DisplayCmd");
            }
        }
        public bool DisplayStatusBar
        {
            get
            {
                return           terminalWindowProperties.DisplayStatusBar            ;
            }

            set
            {
				terminalWindowProperties.DisplayStatusBar  = value;
                OnPropertyChanged("DisplayStatusBar");
            }
        }

        /// <summary>
        /// The getter hands out the stored sequence itself, and the icon editor below changes that
        /// object in place.
        /// </summary>
        public IEnumerable<Object> IconsLogicTrace
        {
            get
            {
                return           terminalWindowProperties.IconsLogicTrace            ;
            }

            set
            {
				terminalWindowProperties.IconsLogicTrace  = value;
                OnPropertyChanged("IconsLogicTrace");
            }
        }

        public IEnumerable<Object> IconsLogicCmd
        {
            get
            {
                return           terminalWindowProperties.IconsLogicCmd            ;
            }

            set
            {
				terminalWindowProperties.IconsLogicCmd  = value;
                OnPropertyChanged("IconsLogicCmd");
            }
        }
        /// <summary>
        /// This setter writes through without raising PropertyChanged. The combo box is kept in
        /// step by the selection and load handlers at the end.
        /// </summary>
        public string Theme
        {
            get
            {
                return terminalWindowProperties.Theme;
            }

            set
            {
                terminalWindowProperties.Theme = value;
            }
        }


        private void BtnOpenPpTrc_Click_1(object sender, RoutedEventArgs e)
        {
            TerminalWindowIconsLogicProperties tp = new TerminalWindowIconsLogicProperties();
            // A newly built window has no ItemsSource unless its XAML sets one, so this normally
            // binds the list to the trace icon collection. The editor's Add and Remove then act on
            // that same object.
            if (tp.listView1.ItemsSource == null)
            {
                tp.listView1.DataContext = terminalWindowProperties.IconsLogicTrace;
                tp.listView1.ItemsSource = terminalWindowProperties.IconsLogicTrace;
            }
            tp.Owner = Definitions.MainWindow;
            // ShowDialog blocks until the editor closes. Owning it by the main window keeps it
            // above that window.
            tp.ShowDialog();
        }

        private void BtnOpenPpCmd_Click(object sender, RoutedEventArgs e)
        {
            TerminalWindowIconsLogicProperties tp = new TerminalWindowIconsLogicProperties();
            if (tp.listView1.ItemsSource == null)
            {
                tp.listView1.DataContext = terminalWindowProperties.IconsLogicCmd;
                tp.listView1.ItemsSource = terminalWindowProperties.IconsLogicCmd;
            }
            tp.Owner = Definitions.MainWindow;
            tp.ShowDialog();
        }

        private void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 maps to "Probe Theme". Every other index maps to "Dark Theme", including -1
            // when the selection is cleared.
            if ((sender as ComboBox).SelectedIndex == 0)
            {
                this.Theme = "Probe Theme";
                return;
            }
            this.Theme = "Dark Theme";
        }

        private void CmbThemeLoaded1(object sender, RoutedEventArgs e)
        {
            // The match is case-insensitive on the substring "dark", and a null theme is treated
            // as empty. "Dark Theme" or "my dark" select index 1; null or "Probe Theme" select 0.
            // If this combo box raises the handler above, the stored theme is then rewritten to
            // one of its two exact strings.
            if ((terminalWindowProperties.Theme  ?? "").ToLower().Contains("dark"))
            {
                cmbTheme.SelectedIndex = 1;
            }
            else
            {
                cmbTheme.SelectedIndex = 0;
            }
        }
    }
}
