using System;
using System.Collections.Generic;
using System.Linq;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Model;
using System.Globalization;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common
{
	/// <summary>
	/// Class that represents a RTOS Task list data, grouped by a table row 
	/// that will be showed in the Task Awareness Gridview.
	/// </summary>
	public class OS2_KA_Tasks_Row : ViewModelBase, IEventSearchable
	{
		#region PROPERTIES
		/// <summary>
		/// The memory address from the specific event to look for it (register value or from memory).
		/// </summary>
		public uint EventMemoryAddressToLook { get; set; }

		/// <summary>
		/// Gets or sets the item number.
		/// </summary>
		/// <value>The item number.</value>
		public int ItemNum { get; set;}
		/// <summary>
		/// Gets or sets the size of the OS ptr.
		/// </summary>
		/// <value>The size of the OS ptr.</value>
		protected int OSPtrSize { get; set; }
		/// <summary>
		/// Stack Width Size Property, used to convert the Stack Size
		/// from Stack Width to Bytes.
		/// </summary>
		public int StkWidth { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is name configured.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is name configured; otherwise, <c>false</c>.
		/// </value>
		public bool IsNameConfigured { get; set; }

		private byte[] _name;
		/// <summary>
		/// This attribute stores the Task Name.
		/// </summary>
		public byte[] Name
		{
			get { return _name; }
			set
			{
				// The first assignment always raises a change notice; later ones raise it only
				// when the bytes differ, so a refresh that reads the same memory does not redraw
				// the cell.
				if (_name == null)
				{
					_name = value;

					OnPropertyChanged("NameFormattedValue");
				}
				else
				{
					// SequenceEqual throws on a null value once a name is stored, so callers pass
					// a byte array on every refresh after the first.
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

		private byte[] _prio;
		public byte[] Prio
		{
			get { return _prio; }
			set
			{
				if (_prio == null)
				{ 
					_prio = value;

					OnPropertyChanged("PrioFormattedValue");
				}
				else
				{
					if (!_prio.SequenceEqual(value))
					{
						_prio = value;

						OnPropertyChanged("PrioFormattedValue");
					}
				}
			}
		}
		public string PrioType { get; set; }
		public int PrioSize { get; set; }
		public int PrioFormattedValue { get { return (Prio == null) ? 0 : GetPrioFormattedValue(); } }

		private byte[] _state;
		public byte[] State
		{
			get { return _state; }
			set
			{
				if (_state == null)
				{
					_state = value;

					OnPropertyChanged("StateFormattedValue");
				}
				else
				{
					if (!_state.SequenceEqual(value))
					{
						_state = value;

						OnPropertyChanged("StateFormattedValue");
					}
				}
			}
		}
		public string StateType { get; set; }
		public int StateSize { get; set; }
		public string StateFormattedValue { get { return (State == null) ? String.Empty : GetStateFormattedValue(); } }

		private byte[] _dly;
		public byte[] Dly
		{
			get { return _dly; }
			set
			{
				if (_dly == null)
				{
					_dly = value;

					OnPropertyChanged("DlyFormattedValue");
				}
				else
				{
					if (!_dly.SequenceEqual(value))
					{
						_dly = value;

						OnPropertyChanged("DlyFormattedValue");
					}
				}
			}
		}
		public string DlyType { get; set; }
		public int DlySize { get; set; }
		public int DlyFormattedValue { get { return (Dly == null) ? 0 : GetDlyFormattedValue(); } }

		private string _waitingOnValue;
		public string WaitingOnValue
		{
			get { return _waitingOnValue; }
			set 
			{
				// Added for the Task Event Search feature
				// Test if Attribute is Null or Empty
				if (String.IsNullOrEmpty(value))
				{
					_waitingOnValue = value;
					OnPropertyChanged("WaitingOnValue");
				}
				else if (!value.Equals(_waitingOnValue))
				{
					_waitingOnValue = value;
					OnPropertyChanged("WaitingOnValue");
				}
			}
		}

		private byte[] _msg;
		public byte[] Msg
		{
			get { return _msg; }
			set
			{
				if (_msg == null)
				{
					_msg = value;

					OnPropertyChanged("MsgFormattedValue");
				}
				else
				{
					if (!_msg.SequenceEqual(value))
					{
						_msg = value;

						OnPropertyChanged("MsgFormattedValue");
					}
				}
			}
		}
		public string MsgType { get; set; }
		public int MsgSize { get; set; }
		public string MsgFormattedValue { get { return (Msg == null) ? String.Empty : GetMsgFormattedValue(); } }

		private byte[] _ctxSw;
		public byte[] CtxSw
		{
			get { return _ctxSw; }
			set
			{
				if (_ctxSw == null)
				{
					_ctxSw = value;

					OnPropertyChanged("CtxSwFormattedValue");
				}
				else
				{
					if (!_ctxSw.SequenceEqual(value))
					{
						_ctxSw = value;

						OnPropertyChanged("CtxSwFormattedValue");
					}
				}
			}
		}
		public string CtxSwType { get; set; }
		public int CtxSwSize { get; set; }
		public int CtxSwFormattedValue { get { return (CtxSw == null) ? 0 : GetCtxSwFormattedValue(); } }

		private byte[] _stkPtr;
		public byte[] StkPtr
		{
			get { return _stkPtr; }
			set
			{
				// Unlike the other byte fields, the stack pointer raises its notices on every
				// assignment, so the current-use columns are recomputed each refresh even when the
				// bytes are unchanged.
				_stkPtr = value;

				OnPropertyChanged("StkPtrFormattedValue");
				// The current stack use and its percentage are derived from this field together
				// with StkBase, so both are notified here as well.
				OnPropertyChanged("CurFormattedValue");
				OnPropertyChanged("CurPercentageFormattedValue");
			}
		}
		public string StkPtrType { get; set; }
		public int StkPtrSize { get; set; }
		public string StkPtrFormattedValue { get { int temp; return (StkPtr == null) ? String.Empty : GetStkPtrFormattedValue(out temp); } }

		private byte[] _stkBase;
		public byte[] StkBase
		{
			get { return _stkBase; }
			set
			{
				// The start address is shown through StartAddressFormattedValue, not
				// StkBaseFormattedValue, so that is the name raised here.
				_stkBase = value;

				OnPropertyChanged("StartAddressFormattedValue");
				OnPropertyChanged("CurFormattedValue");
				OnPropertyChanged("CurPercentageFormattedValue");
			}
		}
		public int StkBaseSize { get; set; }
		public string StkBaseType { get; set; }
		public string StkBaseFormattedValue { get { int temp; return (StkBase == null) ? String.Empty : GetStkBaseFormattedValue(out temp); } }

		private byte[] _stkUsed;
		public byte[] StkUsed
		{
			get { return _stkUsed; }
			set 
			{ 
				_stkUsed = value;

				// The maximum columns come from the used count, and no notice goes out for
				// StkUsedFormattedValue itself.
				OnPropertyChanged("MaxFormattedValue");
				OnPropertyChanged("MaxPercentageFormattedValue");
			}
		}
		public string StkUsedType { get; set; }
		public int StkUsedSize { get; set; }
		public int StkUsedFormattedValue { get { return (StkUsed == null) ? 0 : GetStkUsedFormattedValue(); } }

		private byte[] _stkBottom;
		public byte[] StkBottom
		{
			get { return _stkBottom; }
			set 
			{
				if (_stkBottom == null)
				{
					_stkBottom = value;
					// The end column is EndAddressFormattedValue, which formats this bottom
					// address in hex.
					OnPropertyChanged("EndAddressFormattedValue");
				}
				else 
				{
					if (!_stkBottom.SequenceEqual(value))
					{
						_stkBottom = value;
						OnPropertyChanged("EndAddressFormattedValue");
					}
				}
			}
		}
		public string StkBottomType { get; set; }
		public int StkBottomSize { get; set; }
		public int StkBottomFormattedValue { get { return (StkBottom == null) ? 0 : GetStkBottomFormattedValue(); } }

		private byte[] _stkSize;
		public byte[] StkSize
		{
			get { return _stkSize; }
			set 
			{ 
				// Size is the denominator of both percentages, so both are notified along with the
				// size column.
				_stkSize = value;

				OnPropertyChanged("StkSizeFormattedValue");
				OnPropertyChanged("MaxPercentageFormattedValue");
				OnPropertyChanged("CurPercentageFormattedValue");
			}
		}
		public string StkSizeType { get; set; }
		public int StkSize_Size { get; set; }
		public int StkSizeFormattedValue { get { return (StkSize == null) ? 0 : GetStkSizeFormattedValue(); } }

		public double MaxPercentageFormattedValue { get { return GetMaxPercentageFormattedValue(); } }
		public int MaxFormattedValue { get { return GetMaxFormattedValue(); } }
		public int CurFormattedValue { get { return GetCurFormattedValue(); } }
		public double CurPercentageFormattedValue { get { return GetCurPercentageFormattedValue(); } }
		public string StartAddressFormattedValue { get { return GetStartAddressFormattedValue(); } }
		public string EndAddressFormattedValue { get { return GetEndAddressFormattedValue(); } }

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="OS2_KA_Tasks_Row"/> class.
		/// </summary>
		/// <param name="stkWidth">Width of the STK.</param>
		/// <param name="osPtrSizeValue">The OSS ptr size value.</param>
		public OS2_KA_Tasks_Row(int stkWidth, int osPtrSizeValue)
		{
			this.StkWidth = stkWidth;
			this.OSPtrSize = osPtrSizeValue;
			this.IsNameConfigured = false;
			// Starting from an empty string keeps _waitingOnValue non-null for the comparison in
			// its setter.
			this.WaitingOnValue = String.Empty;
		}

		#region 
		/// <summary>
		/// Gets the name formatted value.
		/// </summary>
		/// <returns></returns>
		private string GetNameFormattedValue()
		{
			// Conver to ASCII
			String taskNameAux = CommonTools.ByteToString(this.Name, NameSize);

			// CommonTools.ByteToString is taken to yield "?" when no readable name is present, and
			// that case is shown as "Unnamed Task".
			if (taskNameAux.Equals("?"))
			{
				taskNameAux = "Unnamed Task";
			}

			// Default for string, not occupying so much space
			return taskNameAux;
		}

		/// <summary>
		/// Gets the prio formatted value.
		/// </summary>
		/// <returns></returns>
		private int GetPrioFormattedValue()
		{
			int intPrioValue;
			// Every numeric decode goes through the formatted string and TryParse; a value that
			// does not fit an int or does not parse becomes 0 rather than throwing.
			if (!Int32.TryParse(Definitions.GetFormattedValue(PrioType, PrioSize, Prio, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out intPrioValue))
				intPrioValue = 0;
			return intPrioValue;
		}

		/// <summary>
		/// Gets the state formatted value.
		/// </summary>
		/// <returns></returns>
		private string GetStateFormattedValue()
		{
			string strAux = string.Empty;
			int state;
			if (Int32.TryParse(Definitions.GetFormattedValue(StateType, StateSize, State, false).ToString(), out state))
			{
				// The kernel state 0 covers both ready and delayed tasks; a non-zero delay count
				// is what tells them apart.
				bool bDly = (GetDlyFormattedValue() > 0);
				strAux = GetTaskStateMessage(state, bDly);
			}
			return strAux;
		}

		/// <summary>
		/// Gets the DLY formatted value.
		/// </summary>
		/// <returns></returns>
		private int GetDlyFormattedValue()
		{
			if ((DlyType != null) && (Dly != null))
			{
				int intDlyValue;	
				if (!Int32.TryParse(Definitions.GetFormattedValue(DlyType, DlySize, Dly, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out intDlyValue))
					intDlyValue = 0;
				return intDlyValue;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets the MSG formatted value.
		/// </summary>
		/// <returns></returns>
		private string GetMsgFormattedValue()
		{
			int intMsgValue;
			if (!Int32.TryParse(Definitions.GetFormattedValue(MsgType, MsgSize, Msg, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out intMsgValue))
				intMsgValue = 0;
			
			// A zero message value is shown as a blank cell rather than 0x00000000.
			if (intMsgValue == 0)
				return String.Empty;
			else
				return "0x" + intMsgValue.ToString("X8");
			
		}

		/// <summary>
		/// Gets the CTX sw formatted value.
		/// </summary>
		/// <returns></returns>
		private int GetCtxSwFormattedValue()
		{
			if ((CtxSwType != null) && (CtxSw != null))
			{
				int intCtxSwValue;	
				if (!Int32.TryParse(Definitions.GetFormattedValue(CtxSwType, CtxSwSize, CtxSw, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out intCtxSwValue))
					intCtxSwValue = 0;
				return intCtxSwValue;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets the StkPtr formatted value.
		/// </summary>
		/// <returns></returns>
		private string GetStkPtrFormattedValue(out int integerValue)
		{
			if ((StkPtrType != null) && (StkPtr != null))
			{
				uint stkPtrValueAux;
				if(! UInt32.TryParse(Definitions.GetFormattedValue(StkPtrType, OSPtrSize, StkPtr, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out stkPtrValueAux))
					stkPtrValueAux = 0;
				integerValue = (int)stkPtrValueAux;
				// A 2-byte pointer size prints four hex digits and any other size eight, for
				// example 0x1234 against 0x00001234.
				if (this.OSPtrSize == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
					return "0x" + stkPtrValueAux.ToString("X4");
				else
					return "0x" + stkPtrValueAux.ToString("X8");
			}
			integerValue = 0;
			return string.Empty;
		}

		/// <summary>
		/// Gets the StkBase formatted value.
		/// </summary>
		/// <returns></returns>
		private string GetStkBaseFormattedValue(out int integerValue)
		{
			if ((StkBaseType != null) && (StkBase != null))
			{
				uint stkBaseValueAux;
				if (!UInt32.TryParse(Definitions.GetFormattedValue(StkBaseType, OSPtrSize, StkBase, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out stkBaseValueAux))
					stkBaseValueAux = 0;
				integerValue = (int)stkBaseValueAux;
				if (this.OSPtrSize == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
					return "0x" + stkBaseValueAux.ToString("X4");
				else
					return "0x" + stkBaseValueAux.ToString("X8");
			}
			integerValue = 0;
			return string.Empty;
		}

		/// <summary>
		/// Gets the stk used formatted value.
		/// </summary>
		/// <returns></returns>
		private int GetStkUsedFormattedValue()
		{
			if ((StkUsedType != null) && (StkUsed != null))
			{
				int stkUsedValueAux;
				if (!Int32.TryParse(Definitions.GetFormattedValue(StkUsedType, StkUsedSize, StkUsed, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out stkUsedValueAux))
					stkUsedValueAux = 0;
				// The used count is in stack entries; multiplying by StkWidth gives bytes, e.g.
				// 300 entries of width 4 give 1200 bytes.
				return stkUsedValueAux * this.StkWidth;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets the StkBottom formatted value.
		/// </summary>
		/// <returns></returns>
		private int GetStkBottomFormattedValue()
		{
			if ((StkBottomType != null) && (StkBottom != null))
			{
				uint stkBottomValueAux;
				if (!UInt32.TryParse(Definitions.GetFormattedValue(StkBottomType, OSPtrSize, StkBottom, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out stkBottomValueAux))
					stkBottomValueAux = 0;
				// We do not need to multiply with StkWidth because is a
				// memory address, and this way is already in bytes.
				// This is not the number of entries or used memory
				return (int)stkBottomValueAux; 
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets the StkSize formatted value.
		/// </summary>
		/// <returns></returns>
		private int GetStkSizeFormattedValue()
		{
			if ((StkSizeType != null) && (StkSize != null))
			{
				int stkSizeValueAux;
				if (!Int32.TryParse(Definitions.GetFormattedValue(StkSizeType, StkSize_Size, StkSize, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out stkSizeValueAux))
					stkSizeValueAux = 0;
				// We multiply with StkWidth to convert the values to bytes.
				return stkSizeValueAux * StkWidth;
			}
			else
			{
				return 0;
			}
		}


		private Color colorCpuUsage;
		/// <summary>
		/// Gets the color CPU usage.
		/// </summary>
		/// <value>
		/// The color CPU usage.
		/// </value>
		public Color ColorCpuUsage
		{
			set
			{
				this.colorCpuUsage = value;
				OnPropertyChanged("ColorCpuUsage");
			}
			get
			{
				return this.colorCpuUsage;
			}
		}

		private Color colorStackUsage;
		/// <summary>
		/// Gets the color stack usage.
		/// </summary>
		/// <value>
		/// The color stack usage.
		/// </value>
		public Color ColorStackUsage
		{
			set
			{
				this.colorStackUsage = value;
				OnPropertyChanged("ColorStackUsage");
			}
			get
			{
				return this.colorStackUsage;
			}
		}

		/// <summary>
		/// Gets the max percentage formatted value.
		/// </summary>
		/// <returns></returns>
		private double GetMaxPercentageFormattedValue()
		{
			double doubleStkUsedValue = GetStkUsedFormattedValue();
			double doubleStkSizeValue = GetStkSizeFormattedValue();	
			
			// A zero or unreadable size yields 0 instead of dividing by zero, and the colour is
			// then left as it was.
			if (doubleStkSizeValue == 0)
				return 0;
			
			// For example 1200 used bytes out of 2048 give about 58.6, which is below 70 and
			// colours green.
			double percentageValue = (100.0 * doubleStkUsedValue) / doubleStkSizeValue;

			// Proper color for CPU Usage Column
			if (percentageValue < 70)
				ColorCpuUsage = Definitions.GreenSolidColor;
			else if (percentageValue >= 90)
				ColorCpuUsage = Definitions.RedSolidColor;
			else
				ColorCpuUsage = Definitions.YellowSolidColor;

			// Values outside 0 to 100 are returned as -1 so the view can tell an impossible
			// reading from a real one, but the colour has already been set from the raw value.
			if ((percentageValue < 0) || (percentageValue > 100))
				percentageValue = -1;
			
			return percentageValue;
		}

		/// <summary>
		/// Gets the cur formatted value.
		/// </summary>
		/// <returns></returns>
		private int GetCurFormattedValue()
		{
			int stkPtrIntValue;
			int calcStkBase;
			GetStkPtrFormattedValue(out stkPtrIntValue);
			GetStkBaseFormattedValue(out calcStkBase);			
			
			// The distance is taken in either direction, so the result does not depend on whether
			// the stack grows up or down; e.g. base 0x2000 and pointer 0x1C00 give 1024 bytes.
			if (stkPtrIntValue > calcStkBase)
				return (stkPtrIntValue - calcStkBase);
			else
				return (calcStkBase - stkPtrIntValue);
		}

		/// <summary>
		/// Gets the CurPercentage formatted value.
		/// </summary>
		/// <returns></returns>
		private double GetCurPercentageFormattedValue()
		{
			// The current use is already in bytes, being an address difference, so it is not
			// scaled by StkWidth before the division.
			double doubleCurValue = GetCurFormattedValue();
			double doubleStkSizeValue = GetStkSizeFormattedValue();	

			if (doubleStkSizeValue == 0)
				return 0;
			
			// Same thresholds as the maximum percentage, but this sets the stack-usage colour,
			// whereas the maximum percentage sets ColorCpuUsage.
			double percentageValue = (100.0 * doubleCurValue) / doubleStkSizeValue;

			// Proper color for Stack Usage Column
			if (percentageValue < 70)
				ColorStackUsage = Definitions.GreenSolidColor;
			else if (percentageValue >= 90)
				ColorStackUsage = Definitions.RedSolidColor;
			else
				ColorStackUsage = Definitions.YellowSolidColor;


			if ((percentageValue < 0) || (percentageValue > 100))
				percentageValue = -1;
			
			return percentageValue;
		}

		/// <summary>
		/// Gets the max formatted value.
		/// </summary>
		/// <returns></returns>
		private int GetMaxFormattedValue()
		{
			return GetStkUsedFormattedValue();
		}

		/// <summary>
		/// Gets the start address formatted value.
		/// </summary>
		/// <returns></returns>
		private string GetStartAddressFormattedValue()
		{
			int retValue;
			return GetStkBaseFormattedValue(out retValue);
		}

		/// <summary>
		/// Gets the end address formatted value.
		/// </summary>
		/// <returns></returns>
		private string GetEndAddressFormattedValue()
		{
			int stkBottomIntValue = GetStkBottomFormattedValue();
			if (this.OSPtrSize == OS2_KA_UtilMethods.OSPtrSize2_ValueInBytes)
				return "0x" + stkBottomIntValue.ToString("X4");
			else
				return "0x" + stkBottomIntValue.ToString("X8");
		}

		/// <summary>
		/// Gets the state message.
		/// </summary>
		/// <param name="stateParameters">The state parameters.</param>
		/// <param name="dlyStatus">if set to <c>true</c> [DLY status].</param>
		/// <returns></returns>
		private string GetTaskStateMessage(int stateParameters, bool dlyStatus)
		{
			string returnStr = String.Empty;			
			// Values 1 to 128 are single bits, and 9 to 40 are a pending bit combined with the
			// suspended bit 8; any other combination yields an empty string.
			switch (stateParameters)
			{
				case 0:
					// Only state 0 uses the delay flag; a delayed task that is also pending or
					// suspended shows the pending or suspended text.
					returnStr = (dlyStatus) ? "Delayed" : "Ready";
					break;
				case 1:
					returnStr = "Pending On Semaphore";
					break;
				case 2:
					returnStr = "Pending On Mailbox";
					break;
				case 4:
					returnStr = "Pending On Message Queue";
					break;
				case 8:
					returnStr = "Suspended";
					break;
				case 16:
					returnStr = "Pending On Mutex";
					break;
				case 32:
					returnStr = "Pending On Event Flags";
					break;
				case 64:
					// Bit 64 deliberately maps to an empty string, the same as an unknown state.
					returnStr = String.Empty;
					break;
				case 128:
					returnStr = "Pending On Multiple Events";
					break;
				case 9:
					returnStr = "Pending On Semaphore And Suspended";
					break;
				case 10:
					returnStr = "Pending On Mailbox And Suspended";
					break;
				case 12:
					returnStr = "Pending On Message Queue And Suspended";
					break;
				case 24:
					returnStr = "Pending On Mutex And Suspended";
					break;
				case 40:
					returnStr = "Pending On Event Flags And Suspended";
					break;
				default:
					break;
			}		
			return returnStr;
		}

		#endregion
	}
}
