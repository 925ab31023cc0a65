/*
 * Holds one memory partition as a bindable grid row: raw bytes for the name, free-block count,
 * total-block count, block size and start address, plus computed percentages, block counts and
 * meter colours. Each byte setter notifies, only when contents differ, the derived properties that
 * read those bytes, so the view re-queries them. The percentage getters are not pure: reading them
 * recomputes and assigns ColorAvailable and ColorUsed, which in turn notify the view. Counts are
 * decoded on every read through Definitions.GetFormattedValue and fall back to 0 when bytes are
 * missing or the text does not parse. The owner calls SetVisibilityVariable to hide rows whose
 * start address decodes to zero.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using System.Globalization;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common
{
    /// <summary>
    /// The debugger display shows visibility and index for quick inspection of row lists.
    /// </summary>
    [DebuggerDisplay("IsRowVisible={IsRowVisible}, ItemNum={ItemNum}")]
    public class OS2_KA_MemPartition_Row : ViewModelBase
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Rows start visible; only SetVisibilityVariable with decodable address bytes can hide
        /// them. The pointer size is used both as the decode size for MemAddress and to pick the
        /// hex width of addresses.
        /// </summary>
        public OS2_KA_MemPartition_Row(int osPtrSizeValue)
        {
            OSPtrSize = osPtrSizeValue;
            IsNameConfigured = false;
            IsRowVisible = true;
        }        

        #endregion CONSTRUCTORS

        #region FIELDS

        private byte[] _name;
        private byte[] _nFree;
        private byte[] _nBlks;
        private byte[] _blkSize;
        private byte[] _memAddr;
        private long _memoryAddress;
        /// <summary>
        /// Meter colours are stored here by the percentage getters rather than computed in their
        /// own getters.
        /// </summary>
        private Color _colorAvailable;
        private Color _colorUsed;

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

        public string NameFormattedValue
        {
            get
            {
                return Name == null ? string.Empty : GetNameFormattedValue();
            }
        }

        #endregion NAME

        #region N_FREE

        public byte[] NFree
        {
            get { return _nFree; }
            set
            {
                // Free blocks feed both percentages and the available and used counts, so all four
                // are notified; BlksMax does not read NFree.
                if (_nFree == null)
                {
                    _nFree = value;
                    OnPropertyChanged("AvailablePercentage");
                    OnPropertyChanged("UsedPercentage");
                    OnPropertyChanged("BlksAvailable");
                    OnPropertyChanged("BlksUsed");
                }
                else
                {
                    if (_nFree.SequenceEqual(value) == false)
                    {
                        _nFree = value;
                        OnPropertyChanged("AvailablePercentage");
                        OnPropertyChanged("UsedPercentage");
                        OnPropertyChanged("BlksAvailable");
                        OnPropertyChanged("BlksUsed");
                    }
                }
            }
        }

        public string NFreeType { get; set; }

        public int NFreeSize { get; set; }

        #endregion N_FREE

        #region N_BLKS

        public byte[] NBlks
        {
            get { return _nBlks; }
            set
            {
                // Total blocks feed both percentages, the used count and BlksMax; BlksAvailable
                // reads only NFree, so it is not notified here.
                if (_nBlks == null)
                {
                    _nBlks = value;
                    OnPropertyChanged("AvailablePercentage");
                    OnPropertyChanged("UsedPercentage");
                    OnPropertyChanged("BlksUsed");
                    OnPropertyChanged("BlksMax");
                }
                else
                {
                    if (_nBlks.SequenceEqual(value) == false)
                    {
                        _nBlks = value;
                        OnPropertyChanged("AvailablePercentage");
                        OnPropertyChanged("UsedPercentage");
                        OnPropertyChanged("BlksUsed");
                        OnPropertyChanged("BlksMax");
                    }
                }
            }
        }

        public string NBlksType { get; set; }

        public int NBlksSize { get; set; }

        #endregion N_BLKS

        #region BLK_SIZE

        public byte[] BlkSize
        {
            get { return _blkSize; }
            set
            {
                // BlkSizeFormattedValue is the only property that reads these bytes.
                if (_blkSize == null)
                {
                    _blkSize = value;
                    OnPropertyChanged("BlkSizeFormattedValue");
                }
                else
                {
                    if (_blkSize.SequenceEqual(value) == false)
                    {
                        _blkSize = value;
                        OnPropertyChanged("BlkSizeFormattedValue");
                    }
                }
            }
        }

        public string BlkSizeType { get; set; }

        public int BlkSizeSize { get; set; }

        #endregion BLK_SIZE

        #region ADDR

        public byte[] MemAddress
        {
            get { return _memAddr; }
            set
            {
                // Only StartAddressFormattedValue is notified; IsRowVisible is not recomputed
                // until SetVisibilityVariable runs.
                if (_memAddr == null)
                {
                    _memAddr = value;
                    OnPropertyChanged("StartAddressFormattedValue");
                }
                else
                {
                    if (_memAddr.SequenceEqual(value) == false)
                    {
                        _memAddr = value;
                        OnPropertyChanged("StartAddressFormattedValue");
                    }
                }
            }
        }

        public string MemAddressType { get; set; }

        public int MemAddressSize { get; set; }

        #endregion ADDR

        /// <summary>
        /// Reading this also updates ColorAvailable, so the colour is only as current as the last
        /// read of this percentage.
        /// </summary>
        public double AvailablePercentage
        {
            get { return AvailablePercentageFormattedValue(); }
        }

        /// <summary>
        /// Reading this also updates ColorUsed, in the same way as AvailablePercentage updates its
        /// colour.
        /// </summary>
        public double UsedPercentage
        {
            get { return UsedPercentageFormattedValue(); }
        }

        public int BlksAvailable
        {
            get { return BlksAvailableFormattedValue(); }
        }

        /// <summary>
        /// Total minus free with no clamping, e.g. 10 blocks with 4 free gives 6.
        /// </summary>
        public int BlksUsed
        {
            get { return BlksUsedFormattedValue(); }
        }

        public int BlksMax
        {
            get { return BlksMaxFormattedValue(); }
        }

        /// <summary>
        /// Decoded block size, 0 when unset or unparseable.
        /// </summary>
        public int BlkSizeFormattedValue
        {
            get { return GetBlkSizeFormattedValue(); }
        }

        public string StartAddressFormattedValue
        {
            get { return GetStartAddressFormattedValue(); }
        }

        #region SYMBOL

        public long MemoryAddress
        {
            get { return _memoryAddress; }
            set
            {
                if (_memoryAddress != value)
                {
                    _memoryAddress = value;
                    OnPropertyChanged("SymbolMemoryAddress");
                }
            }
        }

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

        public int OSPtrSize { get; set; }

        public bool IsNameConfigured { get; set; }

        public bool IsRowVisible { get; set; }
        

        #endregion SYMBOL

        #region METER COLOR

        /// <summary>
        /// The setter notifies on every assignment, even of the same colour, so every percentage
        /// read that reaches a colour branch sends a notification.
        /// </summary>
        public Color ColorAvailable
        {
            get { return _colorAvailable; }
            set
            {
                _colorAvailable = value;
                OnPropertyChanged("ColorAvailable");
            }
        }

        public Color ColorUsed
        {
            get { return _colorUsed; }
            set
            {
                _colorUsed = value;
                OnPropertyChanged("ColorUsed");
            }
        } 

        #endregion

        #endregion PROPERTIES

        #region METHODS

        /// <summary>
        /// Decodes MemAddress using OSPtrSize as the size, not MemAddressSize. A zero or
        /// unparseable address hides the row and any other value shows it. When the type name or
        /// the bytes are missing, IsRowVisible keeps its previous value, which is true for a new
        /// row.
        /// </summary>
        internal void SetVisibilityVariable()
        {
            if (MemAddressType != null && MemAddress != null)
            {
                object objValue = Definitions.GetFormattedValue(MemAddressType, OSPtrSize, MemAddress);
                long parsedValue;
                if (long.TryParse(objValue.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out parsedValue))
                {
                    if (parsedValue == 0)
                    {
                        IsRowVisible = false;
                    }
                    else
                    {
                        IsRowVisible = true;
                    }
                }
                else
                {
                    IsRowVisible = false;
                }
            }
        }

        private string GetNameFormattedValue()
        {
            var name = CommonTools.ByteToString(Name, NameSize);
            // A decoded name of exactly "?" is shown as a fixed label instead.
            if (name.Equals("?"))
            {
                name = "Unnamed Memory Partition";
            }
            return name;
        }

        #endregion METHODS

        #region PRIVATE METHODS - FORMATTED VALUES

        /// <summary>
        /// Free share of total blocks; with no total blocks the result is 0 and ColorAvailable
        /// keeps its previous value.
        /// </summary>
        private double AvailablePercentageFormattedValue()
        {
            double res = 0;
            int nFree = GetNFreeValue();
            int nBlks = GetNBlksValue();

            if (nBlks != 0)
            {
                // The integer division truncates before the result becomes a double: 3 free of 8
                // gives 300 / 8 = 37, not 37.5, which is green.
                res = (100 * nFree) / nBlks;

                // Free space colours mirror the used meter: 10 or less is red, above 30 is green,
                // and anything in between is yellow.
                if (res <= 10)
                {
                    ColorAvailable = Definitions.RedSolidColor;
                }
                else if (res > 30)
                {
                    ColorAvailable = Definitions.GreenSolidColor;
                }
                else
                {
                    ColorAvailable = Definitions.YellowSolidColor;
                }
            }            

            return res;
        }

        /// <summary>
        /// Used share of total blocks with the same truncation and the same zero-total rule; below
        /// 70 is green, 90 and above is red, anything between is yellow.
        /// </summary>
        private double UsedPercentageFormattedValue()
        {
            double res = 0;
            int nFree = GetNFreeValue();
            int nBlks = GetNBlksValue();

            if (nBlks != 0)
            {
                // For 3 free of 8 this is 500 / 8 = 62, so together with the available 37 the two
                // shares can add up to less than 100; 1 free of 8 gives 87, which is yellow.
                res = (100 * (nBlks - nFree)) / nBlks;

                if (res < 70)
                {
                    ColorUsed = Definitions.GreenSolidColor;
                }
                else if (res >= 90)
                {
                    ColorUsed = Definitions.RedSolidColor;
                }
                else
                {
                    ColorUsed = Definitions.YellowSolidColor;
                }
            }            

            return res;
        }

        private int BlksAvailableFormattedValue()
        {
            return GetNFreeValue();
        }

        private int BlksUsedFormattedValue()
        {
            int nFree = GetNFreeValue();
            int nBlks = GetNBlksValue();

            return nBlks - nFree;
        }

        private int BlksMaxFormattedValue()
        {
            return GetNBlksValue();
        }
        
        private int GetBlkSizeFormattedValue()
        {
            return GetNBlkSizeValue();
        }

        /// <summary>
        /// Decodes with OSPtrSize rather than MemAddressSize, as SetVisibilityVariable does, and
        /// applies the SymbolMemoryAddress width rule, e.g. 0x8000 with the 2-byte pointer size
        /// gives "0x8000". Missing type name or bytes also give empty text.
        /// </summary>
        private string GetStartAddressFormattedValue()
        {
            if (MemAddressType != null && MemAddress != null)
            {
                object objTick = Definitions.GetFormattedValue(MemAddressType, OSPtrSize, MemAddress);
                long parsedValue;
                // The address must fit in a long to be shown; one that does not parse shows as an
                // empty string.
                if (long.TryParse(objTick.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out parsedValue))
                {
                    string res;

                    if (OSPtrSize == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                    {
                        res = "0x" + parsedValue.ToString("X4");
                    }
                    else
                    {
                        res = "0x" + parsedValue.ToString("X8");
                    }

                    return res;
                }

                return string.Empty;
            }

            return string.Empty;
        }
        #endregion PRIVATE METHODS - FORMATTED VALUES

        #region PRIVATE METHODS

        /// <summary>
        /// The three decoders share one pattern: null bytes give 0, otherwise
        /// Definitions.GetFormattedValue decodes the bytes by declared type and size and the text
        /// is parsed as an invariant-culture int, with 0 on failure.
        /// </summary>
        private int GetNFreeValue()
        {
            if (NFree != null)
            {
                object objNFree = Definitions.GetFormattedValue(NFreeType, NFreeSize, NFree);
                int nFree;
                if (!int.TryParse(objNFree.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out nFree))
                {
                    nFree = 0;
                }

                return nFree;
            }

            return 0;
        }

        /// <summary>
        /// A result of 0 makes both percentages return 0 and leaves the colours unchanged.
        /// </summary>
        private int GetNBlksValue()
        {
            if (NBlks != null)
            {
                object objNBlks = Definitions.GetFormattedValue(NBlksType, NBlksSize, NBlks);
                int nBlks;
                if (!int.TryParse(objNBlks.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out nBlks))
                {
                    nBlks = 0;
                }

                return nBlks;
            }

            return 0;
        }

        private int GetNBlkSizeValue()
        {
            if (BlkSize != null)
            {
                object objBlkSize = Definitions.GetFormattedValue(BlkSizeType, BlkSizeSize, BlkSize);
                int blkSize;
                if (!int.TryParse(objBlkSize.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out blkSize))
                {
                    blkSize = 0;
                }

                return blkSize;
            }

            return 0;
        }
        #endregion PRIVATE METHODS
    }
}
