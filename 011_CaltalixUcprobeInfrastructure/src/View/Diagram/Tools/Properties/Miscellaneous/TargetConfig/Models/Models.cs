/*
 * View models for the target configuration list. TargetConfigLine holds one parsed line: a symbol
 * path, the value text and a comment. SymbolToSendToTarget wraps such a line with the resolved
 * ProbeSymbol, byte buffers, data type, status and a place in a parent/children tree. Stored
 * setters raise PropertyChanged under their own names. The computed display properties are not
 * notified, except GroupName, which Group also raises. An entry is a group node exactly when
 * Children is non-null, and a node shows no address, no type text and no images.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig.Models
{
    using Caltalix.Ucprobe.Common.Dialogs.Resources;
    using Caltalix.Ucprobe.Symbols.Common.Definition;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using LanguageResources = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;

    /// <summary>
    /// This models holds the informations about writing symbols in the target while starting
    /// it is placed here because it is only used for drawing
    /// </summary>
    [DebuggerDisplay("SymFullPath = {SymFullPath} | ValueToWrite={ValueToWrite} | Comment={Comment}")]
    public class TargetConfigLine : INotifyPropertyChanged
    {
        private string symFullPath;
        private string valueToWrite;
        private string comment;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        public string SymFullPath
        {
            get { return symFullPath; }
            set
            {
                symFullPath = value;
                OnPropertyChanged("SymFullPath");
            }
        }

        public string ValueToWrite
        {
            get { return valueToWrite; }
            set
            {
                valueToWrite = value;
                OnPropertyChanged("ValueToWrite");
            }
        }

        public string Comment
        {
            get { return comment; }
            set
            {
                comment = value;
                OnPropertyChanged("Comment");
            }
        }

    }

    public class SymbolToSendToTarget : INotifyPropertyChanged
    {
        private ProbeSymbol targetSymbol;
        private TargetConfigLine parsedSymbol;
        private byte[] dataToWrite;
        private byte[] dataRead;
        private CfgDataType dataToWriteType;
        private ParsedSymbolStatus status;
        private string group;
        private bool? isRead;
        /// <summary>
        /// A plain public field, so changing it raises no notification. IsPause and WriteReadImg
        /// read it directly.
        /// </summary>
        public bool isPause = false;

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        public ProbeSymbol TargetSymbol
        {
            get { return targetSymbol; }
            set
            {
                targetSymbol = value;
                OnPropertyChanged("TargetSymbol");
            }
        }

        public TargetConfigLine ParsedSymbol
        {
            get { return parsedSymbol; }
            set
            {
                parsedSymbol = value;
                OnPropertyChanged("ParsedSymbol");
            }
        }

        public byte[] DataToWrite
        {
            get { return dataToWrite; }
            set
            {
                dataToWrite = value;
                OnPropertyChanged("DataToWrite");
            }
        }

        /// <summary>
        /// Reads a property named MemoryAddressInHex by reflection on the symbol's runtime type, so
        /// the symbol must expose it. Nodes return an empty string, and entries without a resolved
        /// symbol return "N/A".
        /// </summary>
        public string MemAddress
        {
            get
            {
                if (IsNode)
                    return string.Empty;

                if (TargetSymbol != null)
                    return TargetSymbol.GetType().GetProperty("MemoryAddressInHex").GetValue(TargetSymbol, null).ToString();
                else
                    return "N/A";
            }
        }

        public byte[] DataRead
        {
            get { return dataRead; }
            set
            {
                dataRead = value;
                OnPropertyChanged("DataRead");
            }
        }

        public CfgDataType DataToWriteType
        {
            get { return dataToWriteType; }
            set
            {
                dataToWriteType = value;
                OnPropertyChanged("DataToWriteType");
            }
        }

        public ParsedSymbolStatus Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Nodes hide the status image and leaf entries show it.
        /// </summary>
        public Visibility StatusImageVisibility
        {
            get
            {
                if (IsNode)
                    return Visibility.Hidden;
                else
                    return Visibility.Visible;
            }
        }



        /// <summary>
        /// N_A is displayed as "N/A". Every other type is displayed by its enum name, and nodes get
        /// an empty string.
        /// </summary>
        public string DisplayDataToWriteType
        {
            get
            {
                if (IsNode)
                    return "";

                if (DataToWriteType != CfgDataType.N_A)
                    return DataToWriteType.ToString();
                else
                    return "N/A";
            }
        }

        #region NodeToDisplay

        /// <summary>
        /// Having a Children collection, even an empty one, is what marks an entry as a group node.
        /// </summary>
        public bool IsNode
        {
            get
            {
                return Children != null;
            }
        }

        #endregion

        public string Group
        {
            get { return group; }
            set
            {
                group = value;
                OnPropertyChanged("Group");
                // GroupName is derived from Group, so it is notified together with it.
                OnPropertyChanged("GroupName");
            }
        }

        /// <summary>
        /// Shows only the last path segment of Group, so "a\\b.cfg" gives "b.cfg". A null or empty
        /// Group gives an empty string.
        /// </summary>
        public string GroupName
        {
            get
            {
                if (string.IsNullOrEmpty(Group)) return string.Empty;; 
                return Path.GetFileName(Group);
            }
        }

        /// <summary>
        /// Parent and Children link entries into the tree that IsNode and the display properties
        /// depend on.
        /// </summary>
        public SymbolToSendToTarget Parent { get; set; }

        public ObservableCollection<SymbolToSendToTarget> Children { get; set; }


        public bool? IsRead
        {
            get { return isRead; }
            set
            {
                isRead = value;
                OnPropertyChanged("IsRead");
            }
        }

        /// <summary>
        /// Write is the inverse of IsRead, and an unknown IsRead (null) stays null. Nothing
        /// notifies when IsRead changes.
        /// </summary>
        public bool? IsWrite
        {
            get 
            {
                if (IsRead == null)
                    return null;
                if (IsRead == null)
                    return null;
                return !(bool)IsRead;
            }
        }

        /// <summary>
        /// Converts the isPause field into a Visibility for the pause indicator.
        /// </summary>
        public Visibility IsPause
        {
            get
            {
                if (isPause == true)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Checks cases in a fixed order: a node gets none, then an "Abort" path, then pause or a
        /// "Sleep" path, then write, then read. A "Sleep" line with IsRead false therefore shows
        /// the wait image, not the write image. IsRead null falls through to no image.
        /// </summary>
        public ImageSource WriteReadImg
        {
            get 
            {
                ImageSource currentImage = null;
                if (IsNode)
                {
                    currentImage = null;
                }
                    // abort && abort.Write
                else if (ParsedSymbol != null && ParsedSymbol.SymFullPath == "Abort")
                {
                    currentImage = ResourceLocator.GetBitmapSource(LanguageResources.Controls_TargetConfig_Abort);
                }
                // write/read Sleep
                else if (isPause ||
                    ParsedSymbol != null && ParsedSymbol.SymFullPath == "Sleep")
                {
                    currentImage = ResourceLocator.GetBitmapSource(LanguageResources.Controls_TargetConfig_Wait);
                }
                else if (IsWrite == true)
                {
                    currentImage = ResourceLocator.GetBitmapSource(LanguageResources.Controls_TargetConfig_Write);
                }
                else if (isRead == true)
                {
                    currentImage = ResourceLocator.GetBitmapSource(LanguageResources.Controls_TargetConfig_Read);
                }
                else
                {
                    currentImage = null;
                }
                return currentImage;
            }
        }
        
    }

}
