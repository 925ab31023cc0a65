using System;
using System.Globalization;
using System.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common.Interfaces;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common
{
    /// <summary>
    /// Row model for one mutex in the kernel view. Raw byte arrays read from target memory are
    /// stored as they come, and the formatted properties decode them on each read.
    /// </summary>
    public class OS2_KA_Mutex_Row : ViewModelBase, ITaskSearchable
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OS2_KA_Mutex_Row" /> class.
        /// </summary>
        /// <param name="osPtrSizeValue">The size of the OS pointer.</param>
        public OS2_KA_Mutex_Row(int osPtrSizeValue)
        {
            OSPtrSize = osPtrSizeValue;

            IsNameConfigured = false;

            // Starting with an empty string lets the later Equals comparison work without a null
            // check.
            TaskWaitingValue = string.Empty;
        }
        #endregion

        #region Propeties

        /// <summary>
        /// Gets or sets the task memory address to look.
        /// </summary>
        /// <value>The task memory address to look.</value>
        public long TaskMemoryAddressToLook { get; set; }

        /// <summary>
        /// Gets or sets the item num.
        /// </summary>
        /// <value>The item num.</value>
        public int ItemNum { get; set; }

        /// <summary>
        /// Gets or sets the size of the OS pointer.
        /// </summary>
        /// <value>The size of the OS pointer.</value>
        protected int OSPtrSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is row visible.
        /// </summary>
        /// <value><c>true</c> if this instance is row visible; otherwise, <c>false</c>.</value>
        public bool IsRowVisible { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public byte[] Name
        {
            get { return _name; }
            set
            {
                // The first assignment always stores the value and notifies. Later ones notify
                // only when the bytes differ, so re-reading unchanged memory does not refresh the
                // binding. SequenceEqual throws if a later value is null.
                if (_name == null)
                {
                    _name = value;
                    OnPropertyChanged("NameFormattedValue");
                }
                else
                {
                    if (!_name.SequenceEqual(value))
                    {
                        _name = value;
                        OnPropertyChanged("NameFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is name configured.
        /// </summary>
        /// <value><c>true</c> if this instance is name configured; otherwise, <c>false</c>.</value>
        public bool IsNameConfigured { get; set; }

        /// <summary>
        /// Gets or sets the type of the name.
        /// </summary>
        /// <value>The type of the name.</value>
        public string NameType { get; set; }

        /// <summary>
        /// Gets or sets the size of the name.
        /// </summary>
        /// <value>The size of the name.</value>
        public int NameSize { get; set; }

        /// <summary>
        /// Gets the name formatted value.
        /// </summary>
        /// <value>The name formatted value.</value>
        public string NameFormattedValue
        {
            get
            {
                if (Name == null)
                {
                    return string.Empty;
                }
                return GetNameFormattedValue();
            }

        }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        /// <value>The count.</value>
        public byte[] Count
        {
            get { return _count; }
            set
            {
                if (_count == null)
                {
                    _count = value;
                    // Count is only shown through the priority-owner text, so that is the property
                    // notified here. Nothing raises a change for CountFormattedValue.
                    OnPropertyChanged("PIPOwnerFormattedValue");
                }
                else
                {
                    if (!_count.SequenceEqual(value))
                    {
                        _count = value;
                        OnPropertyChanged("PIPOwnerFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the count.
        /// </summary>
        /// <value>The type of the count.</value>
        public string CountType { get; set; }

        /// <summary>
        /// Gets or sets the size of the count.
        /// </summary>
        /// <value>The size of the count.</value>
        public int CountSize { get; set; }

        /// <summary>
        /// Gets the count formatted value.
        /// </summary>
        /// <value>The count formatted value.</value>
        public int CountFormattedValue
        {
            get
            {
                if (Count == null)
                {
                    return 0;
                }
                return GetCountFormattedValue();
            }
        }

        /// <summary>
        /// Gets or sets the OS event PTR.
        /// </summary>
        /// <value>The OS event PTR.</value>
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
                    if (!_osEventPtr.SequenceEqual(value))
                    {
                        _osEventPtr = value;
                        OnPropertyChanged("OSEventPtrFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the OS event PTR formatted value.
        /// </summary>
        /// <value>The OS event PTR formatted value.</value>
        public string OSEventPtrFormattedValue
        {
            get
            {
                if (OSEventPtr == null)
                {
                    return string.Empty;
                }
                return GetOSEventPtrFormattedValue();
            }
        }

        /// <summary>
        /// Gets or sets the type of the OS event PTR.
        /// </summary>
        /// <value>The type of the OS event PTR.</value>
        public string OSEventPtrType { get; set; }

        /// <summary>
        /// Gets or sets the size of the OS event PTR.
        /// </summary>
        /// <value>The size of the OS event PTR.</value>
        public int OSEventPtrSize { get; set; }

        /// <summary>
        /// Gets or sets the type of the OS event.
        /// </summary>
        /// <value>The type of the OS event.</value>
        public byte[] OSEventType
        {
            get { return _osEventType; }
            set
            {
                if (_osEventType == null)
                {
                    _osEventType = value;
                    // Each change of the event type bytes recomputes IsRowVisible and
                    // EventTypeNumber. IsRowVisible raises no change notification itself.
                    SetRowVisibility();
                }
                else
                {
                    if (!_osEventType.SequenceEqual(value))
                    {
                        _osEventType = value;
                        SetRowVisibility();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the event type number.
        /// </summary>
        /// <value>The event type number.</value>
        public int EventTypeNumber { get; set; }

        /// <summary>
        /// Gets or sets the size of the OS event type.
        /// </summary>
        /// <value>The size of the OS event type.</value>
        public int OSEventTypeSize { get; set; }

        /// <summary>
        /// Gets or sets the type of the OS event type.
        /// </summary>
        /// <value>The type of the OS event type.</value>
        public string OSEventTypeType { get; set; }

        /// <summary>
        /// Gets or sets the task waiting value.
        /// </summary>
        /// <value>The task waiting value.</value>
        public string TaskWaitingValue
        {
            get { return _taskWaitingValue; }
            set
            {
                if (_taskWaitingValue == null)
                {
                    _taskWaitingValue = value;
                    OnPropertyChanged("TaskWaitingValue");
                }
                else
                {
                    // Equals is used here because strings compare by content. Assigning null after
                    // a non-null value is ignored.
                    if (!_taskWaitingValue.Equals(value))
                    {
                        _taskWaitingValue = value;
                        OnPropertyChanged("TaskWaitingValue");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the symbol memory address.
        /// </summary>
        /// <value>The symbol memory address.</value>
        public string SymbolMemoryAddress
        {
            get
            {
                string _symbolMemoryAddress;

                // A two-byte target pointer is padded to four hex digits. Any other size is padded
                // to eight. For example, 0x1A2B is shown as "0x1A2B" or "0x00001A2B".
                if (OSPtrSize == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
                {
                    _symbolMemoryAddress = "0x" + MemoryAddress.ToString("X4");
                }
                else
                {
                    _symbolMemoryAddress = "0x" + MemoryAddress.ToString("X8");
                }

                return _symbolMemoryAddress;
            }
        }

        /// <summary>
        /// Gets or sets the memory address.
        /// </summary>
        /// <value>The memory address.</value>
        public long MemoryAddress
        {
            get
            {
                return _memoryAddress;
            }

            set
            {
                if (_memoryAddress != value)
                {
                    _memoryAddress = value;
                    OnPropertyChanged("SymbolMemoryAddress");
                }
            }
        }

        /// <summary>
        /// Gets the PIP owner formatted value.
        /// </summary>
        /// <value>The PIP owner formatted value.</value>
        public string PIPOwnerFormattedValue
        {
            get
            {
                string _pipOwner = "{0} : {1}";
                int _count = CountFormattedValue;
                int _piorty;

                // The count word packs two fields. The high bits hold the priority and the low
                // byte holds the owner. For example, 0x05FF gives "5 : Avail", and 0x0503 gives "5
                // : 3".
                _piorty = _count >> 8;

                // An owner byte of 0xFF is shown as "Avail" rather than as the number 255.
                if ((_count &0xff) == 0xff)
                {
                    _pipOwner = string.Format(_pipOwner, _piorty.ToString(CultureInfo.InvariantCulture), "Avail");
                }
                else
                {
                    // Masking after the priority has been taken keeps only the owner byte for
                    // display.
                    _count &= 0xff;

                    _pipOwner = string.Format(_pipOwner, _piorty.ToString(CultureInfo.InvariantCulture), _count.ToString(CultureInfo.InvariantCulture));
                }

                return _pipOwner;
            }
        }

        #region Private variables

        private byte[] _name;
        private byte[] _count;
        private byte[] _osEventType;
        private long _memoryAddress;
        private string _taskWaitingValue;
        private byte[] _osEventPtr;

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Gets the name formatted value.
        /// </summary>
        /// <returns>System.String.</returns>
        private string GetNameFormattedValue()
        {
            string _formattedValue;
            _formattedValue = CommonTools.ByteToString(Name, NameSize);

            // When ByteToString yields "?", the row shows a fixed label instead.
            if (_formattedValue.Equals("?"))
            {
                _formattedValue = "Unnamed Mutex";
            }

            return _formattedValue;
        }

        /// <summary>
        /// Gets the count formatted value.
        /// </summary>
        /// <returns>System.Int32.</returns>
        private int GetCountFormattedValue()
        {
            int _formattedValue;
            var value = Definitions.GetFormattedValue(CountType, CountSize, Count, false);

            // When the decoded value does not parse as int, the count is shown as 0.
            if (!int.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out _formattedValue))
            {
                _formattedValue = 0;
            }

            return _formattedValue;
        }

        /// <summary>
        /// Gets the OS event PTR formatted value.
        /// </summary>
        /// <returns>System.String.</returns>
        private string GetOSEventPtrFormattedValue()
        {
            string _formattedValue;
            uint _result;
            var value = Definitions.GetFormattedValue(OSEventPtrType, OSEventPtrSize, OSEventPtr, false);

            // Values that do not parse as uint become 0. For a pointer, that means an empty cell.
            if (!uint.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out _result))
            {
                _result = 0;
            }

            // A zero pointer, meaning an empty wait list, is shown as blank rather than
            // 0x00000000.
            if (_result == 0)
            {
                return string.Empty;
            }
            else
            {
                // The text is always padded to eight hex digits, whatever OSPtrSize is.
                _formattedValue = "0x" + _result.ToString("X8");

                return _formattedValue;
            }
        }

        /// <summary>
        /// Sets the row visibility.
        /// </summary>
        private void SetRowVisibility()
        {
            bool _needToShow = false;


            // The type and size must be set before OSEventType is assigned. Otherwise the row
            // stays hidden and EventTypeNumber keeps its old value.
            if (OSEventType != null &&  OSEventTypeSize >0  && !string.IsNullOrEmpty(OSEventTypeType))
            {
                int _result;

                var value = Definitions.GetFormattedValue(OSEventTypeType, OSEventTypeSize, OSEventType, false);

                if (!int.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out _result))
                {
                    _result = 0;
                }

                // Only event type 4 shows this row. Any other value, or a value that fails to
                // parse, hides it.
                if (_result == 4)
                {
                    _needToShow = true;
                }

                 EventTypeNumber = _result;

            }

            IsRowVisible = _needToShow;
            
        }
        #endregion
    }
}
