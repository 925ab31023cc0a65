/*
 * Dialog that lets the user pick one file from a three-level tree of CDF_Element items: a root
 * element, a folder inside it and a file inside that folder. The window is its own DataContext, so
 * the XAML binds to Tree_Structure and the three Selected_ properties. Changing a higher level
 * moves the lower levels to their first children and raises PropertyChanged for all three. When OK
 * is pressed on an Archive entry, its path and name are copied into SelectedFile and
 * SelectedFile_Name for the caller to read after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.IO;
using Caltalix.Ucprobe.Common.SymbolFileParser.Common.File.CDF;

namespace Caltalix.Ucprobe.Common.SymbolFileParser.View
{
    /// <summary>
    /// Interaction logic for CFD_Selector_Window.xaml
    /// </summary>
    public partial class CFD_Selector_Window : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Current choice at each level. The helpers below fill the folder and the file with the
        /// first child of the level above.
        /// </summary>
        private CDF_Element _selected_File;
        private CDF_Element _selected_Folder;
        private CDF_Element _selected_RootElement;

        /// <summary>
        /// tree_Structure must not be null, since Any() is called on it; an empty tree leaves all
        /// three selections null.
        /// </summary>
        public CFD_Selector_Window(ICollection<CDF_Element> tree_Structure)
        {
            InitializeComponent();

            this.DataContext = this;
            this.Tree_Structure = tree_Structure;

            if (Tree_Structure.Any())
            {
                SetSelected_Items_Initial();
            }

            this.OnPropertyChanged("Tree_Structure");
        }

        private void SetSelected_Items_Initial()
        {
            //the default to show
            _selected_RootElement = Tree_Structure.FirstOrDefault();

            if (_selected_RootElement != null && _selected_RootElement.Children.Any())
            {
                _selected_Folder = _selected_RootElement.Children.FirstOrDefault();
                if (_selected_Folder != null && _selected_Folder.Children.Any())
                {
                    _selected_File = _selected_Folder.Children.FirstOrDefault();
                }
            }
        }

        private void SetSelected_Items_FromRoot()
        {
            if (_selected_RootElement != null && _selected_RootElement.Children.Any())
            {
                _selected_Folder = _selected_RootElement.Children.FirstOrDefault();
                if (_selected_Folder != null && _selected_Folder.Children.Any())
                {
                    _selected_File = _selected_Folder.Children.FirstOrDefault();
                }
            }
        }

        private void SetSelected_Items_FromFolder()
        {
            if (_selected_Folder != null && _selected_Folder.Children.Any())
            {
                _selected_File = _selected_Folder.Children.FirstOrDefault();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public string SelectedFile { get; set; }
        public string SelectedFile_Name { get; set; }
        private bool ThrowOnInvalidPropertyName { get; set; }
        public ICollection<CDF_Element> Tree_Structure { get; set; }

        public CDF_Element Selected_File
        {
            get { return this._selected_File; }
            set
            {
                // Null and unchanged values are ignored, so a cleared list selection does not wipe
                // the chosen file.
                if (_selected_File != value && value != null)
                {
                    this._selected_File = value;
                    this.OnPropertyChanged("Selected_File");
                    this.OnPropertyChanged("Selected_Folder");
                    this.OnPropertyChanged("Selected_RootElement");
                }
            }
        }

        public CDF_Element Selected_Folder
        {
            get { return this._selected_Folder; }
            set
            {
                if (_selected_Folder != value && value != null)
                {
                    this._selected_Folder = value;
                    // Picking a folder moves the file selection to that folder's first child; if
                    // the folder is empty, the previous file stays selected.
                    this.SetSelected_Items_FromFolder();

                    this.OnPropertyChanged("Selected_Folder");
                    this.OnPropertyChanged("Selected_RootElement");
                    this.OnPropertyChanged("Selected_File");
                }
            }
        }

        public CDF_Element Selected_RootElement
        {
            get { return this._selected_RootElement; }
            set
            {
                // This checks the current root instead of comparing values. Nothing is assigned
                // while no initial root exists, as with an empty tree, and assigning the same root
                // again still resets folder and file.
                if (_selected_RootElement != null && value != null)
                {
                    this._selected_RootElement = value;
                    // If the new root has no children, folder and file keep their earlier values.
                    this.SetSelected_Items_FromRoot();
                    this.SetSelected_Items_FromFolder();
                    this.OnPropertyChanged("Selected_RootElement");
                    this.OnPropertyChanged("Selected_Folder");
                    this.OnPropertyChanged("Selected_File");
                }
            }
        }

        private void lst_Root_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the item selected through binding visible in its list.
            if (lst_Root.SelectedItem != null)
                lst_Root.ScrollIntoView(lst_Root.SelectedItem);
        }

        private void lst_Folders_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lst_Folders.SelectedItem != null)
                lst_Folders.ScrollIntoView(lst_Folders.SelectedItem);
        }

        private void lst_Items_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lst_Items.SelectedItem != null)
                lst_Items.ScrollIntoView(lst_Items.SelectedItem);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Only an entry whose Element_Type is FileAttributes.Archive is accepted as a file;
            // any other entry ends the dialog as if cancelled.
            if (Selected_File != null && Selected_File.Element_Type == FileAttributes.Archive)
            {
                this.SelectedFile = this.Selected_File.Path;
                this.SelectedFile_Name = this.Selected_File.Name;
                // WPF only allows DialogResult to be set on a window opened with ShowDialog and
                // throws InvalidOperationException otherwise.
                this.DialogResult = true;
            }
            else
            {
                this.DialogResult = false;
                this.SelectedFile = string.Empty;
                this.SelectedFile_Name = string.Empty;
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Clears the outputs so a caller does not read a stale selection after cancelling.
            this.DialogResult = false;
            this.SelectedFile = string.Empty;
            this.SelectedFile_Name = string.Empty;
            this.Close();
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from builds without the DEBUG symbol.
        /// The check looks the name up among the window's properties via TypeDescriptor and throws
        /// only when ThrowOnInvalidPropertyName is true.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                var msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }
    }
}
