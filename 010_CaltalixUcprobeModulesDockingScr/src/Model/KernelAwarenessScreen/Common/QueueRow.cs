using System;
using System.Linq;
using System.Globalization;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common
{
    /// <summary>
    ///   Represents a row of the queue table.
    /// </summary>
    public class QueueRow: ViewModelBase
    {

        /// <summary>
        /// List item number.
        /// </summary>
        private int itemNum;

        /// <summary>
        /// Raises the change event for ItemNumFormattedValue only, since that is the name the view
        /// binds to. An equal value raises nothing.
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
            // Passes ItemNum through unchanged for the FormattedValue binding pattern.
            get { return GetItemNumFormattedValue(); }
        }

        private int GetItemNumFormattedValue()
        {
            return ItemNum;
        }
        
        /// <summary>
        /// Queue name in bytes.
        /// </summary>
        private byte[] name;

        /// <summary>
        /// Queue name in bytes.
        /// </summary>
        public byte[] Name
        {
            get { return name; }
            // Notifies only when the bytes differ by content. A re-read of an identical name does
            // not refresh the view.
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
        /// Name of queue as string.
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
            // NameSize is passed with the bytes, so it must match the name field before this is
            // read.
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
        /// Number of entries in the queue.
        /// </summary>
        private byte[] queueEntries;

        /// <summary>
        /// Number of entries in the queue.
        /// </summary>
        public byte[] QueueEntries
        {
            get { return queueEntries; }
            // The first assignment always notifies. Later ones notify only on a change in byte
            // contents.
            set
            {
                // Check if value doesn't exist
                if (queueEntries == null)
                {
                    // Set new value 
                    queueEntries = value;

                    // Notify about change
                    OnPropertyChanged("QueueEntriesFormattedValue");
                }
                else
                {
                    // Check if value has changed
                    if (!queueEntries.SequenceEqual(value))
                    {
                        // Set new value 
                        queueEntries = value;

                        // Notify about change
                        OnPropertyChanged("QueueEntriesFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// QueueEntries type. ("uint8", "uint16", etc)
        /// </summary>
        public string QueueEntriesType { get; set; }

        /// <summary>
        /// QueueEntries size.
        /// </summary>
        public int QueueEntriesSize { get; set; }

        /// <summary>
        /// QueueEntries value.
        /// </summary>
        public int QueueEntriesFormattedValue
        {
            get
            {
                // An entry count that has not been read yet shows as 0.
                if (QueueEntries != null)
                {
                    return GetQueueEntriesFormattedValue();
                }
                return 0;
            }
        }

        private int GetQueueEntriesFormattedValue()
        {
            int queueEntries;
            // NumberStyles.None accepts digits only, so a signed, padded or out-of-range value
            // shows as 0. The invariant culture keeps parsing independent of regional settings.
            if (!int.TryParse(Definitions.GetFormattedValue(QueueEntriesType, QueueEntriesSize, QueueEntries).ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out queueEntries))
            {
                queueEntries = 0;
            }

            return queueEntries;
        }

        /// <summary>
        /// Queue size.
        /// </summary>
        private byte[] queueSize;

        /// <summary>
        /// Queue size.
        /// </summary>
        public byte[] QueueSize
        {
            get { return queueSize; }
            // Notifies only when the size bytes change by content.
            set
            {
                // Check if value doesn't exist
                if (queueSize == null)
                {
                    // Set new value 
                    queueSize = value;

                    // Notify about change
                    OnPropertyChanged("QueueSizeFormattedValue");
                }
                else
                {
                    // Check if value has changed
                    if (!queueSize.SequenceEqual(value))
                    {
                        // Set new value 
                        queueSize = value;

                        // Notify about change
                        OnPropertyChanged("QueueSizeFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// QueueSize type. ("uint8", "uint16", etc)
        /// </summary>
        public string QueueSizeType { get; set; }

        /// <summary>
        /// QueueSize size.
        /// </summary>
        public int QueueSizeSize { get; set; }

        /// <summary>
        /// QueueSize value.
        /// </summary>
        public int QueueSizeFormattedValue
        {
            get
            {
                // A size that has not been read yet shows as 0.
                if (QueueSize != null)
                {
                    return GetQueueSizeFormattedValue();
                }
                return 0;
            }
        }

        private int GetQueueSizeFormattedValue()
        {
            int queueSize;
            // A size that does not parse as plain digits shows as 0.
            if (!int.TryParse(Definitions.GetFormattedValue(QueueSizeType, QueueSizeSize, QueueSize).ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out queueSize))
            {
                queueSize = 0;
            }

            return queueSize;
        }

        /// <summary>
        /// Maximum number of entries in the queue.
        /// </summary>
        private byte[] queueEntriesMax;

        /// <summary>
        /// Maximum number of entries in the queue.
        /// </summary>
        public byte[] QueueEntriesMax
        {
            get { return queueEntriesMax; }
            // Notifies only when the bytes change by content.
            set
            {
                // Check if value doesn't exist
                if (queueEntriesMax == null)
                {
                    // Set new value 
                    queueEntriesMax = value;

                    // Notify about change
                    OnPropertyChanged("QueueEntriesMaxFormattedValue");
                }
                else
                {
                    // Check if value has changed
                    if (!queueEntriesMax.SequenceEqual(value))
                    {
                        // Set new value 
                        queueEntriesMax = value;

                        // Notify about change
                        OnPropertyChanged("QueueEntriesMaxFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// QueueEntriesMax type. ("uint8", "uint16", etc)
        /// </summary>
        public string QueueEntriesMaxType { get; set; }

        /// <summary>
        /// QueueEntriesMax size.
        /// </summary>
        public int QueueEntriesMaxSize { get; set; }

        /// <summary>
        /// QueueEntriesMax value.
        /// </summary>
        public int QueueEntriesMaxFormattedValue
        {
            get
            {
                // A maximum that has not been read yet shows as 0.
                if (QueueEntriesMax != null)
                {
                    return GetQueueEntriesMaxFormattedValue();
                }
                return 0;
            }
        }

        private int GetQueueEntriesMaxFormattedValue()
        {
            int queueEntriesMax;
            // A maximum that does not parse as plain digits shows as 0.
            if (!int.TryParse(Definitions.GetFormattedValue(QueueEntriesMaxType, QueueEntriesMaxSize, QueueEntriesMax).ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out queueEntriesMax))
            {
                queueEntriesMax = 0;
            }

            return queueEntriesMax;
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
        public string PendListEntriesType { get; set; }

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
