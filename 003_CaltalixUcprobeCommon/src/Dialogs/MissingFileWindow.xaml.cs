/*
 * Shows a dialog that helps pick a replacement for a file that is no longer at its recorded path.
 * The full constructor stores the paths. When the workspace path names an existing file, it lists
 * the files in that file's folder that share the missing file's extension, and preselects one
 * whose name matches exactly. The window binds to itself, and SelectedFileToOpen carries the
 * chosen path, set by that preselection, by a list selection or by the Browse button's file
 * dialog. Continue and Cancel set Result to Yes or No and close, so callers read Result and
 * SelectedFileToOpen after the window closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Caltalix.Ucprobe.Common.Definitions;

namespace Caltalix.Ucprobe.Common.Dialogs {
    /// <summary>
    /// Interaction logic for MissingFileWindow.xaml
    /// </summary>
    public partial class MissingFileWindow : System.Windows.Window, INotifyPropertyChanged {

        #region Class FileInFolder
        /// <summary>
        /// One row of the folder listing, filled from a FileInfo: the file's name, last write time
        /// and full path.
        /// </summary>
        public class FileInFolder {
            public string Name { get; set; }
            public DateTime DateModified { get; set; }
            public string Path { get; set; }
        }
        #endregion

        #region Fields
        private FileInFolder _selectedFile;
        /// <summary>
        /// Path the caller should open. It may differ from SelectedFile after a Browse, and it is
        /// empty when there is neither a list selection nor a dialog choice.
        /// </summary>
        private string _selectedFileToOpen;
        #endregion

        #region Constructor
        /// <summary>
        /// This form leaves FilesInFolder and every path property null, because it does not call
        /// InitMissingWindow.
        /// </summary>
        public MissingFileWindow() {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// DataContext is set before the properties are assigned, and these auto-properties raise
        /// no change events, so the bindings only see the values once InitMissingWindow announces
        /// them at its end.
        /// </summary>
        public MissingFileWindow(string originalFilePath, string workspacePath, string filePathFound, bool isSymbolFile) {
            InitializeComponent();
            DataContext = this;
            OriginalFilePath = originalFilePath;
            WorkspacePath = workspacePath;
            FilePathFound = filePathFound;
            // Name only: for example "C:\proj\app.elf" gives "app.elf".
            OriginalFileName = Path.GetFileName(OriginalFilePath);
            IsSymbolFile = isSymbolFile;
            InitMissingWindow();
        }
        #endregion

        #region Properties


        #region Events (PropertyChanged)
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Result Property:    Result
        /// <summary>
        /// Stays at its default until Continue or Cancel is clicked; closing the window any other
        /// way leaves it unchanged.
        /// </summary>
        public ConfirmWindow.WindowResult Result { get; set; }
        #endregion

        #region SelectedFileToOpen

        public string SelectedFileToOpen {
            get {
                return _selectedFileToOpen;
            }
            set {
                _selectedFileToOpen = value;
                OnPropertyChanged("SelectedFileToOpen");
            }
        }


        #endregion

        #region OriginalFileName Property:    OriginalFileName
        public string OriginalFileName { get; set; }
        #endregion

        #region OriginalFilePath Property:    OriginalFilePath
        public string OriginalFilePath { get; set; }
        #endregion

        #region WorkspacePath Property:    WorkspacePath
        public string WorkspacePath { get; set; }
        #endregion

        #region FilePathFound Property:    FilePathFound
        public string FilePathFound { get; set; }
        #endregion

        #region CurrentFileExtension Property:    CurrentFileExtension
        /// <summary>
        /// Extension without its dot, or "*" when the missing file has none; it builds both the
        /// folder search pattern and the dialog filter.
        /// </summary>
        private string CurrentFileExtension { get; set; }
        #endregion

        #region CurrentFilterForFileDialog Property:    CurrentFilterForFileDialog
        private string CurrentFilterForFileDialog { get; set; }
        #endregion

        #region IsSymbolFile Property:    IsSymbolFile
        /// <summary>
        /// When true, the dialog filter offers the ELF file type's extensions instead of the
        /// missing file's own, while the folder listing still uses the missing file's extension.
        /// </summary>
        private bool IsSymbolFile { get; set; }

        #endregion

        #region FilesInFolder Property:    FilesInFolder
        public ObservableCollection<FileInFolder> FilesInFolder { get; set; }
        #endregion

        #region SelectedFile Property
        /// <summary>
        /// Setting a row also copies its path into SelectedFileToOpen, which raises the change
        /// event for that property; no event is raised for SelectedFile itself here.
        /// </summary>
        public FileInFolder SelectedFile {
            get {
                return _selectedFile;
            }
            set {
                _selectedFile = value;
                SelectedFileToOpen = _selectedFile.Path;
            }
        }

        #endregion

        #region ThrowOnInvalidPropertyName
        private bool ThrowOnInvalidPropertyName { get; set; }
        #endregion
        #endregion

        #region Methods
        #region Private

        private void InitMissingWindow() {
            FilesInFolder = new ObservableCollection<FileInFolder>();
            // With an empty original path the list stays empty and no change events are raised.
            if (string.Empty.Equals(OriginalFilePath) == true) {
                return;
            }

            string originalExtension = Path.GetExtension(OriginalFilePath);

            if (!string.IsNullOrEmpty(originalExtension)) {
                // Strips the leading dot, so ".elf" becomes "elf"; a path without an extension
                // gives "*", which later makes the search pattern "*.*".
                CurrentFileExtension = originalExtension.Remove(0, 1);
            } else {
                CurrentFileExtension = "*";
            }

            // Only an existing workspace file leads to the filter setup and the listing.
            // WorkspacePath is then replaced by its folder, which also becomes the Browse dialog's
            // start folder. Otherwise CurrentFilterForFileDialog stays null and the list stays
            // empty.
            if (File.Exists(WorkspacePath) == true) {
                WorkspacePath = Path.GetDirectoryName(WorkspacePath);
                if (string.IsNullOrEmpty(CurrentFileExtension)) {

                    string[] fileExtensions = { "*.*" };

                    if (!IsSymbolFile) {
                        CurrentFilterForFileDialog = FileExtensions.CreateFilterForExtensions(fileExtensions, FileExtensions.GetDescription(FileExtensions.FileType.None));
                    } else {
                        string[] elfFileExtensions = FileExtensions.GetFileExtensions(FileExtensions.FileType.ELF_File);
                        CurrentFilterForFileDialog = FileExtensions.CreateFilterForExtensions(elfFileExtensions, FileExtensions.GetDescription(FileExtensions.FileType.ELF_File));
                    }

                } else {
                    string[] fileExtensions = { CurrentFileExtension };
                    if (!IsSymbolFile) {
                        CurrentFilterForFileDialog = FileExtensions.CreateFilterForExtensions(fileExtensions, FileExtensions.GetDescription(FileExtensions.FileType.None));
                    } else {
                        string[] elfFileExtensions = FileExtensions.GetFileExtensions(FileExtensions.FileType.ELF_File);
                        CurrentFilterForFileDialog = FileExtensions.CreateFilterForExtensions(elfFileExtensions, FileExtensions.GetDescription(FileExtensions.FileType.ELF_File));
                    }
                }

                if (WorkspacePath != null && CurrentFileExtension != null) {
                    string originalFileName = Path.GetFileName(OriginalFilePath);
                    // For example, extension "elf" searches "*.elf" in the top folder only;
                    // subfolders are not searched.
                    foreach (string fullFileName in Directory.GetFiles(WorkspacePath, "*." + CurrentFileExtension)) {
                        FileInfo fileinfo = new FileInfo(fullFileName);
                        FileInFolder fileInFolder = new FileInFolder {
                            DateModified = fileinfo.LastWriteTime,
                            Name = fileinfo.Name,
                            Path = fullFileName
                        };
                        FilesInFolder.Add(fileInFolder);
                        // Compares the file name alone and is case-sensitive, so "App.elf" does
                        // not preselect for a missing "app.elf".
                        if (fileInFolder.Name.Equals(originalFileName)) {
                            SelectedFile = fileInFolder;
                        }
                    }
                }
            }
            // The bound properties were assigned without events, so all of them are announced
            // together here for the bindings to read.
            RaiseOnPropertyChangedOnBindedProperties();
        }

        private void RaiseOnPropertyChangedOnBindedProperties() {
            OnPropertyChanged("FilesInFolder");
            OnPropertyChanged("OriginalFilePath");
            OnPropertyChanged("WorkspacePath");
            OnPropertyChanged("FilePathFound");
            OnPropertyChanged("SelectedFile");

        }
        #endregion

        #region Private Event Handlers

        private void btnBrowse_Click(object sender, System.Windows.RoutedEventArgs e) {
            OpenFileDialog dlg = new OpenFileDialog {
                Filter = CurrentFilterForFileDialog,
                InitialDirectory = WorkspacePath,
                Title = "Select File ...",
                FileName = string.Empty,
                Multiselect = false,

            };

            // ShowDialog blocks until the dialog closes and returns true only when the user
            // confirmed a file.
            bool? result = dlg.ShowDialog();
            if (result == true) {
                SelectedFileToOpen = dlg.FileName;
            } else {
                // A cancelled dialog resets the choice to the list selection, or to empty when
                // nothing is selected, and so discards any earlier browsed path.
                if (SelectedFile != null) {
                    SelectedFileToOpen = SelectedFile.Path;
                } else {
                    SelectedFileToOpen = string.Empty;
                }
            }
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e) {
            Result = ConfirmWindow.WindowResult.No;
            Close();
        }

        private void btnContinue_Click(object sender, System.Windows.RoutedEventArgs e) {
            Result = ConfirmWindow.WindowResult.Yes;
            Close();
        }
        #endregion

        #endregion

        #region Support Methods

        #region Binding Support Methods (OnPropertyChanged)

        private void OnPropertyChanged(string propertyName) {
            // Skipped when nothing has subscribed, such as before the bindings attach.
            if (PropertyChanged != null) {
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// The Conditional attribute drops calls to this method from builds where DEBUG is not
        /// defined. The check looks the name up through TypeDescriptor and throws only when
        /// ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG"), DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName) {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null) {
                string msg = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName) {
                    throw new Exception(msg);
                }
            }
        }

        #endregion


        #endregion
    }
}
