/*
 * Holds one event flag group as a bindable grid row: raw target-memory bytes for the name, the
 * flag bits and the flag type are stored through change-checking setters, and read-only properties
 * decode them into display text whenever they are read. The Name and Flags setters notify their
 * formatted counterparts only when the new bytes differ from the stored ones, so a refresh that
 * reads identical memory leaves the view untouched. Visibility is not derived automatically: the
 * owner assigns OSFlagType with OSFlagTypeType and OSFlagTypeSize, then calls
 * SetVisibilityVariable. The symbol address is shown with four or eight hex digits depending on
 * the pointer size passed to the constructor.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common
{
    /// <summary>
    /// The debugger display shows visibility and index, which is enough to tell rows apart when
    /// inspecting a list of them.
    /// </summary>
    [DebuggerDisplay("IsRowVisible={IsRowVisible}, ItemNum={ItemNum}")]
    public sealed class OS2_KA_EventFlag_Row : ViewModelBase
    {
        #region CONSTRUCTORS

        /// <summary>
        /// The pointer size picks the hex width of SymbolMemoryAddress, and the flag width decides
        /// how many bytes Flags must hold before anything is shown; rows start visible and without
        /// a configured name.
        /// </summary>
        public OS2_KA_EventFlag_Row(int osPtrSizeValue, int osFlagWidth)
        {
            OSPtrSize = osPtrSizeValue;
            OSFlagWidth = osFlagWidth;
            IsNameConfigured = false;
            IsRowVisible = true;
        }

        #endregion CONSTRUCTORS

        #region FIELDS

        private byte[] _name;
        private byte[] _flags;
        private byte[] _osFlagType;
        private long _memoryAddress;

        #endregion FIELDS

        #region PROPERTIES

        #region INDEX ROW

        public int ItemNum { get; set; }

        #endregion INDEX ROW

        #region NAME

        public byte[] Name
        {
            get { return _name; }
            set
            {
                // The first assignment always notifies; later ones compare byte contents, so
                // reassigning an equal copy read from memory causes no redraw.
                if (_name == null)
                {
                    _name = value;
                    OnPropertyChanged("NameFormattedValue");
                }
                else
                {
                    if (_name.SequenceEqual(value) == false)
                    {
                        _name = value;
                        OnPropertyChanged("NameFormattedValue");
                    }
                }
            }
        }

        public string NameType { get; set; }

        public int NameSize { get; set; }

        /// <summary>
        /// Empty while no name bytes are stored; otherwise the name is decoded again on every read.
        /// </summary>
        public string NameFormattedValue
        {
            get
            {
                return Name == null ? string.Empty : GetNameFormattedValue();
            }
        }

        #endregion NAME

        #region FLAGS

        public byte[] Flags
        {
            get { return _flags; }
            set
            {
                if (_flags == null)
                {
                    _flags = value;
                    OnPropertyChanged("FlagsFormattedValue");
                }
                else
                {
                    if (_flags.SequenceEqual(value) == false)
                    {
                        _flags = value;
                        OnPropertyChanged("FlagsFormattedValue");
                    }
                }
            }
        }

        public string FlagsType { get; set; }

        public int FlagsSize { get; set; }

        /// <summary>
        /// Empty until Flags is set; otherwise binary text whose layout depends on OSFlagWidth.
        /// </summary>
        public string FlagsFormattedValue
        {
            get
            {
                return Flags == null ? string.Empty : GetFlagsFormattedValue();
            }
        }

        #endregion FLAGS

        #region OS_FLAG_TYPE

        public byte[] OSFlagType
        {
            get { return _osFlagType; }
            set
            {
                // Unlike Name and Flags, storing new flag-type bytes raises no notification and
                // does not touch IsRowVisible, so SetVisibilityVariable has to be called
                // afterwards.
                if (_osFlagType == null)
                {
                    _osFlagType = value;
                }
                else
                {
                    if (_osFlagType.SequenceEqual(value) == false)
                    {
                        _osFlagType = value;
                    }
                }
            }
        }

        public string OSFlagTypeType { get; set; }

        public int OSFlagTypeSize { get; set; }

        /// <summary>
        /// Decoded flag type as an integer, 0 when no bytes are stored or decoding fails.
        /// </summary>
        public int OSFlagTypeFormattedValue
        {
            get
            {
                return OSFlagType == null ? 0 : GetOSFlagTypeFormattedValue();
            }
        }

        #endregion OS_FLAG_TYPE

        #region SYMBOL

        public int OSPtrSize { get; set; }

        public int OSFlagWidth { get; set; }

        public bool IsNameConfigured { get; set; }

        public bool IsRowVisible { get; set; }

        /// <summary>
        /// Formats MemoryAddress as hex: with OSPtrSize equal to
        /// OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes, 0x1A2 becomes "0x01A2", otherwise
        /// "0x000001A2". X4 and X8 set only a minimum digit count, so a wider value still prints in
        /// full.
        /// </summary>
        public string SymbolMemoryAddress
        {
            get
            {
                string res;

                if (OSPtrSize == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                {
                    res = "0x" + MemoryAddress.ToString("X4");
                }
                else
                {
                    res = "0x" + MemoryAddress.ToString("X8");
                }

                return res;
            }
        }

        public long MemoryAddress
        {
            get { return _memoryAddress; }
            set
            {
                // A new address notifies SymbolMemoryAddress, the text the view shows, rather than
                // MemoryAddress itself.
                if (_memoryAddress != value)
                {
                    _memoryAddress = value;
                    OnPropertyChanged("SymbolMemoryAddress");
                }
            }
        }

        #endregion SYMBOL

        #endregion PROPERTIES

        #region METHODS

        /// <summary>
        /// Hides the row when the decoded flag type is 0, which also covers a missing type name,
        /// missing bytes or text that does not parse; any other number makes it visible.
        /// </summary>
        internal void SetVisibilityVariable()
        {
            var osFlagType = GetOSFlagTypeFormattedValue();
            IsRowVisible = osFlagType != 0;
        }

        private string GetNameFormattedValue()
        {
            var name = CommonTools.ByteToString(Name, NameSize);
            // A decoded name of exactly "?" is replaced with a fixed label so the row never shows
            // a bare question mark.
            if (name.Equals("?"))
            {
                name = "Unnamed Event Flag";
            }
            return name;
        }

        /// <summary>
        /// Dispatches on the configured flag width; any width other than 1, 2 or 4 yields empty
        /// text.
        /// </summary>
        private string GetFlagsFormattedValue()
        {
            switch (OSFlagWidth)
            {
                case 1:
                    return GetFlagsFor1ByteValue();

                case 2:
                    return GetFlagsFor2BytesValue();

                case 4:
                    return GetFlagsFor4BytesValue();

                default:
                    return string.Empty;
            }
        }

        private string GetFlagsFor4BytesValue()
        {
            if (Flags != null)
            {
                // A byte count that differs from OSFlagWidth yields empty text rather than a
                // partial group.
                if (Flags.Length == OSFlagWidth)
                {
                    byte flagsByte1 = Flags[0];
                    byte flagsByte2 = Flags[1];
                    byte flagsByte3 = Flags[2];
                    byte flagsByte4 = Flags[3];

                    string strFlagsByte1 = PadNibble(flagsByte1);
                    string strFlagsByte2 = PadNibble(flagsByte2);
                    string strFlagsByte3 = PadNibble(flagsByte3);
                    string strFlagsByte4 = PadNibble(flagsByte4);

                    // Bytes appear in array order joined by " : ", e.g. {0x01, 0x00, 0x80, 0xFF}
                    // gives "0000 0001 : 0000 0000 : 1000 0000 : 1111 1111".
                    string strFlags = strFlagsByte1 + " : " + strFlagsByte2 + " : " + strFlagsByte3 + " : " + strFlagsByte4;
                    return strFlags;
                }

                return string.Empty;
            }

            return string.Empty;
        }

        private string GetFlagsFor2BytesValue()
        {
            if (Flags != null)
            {
                if (Flags.Length == OSFlagWidth)
                {
                    byte flagsByte1 = Flags[0];
                    byte flagsByte2 = Flags[1];

                    string strFlagsByte1 = PadNibble(flagsByte1);
                    string strFlagsByte2 = PadNibble(flagsByte2);

                    // Two bytes {0x0F, 0xA0} give "0000 1111 : 1010 0000".
                    string strFlags = strFlagsByte1 + " : " + strFlagsByte2;
                    return strFlags;
                }

                return string.Empty;
            }

            return string.Empty;
        }

        private string GetFlagsFor1ByteValue()
        {
            if (Flags != null)
            {
                if (Flags.Length == OSFlagWidth)
                {
                    string strFlags = PadNibble(Flags[0]);
                    return strFlags;
                }

                return string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Renders a byte as eight binary digits in two groups of four. The binary string is parsed
        /// as a decimal integer so the custom format can pad it: 5 becomes "101", then the number
        /// 101, then "0000 0101". The largest byte, "11111111", still fits in an int.
        /// </summary>
        private static string PadNibble(byte b)
        {
            var bText = Convert.ToString(b, 2);
            return int.Parse(bText).ToString("0000 0000");
        }

        /// <summary>
        /// Decodes the flag-type bytes with Definitions.GetFormattedValue using the declared type
        /// and size, then parses the result's text as an invariant-culture integer; a missing type
        /// name, missing bytes or unparseable text all give 0.
        /// </summary>
        private int GetOSFlagTypeFormattedValue()
        {
            if (OSFlagTypeType != null && OSFlagType != null)
            {
                object objOSFlagType = Definitions.GetFormattedValue(OSFlagTypeType, OSFlagTypeSize, OSFlagType);
                int downloadStatus;
                if (!int.TryParse(objOSFlagType.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out downloadStatus))
                {
                    downloadStatus = 0;
                }

                return downloadStatus;
            }

            return 0;
        }
        #endregion METHODS
    }
}
