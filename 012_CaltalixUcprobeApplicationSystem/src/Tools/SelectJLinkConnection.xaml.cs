using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

using Caltalix.Ucprobe.Infrastructure.Resources;

using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Target.JLink;
using Caltalix.Ucprobe.Common.Settings.Target;

using Caltalix.Ucprobe.ApplicationSystem.Application;

namespace Caltalix.Ucprobe.ApplicationSystem.Tools
{    
    public partial class SelectJLinkConnection : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// DataContext is set to this window so that the grid's Processes and SelectedProcess
        /// bindings resolve; InitProperties must run after InitializeComponent because it touches
        /// named controls.
        /// </summary>
        public SelectJLinkConnection(AppSystem appSystem)
        {
            this.InitializeComponent();

            this.ApplicationSystem = appSystem;

            this.DataContext = this;

            this.InitProperties();
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. This 
        /// method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Gets or sets whether an exception is thrown
        /// when an invalid property name is passed to the VerifyPropertyName method.
        /// The default value is false.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; set; }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler temp = PropertyChanged;
            if (temp != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                temp(this, e);
            }
        }

        #endregion // INotifyPropertyChanged Members

        AppSystem ApplicationSystem { get; set; }

        public List<RelatedProcess> Processes { get; set; }
        public RelatedProcess SelectedProcess { get; set; }

        /// <summary>
        /// With no processes, the settings box is forced on and locked and Select is disabled, so
        /// the saved DLL folder cannot be cleared. Processes must not be null, or Count throws.
        /// </summary>
        private void InitProperties()
        {
            this.Processes = JLinkSelectorModel.GetRelatedProcesses();
            if (Processes.Count > 0)
            {
                SelectedProcess = Processes[0];
                this.grdProcesses.SelectedItem = SelectedProcess;
                this.btnSelect.IsEnabled = true;
                this.chkSettings.IsChecked = false;
                this.chkSettings.IsEnabled = true;
            }
            else {
                this.SelectedProcess = null;
                this.grdProcesses.SelectedItem = null;
                this.btnSelect.IsEnabled = false;
                this.chkSettings.IsChecked = true;
                this.chkSettings.IsEnabled = false;
            }
            // The list and selection are replaced without change events, so both are raised here
            // to refresh the bindings.
            OnPropertyChanged("Processes");
            OnPropertyChanged("SelectedProcess");
        }

        #region Cancel

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion Cancel

        #region Select

        /// <summary>
        /// The settings are only overwritten when the user unticked "keep current", a process is
        /// chosen and the active interface is J-Link; in every case the window closes.
        /// </summary>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            if (this.chkSettings.IsChecked == false && this.SelectedProcess != null && ApplicationSystem.SettingsDispatcher.CommSettings.SelectedInterface.GetSettingsType() == SettingsType.SeggerJLinkSettings)
            {
                SeggerJLinkSettings jLinkSettings = ApplicationSystem.SettingsDispatcher.CommSettings.SelectedInterface as SeggerJLinkSettings;
                if (jLinkSettings != null)
                {
                    jLinkSettings.DllFolder = this.SelectedProcess.DLLPath;
                    this.ApplicationSystem.SettingsDispatcher.PerformSavingProcess();
                }
            }

            this.Close();
        }

        #endregion Select

        #region Refresh

        /// <summary>
        /// The wait cursor is only reset when the interface is J-Link; for any other interface it
        /// stays Wait.
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;

            SeggerJLinkSettings jLinkSettings = ApplicationSystem.SettingsDispatcher.CommSettings.SelectedInterface as SeggerJLinkSettings;
            if (jLinkSettings != null)
            {
               JLinkSelectorModel.InitVariables(jLinkSettings.DllFolder);
                InitProperties();
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        #endregion Refresh
    }
}
