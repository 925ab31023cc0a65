/*
 * Holds one timer entry for display, keeping each field as the raw bytes read from target memory,
 * next to a type name and byte size used to decode them. Each byte-array setter stores the value
 * and raises a change notification for the matching FormattedValue property, not for the raw one.
 * It does so only on the first assignment or when the bytes differ. The FormattedValue getters
 * decode through Definitions.GetFormattedValue, parse the text as a plain decimal and turn it into
 * a label, a number or an address string. The Type and Size companions are read each time a value
 * is formatted, and changing them raises no notification.
 */
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System;
using System.Globalization;
using System.Linq;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common
{
    public class TimerRow : ViewModelBase
    {
        /// <summary>
        /// Each backing array stays null until its property is first set, and the FormattedValue
        /// getters treat null as no data.
        /// </summary>
        private int itemNum;
        private Byte[] name;
        private Byte[] timerMode;
        private Byte[] state;
        private Byte[] remain;
        private Byte[] dly;
        private Byte[] period;
        private Byte[] callbackPtr;
        private Byte[] callbackPtrArg;

        /// <summary>
        /// A plain row number, unlike the other fields, which arrive as raw bytes.
        /// </summary>
        public int ItemNum
        {
            get
            {
                return itemNum;
            }
            set
            {
                if (itemNum != value)
                {
                    itemNum = value;
                    // Only ItemNumFormattedValue is notified, so a binding on ItemNum itself is
                    // not refreshed by this setter.
                    base.OnPropertyChanged("ItemNumFormattedValue");
                }
            }
        }
        public int ItemNumFormattedValue 
        { 
            get
            {
                return GetItemNumFormattedValue();
            }
        }
        /// <summary>
        /// Returns the number unchanged, so the formatted row number is the same as ItemNum.
        /// </summary>
        private int GetItemNumFormattedValue()
        {
            return ItemNum;
        }

        public Byte[] Name
        {
            get
            {
                return name;
            }
            set
            {
                // The first assignment is stored and announced unconditionally, even when the
                // value is null. This also keeps SequenceEqual, which throws on a null source,
                // from running on an unset field.
                if (name == null)
                {
                    name = value;
                    base.OnPropertyChanged("NameFormattedValue");
                    return;
                }

                // SequenceEqual compares contents, so a new array holding the same bytes leaves
                // the stored reference in place and raises no notification.
                if (value != null && !name.SequenceEqual<Byte>(value))
                {
                    name = value;
                    base.OnPropertyChanged("NameFormattedValue");
                }
            }

        }

        public String NameFormattedValue
        {
            get
            {
                if (this.Name != null)
                {
                    return GetNameFormattedValue();
                }
                return String.Empty;
            }
        }

        private string GetNameFormattedValue()
        {
            // Decodes the raw bytes as text, passing NameSize as the size.
            return CommonTools.ByteToString(this.Name, this.NameSize);
        }

        /// <summary>
        /// These Type and Size pairs tell the formatter how to read each raw field, so they should
        /// be set before the bytes are shown.
        /// </summary>
        public String NameType { get; set; }
        public int NameSize { get; set; }
        public Byte[] TimerMode
        {
            get
            {
                return timerMode;
            }
            set
            {
                if (timerMode == null)
                {
                    timerMode = value;
                    base.OnPropertyChanged("TimerModeFormattedValue");
                    return;
                }

                // As with Name, a null value after the first assignment is ignored, so the
                // last bytes are kept.
                if (value != null && !timerMode.SequenceEqual<Byte>(value))
                {
                    timerMode= value;
                    base.OnPropertyChanged("TimerModeFormattedValue");
                }
            }
        }
        public String TimerModeType { get; set; }
        public int TimerModeSize { get; set; }

        public String TimerModeFormattedValue
        {
            get
            {
                if (this.TimerMode != null)
                {
                    return GetBlockSizeFormattedValue();
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Decodes TimerMode with TimerModeType and TimerModeSize, and the resulting text must
        /// parse as a plain number. The values 0, 1 and 2 map to the three mode labels, and any
        /// other number, or a parse failure, yields an empty string.
        /// </summary>
        private string GetBlockSizeFormattedValue()
        {
            var unformattedValue = Definitions.GetFormattedValue(this.TimerModeType, this.TimerModeSize, this.TimerMode, false);
            int value = 0;
            string finalValue = string.Empty;

            // NumberStyles.None accepts only decimal digits, so text with a sign, spaces,
            // separators or a hex prefix fails to parse. For example, "-1" or "0x2" gives an empty
            // label.
            if (int.TryParse(unformattedValue.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out value))
            {
                switch (value)
                {
                    case 0:
                        finalValue = "NONE";
                        break;
                    case 1:
                        finalValue = "ONE SHOT";
                        break;
                    case 2:
                        finalValue = "PERIODIC";
                        break;
                }
            }
            return finalValue;
        }

        public Byte[] State
        {
            get
            {
                return state;
            }
            set
            {
                if (state == null)
                {
                    state = value;
                    base.OnPropertyChanged("StateFormattedValue");
                    return;
                }

                if (value != null && !state.SequenceEqual<Byte>(value))
                {
                    state = value;
                    base.OnPropertyChanged("StateFormattedValue");
                }
            }
        }

        public String StateType { get; set; }
        public int StateSize { get; set; }
        public String StateFormattedValue
        {
            get
            {
                if (this.State != null)
                {
                    return GetStateFormattedValue();
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Decodes State the same way as the timer mode, using StateType and StateSize. The values
        /// 0 to 3 map to UNUSED, STOPPED, RUNNING and COMPLETED, and a decoded 5 gives an empty
        /// string.
        /// </summary>
        private string GetStateFormattedValue()
        {
            var unformattedValue = Definitions.GetFormattedValue(this.StateType, this.StateSize, this.State, false);
            int value = 0;
            string finalValue = string.Empty;

            if (int.TryParse(unformattedValue.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out value))
            {
                switch (value)
                {
                    case 0:
                        finalValue = "UNUSED";
                        break;
                    case 1:
                        finalValue = "STOPPED";
                        break;
                    case 2:
                        finalValue = "RUNNING";
                        break;
                    case 3:
                        finalValue = "COMPLETED";
                        break;
                }
            }
            return finalValue;
        }

        public Byte[] Remain
        {
            get
            {
                return remain;
            }
            set
            {
                if (remain == null)
                {
                    remain = value;
                    base.OnPropertyChanged("RemainFormattedValue");
                    return;
                }

                if (value != null && !remain.SequenceEqual<Byte>(value))
                {
                    remain = value;
                    base.OnPropertyChanged("RemainFormattedValue");
                }
            }
        }

        public String RemainType { get; set; }
        public int RemainSize { get; set; }
        /// <summary>
        /// Returns 0 both when no bytes are set and when decoding fails, so a 0 here does not by
        /// itself show that the remaining count is zero.
        /// </summary>
        public int RemainFormattedValue
        {
            get
            {
                if (this.Remain != null)
                {
                    return GetRemainFormattedValue();
                }
                return 0;
            }
        }

        private int GetRemainFormattedValue()
        {
            var unformattedValue = Definitions.GetFormattedValue(this.RemainType, this.RemainSize, this.Remain, false);
            int value = 0;

            // Text that is not plain digits fails to parse and is reported as 0. So does a number
            // above int.MaxValue, such as 3000000000.
            if (!int.TryParse(unformattedValue.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out value))
            {
                value = 0;
            }
            return value;
        }

        public Byte[] Dly
        {
            get
            {
                return dly;
            }
            set
            {
                if (dly == null)
                {
                    dly = value;
                    base.OnPropertyChanged("DlyFormattedValue");
                    return;
                }

                if (value != null && !dly.SequenceEqual<Byte>(value))
                {
                    dly = value;
                    base.OnPropertyChanged("DlyFormattedValue");
                }
            }
        }

        public String DlyType { get; set; }
        public int DlySize { get; set; }
        /// <summary>
        /// Follows the Remain pattern: the result is 0 when no bytes are set or when the decoded
        /// text does not parse into an int.
        /// </summary>
        public int DlyFormattedValue
        {
            get
            {
                if (this.Dly != null)
                {
                    return GetDlyFormattedValue();
                }
                return 0;
            }
        }

        private int GetDlyFormattedValue()
        {
            var unformattedValue = Definitions.GetFormattedValue(this.DlyType, this.DlySize, this.Dly, false);
            int value = 0;

            if (!int.TryParse(unformattedValue.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out value))
            {
                value = 0;
            }
            return value;
        }
        
        public Byte[] Period
        {
            get
            {
                return period;
            }
            set
            {
                if (period == null)
                {
                    period = value;
                    base.OnPropertyChanged("PeriodFormattedValue");
                    return;
                }

                if (value != null && !period.SequenceEqual<Byte>(value))
                {
                    period = value;
                    base.OnPropertyChanged("PeriodFormattedValue");
                }
            }
        }

        public String PeriodType { get; set; }
        public int PeriodSize { get; set; }
        /// <summary>
        /// Works like Remain and Dly: a null Period, or a value that cannot be parsed or is too
        /// large for an int, shows as 0.
        /// </summary>
        public int PeriodFormattedValue
        {
            get
            {
                if (this.Period != null)
                {
                    return GetPeriodFormattedValue();
                }
                return 0;
            }
        }

        private int GetPeriodFormattedValue()
        {
            var unformattedValue = Definitions.GetFormattedValue(this.PeriodType, this.PeriodSize, this.Period, false);
            int value = 0;

            if (!int.TryParse(unformattedValue.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out value))
            {
                value = 0;
            }
            return value;
        }
        public Byte[] CallbackPtr
        {
            get
            {
                return callbackPtr;
            }
            set
            {
                // Follows the same first-assignment and content-compare rules as the other byte
                // setters.
                if (callbackPtr == null)
                {
                    callbackPtr = value;
                    base.OnPropertyChanged("CallbackPtrFormattedValue");
                    return;
                }

                if (value != null && !callbackPtr.SequenceEqual<Byte>(value))
                {
                    callbackPtr = value;
                    base.OnPropertyChanged("CallbackPtrFormattedValue");
                }
            }
        }

        public String CallbackPtrType { get; set; }
        public int CallbackPtrSize { get; set; }

        public String CallbackPtrFormattedValue
        {
            get
            {
                if (this.callbackPtr != null)
                {
                    return GetCallbackPtrFormattedValue();
                }
                return String.Empty;
            }
        }

        private string GetCallbackPtrFormattedValue()
        {
            var unformattedValue = Definitions.GetFormattedValue(this.CallbackPtrType, this.CallbackPtrSize, this.CallbackPtr, false);
            int value = 0;
            string finalValue = string.Empty;

            // The parsed number is written as eight uppercase hex digits before address
            // formatting, so 4096 becomes "00001000". An address above int.MaxValue fails to parse
            // and gives an empty string.
            if (int.TryParse(unformattedValue.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out value))
            {
                finalValue = SymbolsDefinitions.GetCustom_MemAddress_Format(value.ToString("X8", CultureInfo.InvariantCulture), false);
            }
            return finalValue;
        }

        public Byte[] CallbackPtrArg
        {
            get
            {
                return callbackPtrArg;
            }
            set
            {
                if (callbackPtrArg == null)
                {
                    callbackPtrArg = value;
                    base.OnPropertyChanged("CallbackPtrArgFormattedValue");
                    return;
                }

                if (value != null && !callbackPtrArg.SequenceEqual<Byte>(value))
                {
                    callbackPtrArg = value;
                    base.OnPropertyChanged("CallbackPtrArgFormattedValue");
                }
            }
        }

        public String CallbackPtrArgType { get; set; }
        public int CallbackPtrArgSize { get; set; }

        public String CallbackPtrArgFormattedValue
        {
            get
            {
                if (this.CallbackPtrArg != null)
                {
                    return GetCallbackPtrArgFormattedValue();
                }
                return String.Empty;
            }
        }

        private string GetCallbackPtrArgFormattedValue()
        {
            var unformattedValue = Definitions.GetFormattedValue(this.CallbackPtrArgType, this.CallbackPtrArgSize, this.CallbackPtrArg, false);
            int value = 0;
            string finalValue = string.Empty;

            // Formats the argument like the callback pointer: parsed as an int, written as eight
            // hex digits, then passed to the address formatter. An empty string results when
            // parsing fails.
            if (int.TryParse(unformattedValue.ToString(), NumberStyles.None, CultureInfo.InvariantCulture, out value))
            {
                finalValue = SymbolsDefinitions.GetCustom_MemAddress_Format(value.ToString("X8", CultureInfo.InvariantCulture), false);
            }
            return finalValue;
        }
    }
}
