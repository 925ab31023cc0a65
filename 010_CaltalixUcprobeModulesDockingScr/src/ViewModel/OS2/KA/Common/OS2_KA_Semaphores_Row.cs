using System;
using System.Globalization;
using System.Linq;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common.Interfaces;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common
{
    /// <summary>
    /// Row model for one semaphore in the kernel view. It uses the same byte-array change detection
    /// as the mutex row, but shows the count directly.
    /// </summary>
    public class OS2_KA_Semaphores_Row : ViewModelBase, ITaskSearchable
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OS2_KA_Semaphores_Row" /> class.
        /// </summary>
        /// <param name="osPtrSizeValue">The size of the OS pointer.</param>
        public OS2_KA_Semaphores_Row(int osPtrSizeValue)
        {
            OSPtrSize = osPtrSizeValue;

            IsNameConfigured = false;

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
                // only when the bytes differ. SequenceEqual throws if a later value is null.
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
                    // Here the count is bound as a plain number, so CountFormattedValue is
                    // notified.
                    OnPropertyChanged("CountFormattedValue");
                }
                else
                {
                    if (!_count.SequenceEqual(value))
                    {
                        _count = value;
                        OnPropertyChanged("CountFormattedValue");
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
                    if (!_taskWaitingValue.Equals(value))
                    {
                        _taskWaitingValue = value;
                        OnPropertyChanged("TaskWaitingValue");
                    }
                }
            }
        }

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
                    // Each change of the event type bytes recomputes visibility. OSEventTypeType
                    // and OSEventTypeSize must already be set by then.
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
        /// Sets the row visibility.
        /// </summary>
        private void SetRowVisibility()
        {
            bool _needToShow = false; 


            if (OSEventType != null &&  OSEventTypeSize >0  && !string.IsNullOrEmpty(OSEventTypeType))
            {
                int _result;

                var value = Definitions.GetFormattedValue(OSEventTypeType, OSEventTypeSize, OSEventType, false);

                if (!int.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out _result))
                {
                    _result = 0;
                }

                // Only event type 3 shows this row. The mutex row uses 4 instead, so the same list
                // of events can feed both views.
                if (_result == 3)
                {
                    _needToShow = true;
                }

                // This is left unchanged when the guard fails, so it may hold a value from an
                // earlier read.
                EventTypeNumber = _result;
            }

            IsRowVisible = _needToShow;
            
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
        /// Gets the symbol memory address.
        /// </summary>
        /// <value>The symbol memory address.</value>
        public string SymbolMemoryAddress
        {
            get
            {
                string _symbolMemoryAddress;

                // Two-byte pointers are shown with four hex digits, and every other size with
                // eight.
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

        #region Private variables

        private byte[] _name;
        private byte[] _count;
        private byte[] _osEventType;
        private long _memoryAddress;
        private string _taskWaitingValue;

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

            // A "?" from ByteToString is replaced by a fixed label.
            if (_formattedValue.Equals("?"))
            {
                _formattedValue = "Unnamed Semaphore";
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

            // Unparseable decoded values fall back to 0.
            if (!int.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out _formattedValue))
            {
                _formattedValue = 0;
            }

            return _formattedValue;
        }
        #endregion
    }
}
