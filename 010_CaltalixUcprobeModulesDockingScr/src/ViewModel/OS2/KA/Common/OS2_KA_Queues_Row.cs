/*
 * Holds one message queue as a bindable grid row: name, count, event pointer and event type arrive
 * as raw target-memory bytes and are decoded on read, while entries, size, next message and
 * waiting-task text are assigned already formatted from outside. Setters notify only when the
 * stored value actually changes, comparing byte contents, numbers or strings. Assigning
 * OSEventType reruns SetRowVisibility, which shows the row only for event type 2, so
 * OSEventTypeType and OSEventTypeSize must be set first. QueueMemoryAddressToLook and
 * TaskMemoryAddressToLook are stored for searches and are not read here.
 */
using System;
using System.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using System.Globalization;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common.Interfaces;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common
{
    public class OS2_KA_Queues_Row : ViewModelBase, IMsgQueueSearchable, ITaskSearchable
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Seeding the externally filled values with 0 or empty text means a later assignment of
        /// the same value raises no notification. IsRowVisible is left false until OSEventType is
        /// assigned.
        /// </summary>
        public OS2_KA_Queues_Row(int osPtrSizeValue)
        {
            OSPtrSize = osPtrSizeValue;
            IsNameConfigured = false;
            TaskWaitingValue = string.Empty;
            EntriesFormattedValue = 0;
            SizeFormattedValue = 0;
            NextMsgFormattedValue = string.Empty;
        }
        #endregion CONSTRUCTORS

        #region FIELDS

        private byte[] _name;
        private byte[] _count;
        private byte[] _osEventType;
        private long _memoryAddress;
        private String _taskWaitingValue;
        private byte[] _osEventPtr;
        private UInt64 _entriesFormattedValue;
        private UInt64 _sizeFormattedValue;
        private String _nextMsgFormattedValue;

        #endregion FIELDS

        #region PROPERTIES

        #region TASK SEARCH HELPER
        /// <summary>
        /// An address stored for task searches; nothing in this class reads it.
        /// </summary>
        public long TaskMemoryAddressToLook { get; set; }
        #endregion TASK SEARCH HELPER

        #region INDEX ROW

        public int ItemNum { get; set; }

        #endregion INDEX ROW

        #region SYMBOL

        /// <summary>
        /// Protected, so outside code can fix the pointer size only through the constructor.
        /// </summary>
        protected int OSPtrSize { get; set; }

        public bool IsRowVisible { get; set; }

        #endregion SYMBOL

        #region NAME

        public byte[] Name
        {
            get { return _name; }
            set
            {
                // The first assignment always notifies; later ones compare contents, so re-reading
                // identical memory causes no redraw.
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

        public bool IsNameConfigured { get; set; }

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

        #region COUNT

        public byte[] Count
        {
            get { return _count; }
            set
            {
                if (_count == null)
                {
                    _count = value;
                    OnPropertyChanged("CountFormattedValue");
                }
                else
                {
                    if (_count.SequenceEqual(value) == false)
                    {
                        _count = value;
                        OnPropertyChanged("CountFormattedValue");
                    }
                }
            }
        }

        public string CountType { get; set; }

        public int CountSize { get; set; }

        /// <summary>
        /// Decoded entry count, 0 when no bytes are set or the decoded text is not an integer.
        /// </summary>
        public int CountFormattedValue
        {
            get
            {
                return Count == null ? 0 : GetCountFormattedValue();
            }
        }

        #endregion COUNT

        #region OS_EVENT_PTR

        public byte[] OSEventPtr
        {
            get { return _osEventPtr; }
            set
            {
                if (_osEventPtr == null)
                {
                    _osEventPtr = value;
                    OnPropertyChanged("OSEventPtrFormattedValue");
                }
                else
                {
                    if (_osEventPtr.SequenceEqual(value) == false)
                    {
                        _osEventPtr = value;
                        OnPropertyChanged("OSEventPtrFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// Empty when no pointer bytes are stored or the pointer decodes to zero.
        /// </summary>
        public string OSEventPtrFormattedValue
        {
            get
            {
                return OSEventPtr == null ? string.Empty : GetOSEventPtrFormattedValue();
            }
        }

        public string OSEventPtrType { get; set; }

        public int OSEventPtrSize { get; set; }

        #endregion OS_EVENT_PTR

        #region OS_EVENT_TYPE

        public byte[] OSEventType
        {
            get { return _osEventType; }
            set
            {
                // Only new byte contents rerun SetRowVisibility; equal bytes leave visibility and
                // EventTypeNumber as they were, even if the type name or size changed meanwhile.
                if (_osEventType == null)
                {
                    _osEventType = value;
                    SetRowVisibility();
                }
                else
                {
                    if (_osEventType.SequenceEqual(value) == false)
                    {
                        _osEventType = value;
                        SetRowVisibility();
                    }
                }
            }
        }

        /// <summary>
        /// Last decoded event type, written by SetRowVisibility and kept when type information is
        /// missing.
        /// </summary>
        public int EventTypeNumber { get; set; }

        public int OSEventTypeSize { get; set; }

        public string OSEventTypeType { get; set; }

        #endregion OS_EVENT_TYPE

        #region TASK WAITING

        public String TaskWaitingValue
        {
            get { return _taskWaitingValue; }
            set
            {
                // String equality, so the same text again sends no notification.
                if (_taskWaitingValue == null)
                {
                    _taskWaitingValue = value;
                    OnPropertyChanged("TaskWaitingValue");
                }
                else
                {
                    if (_taskWaitingValue.Equals(value) == false)
                    {
                        _taskWaitingValue = value;
                        OnPropertyChanged("TaskWaitingValue");
                    }
                }
            }
        }
        #endregion TASK WAITING

        #region ENTRIES

        /// <summary>
        /// Assigned from outside as an unsigned 64-bit number; notification only on a different
        /// value.
        /// </summary>
        public UInt64 EntriesFormattedValue
        {
            get { return _entriesFormattedValue; }
            set
            {
                if (_entriesFormattedValue != value)
                {
                    _entriesFormattedValue = value;
                    OnPropertyChanged("EntriesFormattedValue");
                }
            }
        }

        #endregion ENTRIES

        #region SIZE
        /// <summary>
        /// Assigned from outside like EntriesFormattedValue, with the same change check.
        /// </summary>
        public UInt64 SizeFormattedValue
        {
            get { return _sizeFormattedValue; }
            set
            {
                if (_sizeFormattedValue != value)
                {
                    _sizeFormattedValue = value;
                    OnPropertyChanged("SizeFormattedValue");
                }
            }
        }
        #endregion SIZE

        #region NEXT MSG

        public String NextMsgFormattedValue
        {
            get { return _nextMsgFormattedValue; }
            set
            {
                // Compared by string equality after the first assignment, so repeating the same
                // text stays silent.
                if (_nextMsgFormattedValue == null)
                {
                    _nextMsgFormattedValue = value;
                    OnPropertyChanged("NextMsgFormattedValue");
                }
                else
                {
                    if (_nextMsgFormattedValue.Equals(value) == false)
                    {
                        _nextMsgFormattedValue = value;
                        OnPropertyChanged("NextMsgFormattedValue");
                    }
                }
            }
        }
        #endregion NEXT MSG

        #region MSG QUEUE SEARCH HELPER
        /// <summary>
        /// An unsigned 32-bit address stored for message queue searches, narrower than the long
        /// task address; nothing here reads it.
        /// </summary>
        public uint QueueMemoryAddressToLook { get; set; }
        #endregion MSG QUEUE SEARCH HELPER

        /// <summary>
        /// Hex form of MemoryAddress with at least four digits for the 2-byte pointer size and
        /// eight otherwise.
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
                if (_memoryAddress != value)
                {
                    _memoryAddress = value;
                    OnPropertyChanged("SymbolMemoryAddress");
                }
            }
        }
        #endregion PROPERTIES

        #region PRIVATE METHODS - FORMATTED VALUES

        private string GetNameFormattedValue()
        {
            var name = CommonTools.ByteToString(Name, NameSize);
            // A decoded name of exactly "?" is shown as a fixed label instead.
            if (name.Equals("?"))
            {
                name = "Unnamed Queue";
            }
            return name;
        }

        /// <summary>
        /// Definitions.GetFormattedValue decodes the bytes by CountType and CountSize; the text is
        /// parsed invariantly with 0 as the fallback.
        /// </summary>
        private int GetCountFormattedValue()
        {
            object objCount = Definitions.GetFormattedValue(CountType, CountSize, Count);
            int count;
            if (!int.TryParse(objCount.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out count))
            {
                count = 0;
            }
            return count;
        }

        private string GetOSEventPtrFormattedValue()
        {
            object objOSEventPtr = Definitions.GetFormattedValue(OSEventPtrType, OSEventPtrSize, OSEventPtr);
            uint ptr;
            // Parsed as an unsigned 32-bit value, so unparseable or out-of-range text is treated
            // like a zero pointer and shows as empty text.
            if (!uint.TryParse(objOSEventPtr.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out ptr))
            {
                ptr = 0;
            }
            if (ptr == 0)
            {
                return string.Empty;
            }
            else
            {
                string res;

                // The width follows the pointer size, so 0x1F00 prints as "0x1F00" with the 2-byte
                // size and "0x00001F00" otherwise.
                if (OSPtrSize == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                {
                    res = "0x" + ptr.ToString("X4");
                }
                else
                {
                    res = "0x" + ptr.ToString("X8");
                }

                return res;
            }
        }
        #endregion PRIVATE METHODS - FORMATTED VALUES

        #region PRIVATE METHODS - ASSIGNMENT

        /// <summary>
        /// Shows the row only when the decoded event type is 2. Missing bytes, a size of 0 or no
        /// type name hide it and leave EventTypeNumber unchanged; unparseable text is stored as 0
        /// and also hides it.
        /// </summary>
        private void SetRowVisibility()
        {
            var res = false;

            if (OSEventType != null && OSEventTypeSize > 0 && string.IsNullOrEmpty(OSEventTypeType) == false)
            {
                object objOSEventType = Definitions.GetFormattedValue(OSEventTypeType, OSEventTypeSize, OSEventType);
                int flagFlags;
                if (!int.TryParse(objOSEventType.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out flagFlags))
                {
                    flagFlags = 0;
                }
                if (flagFlags == 2)
                {
                    res = true;
                }
                EventTypeNumber = flagFlags;
            }

            IsRowVisible = res;
        }
        #endregion PRIVATE METHODS - ASSIGNMENT
    }
}
