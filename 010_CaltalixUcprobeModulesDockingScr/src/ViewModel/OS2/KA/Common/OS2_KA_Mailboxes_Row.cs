/*
 * Holds one mailbox as a bindable grid row built from raw target-memory bytes for the name,
 * message count, event pointer and event type. Byte-array setters notify their decoded
 * counterparts only when contents change, and the decoded values are recomputed on each read.
 * Assigning OSEventType also recomputes IsRowVisible and EventTypeNumber, so OSEventTypeType and
 * OSEventTypeSize have to be set before it. TaskMemoryAddressToLook and TaskWaitingValue are
 * stored for task search and the waiting-task column but are not computed here.
 */
using System;
using System.Globalization;
using System.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common.Interfaces;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common
{
    public class OS2_KA_Mailboxes_Row : ViewModelBase, ITaskSearchable
    {
        #region CONSTRUCTORS

        /// <summary>
        /// The pointer size picks the hex width of SymbolMemoryAddress. IsRowVisible is not set
        /// here, so it stays false until an OSEventType assignment runs SetRowVisibility;
        /// TaskWaitingValue starts empty so later assignments are compared against a string.
        /// </summary>
        public OS2_KA_Mailboxes_Row(int osPtrSizeValue)
        {
            OSPtrSize = osPtrSizeValue;
            IsNameConfigured = false;
            TaskWaitingValue = string.Empty;
        }

        #endregion CONSTRUCTORS

        #region FIELDS

        private byte[] _name;
        private byte[] _count;
        private byte[] _osEventType;
        private long _memoryAddress;
        private string _taskWaitingValue;
        private byte[] _osEventPtr;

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
        /// Decoded message count, 0 when no bytes are set or the decoded text is not an integer.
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
                // Only an assignment that stores new bytes reruns SetRowVisibility; assigning
                // equal bytes leaves visibility and EventTypeNumber as they were, even if the type
                // name or size changed in between.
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
        /// Last decoded event type, written by SetRowVisibility and left unchanged when type
        /// information is missing.
        /// </summary>
        public int EventTypeNumber { get; set; }

        public int OSEventTypeSize { get; set; }

        public string OSEventTypeType { get; set; }

        #endregion OS_EVENT_TYPE

        #region TASK WAITING

        public string TaskWaitingValue
        {
            get { return _taskWaitingValue; }
            set
            {
                // Compares with string equality, so setting the same text again raises no
                // notification.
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

        #region SYMBOL

        /// <summary>
        /// Hex form of MemoryAddress with at least four digits for the 2-byte pointer size and
        /// eight otherwise, e.g. 0x1000 gives "0x1000" or "0x00001000".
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

        #endregion SYMBOL

        #endregion PROPERTIES

        #region PRIVATE METHODS - FORMATTED VALUES

        private string GetNameFormattedValue()
        {
            var name = CommonTools.ByteToString(Name, NameSize);
            // A decoded name of exactly "?" is shown as a fixed label instead.
            if (name.Equals("?"))
            {
                name = "Unnamed Mailbox";
            }
            return name;
        }

        private int GetCountFormattedValue()
        {
            // Definitions.GetFormattedValue decodes the bytes by CountType and CountSize; its text
            // is parsed invariantly, falling back to 0.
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
            // The pointer is parsed as an unsigned 32-bit value, so decoded text that does not
            // parse or falls outside that range counts as 0 and shows nothing.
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
                // Always at least eight hex digits here, whatever OSPtrSize is, e.g. 0x2000A0
                // gives "0x002000A0".
                return "0x" + ptr.ToString("X8");
            }
        }

        #endregion PRIVATE METHODS - FORMATTED VALUES

        #region PRIVATE METHODS - ASSIGNMENT

        /// <summary>
        /// Shows the row only when the decoded event type is 1; missing bytes, a size of 0 or no
        /// type name hide it and leave EventTypeNumber untouched. Unparseable text becomes 0, which
        /// both hides the row and is stored in EventTypeNumber.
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
                if (flagFlags == 1)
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
