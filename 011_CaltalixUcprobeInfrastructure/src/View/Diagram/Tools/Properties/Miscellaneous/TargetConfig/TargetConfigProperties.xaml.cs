/*
 * A property panel that lets the user pick a configuration file and loads its symbols through the
 * wrapped ITargetConfigProperties object. It then watches the file's directory so that later
 * writes to the file reload those symbols. The constructor shows the file dialog at once.
 * Cancelling the dialog leaves the current file and watcher unchanged. The two public properties
 * forward to the wrapped object.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig
{
    #region Using directives...

    using Microsoft.Win32;
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;

    #endregion

    /// <summary>
    /// Interaction logic for TargetConfigProperties.xaml
    /// </summary>
    public partial class TargetConfigProperties : UserControl, ITargetConfigProperties
    {
        #region Construstors / fields...

        /// <summary>
        /// The watcher is disposed and replaced each time a file is chosen. Until then it has no
        /// path and raises no events.
        /// </summary>
        private FileSystemWatcher watcher = new FileSystemWatcher();
        /// <summary>
        /// Time of the last handled change. It starts at construction, so changes within the first
        /// five seconds are ignored.
        /// </summary>
        private DateTime dateFileChanged = DateTime.Now;

        /// <summary>
        /// Initializes a new instance of the <see cref="TargetConfigProperties"/> class.
        /// </summary>
        public TargetConfigProperties(ITargetConfigProperties properties)
        {
            this.InitializeComponent();
            this.DataContext = this;
            targetConfigProperties = properties;
            // targetConfigProperties must be set before this call, because the chosen file is
            // stored and loaded through it.
            Button_Click(null, null);
        }


        #endregion

        #region Event handlers...

        /// <summary>
        /// Event handler for when the Button is clicked.
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.DefaultExt = ".cfg";
            dialog.Filter = "Configuration Files (*.CFG)|*.cfg|All Files (*.*)|*.*";

            if (dialog.ShowDialog() == true)
            {
                watcher.Dispose();
                watcher = new FileSystemWatcher();
                // The watcher covers the whole directory with a LastWrite filter. watcher_Changed
                // compares full paths to pick out the configuration file.
                watcher.Path = Path.GetDirectoryName(dialog.FileName);
                watcher.EnableRaisingEvents = true;
                watcher.NotifyFilter = NotifyFilters.LastWrite;
                watcher.Changed += new FileSystemEventHandler(watcher_Changed);
                Prop_ConfigurationFIles = dialog.FileName;
                InitializeSymbols(dialog.FileName);
            }
        }

        /// <summary>
        /// Runs on a watcher thread, which is why the reload is marshalled with Dispatcher.Invoke.
        /// Paths are compared case-insensitively through ToLower.
        /// </summary>
        private void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            // One save can raise several Changed events, so events within five seconds of the last
            // handled one are dropped.
            if ((DateTime.Now - dateFileChanged).TotalSeconds < 5)
                return;

            if (targetConfigProperties.Prop_ConfigurationFIles == null)
                return;

            if (e.FullPath.ToLower() == targetConfigProperties.Prop_ConfigurationFIles.ToLower())
            {
                try
                {
                    // Reads a field named isProgramExecuting by reflection and skips the reload
                    // while it is true. If the field is missing or not a bool, the catch returns
                    // and nothing reloads.
                    if ((bool)targetConfigProperties.GetType().GetField("isProgramExecuting").GetValue(targetConfigProperties))
                        return;
                }
                catch { return; }

                // ReloadScript is called by reflection on the watcher thread. Symbols are
                // reinitialized only when it returns true.
                if (((bool?)targetConfigProperties.GetType().GetMethod("ReloadScript").Invoke(targetConfigProperties, null)) == true)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        InitializeSymbols(e.FullPath);
                    }));
                }
                // Only reached for the configuration file itself, so a skipped event or a write to
                // another file in the directory does not restart the five-second window.
                dateFileChanged = DateTime.Now;
            }
        }

        #endregion



        public string Prop_ConfigurationFIles
        {
            get { return targetConfigProperties.Prop_ConfigurationFIles; }
            set { targetConfigProperties.Prop_ConfigurationFIles = value; }
        }

        public ObservableCollection<Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig.Models.SymbolToSendToTarget> Prop_SymbolsInFiles
        {
            get { return targetConfigProperties.Prop_SymbolsInFiles; }
            set { targetConfigProperties.Prop_SymbolsInFiles = value; }
        }

        private ITargetConfigProperties targetConfigProperties;

        /// <summary>
        /// Loading is delegated to the wrapped object. It fills the Prop_SymbolsInFiles collection
        /// this view reads.
        /// </summary>
        public void InitializeSymbols(string filePath)
        {
            targetConfigProperties.InitializeSymbols(filePath);
        }

    }
}
