using System;
using System.Linq;
using System.Globalization;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common
{
    /// <summary>
    ///   Represents a row of the mutex table.
    /// </summary>
    public class MutexRow : ViewModelBase
    {
        /// <summary>
        /// List item number.
        /// </summary>
        private int itemNum;

        /// <summary>
        /// Raises the change event for ItemNumFormattedValue only, since the view binds to that
        /// name. Assigning an equal number raises nothing.
        /// </summary>
        public int ItemNum
        {
            get { return itemNum; }
            set
            {
                // Check if value has changed
                if (itemNum != value)
                {
                    // Set new value 
                    itemNum = value;

                    // Notify about change
                    OnPropertyChanged("ItemNumFormattedValue");
                }
            }
        }

        /// <summary>
        /// List item number.
        /// </summary>
        public int ItemNumFormattedValue
        {
            // Passes ItemNum through unchanged, so it fits the FormattedValue binding pattern.
            get { return GetItemNumFormattedValue(); }
        }

        private int GetItemNumFormattedValue()
        {
            return ItemNum;
        }

        /// <summary>
        /// Mutex name in bytes.
        /// </summary>
        private byte[] name;

        /// <summary>
        /// Mutex name in bytes.
        /// </summary>
        public byte[] Name
        {
            get { return name; }
            // Notifies only when the bytes differ by content. A repeated read of the same name
            // does not refresh the view.
            set
            {
                // Check if value doesn't exist
                if (name == null)
                {
                    // Set new value 
                    name = value;

                    // Notify about change
                    OnPropertyChanged("NameFormattedValue");
                }
                else
                {
                    // Check if value has changed
                    if (value == null || !name.SequenceEqual(value))
                    {
                        // Set new value 
                        name = value;

                        // Notify about change
                        OnPropertyChanged("NameFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// Name of mutex as string.
        /// </summary>
        public string NameFormattedValue
        {
            get
            {
                // An unread name shows as an empty string.
                if (Name != null)
                {
                    return GetNameFormattedValue();
                }
                return string.Empty;
            }
        }

        private string GetNameFormattedValue()
        {
            // NameSize must describe the name field before this is read, because it is passed with
            // the bytes.
            return CommonTools.ByteToString(Name, NameSize);
        }

        /// <summary>
        /// Name size type. ("uint8", "uint16", etc)
        /// </summary>
        public string NameType { get; set; }

        /// <summary>
        /// Name size size.
        /// </summary>
        public int NameSize { get; set; }

        /// <summary>
        /// Mutex counter.
        /// </summary>
        private byte[] counter;

        /// <summary>
        /// Mutex counter.
        /// </summary>
        public byte[] Counter
        {
            get { return counter; }
            // The first assignment always notifies. Later ones notify only on a change in byte
            // contents.
            set
            {
                // Check if value doesn't exist
                if (counter == null)
                {
                    // Set new value 
                    counter = value;

                    // Notify about change
                    OnPropertyChanged("CounterFormattedValue");
                }
                else
                {
                    // Check if value has changed
                    if (!counter.SequenceEqual(value))
                    {
                        // Set new value 
                        counter = value;

                        // Notify about change
                        OnPropertyChanged("CounterFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// Counter type. ("uint8", "uint16", etc)
        /// </summary>
        public string CounterType { get; set; }

        /// <summary>
        /// Counter size.
        /// </summary>
        public int CounterSize { get; set; }

        /// <summary>
        /// Counter value.
        /// </summary>
        public int CounterFormattedValue
        {
            get
            {
                // A counter that has not been read yet shows as 0.
                if (Counter != null)
                {
                    return GetCounterFormattedValue();
                }
                return 0;
            }
        }

        private int GetCounterFormattedValue()
        {
            int counter;
            // NumberStyles.None allows digits only, so a signed, padded or out-of-range value
            // shows as 0. The invariant culture keeps parsing independent of regional settings.
            if (!int.TryParse(Definitions.GetFormattedValue(CounterType, CounterSize, Counter).ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out counter))
            {
                counter = 0;
            }

            return counter;
        }

        /// <summary>
        /// Time stamp.
        /// </summary>
        private byte[] timeStamp;

        /// <summary>
        /// Time stamp.
        /// </summary>
        public byte[] TimeStamp
        {
            get { return timeStamp; }
            // Notifies only when the timestamp bytes change by content.
            set
            {
                // Check if value doesn't exist
                if (timeStamp == null)
                {
                    // Set new value 
                    timeStamp = value;

                    // Notify about change
                    OnPropertyChanged("TimeStampFormattedValue");
                }
                else
                {
                    // Check if value has changed
                    if (!timeStamp.SequenceEqual(value))
                    {
                        // Set new value 
                        timeStamp = value;

                        // Notify about change
                        OnPropertyChanged("TimeStampFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// TimeStamp type. ("uint8", "uint16", etc)
        /// </summary>
        public string TimeStampType { get; set; }

        /// <summary>
        /// TimeStamp size.
        /// </summary>
        public int TimeStampSize { get; set; }

        /// <summary>
        /// TimeStamp value.
        /// </summary>
        public uint TimeStampFormattedValue
        {
            get
            {
                // A timestamp that has not been read yet shows as 0.
                if (TimeStamp != null)
                {
                    return GetTimeStampFormattedValue();
                }
                return 0;
            }
        }

        /// <summary>
        /// The timestamp is parsed as uint, so values up to 4294967295 display, whereas the int
        /// columns fall back to 0 above 2147483647.
        /// </summary>
        private uint GetTimeStampFormattedValue()
        {
            uint timeStamp;
            // Digits only. Anything else shows as 0.
            if (!uint.TryParse(Definitions.GetFormattedValue(TimeStampType, TimeStampSize, TimeStamp).ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out timeStamp))
            {
                timeStamp = 0;
            }

            return timeStamp;
        }

        /// <summary>
        /// Original priority of the owner.
        /// </summary>
        private byte[] ownerOriginalPrio;

        /// <summary>
        /// Original priority of the owner.
        /// </summary>
        public byte[] OwnerOriginalPrio
        {
            get { return ownerOriginalPrio; }
            // Notifies only when the priority bytes change by content.
            set
            {
                // Check if value doesn't exist
                if (ownerOriginalPrio == null)
                {
                    // Set new value 
                    ownerOriginalPrio = value;

                    // Notify about change
                    OnPropertyChanged("OwnerOriginalPrioFormattedValue");
                }
                else
                {
                    // Check if value has changed
                    if (!ownerOriginalPrio.SequenceEqual(value))
                    {
                        // Set new value 
                        ownerOriginalPrio = value;

                        // Notify about change
                        OnPropertyChanged("OwnerOriginalPrioFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// OwnerOriginalPrio type. ("uint8", "uint16", etc)
        /// </summary>
        public string OwnerOriginalPrioType { get; set; }

        /// <summary>
        /// OwnerOriginalPrio size.
        /// </summary>
        public int OwnerOriginalPrioSize { get; set; }

        /// <summary>
        /// OwnerOriginalPrio value.
        /// </summary>
        public int OwnerOriginalPrioFormattedValue
        {
            get
            {
                // A priority that has not been read yet shows as 0.
                if (OwnerOriginalPrio != null)
                {
                    return GetOwnerOriginalPrioFormattedValue();
                }
                return 0;
            }
        }

        private int GetOwnerOriginalPrioFormattedValue()
        {
            int ownerOriginalPrio;
            // A priority that does not parse as plain decimal digits shows as 0.
            if (!int.TryParse(Definitions.GetFormattedValue(OwnerOriginalPrioType, OwnerOriginalPrioSize, OwnerOriginalPrio).ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out ownerOriginalPrio))
            {
                ownerOriginalPrio = 0;
            }

            return ownerOriginalPrio;
        }

        /// <summary>
        /// Number of entries in the pend list.
        /// </summary>
        private byte[] pendListEntries;

        /// <summary>
        /// Number of entries in the pend list.
        /// </summary>
        public byte[] PendListEntries
        {
            get { return pendListEntries; }
            // Notifies only when the pend count bytes change by content.
            set
            {
                // Check if value doesn't exist
                if (pendListEntries == null)
                {
                    // Set new value 
                    pendListEntries = value;

                    // Notify about change
                    OnPropertyChanged("PendListEntriesFormattedValue");
                }
                else
                {
                    // Check if value has changed
                    if (!pendListEntries.SequenceEqual(value))
                    {
                        // Set new value 
                        pendListEntries = value;

                        // Notify about change
                        OnPropertyChanged("PendListEntriesFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// PendListEntries type. ("uint8", "uint16", etc)
        /// </summary>
        public string PendListEntriesType {get; set;}

        /// <summary>
        /// PendListEntries size.
        /// </summary>
        public int PendListEntriesSize { get; set; }

        /// <summary>
        /// PendListEntries value.
        /// </summary>
        public int PendListEntriesFormattedValue
        {
            get
            {
                // A pend count that has not been read yet shows as 0.
                if (PendListEntries != null)
                {
                    return GetPendListEntriesFormattedValue();
                }
                return 0;
            }
        }

        private int GetPendListEntriesFormattedValue()
        {
            int pendListEntries;
            // A count that does not parse as plain digits shows as 0.
            if (!int.TryParse(Definitions.GetFormattedValue(PendListEntriesType, PendListEntriesSize, PendListEntries).ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out pendListEntries))
            {
                pendListEntries = 0;
            }

            return pendListEntries;
        }

        /// <summary>
        /// Highest priority task waiting.
        /// </summary>
        private byte[] hptWaiting;

        /// <summary>
        /// Highest priority task waiting.
        /// </summary>
        public byte[] HPTWaiting
        {
            get { return hptWaiting; }
            // Notifies only when the bytes change by content.
            set
            {
                // Check if value doesn't exist
                if (hptWaiting == null)
                {
                    // Set new value 
                    hptWaiting = value;

                    // Notify about change
                    OnPropertyChanged("HPTWaitingFormattedValue");
                }
                else
                {
                    // Check if value has changed
                    if (!hptWaiting.SequenceEqual(value))
                    {
                        // Set new value 
                        hptWaiting = value;

                        // Notify about change
                        OnPropertyChanged("HPTWaitingFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// HPTWaiting type. ("uint8", "uint16", etc)
        /// </summary>
        public string HPTWaitingType { get; set; }

        /// <summary>
        /// HPTWaiting size.
        /// </summary>
        public int HPTWaitingSize { get; set; }

        /// <summary>
        /// HPTWaiting as string.
        /// </summary>
        public string HPTWaitingFormattedValue
        {
            get
            {
                // An unread value shows as an empty string.
                if (HPTWaiting != null)
                {
                    return GetHPTWaitingFormattedValue();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// This is rendered as text with ByteToString, not parsed as a number, so HPTWaitingSize
        /// must match the field.
        /// </summary>
        private string GetHPTWaitingFormattedValue()
        {
            return CommonTools.ByteToString(HPTWaiting, HPTWaitingSize);
        }

    }
}
