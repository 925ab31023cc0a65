using System;
using System.Diagnostics;
using System.Linq;
using System.Globalization;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common
{
	/// <summary>
	/// Class that represents a RTOS Timer list data, grouped by a table row 
	/// that will be showed in the Timer Awareness Gridview.
	/// </summary>
	[DebuggerDisplay("IsRowVisible={IsRowVisible}, ItemNum={ItemNum}")]
	public sealed class OS2_KA_Timer_Row : ViewModelBase
	{
		#region VARIABLES

		/// <summary>
		/// Gets or sets the item number.
		/// </summary>
		/// <value>The item number.</value>
		public int ItemNum { get; set; }

		/// <summary>
		/// Gets the size of the OS ptr.
		/// </summary>
		/// <value>The size of the OS ptr.</value>
		public int OSPtrSize
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is name configured.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is name configured; otherwise, <c>false</c>.
		/// </value>
		public bool IsNameConfigured
		{
			get;
			set;
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance is row visible.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is row visible; otherwise, <c>false</c>.
		/// </value>
		public bool IsRowVisible
		{
			get;
			set;
		}

		private byte[] _name;
		/// <summary>
		/// This attribute stores the TCB Name.
		/// </summary>
		public byte[] Name
		{
			get { return _name; }
			set
			{
				if (_name == null)
				{
					_name = value;
					// As for tasks, the first assignment always notifies and later ones only when
					// the bytes differ; a null value after the first one would throw in
					// SequenceEqual.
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
		public string NameType { get; set; }
		public int NameSize { get; set; }
		public string NameFormattedValue { get { return (Name == null) ? String.Empty : GetNameFormattedValue(); } }

		private byte[] _match;
		public byte[] Match
		{
			get { return _match; }
			set 
			{
				if (_match == null)
				{
					_match = value;
					OnPropertyChanged("MatchFormattedValue");
				}
				else
				{
					if (!_match.SequenceEqual(value))
					{
						_match = value;
						OnPropertyChanged("MatchFormattedValue");
					}
				}
			}
		}
		public string MatchType { get; set; }
		public int MatchSize { get; set; }
		public int MatchFormattedValue { get { return (Match == null) ? 0 : GetMatchFormattedValue(); } }

		private byte[] _option;
		public byte[] Option
		{
			get { return _option; }
			set 
			{
				if (_option == null)
				{
					_option = value;
					OnPropertyChanged("OptionFormattedValue");
				}
				else
				{
					if (!_option.SequenceEqual(value))
					{
						_option = value;
						OnPropertyChanged("OptionFormattedValue");
					}
				}
			}
		}
		public string OptionType { get; set; }
		public int OptionSize { get; set; }
		public string OptionFormattedValue { get { return (Option == null) ? String.Empty : GetOptionFormattedValue(); } }

		private byte[] _delay;
		public byte[] Delay
		{
			get { return _delay; }
			set {
				if (_delay == null)
				{
					_delay = value;
					OnPropertyChanged("DelayFormattedValue");
				}
				else
				{
					if (!_delay.SequenceEqual(value))
					{
						_delay = value;
						OnPropertyChanged("DelayFormattedValue");
					}
				}
			}
		}
		public string DelayType { get; set; }
		public int DelaySize { get; set; }
		public int DelayFormattedValue { get { return (Delay == null) ? 0 : GetDelayFormattedValue(); } }

		private byte[] _period;
		public byte[] Period
		{
			get { return _period; }
			set 
			{
				if (_period == null)
				{
					_period = value;
					OnPropertyChanged("PeriodFormattedValue");
				}
				else
				{
					if (!_period.SequenceEqual(value))
					{
						_period = value;
						OnPropertyChanged("PeriodFormattedValue");
					}
				}
			}
		}
		public string PeriodType { get; set; }
		public int PeriodSize { get; set; }
		public int PeriodFormattedValue { get { return (Period == null) ? 0 : GetPeriodFormattedValue(); } }

		private byte[] _callback;
		public byte[] Callback
		{
			get { return _callback; }
			set
			{
				if (_callback == null)
				{
					_callback = value;
					OnPropertyChanged("CallbackFormattedValue");
				}
				else
				{
					if (!_callback.SequenceEqual(value))
					{
						_callback = value;
						OnPropertyChanged("CallbackFormattedValue");
					}
				}
			}
		}
		public string CallbackType { get; set; }
		public int CallbackSize { get; set; }
		public string CallbackFormattedValue { get { return (Callback == null) ? String.Empty : GetCallbackFormattedValue(); } }

		private byte[] _callbackArg;
		public byte[] CallbackArg
		{
			get { return _callbackArg; }
			set
			{
				if (_callbackArg == null)
				{
					_callbackArg = value;
					OnPropertyChanged("CallbackArgFormattedValue");
				}
				else
				{
					if (!_callbackArg.SequenceEqual(value))
					{
						_callbackArg = value;
						OnPropertyChanged("CallbackArgFormattedValue");
					}
				}
			}
		}
		public string CallbackArgType { get; set; }
		public int CallbackArgSize { get; set; }
		public string CallbackArgFormattedValue { get { return (CallbackArg == null) ? String.Empty : GetCallbackArgFormattedValue(); } }
		#endregion
		#region CONSTRUCTOR


		/// <summary>
		/// Initializes a new instance of the <see cref="OS2_KA_Timer_Row"/> class.
		/// </summary>
		/// <param name="osPtrSizeValue">The OSS ptr size value.</param>
		public OS2_KA_Timer_Row(int osPtrSizeValue)
		{
			this.OSPtrSize = osPtrSizeValue;
			this.IsNameConfigured = false;
			// Rows start visible until SetVisibilityVariable has read a callback address.
			this.IsRowVisible = true;
		}
		#endregion


		/// <summary>
		/// Sets the visibility variable.
		/// </summary>
		internal void SetVisibilityVariable()
		{
			int intCallbackValue;
			// Unlike the other decoders this does not check the callback type or bytes for null
			// first.
			if (!Int32.TryParse(Definitions.GetFormattedValue(CallbackType, CallbackSize, Callback, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out intCallbackValue))
				intCallbackValue = 0;
			// A timer with a zero callback address is hidden; unreadable bytes also decode to 0
			// and hide the row.
			IsRowVisible = (intCallbackValue != 0);
		}

		#region 
		/// <summary>
		/// Gets the name formatted value.
		/// </summary>
		/// <returns></returns>
		private string GetNameFormattedValue()
		{
			// Conver to ASCII
			String taskNameAux = CommonTools.ByteToString(Name, NameSize);

			// A "?" from CommonTools.ByteToString is shown as "Unnamed Timer", the same rule as
			// for tasks.
			if (taskNameAux.Equals("?"))
			{
				taskNameAux = "Unnamed Timer";
			}

			// Default for string, not occupying so much space
			return taskNameAux;
		}


		/// <summary>
		/// Gets the match formatted value.
		/// </summary>
		/// <returns></returns>
		private int GetMatchFormattedValue()
		{
			if ((MatchType != null) && (Match != null))
			{
				int intMatchValue;
				if (!Int32.TryParse(Definitions.GetFormattedValue(MatchType, MatchSize, Match, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out intMatchValue))
					intMatchValue = 0;
				return intMatchValue;
			}
			return 0;
		}
		
		/// <summary>
		/// Gets the option formatted value.
		/// </summary>
		/// <returns></returns>
		private string GetOptionFormattedValue()
		{
			if ((OptionType != null) && (Option != null))
			{
				int optionAux;
				if (!Int32.TryParse(Definitions.GetFormattedValue(OptionType, OptionSize, Option, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out optionAux))
					optionAux = 0;
				// Only the value 1 shows as one-shot; every other value, including an unreadable
				// one read as 0, shows as periodic.
				return (optionAux != 1) ? "PERIODIC" : "ONE-SHOT";
			}
			return String.Empty;
		}

		/// <summary>
		/// Gets the delay formatted value.
		/// </summary>
		/// <returns></returns>
		private int GetDelayFormattedValue()
		{
			if ((DelayType != null) && (Delay != null))
			{
				int intDelayValue;
				if (!Int32.TryParse(Definitions.GetFormattedValue(DelayType, DelaySize, Delay, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out intDelayValue))
					intDelayValue = 0;
				return intDelayValue;
			}
			return 0;
		}


		/// <summary>
		/// Gets the period formatted value.
		/// </summary>
		/// <returns></returns>
		private int GetPeriodFormattedValue()
		{
			if ((PeriodType != null) && (Period != null))
			{
				int intPeriodValue;
				if (!Int32.TryParse(Definitions.GetFormattedValue(PeriodType, PeriodSize, Period, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out intPeriodValue))
					intPeriodValue = 0;
				return intPeriodValue;
			}
			return 0;
		}

		/// <summary>
		/// Gets the callback formatted value.
		/// </summary>
		/// <returns></returns>
		private string GetCallbackFormattedValue()
		{
			uint callbackAux;
			// The callback and its argument are pointers, so they print with four hex digits for a
			// 2-byte pointer size and eight otherwise; zero still prints as an address here.
			if (!UInt32.TryParse(Definitions.GetFormattedValue(CallbackType, CallbackSize, Callback, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out callbackAux))
				callbackAux = 0;
			if (this.OSPtrSize == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
				return "0x" + callbackAux.ToString("X4");
			else
				return "0x" + callbackAux.ToString("X8");
		}

		/// <summary>
		/// Gets the callback arg formatted value.
		/// </summary>
		/// <returns></returns>
		private string GetCallbackArgFormattedValue()
		{
			uint callbackArgAux;
			if (!UInt32.TryParse(Definitions.GetFormattedValue(CallbackArgType, CallbackArgSize, CallbackArg, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out callbackArgAux))
				callbackArgAux = 0;
			if (this.OSPtrSize == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
				return "0x" + callbackArgAux.ToString("X4");
			else
				return "0x" + callbackArgAux.ToString("X8");
		}
		#endregion
	}
}
