using System;
using System.Linq;
using System.Globalization;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common
{
    /// <summary>
    ///   Represents a row of the memory partition table.
    /// </summary>
    public class MemoryPartitionRow : ViewModelBase
    {
        /// <summary>
        /// List item number.
        /// </summary>
        private int itemNum;

        /// <summary>
        /// Raises the change event for ItemNumFormattedValue only, since the view binds to that
        /// name and not to ItemNum. Assigning the same number again raises nothing.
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
            // Passes ItemNum through unchanged, so the view binds to the same FormattedValue
            // pattern as the byte-backed columns.
            get { return GetItemNumFormattedValue(); }
        }

        private int GetItemNumFormattedValue()
        {
            return ItemNum;
        }

        /// <summary>
        /// Partition name in bytes. 
        /// </summary>
        private byte[] name;

        /// <summary>
        /// Partition name in bytes. 
        /// </summary>
        public byte[] Name
        {
            get { return name; }
            // Raises the change event only when the bytes differ. SequenceEqual compares contents,
            // so a fresh array with the same bytes from a new read does not refresh the view.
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
        /// Name of partition as string.
        /// </summary>
        public string NameFormattedValue
        {
            get
            {
                // A name that has not been read yet shows as an empty string instead of reaching
                // ByteToString with null.
                if (Name != null)
                {
                    return GetNameFormattedValue();
                }
                return string.Empty;
            }
        }

        private string GetNameFormattedValue()
        {
            // NameSize is passed with the bytes, so it must be set to match the name field before
            // this is read.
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
        /// Block size.
        /// </summary>
        private byte[] blockSize;

        /// <summary>
        /// Block size.
        /// </summary>
        public byte[] BlockSize
        {
            get { return blockSize; }
            // The first assignment always notifies. Later ones notify only when the byte contents
            // change.
            set
            {
                // Check if value doesn't exist
                if (blockSize == null)
                {
                    // Set new value 
                    blockSize = value;

                    // Notify about change
                    OnPropertyChanged("BlockSizeFormattedValue");
                }
                else
                {
                    // Check if value has changed
                    if (!blockSize.SequenceEqual(value))
                    {
                        // Set new value 
                        blockSize = value;

                        // Notify about change
                        OnPropertyChanged("BlockSizeFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// Block size type. ("uint8", "uint16", etc)
        /// </summary>
        public string BlockSizeType { get; set; }

        /// <summary>
        /// Block size size.
        /// </summary>
        public int BlockSizeSize { get; set; }

        /// <summary>
        /// Block size value.
        /// </summary>
        public int BlockSizeFormattedValue
        {
            get
            {
                // A block size that has not been read yet shows as 0.
                if (BlockSize != null)
                {
                    return GetBlockSizeFormattedValue();
                }
                return 0;
            }
        }

        private int GetBlockSizeFormattedValue()
        {
            int blockSize;
            // NumberStyles.None accepts only plain decimal digits: no sign, no spaces, no
            // separators. Anything else, such as "-1", " 5" or a value above int.MaxValue, fails
            // to parse and shows as 0. The invariant culture keeps the parse independent of the
            // user's regional settings.
            if (!int.TryParse(Definitions.GetFormattedValue(BlockSizeType, BlockSizeSize, BlockSize).ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out blockSize))
            {
                blockSize = 0;
            }

            return blockSize;
        }

        /// <summary>
        /// Block free.
        /// </summary>
        private byte[] blocksFree;

        /// <summary>
        /// Block free.
        /// </summary>
        public byte[] BlocksFree
        {
            get { return blocksFree; }
            // BlocksUsedFormattedValue is derived from BlocksFree, so a change here must also
            // refresh that column, or "used" would show a stale count.
            set
            {
                // Check if value doesn't exist
                if (blocksFree == null)
                {
                    // Set new value 
                    blocksFree = value;

                    // Notify about change
                    OnPropertyChanged("BlocksFreeFormattedValue");
                    OnPropertyChanged("BlocksUsedFormattedValue");
                }
                else
                {
                    // Check if value has changed
                    if (!blocksFree.SequenceEqual(value))
                    {
                        // Set new value 
                        blocksFree = value;

                        // Notify about change
                        OnPropertyChanged("BlocksFreeFormattedValue");
                        OnPropertyChanged("BlocksUsedFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// Blocks free type. ("uint8", "uint16", etc)
        /// </summary>
        public string BlocksFreeType { get; set; }

        /// <summary>
        /// Blocks free size.
        /// </summary>
        public int BlocksFreeSize { get; set; }

        /// <summary>
        /// Blocks free value.
        /// </summary>
        public int BlocksFreeFormattedValue
        {
            get
            {
                // A free-block count that has not been read yet shows as 0.
                if (BlocksFree != null)
                {
                    return GetBlocksFreeFormattedValue();
                }
                return 0;
            }
        }

        private int GetBlocksFreeFormattedValue()
        {
            int blocksFree;
            // This follows the same digits-only parse rule, so an unparsable value shows as 0.
            if (!int.TryParse(Definitions.GetFormattedValue(BlocksFreeType, BlocksFreeSize, BlocksFree).ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out blocksFree))
            {
                blocksFree = 0;
            }

            return blocksFree;
        }

        /// <summary>
        /// Blocks used value.
        /// </summary>
        public int BlocksUsedFormattedValue
        {
            get
            {
                // Used is shown only when both counts have been read. Until then it is 0, not the
                // total.
                if (BlocksFree != null && BlockTotal != null)
                {
                    return GetBlocksUsedFormattedValue();
                }
                return 0;
            }
        }

        /// <summary>
        /// Used is total minus free. For example, total 32 and free 20 give 12. Each count that
        /// fails to parse counts as 0, so an unparsable free count shows used equal to the total.
        /// The result can be negative if free exceeds total.
        /// </summary>
        private int GetBlocksUsedFormattedValue()
        {
            object blocksFreeUnformatted = Definitions.GetFormattedValue(BlocksFreeType, BlocksFreeSize, BlocksFree);
            object blockTotalUnformatted = Definitions.GetFormattedValue(BlockTotalType, BlockTotalSize, BlockTotal);

            int blocksFree;
            if (!int.TryParse(blocksFreeUnformatted.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out blocksFree))
            {
                blocksFree = 0;
            }

            int blockTotal;
            if (!int.TryParse(blockTotalUnformatted.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out blockTotal))
            {
                blockTotal = 0;
            }

            // This subtraction cannot overflow, because both operands are non-negative ints after
            // the digits-only parse.
            return blockTotal - blocksFree;
        }

        /// <summary>
        /// Total Block Count.
        /// </summary>
        private byte[] blockTotal;

        /// <summary>
        /// Total Block Count.
        /// </summary>
        public byte[] BlockTotal
        {
            get { return blockTotal; }
            // BlocksUsedFormattedValue also depends on BlockTotal, so it is refreshed together
            // with the total.
            set
            {
                // Check if value doesn't exist
                if (blockTotal == null)
                {
                    // Set new value 
                    blockTotal = value;

                    // Notify about change
                    OnPropertyChanged("BlockTotalFormattedValue");
                    OnPropertyChanged("BlocksUsedFormattedValue");
                }
                else
                {
                    // Check if value has changed
                    if (!blockTotal.SequenceEqual(value))
                    {
                        // Set new value 
                        blockTotal = value;

                        // Notify about change
                        OnPropertyChanged("BlockTotalFormattedValue");
                        OnPropertyChanged("BlocksUsedFormattedValue");
                    }
                }
            }
        }

        /// <summary>
        /// Blocks total type. ("uint8", "uint16", etc)
        /// </summary>
        public string BlockTotalType { get; set; }

        /// <summary>
        /// Blocks total size.
        /// </summary>
        public int BlockTotalSize { get; set; }

        /// <summary>
        /// Blocks total value.
        /// </summary>
        public int BlockTotalFormattedValue
        {
            get
            {
                // A total that has not been read yet shows as 0.
                if (BlockTotal != null)
                {
                    return GetBlockTotalFormattedValue();
                }
                return 0;
            }
        }

        private int GetBlockTotalFormattedValue()
        {
            int blocksFree;
            // This uses the same digits-only invariant parse, so an unparsable total shows as 0.
            if (!int.TryParse(Definitions.GetFormattedValue(BlockTotalType, BlockTotalSize, BlockTotal).ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out blocksFree))
            {
                blocksFree = 0;
            }

            return blocksFree;
        }

    }
}
