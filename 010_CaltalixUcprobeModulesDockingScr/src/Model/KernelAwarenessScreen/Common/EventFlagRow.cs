/*
 * Holds the raw target-memory bytes for one event-flag row and exposes display values decoded from
 * them. Each byte-array setter compares old and new contents element by element and, on a change,
 * raises a notification for the matching formatted property. Those formatted properties decode on
 * every read, using the companion Type and Size properties. Type and Size raise no notifications
 * of their own, so callers should set them before the bytes; otherwise a bound view may show a
 * value decoded with stale settings. Flags works differently: it notifies under its own names and
 * has no formatted property.
 */
using System;
using System.Globalization;
using System.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common
{
    public class EventFlagRow : ViewModelBase
    {
        /// <summary>
        /// Backing stores for the column properties. Byte arrays are kept as handed in, and changes
        /// are detected by content rather than by reference.
        /// </summary>
        int itemNum;
        byte[] name;
        byte[] timeStamp;
        byte[] pendListEntries;
        byte[] hptWaiting;
        private byte[] _flags;
        private string _flags_Type;
        private int _flags_Size;

        #region Item number column information
        /// <summary>
        /// Only ItemNumFormattedValue is notified, so bindings to ItemNum itself are not told of a
        /// change. Setting the same number raises nothing.
        /// </summary>
        public int ItemNum
        {
            get { return itemNum; }
            set
            {
                if (itemNum != value)
                {
                    itemNum = value;
                    OnPropertyChanged("ItemNumFormattedValue");
                }
            }
        }

        public int ItemNumFormattedValue
        {
            get { return GetItemNumFormattedValue(); }
        }

        int GetItemNumFormattedValue()
        {
            return ItemNum;
        }
        #endregion

        #region Name column information
        public byte[] Name
        {
            get
            {
                return name;
            }
            set
            {
                // When nothing is stored yet, any value, even null, is taken and notified.
                // Replacing a stored name with null is handled explicitly by the null test below,
                // so it also notifies.
                if (name == null)
                {
                    name = value;
                    OnPropertyChanged("NameFormattedValue");
                }
                else
                {
                    if (value == null || !(name.SequenceEqual(value)))
                    {
                        name = value;
                        OnPropertyChanged("NameFormattedValue");
                    }
                }
            }
        }

        public String NameFormattedValue
        {
            get
            {
                // A null name shows as an empty string instead of being passed to the decoder.
                if (Name != null)
                {
                    return GetNameFormattedValue();
                }

                return String.Empty;
            }

        }

        String GetNameFormattedValue()
        {
            // NameSize bounds how many bytes are turned into text, so it must be set to match the
            // target field.
            return CommonTools.ByteToString(Name, NameSize);
        }

        public String NameType
        {
            get;
            set;
        }

        public int NameSize
        {
            get;
            set;
        }
        #endregion

        #region Flags column information
        public byte[] Flags
        {
            get
            {
                return _flags;
            }
            set
            {
                // Only a stored array is compared. The first assignment always notifies, as does
                // any later array whose contents differ, such as a different length.
                if (_flags != null)
                {
                    if (_flags.SequenceEqual(value))
                    {
                        return;
                    }
                }
                _flags = value;
                OnPropertyChanged("Flags");
            }
        }


        public string FlagsType
        {
            get { return _flags_Type; }
            set
            {
                // While no type is stored, or the stored one is empty, every assignment notifies,
                // even when it repeats an empty string. After that, only an unequal string
                // notifies.
                if (string.IsNullOrEmpty(_flags_Type))
                {
                    _flags_Type = value;
                    OnPropertyChanged("FlagsType");
                }
                else
                {
                    if (!_flags_Type.Equals(value))
                    {
                        _flags_Type = value;
                        OnPropertyChanged("FlagsType");
                    }
                }
            }
        }

        /// <summary>
        /// A plain value compare: setting the same size twice raises nothing.
        /// </summary>
        public int FlagsSize
        {
            get { return _flags_Size; }
            set
            {
                if (_flags_Size != value)
                {
                    _flags_Size = value;
                    OnPropertyChanged("FlagsSize");
                }
            }
        }
        #endregion

        #region Timestamp column information
        public byte[] TimeStamp
        {
            get
            {
                return timeStamp;
            }
            set
            {
                // The first assignment always notifies. After that, only contents that differ
                // element by element replace the array.
                if (timeStamp == null)
                {
                    timeStamp = value;
                    OnPropertyChanged("TimeStampFormattedValue");
                }
                else
                {
                    if (!(timeStamp.SequenceEqual(value)))
                    {
                        timeStamp = value;
                        OnPropertyChanged("TimeStampFormattedValue");
                    }
                }
            }
        }

        public String TimeStampType
        {
            get;
            set;
        }

        public int TimeStampSize
        {
            get;
            set;
        }

        public uint TimeStampFormattedValue
        {
            get
            {
                // A null timestamp reads as 0, which looks the same as a decoded zero.
                if (TimeStamp != null)
                {
                    return GetTimeStampFormattedValue();
                }

                return default(uint);
            }
        }

        uint GetTimeStampFormattedValue()
        {
            var timestampvalue = default(uint);
            // The decoded value is turned into text and parsed back. NumberStyles.None accepts
            // only bare digits, so "1234" gives 1234, while "-5", " 12" or "0x1F" fail to parse.
            // TryParse then leaves timestampvalue at 0, and 0 is returned.
            uint.TryParse(Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetFormattedValue(TimeStampType, TimeStampSize, TimeStamp).ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out timestampvalue);
            return timestampvalue;
        }
        #endregion

        #region PendListEntries column information
        public byte[] PendListEntries
        {
            get
            {
                return pendListEntries;
            }
            set
            {
                if (pendListEntries == null)
                {
                    pendListEntries = value;
                    OnPropertyChanged("PendListEntriesFormattedValue");

                }
                else
                {
                    if (!(pendListEntries.SequenceEqual(value)))
                    {
                        pendListEntries = value;
                        OnPropertyChanged("PendListEntriesFormattedValue");
                    }
                }
            }
        }

        public String PendListEntriesType
        {
            get;
            set;
        }

        public int PendListEntriesSize
        {
            get;
            set;
        }

        public int PendListEntriesFormattedValue
        {
            get
            {
                if (PendListEntries != null)
                {
                    return GetPendListEntriesFormattedValue();
                }

                return default(int);
            }
        }

        int GetPendListEntriesFormattedValue()
        {
            var pendListEntriesOSEventPtrValue = default(int);
            // This uses the same text round trip as the timestamp, but parses into a signed int.
            // Digits beyond int.MaxValue, such as "3000000000", fail and give 0.
            int.TryParse(Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetFormattedValue(PendListEntriesType, PendListEntriesSize, PendListEntries).ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out pendListEntriesOSEventPtrValue);
            return pendListEntriesOSEventPtrValue;
        }

        #endregion

        #region HPT Waiting column information
        public byte[] HPTWaiting
        {
            get
            {
                return hptWaiting;
            }
            set
            {
                // The change test follows the same pattern as TimeStamp: the first set notifies,
                // and later sets notify only on different contents.
                if ( hptWaiting == null)
                {
                    hptWaiting = value;
                    OnPropertyChanged("HPTWaitingFormattedValue");
                }
                else
                {
                    if (!(hptWaiting.SequenceEqual(value)))
                    {
                        hptWaiting = value;
                        OnPropertyChanged("HPTWaitingFormattedValue");
                    }
                }
            }
        }

        public String HPTWaitingType
        {
            get;
            set;
        }

        public int HPTWaitingSize
        {
            get;
            set;
        }

        public String HPTWaitingFormattedValue
        {
            get
            {
                if (HPTWaiting != null)
                {
                    return GetHPTWaitingFormattedValue();
                }

                return String.Empty;
            }

        }

        String GetHPTWaitingFormattedValue()
        {
            // The bytes are shown as text bounded by HPTWaitingSize, exactly as for the name
            // column.
            return CommonTools.ByteToString(HPTWaiting, HPTWaitingSize);
        }

        #endregion
    }
}
