/*
 * Holds the state of one network interface in a TCP/IP statistics view. Raw byte arrays read from
 * target symbols, each paired with a size and a type string, are decoded on demand into counters,
 * dotted IP addresses, an interface-type name and a link state. Each *_Data setter stores the new
 * array and raises notifications for the derived values only when the bytes differ, so bindings
 * re-read through Get_Value, Get_IP_Addr_Value, Get_IF_Type or Get_Link_Value. The Tx maximum rate
 * picks a Kbps or Mbps unit shared by both directions, and the Rx and Tx maximum setters set the
 * chart ranges. Separate Update_* methods push raw rates into four speed charts, while
 * Init_Buffers_Objects builds buffer-pool and error tables that later updates refresh by replacing
 * rows; it must run before Start or Stop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using LanguageResources = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.InterfaceStatistics
{
    /// <summary>
    /// Every change notification in this class is raised with a string literal, so each literal
    /// must match a property name exactly. If a property is renamed and the string is not updated,
    /// its bindings stop refreshing and no error is reported.
    /// </summary>
    public class InterfaceRow : ViewModelBase
    {
        #region Variables
        /// <summary>
        /// Backing field for Index. The constructor sets it to -1, and Interface_Header treats -1
        /// as a row with no interface, returning an empty header.
        /// </summary>
        private int _index;

        /// <summary>
        /// Raw symbol bytes, one array per value. Each stays null until its setter first runs, and
        /// each is compared by content with SequenceEqual to decide whether a notification is
        /// needed.
        /// </summary>
        private byte[] _rxNbrOctetsData;
        private byte[] _rxNbrOctetsPrevData;
        private byte[] _rxNbrOctetsPerSecData;
        private byte[] _rxNbrOctetsPerSecMaxData;
        private byte[] _rxNbrPktCtrData;
        private byte[] _rxNbrPktCtrPerSecData;
        private byte[] _rxNbrPktCtrPerSecMaxData;
        private byte[] _rxNbrPktCtrProcessedData;
        private byte[] _rxNbrPktCtrProcessedPrevData;
        private byte[] _txNbrOctetsData;
        private byte[] _txNbrOctetsPrevData;
        private byte[] _txNbrOctetsPerSecData;
        private byte[] _txNbrOctetsPerSecMaxData;
        private byte[] _txNbrPktCtrData;
        private byte[] _txNbrPktCtrPerSecData;
        private byte[] _txNbrPktCtrPerSecMaxData;
        private byte[] _txNbrPktCtrProcessedData;
        private byte[] _txNbrPktCtrProcessedPrevData;
        private byte[] _bufLostCtrData;
        private byte[] _rxInvProtocolCtrData;
        private byte[] _rxInvBufIxCtrData;
        private byte[] _rxPktDisCtrData;
        private byte[] _txInvBufIxCtrData;
        private byte[] _txInvProtocolCtrData;
        private byte[] _txPktDisCtrData;
        private byte[] _addrHostData;
        private byte[] _addrHostSubnetMaskData;
        private byte[] _addrHostSubnetMaskHostData;
        private byte[] _addrHostSubnetNetData;
        private byte[] _addrDfltGatewayData;
        private byte[] _typeData;
        private byte[] _linkData;

        /// <summary>
        /// Converts bytes per second to kilobits per second: multiply by 8 bits and divide by 1000.
        /// For example, 125000 bytes/s becomes 125000 × 0.008 = 1000 Kbps.
        /// </summary>
        public const double Kbps_Converter_Value = 0.008;
        /// <summary>
        /// Converts bytes per second to megabits per second: multiply by 8 bits and divide by
        /// 1,000,000. For example, 125000 bytes/s becomes 125000 × 0.000008 = 1 Mbps.
        /// </summary>
        public const double Mbps_Converter_Value = 0.000008;

        /// <summary>
        /// Interface type codes, compared with the decoded integer in Get_IF_Type. A code outside 0
        /// to 5 matches no case there, so the result stays "NONE".
        /// </summary>
        private const int NET_IF_TYPE_NONE = 0;
        private const int NET_IF_TYPE_LOOPBACK = 1;
        private const int NET_IF_TYPE_SERIAL = 2;
        private const int NET_IF_TYPE_PPP = 3;
        private const int NET_IF_TYPE_ETHER = 4;
        private const int NET_IF_TYPE_WIFI = 5;

        /// <summary>
        /// Link state codes used by Get_Link_Value. A value that cannot be parsed falls back to
        /// NET_IF_LINK_UP, so it is shown as "UP".
        /// </summary>
        private const int NET_IF_LINK_UP = 0;
        private const int NET_IF_LINK_DOWN = 1;

        /// <summary>
        /// Label texts returned by Rx_Units_Label and Tx_Units_Label. They are public instance
        /// fields rather than constants, so each row may carry its own wording.
        /// </summary>
        public string Rx_Mbps_Unit = "Rx Mbps";
        public string Rx_Kbps_Unit = "Rx Kbps";

        public string Tx_Mbps_Unit = "Tx Mbps";
        public string Tx_Kbps_Unit = "Tx Kbps";

        #endregion

        #region Constructors and Inits
        /// <summary>
        /// Creates only the four speed charts. The four entries charts and the buffer collections
        /// stay null until Init_Buffers_Objects runs, so Start and Stop depend on that call having
        /// been made first.
        /// </summary>
        public InterfaceRow()
        {
            Chart_Rx_Bytes = new TCP_Speed_Chart();
            Chart_Rx_Packets = new TCP_Speed_Chart();
            Chart_Tx_Bytes = new TCP_Speed_Chart();
            Chart_Tx_Packets = new TCP_Speed_Chart();
            // Starts at -1 so that Interface_Header returns an empty string until a real interface
            // index is assigned.
            Index = -1;
            // Kbps is the starting unit. Only Set_Tx_ScalingProperties changes it afterwards, once
            // a Tx maximum rate arrives.
            DisplayUnit = CurrentDisplayUnit.Kbps;
        }
        #endregion

        #region General
        /// <summary>
        /// Shared by the Rx and Tx speed getters, both unit labels and Set_Rx_ScalingProperties.
        /// Changing it raises no notification of its own, so a view refreshes only for the names
        /// raised by the scaling methods.
        /// </summary>
        private CurrentDisplayUnit DisplayUnit
        {
            get; set;
        }

        public int Index
        {
            get { return _index; }
            // The setter raises no notification, yet Interface_Header and Get_IF_Type depend on
            // Index (index 0 turns a "none" type into loopback). A header already shown is
            // refreshed only when Type_Data changes afterwards or a caller raises
            // Interface_Header.
            set
            {
                if (_index != value)
                {
                    _index = value;
                }
            }
        }

        /// <summary>
        /// Selects which converted figures the speed getters return and which label text the unit
        /// labels show.
        /// </summary>
        private enum CurrentDisplayUnit
        {
            Kbps,
            Mbps
        }
        #endregion General

        #region Symbols Data

        /// <summary>
        /// The size and type string are passed with the bytes to Definitions.GetFormattedValue. If
        /// the type is null, Get_Value returns 0 whatever the bytes hold.
        /// </summary>
        public int RxNbrOctets_Size { get; set; }
        public string RxNbrOctets_Type { get; set; }

        /// <summary>
        /// All *_Data setters follow this pattern. The first assignment always notifies, even when
        /// the value is null. Later assignments notify only when the content differs element by
        /// element. A null that follows a non-null array reaches SequenceEqual, which throws
        /// ArgumentNullException.
        /// </summary>
        public byte[] RxNbrOctets_Data
        {
            get
            {
                return _rxNbrOctetsData;
            }
            set
            {
                if (_rxNbrOctetsData == null)
                {
                    // The caller's array reference is stored without copying. If a caller edits
                    // that same array in place and sets it again, SequenceEqual compares the array
                    // with itself and no notification is raised, so a new array must be passed
                    // each time.
                    _rxNbrOctetsData = value;
                    OnPropertyChanged("RxNbrOctets_Value");
                    return;
                }
                if (!_rxNbrOctetsData.SequenceEqual(value))
                {
                    _rxNbrOctetsData = value;
                    OnPropertyChanged("RxNbrOctets_Value");
                }
            }
        }

        /// <summary>
        /// Decoded afresh on every read and never cached, so its value always matches the bytes
        /// currently stored.
        /// </summary>
        public uint RxNbrOctets_Value
        {
            get
            {
                return Get_Value(RxNbrOctets_Size, RxNbrOctets_Type, RxNbrOctets_Data);
            }
        }

        public int RxNbrOctetsPrev_Size { get; set; }
        public string RxNbrOctetsPrev_Type { get; set; }

        public byte[] RxNbrOctetsPrev_Data
        {
            get
            {
                return _rxNbrOctetsPrevData;
            }
            set
            {
                if (_rxNbrOctetsPrevData == null)
                {
                    _rxNbrOctetsPrevData = value;
                    OnPropertyChanged("RxNbrOctetsPrev_Value");
                    return;
                }
                if (!_rxNbrOctetsPrevData.SequenceEqual(value))
                {
                    _rxNbrOctetsPrevData = value;
                    OnPropertyChanged("RxNbrOctetsPrev_Value");
                }
            }
        }

        public uint RxNbrOctetsPrev_Value
        {
            get
            {
                return Get_Value(RxNbrOctetsPrev_Size, RxNbrOctetsPrev_Type, RxNbrOctetsPrev_Data);
            }
        }

        public int RxNbrOctetsPerSec_Size { get; set; }
        public string RxNbrOctetsPerSec_Type { get; set; }

        /// <summary>
        /// Besides its own value, this setter raises Rx_Current_Speed, because that getter is
        /// derived from this value through Rx_Kbps_Current or Rx_Mbps_Current.
        /// </summary>
        public byte[] RxNbrOctetsPerSec_Data
        {
            get
            {
                return _rxNbrOctetsPerSecData;
            }
            set
            {
                if (_rxNbrOctetsPerSecData == null)
                {
                    _rxNbrOctetsPerSecData = value;
                    OnPropertyChanged("RxNbrOctetsPerSec_Value");
                    // Rx_Kbps_Current and Rx_Mbps_Current are also derived from this value but are
                    // not raised here. Only Rx_Current_Speed refreshes in a view.
                    OnPropertyChanged("Rx_Current_Speed");
                    return;
                }
                if (!_rxNbrOctetsPerSecData.SequenceEqual(value))
                {
                    _rxNbrOctetsPerSecData = value;
                    OnPropertyChanged("RxNbrOctetsPerSec_Value");
                    OnPropertyChanged("Rx_Current_Speed");
                }
            }
        }

        public uint RxNbrOctetsPerSec_Value
        {
            get
            {
                return Get_Value(RxNbrOctetsPerSec_Size, RxNbrOctetsPerSec_Type, RxNbrOctetsPerSec_Data);
            }
        }

        public int RxNbrOctetsPerSecMax_Size { get; set; }
        public string RxNbrOctetsPerSecMax_Type { get; set; }

        /// <summary>
        /// Besides its own value, this setter recalculates the Rx chart range and raises
        /// Rx_Max_Speed.
        /// </summary>
        public byte[] RxNbrOctetsPerSecMax_Data
        {
            get
            {
                return _rxNbrOctetsPerSecMaxData;
            }
            set
            {
                if (_rxNbrOctetsPerSecMaxData == null)
                {
                    _rxNbrOctetsPerSecMaxData = value;
                    // Runs after the field is assigned, so that Rx_Kbps_Max inside the scaling
                    // reads the new maximum rather than the previous one.
                    Set_Rx_ScalingProperties();
                    OnPropertyChanged("RxNbrOctetsPerSecMax_Value");
                    OnPropertyChanged("Rx_Max_Speed");
                    return;
                }
                if (!_rxNbrOctetsPerSecMaxData.SequenceEqual(value))
                {
                    _rxNbrOctetsPerSecMaxData = value;
                    Set_Rx_ScalingProperties();
                    OnPropertyChanged("RxNbrOctetsPerSecMax_Value");
                    OnPropertyChanged("Rx_Max_Speed");
                }
            }
        }

        public uint RxNbrOctetsPerSecMax_Value
        {
            get
            {
                return Get_Value(RxNbrOctetsPerSecMax_Size, RxNbrOctetsPerSecMax_Type, RxNbrOctetsPerSecMax_Data);
            }
        }

        public int RxNbrPktCtr_Size { get; set; }
        public string RxNbrPktCtr_Type { get; set; }

        public byte[] RxNbrPktCtr_Data
        {
            get
            {
                return _rxNbrPktCtrData;
            }
            set
            {
                if (_rxNbrPktCtrData == null)
                {
                    _rxNbrPktCtrData = value;
                    OnPropertyChanged("RxNbrPktCtr_Value");
                    return;
                }
                if (!_rxNbrPktCtrData.SequenceEqual(value))
                {
                    _rxNbrPktCtrData = value;
                    OnPropertyChanged("RxNbrPktCtr_Value");
                }
            }
        }

        public uint RxNbrPktCtr_Value
        {
            get
            {
                return Get_Value(RxNbrPktCtr_Size, RxNbrPktCtr_Type, RxNbrPktCtr_Data);
            }
        }

        public int RxNbrPktCtrPerSec_Size { get; set; }
        public string RxNbrPktCtrPerSec_Type { get; set; }

        public byte[] RxNbrPktCtrPerSec_Data
        {
            get
            {
                return _rxNbrPktCtrPerSecData;
            }
            set
            {
                if (_rxNbrPktCtrPerSecData == null)
                {
                    _rxNbrPktCtrPerSecData = value;
                    OnPropertyChanged("RxNbrPktCtrPerSec_Value");
                    return;
                }
                if (!_rxNbrPktCtrPerSecData.SequenceEqual(value))
                {
                    _rxNbrPktCtrPerSecData = value;
                    OnPropertyChanged("RxNbrPktCtrPerSec_Value");
                }
            }
        }

        public uint RxNbrPktCtrPerSec_Value
        {
            get
            {
                return Get_Value(RxNbrPktCtrPerSec_Size, RxNbrPktCtrPerSec_Type, RxNbrPktCtrPerSec_Data);
            }
        }

        public int RxNbrPktCtrPerSecMax_Size { get; set; }
        public string RxNbrPktCtrPerSecMax_Type { get; set; }

        public byte[] RxNbrPktCtrPerSecMax_Data
        {
            get
            {
                return _rxNbrPktCtrPerSecMaxData;
            }
            set
            {
                if (_rxNbrPktCtrPerSecMaxData == null)
                {
                    _rxNbrPktCtrPerSecMaxData = value;
                    OnPropertyChanged("RxNbrPktCtrPerSecMax_Value");
                    return;
                }
                if (!_rxNbrPktCtrPerSecMaxData.SequenceEqual(value))
                {
                    _rxNbrPktCtrPerSecMaxData = value;
                    OnPropertyChanged("RxNbrPktCtrPerSecMax_Value");
                }
            }
        }

        public uint RxNbrPktCtrPerSecMax_Value
        {
            get
            {
                return Get_Value(RxNbrPktCtrPerSecMax_Size, RxNbrPktCtrPerSecMax_Type, RxNbrPktCtrPerSecMax_Data);
            }
        }

        public int RxNbrPktCtrProcessed_Size { get; set; }
        public string RxNbrPktCtrProcessed_Type { get; set; }

        public byte[] RxNbrPktCtrProcessed_Data
        {
            get
            {
                return _rxNbrPktCtrProcessedData;
            }
            set
            {
                if (_rxNbrPktCtrProcessedData == null)
                {
                    _rxNbrPktCtrProcessedData = value;
                    OnPropertyChanged("RxNbrPktCtrProcessed_Value");
                    return;
                }
                if (!_rxNbrPktCtrProcessedData.SequenceEqual(value))
                {
                    _rxNbrPktCtrProcessedData = value;
                    OnPropertyChanged("RxNbrPktCtrProcessed_Value");
                }
            }
        }

        public uint RxNbrPktCtrProcessed_Value
        {
            get
            {
                return Get_Value(RxNbrPktCtrProcessed_Size, RxNbrPktCtrProcessed_Type, RxNbrPktCtrProcessed_Data);
            }
        }

        public int RxNbrPktCtrProcessedPrev_Size { get; set; }
        public string RxNbrPktCtrProcessedPrev_Type { get; set; }

        public byte[] RxNbrPktCtrProcessedPrev_Data
        {
            get
            {
                return _rxNbrPktCtrProcessedPrevData;
            }
            set
            {
                if (_rxNbrPktCtrProcessedPrevData == null)
                {
                    _rxNbrPktCtrProcessedPrevData = value;
                    OnPropertyChanged("RxNbrPktCtrProcessedPrev_Value");
                    return;
                }
                if (!_rxNbrPktCtrProcessedPrevData.SequenceEqual(value))
                {
                    _rxNbrPktCtrProcessedPrevData = value;
                    OnPropertyChanged("RxNbrPktCtrProcessedPrev_Value");
                }
            }
        }

        public uint RxNbrPktCtrProcessedPrev_Value
        {
            get
            {
                return Get_Value(RxNbrPktCtrProcessedPrev_Size, RxNbrPktCtrProcessedPrev_Type, RxNbrPktCtrProcessedPrev_Data);
            }
        }

        public int TxNbrOctets_Size { get; set; }
        public string TxNbrOctets_Type { get; set; }

        public byte[] TxNbrOctets_Data
        {
            get
            {
                return _txNbrOctetsData;
            }
            set
            {
                if (_txNbrOctetsData == null)
                {
                    _txNbrOctetsData = value;
                    OnPropertyChanged("TxNbrOctets_Value");
                    return;
                }
                if (!_txNbrOctetsData.SequenceEqual(value))
                {
                    _txNbrOctetsData = value;
                    OnPropertyChanged("TxNbrOctets_Value");
                }
            }
        }

        public uint TxNbrOctets_Value
        {
            get
            {
                return Get_Value(TxNbrOctets_Size, TxNbrOctets_Type, TxNbrOctets_Data);
            }
        }

        public int TxNbrOctetsPrev_Size { get; set; }
        public string TxNbrOctetsPrev_Type { get; set; }

        public byte[] TxNbrOctetsPrev_Data
        {
            get
            {
                return _txNbrOctetsPrevData;
            }
            set
            {
                if (_txNbrOctetsPrevData == null)
                {
                    _txNbrOctetsPrevData = value;
                    OnPropertyChanged("TxNbrOctetsPrev_Value");
                    return;
                }
                if (!_txNbrOctetsPrevData.SequenceEqual(value))
                {
                    _txNbrOctetsPrevData = value;
                    OnPropertyChanged("TxNbrOctetsPrev_Value");
                }
            }
        }

        public uint TxNbrOctetsPrev_Value
        {
            get
            {
                return Get_Value(TxNbrOctetsPrev_Size, TxNbrOctetsPrev_Type, TxNbrOctetsPrev_Data);
            }
        }

        public int TxNbrOctetsPerSec_Size { get; set; }
        public string TxNbrOctetsPerSec_Type { get; set; }

        /// <summary>
        /// The Tx counterpart of the Rx per-second setter: a change also raises Tx_Current_Speed.
        /// </summary>
        public byte[] TxNbrOctetsPerSec_Data
        {
            get
            {
                return _txNbrOctetsPerSecData;
            }
            set
            {
                if (_txNbrOctetsPerSecData == null)
                {
                    _txNbrOctetsPerSecData = value;
                    OnPropertyChanged("TxNbrOctetsPerSec_Value");
                    OnPropertyChanged("Tx_Current_Speed");
                    return;
                }
                if (!_txNbrOctetsPerSecData.SequenceEqual(value))
                {
                    _txNbrOctetsPerSecData = value;
                    OnPropertyChanged("TxNbrOctetsPerSec_Value");
                    OnPropertyChanged("Tx_Current_Speed");
                }
            }
        }

        public uint TxNbrOctetsPerSec_Value
        {
            get
            {
                return Get_Value(TxNbrOctetsPerSec_Size, TxNbrOctetsPerSec_Type, TxNbrOctetsPerSec_Data);
            }
        }

        public int TxNbrOctetsPerSecMax_Size { get; set; }
        public string TxNbrOctetsPerSecMax_Type { get; set; }

        /// <summary>
        /// The Tx maximum setter does more than its Rx counterpart. Through
        /// Set_Tx_ScalingProperties it also chooses the display unit shared by both directions, so
        /// a change here can switch how Rx speeds are shown.
        /// </summary>
        public byte[] TxNbrOctetsPerSecMax_Data
        {
            get
            {
                return _txNbrOctetsPerSecMaxData;
            }
            set
            {
                if (_txNbrOctetsPerSecMaxData == null)
                {
                    _txNbrOctetsPerSecMaxData = value;
                    // Called after the new bytes are stored, so that Tx_Kbps_Max reads the new
                    // maximum when the unit and range are chosen.
                    Set_Tx_ScalingProperties();
                    OnPropertyChanged("TxNbrOctetsPerSecMax_Value");
                    OnPropertyChanged("Tx_Max_Speed");
                    return;
                }
                if (!_txNbrOctetsPerSecMaxData.SequenceEqual(value))
                {
                    _txNbrOctetsPerSecMaxData = value;
                    Set_Tx_ScalingProperties();
                    OnPropertyChanged("TxNbrOctetsPerSecMax_Value");
                    OnPropertyChanged("Tx_Max_Speed");
                }
            }
        }

        public uint TxNbrOctetsPerSecMax_Value
        {
            get
            {
                return Get_Value(TxNbrOctetsPerSecMax_Size, TxNbrOctetsPerSecMax_Type, TxNbrOctetsPerSecMax_Data);
            }
        }

        public int TxNbrPktCtr_Size { get; set; }
        public string TxNbrPktCtr_Type { get; set; }

        public byte[] TxNbrPktCtr_Data
        {
            get
            {
                return _txNbrPktCtrData;
            }
            set
            {
                if (_txNbrPktCtrData == null)
                {
                    _txNbrPktCtrData = value;
                    OnPropertyChanged("TxNbrPktCtr_Value");
                    return;
                }
                if (!_txNbrPktCtrData.SequenceEqual(value))
                {
                    _txNbrPktCtrData = value;
                    OnPropertyChanged("TxNbrPktCtr_Value");
                }
            }
        }

        public uint TxNbrPktCtr_Value
        {
            get
            {
                return Get_Value(TxNbrPktCtr_Size, TxNbrPktCtr_Type, TxNbrPktCtr_Data);
            }
        }

        public int TxNbrPktCtrPerSec_Size { get; set; }
        public string TxNbrPktCtrPerSec_Type { get; set; }

        public byte[] TxNbrPktCtrPerSec_Data
        {
            get
            {
                return _txNbrPktCtrPerSecData;
            }
            set
            {
                if (_txNbrPktCtrPerSecData == null)
                {
                    _txNbrPktCtrPerSecData = value;
                    OnPropertyChanged("TxNbrPktCtrPerSec_Value");
                    return;
                }
                if (!_txNbrPktCtrPerSecData.SequenceEqual(value))
                {
                    _txNbrPktCtrPerSecData = value;
                    OnPropertyChanged("TxNbrPktCtrPerSec_Value");
                }
            }
        }

        public uint TxNbrPktCtrPerSec_Value
        {
            get
            {
                return Get_Value(TxNbrPktCtrPerSec_Size, TxNbrPktCtrPerSec_Type, TxNbrPktCtrPerSec_Data);
            }
        }

        public int TxNbrPktCtrPerSecMax_Size { get; set; }
        public string TxNbrPktCtrPerSecMax_Type { get; set; }

        public byte[] TxNbrPktCtrPerSecMax_Data
        {
            get
            {
                return _txNbrPktCtrPerSecMaxData;
            }
            set
            {
                if (_txNbrPktCtrPerSecMaxData == null)
                {
                    _txNbrPktCtrPerSecMaxData = value;
                    OnPropertyChanged("TxNbrPktCtrPerSecMax_Value");
                    return;
                }
                if (!_txNbrPktCtrPerSecMaxData.SequenceEqual(value))
                {
                    _txNbrPktCtrPerSecMaxData = value;
                    OnPropertyChanged("TxNbrPktCtrPerSecMax_Value");
                }
            }
        }

        public uint TxNbrPktCtrPerSecMax_Value
        {
            get
            {
                return Get_Value(TxNbrPktCtrPerSecMax_Size, TxNbrPktCtrPerSecMax_Type, TxNbrPktCtrPerSecMax_Data);
            }
        }

        public int TxNbrPktCtrProcessed_Size { get; set; }
        public string TxNbrPktCtrProcessed_Type { get; set; }

        public byte[] TxNbrPktCtrProcessed_Data
        {
            get
            {
                return _txNbrPktCtrProcessedData;
            }
            set
            {
                if (_txNbrPktCtrProcessedData == null)
                {
                    _txNbrPktCtrProcessedData = value;
                    OnPropertyChanged("TxNbrPktCtrProcessed_Value");
                    return;
                }
                if (!_txNbrPktCtrProcessedData.SequenceEqual(value))
                {
                    _txNbrPktCtrProcessedData = value;
                    OnPropertyChanged("TxNbrPktCtrProcessed_Value");
                }
            }
        }

        public uint TxNbrPktCtrProcessed_Value
        {
            get
            {
                return Get_Value(TxNbrPktCtrProcessed_Size, TxNbrPktCtrProcessed_Type, TxNbrPktCtrProcessed_Data);
            }
        }

        public int TxNbrPktCtrProcessedPrev_Size { get; set; }
        public string TxNbrPktCtrProcessedPrev_Type { get; set; }

        public byte[] TxNbrPktCtrProcessedPrev_Data
        {
            get
            {
                return _txNbrPktCtrProcessedPrevData;
            }
            set
            {
                if (_txNbrPktCtrProcessedPrevData == null)
                {
                    _txNbrPktCtrProcessedPrevData = value;
                    OnPropertyChanged("TxNbrPktCtrProcessedPrev_Value");
                    return;
                }
                if (!_txNbrPktCtrProcessedPrevData.SequenceEqual(value))
                {
                    _txNbrPktCtrProcessedPrevData = value;
                    OnPropertyChanged("TxNbrPktCtrProcessedPrev_Value");
                }
            }
        }

        public uint TxNbrPktCtrProcessedPrev_Value
        {
            get
            {
                return Get_Value(TxNbrPktCtrProcessedPrev_Size, TxNbrPktCtrProcessedPrev_Type, TxNbrPktCtrProcessedPrev_Data);
            }
        }

        public int BufLostCtr_Size { get; set; }
        public string BufLostCtr_Type { get; set; }

        public byte[] BufLostCtr_Data
        {
            get
            {
                return _bufLostCtrData;
            }
            set
            {
                if (_bufLostCtrData == null)
                {
                    _bufLostCtrData = value;
                    OnPropertyChanged("BufLostCtr_Value");
                    return;
                }
                if (!_bufLostCtrData.SequenceEqual(value))
                {
                    _bufLostCtrData = value;
                    OnPropertyChanged("BufLostCtr_Value");
                }
            }
        }

        public uint BufLostCtr_Value
        {
            get
            {
                return Get_Value(BufLostCtr_Size, BufLostCtr_Type, BufLostCtr_Data);
            }
        }

        public int RxInvProtocolCtr_Size { get; set; }
        public string RxInvProtocolCtr_Type { get; set; }

        public byte[] RxInvProtocolCtr_Data
        {
            get
            {
                return _rxInvProtocolCtrData;
            }
            set
            {
                if (_rxInvProtocolCtrData == null)
                {
                    _rxInvProtocolCtrData = value;
                    OnPropertyChanged("RxInvProtocolCtr_Value");
                    return;
                }
                if (!_rxInvProtocolCtrData.SequenceEqual(value))
                {
                    _rxInvProtocolCtrData = value;
                    OnPropertyChanged("RxInvProtocolCtr_Value");
                }
            }
        }

        public uint RxInvProtocolCtr_Value
        {
            get
            {
                return Get_Value(RxInvProtocolCtr_Size, RxInvProtocolCtr_Type, RxInvProtocolCtr_Data);
            }
        }

        public int RxInvBufIxCtr_Size { get; set; }
        public string RxInvBufIxCtr_Type { get; set; }

        public byte[] RxInvBufIxCtr_Data
        {
            get
            {
                return _rxInvBufIxCtrData;
            }
            set
            {
                if (_rxInvBufIxCtrData == null)
                {
                    _rxInvBufIxCtrData = value;
                    OnPropertyChanged("RxInvBufIxCtr_Value");
                    return;
                }
                if (!_rxInvBufIxCtrData.SequenceEqual(value))
                {
                    _rxInvBufIxCtrData = value;
                    OnPropertyChanged("RxInvBufIxCtr_Value");
                }
            }
        }

        public uint RxInvBufIxCtr_Value
        {
            get
            {
                return Get_Value(RxInvBufIxCtr_Size, RxInvBufIxCtr_Type, RxInvBufIxCtr_Data);
            }
        }

        public int RxPktDisCtr_Size { get; set; }
        public string RxPktDisCtr_Type { get; set; }

        public byte[] RxPktDisCtr_Data
        {
            get
            {
                return _rxPktDisCtrData;
            }
            set
            {
                if (_rxPktDisCtrData == null)
                {
                    _rxPktDisCtrData = value;
                    OnPropertyChanged("RxPktDisCtr_Value");
                    return;
                }
                if (!_rxPktDisCtrData.SequenceEqual(value))
                {
                    _rxPktDisCtrData = value;
                    OnPropertyChanged("RxPktDisCtr_Value");
                }
            }
        }

        public uint RxPktDisCtr_Value
        {
            get
            {
                return Get_Value(RxPktDisCtr_Size, RxPktDisCtr_Type, RxPktDisCtr_Data);
            }
        }

        public int TxInvProtocolCtr_Size { get; set; }
        public string TxInvProtocolCtr_Type { get; set; }

        public byte[] TxInvProtocolCtr_Data
        {
            get
            {
                return _txInvProtocolCtrData;
            }
            set
            {
                if (_txInvProtocolCtrData == null)
                {
                    _txInvProtocolCtrData = value;
                    OnPropertyChanged("TxInvProtocolCtr_Value");
                    return;
                }
                if (!_txInvProtocolCtrData.SequenceEqual(value))
                {
                    _txInvProtocolCtrData = value;
                    OnPropertyChanged("TxInvProtocolCtr_Value");
                }
            }
        }

        public uint TxInvProtocolCtr_Value
        {
            get
            {
                return Get_Value(TxInvProtocolCtr_Size, TxInvProtocolCtr_Type, TxInvProtocolCtr_Data);
            }
        }

        public int TxInvBufIxCtr_Size { get; set; }
        public string TxInvBufIxCtr_Type { get; set; }

        public byte[] TxInvBufIxCtr_Data
        {
            get
            {
                return _txInvBufIxCtrData;
            }
            set
            {
                if (_txInvBufIxCtrData == null)
                {
                    _txInvBufIxCtrData = value;
                    OnPropertyChanged("TxInvBufIxCtr_Value");
                    return;
                }
                if (!_txInvBufIxCtrData.SequenceEqual(value))
                {
                    _txInvBufIxCtrData = value;
                    OnPropertyChanged("TxInvBufIxCtr_Value");
                }
            }
        }

        public uint TxInvBufIxCtr_Value
        {
            get
            {
                return Get_Value(TxInvBufIxCtr_Size, TxInvBufIxCtr_Type, TxInvBufIxCtr_Data);
            }
        }

        public int TxPktDisCtr_Size { get; set; }
        public string TxPktDisCtr_Type { get; set; }

        public byte[] TxPktDisCtr_Data
        {
            get
            {
                return _txPktDisCtrData;
            }
            set
            {
                if (_txPktDisCtrData == null)
                {
                    _txPktDisCtrData = value;
                    OnPropertyChanged("TxPktDisCtr_Value");
                    return;
                }
                if (!_txPktDisCtrData.SequenceEqual(value))
                {
                    _txPktDisCtrData = value;
                    OnPropertyChanged("TxPktDisCtr_Value");
                }
            }
        }

        public uint TxPktDisCtr_Value
        {
            get
            {
                return Get_Value(TxPktDisCtr_Size, TxPktDisCtr_Type, TxPktDisCtr_Data);
            }
        }

        public int AddrHost_Size { get; set; }
        public string AddrHost_Type { get; set; }

        /// <summary>
        /// Address bytes are not treated as a counter. The *_Value getter turns them into a dotted
        /// string with Get_IP_Addr_Value.
        /// </summary>
        public byte[] AddrHost_Data
        {
            get
            {
                return _addrHostData;
            }
            set
            {
                if (_addrHostData == null)
                {
                    _addrHostData = value;
                    OnPropertyChanged("AddrHost_Value");
                    return;
                }
                if (!_addrHostData.SequenceEqual(value))
                {
                    _addrHostData = value;
                    OnPropertyChanged("AddrHost_Value");
                }
            }
        }

        /// <summary>
        /// Returns "N/A" when the type or bytes are missing, or when the decoded number does not
        /// fit an IPv4 address.
        /// </summary>
        public string AddrHost_Value
        {
            get
            {
                return Get_IP_Addr_Value(AddrHost_Size, AddrHost_Type, AddrHost_Data);
            }
        }

        public int AddrHostSubnetMask_Size { get; set; }
        public string AddrHostSubnetMask_Type { get; set; }

        public byte[] AddrHostSubnetMask_Data
        {
            get
            {
                return _addrHostSubnetMaskData;
            }
            set
            {
                if (_addrHostSubnetMaskData == null)
                {
                    _addrHostSubnetMaskData = value;
                    OnPropertyChanged("AddrHostSubnetMask_Value");
                    return;
                }
                if (!_addrHostSubnetMaskData.SequenceEqual(value))
                {
                    _addrHostSubnetMaskData = value;
                    OnPropertyChanged("AddrHostSubnetMask_Value");
                }
            }
        }

        public string AddrHostSubnetMask_Value
        {
            get
            {
                return Get_IP_Addr_Value(AddrHostSubnetMask_Size, AddrHostSubnetMask_Type, AddrHostSubnetMask_Data);
            }
        }

        public int AddrHostSubnetMaskHost_Size { get; set; }
        public string AddrHostSubnetMaskHost_Type { get; set; }

        public byte[] AddrHostSubnetMaskHost_Data
        {
            get
            {
                return _addrHostSubnetMaskHostData;
            }
            set
            {
                if (_addrHostSubnetMaskHostData == null)
                {
                    _addrHostSubnetMaskHostData = value;
                    OnPropertyChanged("AddrHostSubnetMaskHost_Value");
                    return;
                }
                if (!_addrHostSubnetMaskHostData.SequenceEqual(value))
                {
                    _addrHostSubnetMaskHostData = value;
                    OnPropertyChanged("AddrHostSubnetMaskHost_Value");
                }
            }
        }

        public string AddrHostSubnetMaskHost_Value
        {
            get
            {
                return Get_IP_Addr_Value(AddrHostSubnetMaskHost_Size, AddrHostSubnetMaskHost_Type, AddrHostSubnetMaskHost_Data);
            }
        }

        public int AddrHostSubnetNet_Size { get; set; }
        public string AddrHostSubnetNet_Type { get; set; }

        public byte[] AddrHostSubnetNet_Data
        {
            get
            {
                return _addrHostSubnetNetData;
            }
            set
            {
                if (_addrHostSubnetNetData == null)
                {
                    _addrHostSubnetNetData = value;
                    OnPropertyChanged("AddrHostSubnetNet_Value");
                    return;
                }
                if (!_addrHostSubnetNetData.SequenceEqual(value))
                {
                    _addrHostSubnetNetData = value;
                    OnPropertyChanged("AddrHostSubnetNet_Value");
                }
            }
        }

        public string AddrHostSubnetNet_Value
        {
            get
            {
                return Get_IP_Addr_Value(AddrHostSubnetNet_Size, AddrHostSubnetNet_Type, AddrHostSubnetNet_Data);
            }
        }

        public int AddrDfltGateway_Size { get; set; }
        public string AddrDfltGateway_Type { get; set; }

        public byte[] AddrDfltGateway_Data
        {
            get
            {
                return _addrDfltGatewayData;
            }
            set
            {
                if (_addrDfltGatewayData == null)
                {
                    _addrDfltGatewayData = value;
                    OnPropertyChanged("AddrDfltGateway_Value");
                    return;
                }
                if (!_addrDfltGatewayData.SequenceEqual(value))
                {
                    _addrDfltGatewayData = value;
                    OnPropertyChanged("AddrDfltGateway_Value");
                }
            }
        }

        public string AddrDfltGateway_Value
        {
            get
            {
                return Get_IP_Addr_Value(AddrDfltGateway_Size, AddrDfltGateway_Type, AddrDfltGateway_Data);
            }
        }

        #endregion Symbols Data

        #region Chart Data

        /// <summary>
        /// Last raw values pushed through the Update_* methods. They are separate from the *_Data
        /// properties, raise no change notifications, and are stored unconverted (bytes or packets
        /// per second).
        /// </summary>
        public uint Rx_Bytes_PerSec_Value { get; set; }
        public uint Rx_MaxBytes_PerSec_Value { get; set; }
        public uint Rx_Packets_PerSec_Value { get; set; }
        public uint Rx_MaxPackets_PerSec_Value { get; set; }
        public uint Tx_Bytes_PerSec_Value { get; set; }
        public uint Tx_MaxBytes_PerSec_Value { get; set; }
        public uint Tx_Packets_PerSec_Value { get; set; }
        public uint Tx_MaxPackets_PerSec_Value { get; set; }

        /// <summary>
        /// Created in the constructor. The setters are public, so a chart assigned later is not
        /// started unless Start is called again.
        /// </summary>
        public TCP_Speed_Chart Chart_Rx_Bytes { get; set; }
        public TCP_Speed_Chart Chart_Rx_Packets { get; set; }
        public TCP_Speed_Chart Chart_Tx_Bytes { get; set; }
        public TCP_Speed_Chart Chart_Tx_Packets { get; set; }

        #region Rx_Bytes

        /// <summary>
        /// Returns the Rx rate in the shared unit. For example, 250000 bytes/s gives 2000 in Kbps
        /// mode or 2 in Mbps mode. Any other enum value would return 0.0.
        /// </summary>
        public double Rx_Current_Speed
        {
            get
            {
                double speed = 0.0;

                switch (DisplayUnit)
                {
                    case CurrentDisplayUnit.Kbps:
                        speed = Rx_Kbps_Current;
                        break;
                    case CurrentDisplayUnit.Mbps:
                        speed = Rx_Mbps_Current;
                        break;
                }

                return speed;
            }
        }

        /// <summary>
        /// The maximum counterpart of Rx_Current_Speed. It is raised by the Rx maximum setter, not
        /// when the unit changes.
        /// </summary>
        public double Rx_Max_Speed
        {
            get
            {
                double speed = 0.0;

                switch (DisplayUnit)
                {
                    case CurrentDisplayUnit.Kbps:
                        speed = Rx_Kbps_Max;
                        break;
                    case CurrentDisplayUnit.Mbps:
                        speed = Rx_Mbps_Max;
                        break;
                }

                return speed;
            }
        }

        /// <summary>
        /// A plain auto-property. Its notification is raised by Set_Rx_ScalingProperties after the
        /// value is computed.
        /// </summary>
        public double Rx_Max_Range { get; set; }

        /// <summary>
        /// Reading this label has a side effect: it also writes Current_Speed_Units and raises its
        /// notification.
        /// </summary>
        public string Rx_Units_Label
        {
            get
            {
                string label = Rx_Kbps_Unit;

                switch (DisplayUnit)
                {
                    case CurrentDisplayUnit.Kbps:
                        label = Rx_Kbps_Unit;
                        Current_Speed_Units = "Kbps";
                        break;
                    case CurrentDisplayUnit.Mbps:
                        label = Rx_Mbps_Unit;
                        Current_Speed_Units = "Mbps";
                        break;
                }

                // Raising a notification from inside a getter means Current_Speed_Units gets a
                // value only after something has read Rx_Units_Label. Tx_Units_Label never sets
                // it.
                OnPropertyChanged("Current_Speed_Units");

                return label;
            }
        }

        /// <summary>
        /// Stays null until Rx_Units_Label is first read. After that it holds "Kbps" or "Mbps".
        /// </summary>
        public string Current_Speed_Units { get; set; }

        /// <summary>
        /// Chooses the Rx chart's upper range from the Rx maximum, always measured in Kbps. The
        /// thresholds depend on the unit already chosen by the Tx scaling; this method never
        /// changes the unit itself.
        /// </summary>
        private void Set_Rx_ScalingProperties()
        {
            double speed = Rx_Kbps_Max;

            // Reset first, so any maximum that no branch matches ends at 10. That covers 0, a
            // value of 1000 or more in Kbps mode, and a value of 1000 or less (or 1,000,000 or
            // more) in Mbps mode.
            Rx_Max_Range = 10;

            if (DisplayUnit == CurrentDisplayUnit.Kbps)
            {
                // Each test repeats speed > 0, and the else-if order picks the first limit above
                // the speed. For example, 7 Kbps gives 10, 45 Kbps gives 100 and 450 Kbps gives
                // 1000.
                if ((speed > 0) && (speed < 10))
                {
                    Rx_Max_Range = 10;
                }
                else if ((speed > 0) && (speed < 100))
                {
                    Rx_Max_Range = 100;
                }
                else if ((speed > 0) && (speed < 1000))
                {
                    Rx_Max_Range = 1000;
                }
            }
            else if (DisplayUnit == CurrentDisplayUnit.Mbps)
            {
                // The speed is still in Kbps, but the range is in Mbps. For example, 5000 Kbps (5
                // Mbps) gives 10, 50000 Kbps gives 100 and 500000 Kbps gives 1000.
                if ((speed > 1000) && (speed < 10000))
                {
                    Rx_Max_Range = 10;
                }
                else if ((speed > 1000) && (speed < 100000))
                {
                    Rx_Max_Range = 100;
                }
                else if ((speed > 1000) && (speed < 1000000))
                {
                    Rx_Max_Range = 1000;
                }
            }

            // Both the axis range and the unit label are raised so the chart and its caption
            // refresh together.
            OnPropertyChanged("Rx_Max_Range");
            OnPropertyChanged("Rx_Units_Label");
        }

        #endregion Rx_Bytes

        #region Tx_Bytes

        /// <summary>
        /// The Tx counterpart of Rx_Current_Speed, using the same shared DisplayUnit.
        /// </summary>
        public double Tx_Current_Speed
        {
            get
            {
                double speed = 0.0;

                switch (DisplayUnit)
                {
                    case CurrentDisplayUnit.Kbps:
                        speed = Tx_Kbps_Current;
                        break;
                    case CurrentDisplayUnit.Mbps:
                        speed = Tx_Mbps_Current;
                        break;
                }

                return speed;
            }
        }

        public double Tx_Max_Speed
        {
            get
            {
                double speed = 0.0;

                switch (DisplayUnit)
                {
                    case CurrentDisplayUnit.Kbps:
                        speed = Tx_Kbps_Max;
                        break;
                    case CurrentDisplayUnit.Mbps:
                        speed = Tx_Mbps_Max;
                        break;
                }

                return speed;
            }
        }

        /// <summary>
        /// Unlike the Rx range, this is not reset before the tests. When no branch matches, it
        /// keeps its previous value, which starts at 0.
        /// </summary>
        public double Tx_Max_Range { get; set; }

        /// <summary>
        /// Unlike Rx_Units_Label, this getter has no side effect on Current_Speed_Units.
        /// </summary>
        public string Tx_Units_Label
        {
            get
            {
                string label = Tx_Kbps_Unit;

                switch (DisplayUnit)
                {
                    case CurrentDisplayUnit.Kbps:
                        label = Tx_Kbps_Unit;
                        break;
                    case CurrentDisplayUnit.Mbps:
                        label = Tx_Mbps_Unit;
                        break;
                }

                return label;
            }
        }

        /// <summary>
        /// Chooses both the Tx range and the shared unit from the Tx maximum in Kbps. Below 1000
        /// Kbps the unit is Kbps; above 1000 Kbps it is Mbps. Because DisplayUnit is shared, this
        /// call also decides how Rx speeds and labels are shown.
        /// </summary>
        private void Set_Tx_ScalingProperties()
        {
            double speed = Tx_Kbps_Max;

            // Kbps band: 5 Kbps gives a range of 10, 60 Kbps gives 100 and 600 Kbps gives 1000.
            if ((speed > 0) && (speed < 10))
            {
                Tx_Max_Range = 10;
                DisplayUnit = CurrentDisplayUnit.Kbps;
            }
            else if ((speed > 0) && (speed < 100))
            {
                Tx_Max_Range = 100;
                DisplayUnit = CurrentDisplayUnit.Kbps;
            }
            else if ((speed > 0) && (speed < 1000))
            {
                Tx_Max_Range = 1000;
                DisplayUnit = CurrentDisplayUnit.Kbps;
            }

            // This is a separate if rather than an else, but its band starts above 1000, so it
            // never overlaps the Kbps chain. For example, 2400 Kbps gives a range of 10 with unit
            // Mbps. A maximum of exactly 1000 Kbps, 0, or 1,000,000 or more matches nothing, so
            // the range and unit stay unchanged.
            if ((speed > 1000) && (speed < 10000))
            {
                Tx_Max_Range = 10;
                DisplayUnit = CurrentDisplayUnit.Mbps;
            }
            else if ((speed > 1000) && (speed < 100000))
            {
                Tx_Max_Range = 100;
                DisplayUnit = CurrentDisplayUnit.Mbps;
            }
            else if ((speed > 1000) && (speed < 1000000))
            {
                Tx_Max_Range = 1000;
                DisplayUnit = CurrentDisplayUnit.Mbps;
            }

            OnPropertyChanged("Tx_Max_Range");
            OnPropertyChanged("Tx_Units_Label");
            // Rx_Units_Label is raised because the unit is shared. The Rx range is not recomputed
            // here; it is recomputed only when the Rx maximum next changes.
            OnPropertyChanged("Rx_Units_Label");
        }

        #endregion Tx_Bytes

        #endregion Chart Data

        #region General Conversion Methods

        /// <summary>
        /// These conversion getters decode the stored bytes on every read and multiply by the
        /// factors above. They raise no notifications themselves.
        /// </summary>
        public double Rx_Mbps_Current
        {
            get
            {
                return Get_Mbps(RxNbrOctetsPerSec_Value);
            }
            
        }

        public double Rx_Kbps_Current
        {
            get
            {
                return Get_Kbps(RxNbrOctetsPerSec_Value);
            }
            
        }

        public double Rx_Mbps_Max
        {
            get
            {
                return Get_Mbps(RxNbrOctetsPerSecMax_Value);
            }
        }

        public double Rx_Kbps_Max
        {
            get
            {
                return Get_Kbps(RxNbrOctetsPerSecMax_Value);
            }
        }

        public double Tx_Mbps_Current
        {
            get
            {
                return Get_Mbps(TxNbrOctetsPerSec_Value);
            }
        }

        public double Tx_Kbps_Current
        {
            get
            {
                return Get_Kbps(TxNbrOctetsPerSec_Value);
            }
        }

        public double Tx_Mbps_Max
        {
            get
            {
                return Get_Mbps(TxNbrOctetsPerSecMax_Value);
            }
        }

        public double Tx_Kbps_Max
        {
            get
            {
                return Get_Kbps(TxNbrOctetsPerSecMax_Value);
            }
        }

        #endregion General Conversion Methods

        #region Interface Type

        public int Type_Size { get; set; }
        public string Type_Type { get; set; }

        /// <summary>
        /// A type change refreshes three names: the type text, the icon and the header, because all
        /// three come from the same decoded code.
        /// </summary>
        public byte[] Type_Data
        {
            get
            {
                return _typeData;
            }
            set
            {
                if (_typeData == null)
                {
                    _typeData = value;
                    OnPropertyChanged("Type_Value");
                    // IF_Type_Image is assigned only inside Get_IF_Type, which runs when
                    // Type_Value or Interface_Header is read. Type_Value is raised first, so a
                    // view that reads it refreshes the picture before the image binding is
                    // re-read.
                    OnPropertyChanged("IF_Type_Image");
                    OnPropertyChanged("Interface_Header");
                    return;
                }
                if (!_typeData.SequenceEqual(value))
                {
                    _typeData = value;
                    OnPropertyChanged("Type_Value");
                    OnPropertyChanged("IF_Type_Image");
                    OnPropertyChanged("Interface_Header");
                }
            }
        }

        /// <summary>
        /// Returns "Loopback", "None", "Serial", "PPP", "Ethernet" or "WiFi", or "NONE" when the
        /// type or bytes are missing or the code is unknown.
        /// </summary>
        public string Type_Value
        {
            get
            {
                return Get_IF_Type(Type_Size, Type_Type, Type_Data);
            }
        }

        public int Link_Size { get; set; }
        public string Link_Type { get; set; }

        /// <summary>
        /// The link setter raises the text and the icon together, because Get_Link_Value assigns
        /// IF_Link_Image while producing the text.
        /// </summary>
        public byte[] Link_Data
        {
            get
            {
                return _linkData;
            }
            set
            {
                if (_linkData == null)
                {
                    _linkData = value;
                    OnPropertyChanged("Link_Value");
                    OnPropertyChanged("IF_Link_Image");
                    return;
                }
                if (!_linkData.SequenceEqual(value))
                {
                    _linkData = value;
                    OnPropertyChanged("Link_Value");
                    OnPropertyChanged("IF_Link_Image");
                }
            }
        }

        /// <summary>
        /// Builds the caption shown for this interface from Index and the decoded type.
        /// </summary>
        public string Interface_Header
        {
            get
            {
                // Index -1 means no interface and returns an empty string. Index 0 always gives
                // the fixed loopback caption without a number, whatever type was read.
                switch (Index)
                {
                    case -1:
                        return string.Empty;
                    case 0:
                        return "Loopback Interface";
                    default:
                        // The cases match Get_IF_Type's strings exactly. The upper-case "NONE"
                        // returned for missing data falls to the default case. For example, Index
                        // 2 with type code 4 gives "Ethernet Interface # 2".
                        switch (Type_Value)
                        {
                            case "None":
                                return "Interface # " + Index.ToString(CultureInfo.InvariantCulture);
                            case "Loopback":
                                return "Loopback Interface # " + Index.ToString(CultureInfo.InvariantCulture);
                            case "Serial":
                                return "Serial Interface # " + Index.ToString(CultureInfo.InvariantCulture);
                            case "PPP":
                                return "PPP Interface # " + Index.ToString(CultureInfo.InvariantCulture);
                            case "Ethernet":
                                return "Ethernet Interface # " + Index.ToString(CultureInfo.InvariantCulture);
                            case "WiFi":
                                return "WiFi Interface # " + Index.ToString(CultureInfo.InvariantCulture);
                            default:
                                return "Interface # " + Index.ToString(CultureInfo.InvariantCulture);
                        }
                }
            }
        }

        /// <summary>
        /// Returns "UP", "DOWN" or "N/A". Each read also reassigns IF_Link_Image for the first two
        /// results.
        /// </summary>
        public string Link_Value
        {
            get
            {
                return Get_Link_Value(Link_Size, Link_Type, Link_Data);
            }
        }

        /// <summary>
        /// Auto-properties assigned as side effects of Get_IF_Type and Get_Link_Value. Their own
        /// setters raise nothing; the views learn of changes through the names raised by the
        /// Type_Data and Link_Data setters.
        /// </summary>
        public BitmapSource IF_Type_Image { get; set; }
        public BitmapSource IF_Link_Image { get; set; }

        #endregion Interface Type

        #region Methods

        /// <summary>
        /// Re-raises the link and icon names so that a view switching to this row re-reads them.
        /// Reading Link_Value runs Get_Link_Value again, which reassigns IF_Link_Image from the
        /// current bytes.
        /// </summary>
        public void OnSelectedInterfaceChanged()
        {
            OnPropertyChanged("Link_Value");
            OnPropertyChanged("IF_Link_Image");
            OnPropertyChanged("IF_Type_Image");
        }

        /// <summary>
        /// Starts all eight charts. The last four are created only in Init_Buffers_Objects, so
        /// calling Start before that method throws on a null reference.
        /// </summary>
        public void Start()
        {
            Chart_Rx_Bytes.Start();
            Chart_Rx_Packets.Start();
            Chart_Tx_Bytes.Start();
            Chart_Tx_Packets.Start();

            Resources_Chart.Start();
            RxLarge_Chart.Start();
            TxLargeChart.Start();
            TxSmallChart.Start();
        }

        /// <summary>
        /// Stops the same eight charts, with the same dependence on Init_Buffers_Objects having
        /// run.
        /// </summary>
        public void Stop()
        {
            Chart_Rx_Bytes.Stop();
            Chart_Rx_Packets.Stop();
            Chart_Tx_Bytes.Stop();
            Chart_Tx_Packets.Stop();

            Resources_Chart.Stop();
            RxLarge_Chart.Stop();
            TxLargeChart.Stop();
            TxSmallChart.Stop();
        }

        /// <summary>
        /// Decodes the raw Rx byte rate, stores it and passes it unconverted (bytes per second, not
        /// Kbps) to the chart's current-speed update. The seven methods below repeat this for the
        /// other rate and maximum pairs.
        /// </summary>
        public void Update_Rx_Bytes_PerSec(int symbolSize, string symbolType, byte[] data)
        {
            uint value = Get_Value(symbolSize, symbolType, data);
            Rx_Bytes_PerSec_Value = value;
            Chart_Rx_Bytes.OnUpdate_CurrentSpeed(Rx_Bytes_PerSec_Value);
        }

        /// <summary>
        /// Maximum values go to OnUpdate_MaxSpeed of the same chart that receives the current
        /// values, so each chart gets both lines.
        /// </summary>
        public void Update_Rx_MaxBytes_PerSec(int symbolSize, string symbolType, byte[] data)
        {
            uint value = Get_Value(symbolSize, symbolType, data);
            Rx_MaxBytes_PerSec_Value = value;
            Chart_Rx_Bytes.OnUpdate_MaxSpeed(Rx_MaxBytes_PerSec_Value);
        }

        /// <summary>
        /// Packet rates feed a separate chart from byte rates, so packet and byte scales never
        /// share an axis.
        /// </summary>
        public void Update_Rx_Packets_PerSec(int symbolSize, string symbolType, byte[] data)
        {
            uint value = Get_Value(symbolSize, symbolType, data);
            Rx_Packets_PerSec_Value = value;
            Chart_Rx_Packets.OnUpdate_CurrentSpeed(Rx_Packets_PerSec_Value);
        }

        public void Update_Rx_MaxPackets_PerSec(int symbolSize, string symbolType, byte[] data)
        {
            uint value = Get_Value(symbolSize, symbolType, data);
            Rx_MaxPackets_PerSec_Value = value;
            Chart_Rx_Packets.OnUpdate_MaxSpeed(Rx_MaxPackets_PerSec_Value);
        }

        public void Update_Tx_Bytes_PerSec(int symbolSize, string symbolType, byte[] data)
        {
            uint value = Get_Value(symbolSize, symbolType, data);
            Tx_Bytes_PerSec_Value = value;
            Chart_Tx_Bytes.OnUpdate_CurrentSpeed(Tx_Bytes_PerSec_Value);
        }

        public void Update_Tx_MaxBytes_PerSec(int symbolSize, string symbolType, byte[] data)
        {
            uint value = Get_Value(symbolSize, symbolType, data);
            Tx_MaxBytes_PerSec_Value = value;
            Chart_Tx_Bytes.OnUpdate_MaxSpeed(Tx_MaxBytes_PerSec_Value);
        }

        public void Update_Tx_Packets_PerSec(int symbolSize, string symbolType, byte[] data)
        {
            uint value = Get_Value(symbolSize, symbolType, data);
            Tx_Packets_PerSec_Value = value;
            Chart_Tx_Packets.OnUpdate_CurrentSpeed(Tx_Packets_PerSec_Value);
        }

        public void Update_Tx_MaxPackets_PerSec(int symbolSize, string symbolType, byte[] data)
        {
            uint value = Get_Value(symbolSize, symbolType, data);
            Tx_MaxPackets_PerSec_Value = value;
            Chart_Tx_Packets.OnUpdate_MaxSpeed(Tx_MaxPackets_PerSec_Value);
        }

        #endregion Methods

        #region Private Methods

        #region Basic Symbols Methods

        /// <summary>
        /// Turns raw bytes into an unsigned number by formatting them as text and parsing that text
        /// back. If the type or bytes are missing, or the text cannot be parsed, it returns 0, so a
        /// display never sees an exception from bad data.
        /// </summary>
        private uint Get_Value(int symbolSize, string symbolType, byte[] symbolValue)
        {
            if ((symbolType != null) && (symbolValue != null))
            {
                object value = Definitions.GetFormattedValue(symbolType, symbolSize, symbolValue, false);

                uint result;

                // NumberStyles.Any with the invariant culture accepts signs, separators and a
                // decimal point. "1,234" parses as 1234 and "12.0" as 12. "12.5", negative numbers
                // and anything above uint.MaxValue fail, and the result becomes 0.
                if (!uint.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    result = 0;
                }

                return result;
            }

            return 0;
        }

        /// <summary>
        /// Decodes an address symbol into a dotted IPv4 string. It returns "N/A" for missing input
        /// or a number outside the IPv4 range.
        /// </summary>
        private string Get_IP_Addr_Value(int symbolSize, string symbolType, byte[] symbolValue)
        {
            string resultString;

            if ((symbolType != null) && (symbolValue != null))
            {
                // The array is cloned because Array.Reverse works in place. Reversing the stored
                // field directly would change the bytes the setter later compares with
                // SequenceEqual.
                byte[] reversedValue = (byte[])symbolValue.Clone();
                Array.Reverse(reversedValue);
                object value = Definitions.GetFormattedValue(symbolType, symbolSize, reversedValue, false);

                long result;

                if (!long.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    result = 0;
                }

                try
                {
                    resultString = new IPAddress(result).ToString();
                }
                catch (ArgumentOutOfRangeException)
                {
                    resultString = "N/A";
                }                
            }
            else
            {
                return "N/A";
            }

            return resultString;
        }

        /// <summary>
        /// Maps the decoded type code to a name and, as a side effect, sets IF_Type_Image. The
        /// default "NONE" is returned when the type or bytes are missing.
        /// </summary>
        private string Get_IF_Type(int symbolSize, string symbolType, byte[] symbolValue)
        {
            string result = "NONE";

            if ((symbolType != null) && (symbolValue != null))
            {
                object value = Definitions.GetFormattedValue(symbolType, symbolSize, symbolValue, false);

                int typeResult;

                // Unparseable text is handled as type "none", which then becomes "Loopback" or
                // "None" depending on Index.
                if (!int.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out typeResult))
                {
                    typeResult = NET_IF_TYPE_NONE;
                }

                switch (typeResult)
                {
                    case NET_IF_TYPE_NONE:
                        // Interface 0 reporting no type is still shown as loopback with the
                        // loopback icon, which matches the fixed caption in Interface_Header.
                        if (Index == 0)
                        {
                            result = "Loopback";
                            IF_Type_Image = ResourceLocator.GetBitmapSource(LanguageResources.loopback_icon);
                        }
                        else
                        {
                            result = "None";
                            // Serial, PPP and "none" types clear the icon to null. An unknown code
                            // reaches no case, so the result stays "NONE" and the icon from the
                            // previous read is kept.
                            IF_Type_Image = null;
                        }
                        break;
                    case NET_IF_TYPE_LOOPBACK:
                        result = "Loopback";
                        IF_Type_Image = ResourceLocator.GetBitmapSource(LanguageResources.loopback_icon);
                        break;
                    case NET_IF_TYPE_SERIAL:
                        result = "Serial";
                        IF_Type_Image = null;
                        break;
                    case NET_IF_TYPE_PPP:
                        result = "PPP";
                        IF_Type_Image = null;
                        break;
                    case NET_IF_TYPE_ETHER:
                        result = "Ethernet";
                        IF_Type_Image = ResourceLocator.GetBitmapSource(LanguageResources.ethernet_icon);
                        break;
                    case NET_IF_TYPE_WIFI:
                        result = "WiFi";
                        IF_Type_Image = ResourceLocator.GetBitmapSource(LanguageResources.wifi_icon);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Maps the decoded link code to "UP" or "DOWN" and sets the matching icon. Missing input
        /// returns "N/A" without touching the icon.
        /// </summary>
        private string Get_Link_Value(int symbolSize, string symbolType, byte[] symbolValue)
        {
            string result = "N/A";

            if ((symbolType != null) && (symbolValue != null))
            {
                object value = Definitions.GetFormattedValue(symbolType, symbolSize, symbolValue, false);

                int linkResult;

                if (!int.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out linkResult))
                {
                    // Text that cannot be parsed counts as link up, so the row shows "UP" with the
                    // running icon.
                    linkResult = NET_IF_LINK_UP;
                }

                // Codes other than 0 and 1 match no case. The text stays "N/A" and IF_Link_Image
                // keeps its earlier picture.
                switch (linkResult)
                {
                    case NET_IF_LINK_UP:
                        result = "UP";
                        IF_Link_Image = ResourceLocator.GetBitmapSource(LanguageResources.Target_Running);
                        break;
                    case NET_IF_LINK_DOWN:
                        result = "DOWN";
                        IF_Link_Image = ResourceLocator.GetBitmapSource(LanguageResources.Target_Stopped);
                        break;
                }                
            }

            return result;
        }

        #endregion Basic Symbols Methods

        #region Conversion Methods

        /// <summary>
        /// The uint is widened to double before multiplying, so no overflow is possible.
        /// uint.MaxValue bytes/s gives about 34359.7 Mbps.
        /// </summary>
        private double Get_Mbps(uint value)
        {
            return value * Mbps_Converter_Value;
        }

        private double Get_Kbps(uint value)
        {
            return value * Kbps_Converter_Value;
        }

        #endregion Conversion Methods

        #endregion Private Methods

        #region Buffer Resources

        /// <summary>
        /// Builds fresh entries charts and collections, then fills them. The symbol properties
        /// (NetBuf_PoolsTbl_Symbol, the error symbols and their *_SymbolAdded flags) must be
        /// assigned first, because their name, path and flag are copied into the rows now and later
        /// changes do not reach them. Calling again discards the old rows and charts.
        /// </summary>
        public void Init_Buffers_Objects()
        {
            Resources_Chart = new TCP_Entries_Chart();
            RxLarge_Chart = new TCP_Entries_Chart();
            TxLargeChart = new TCP_Entries_Chart();
            TxSmallChart = new TCP_Entries_Chart();

            BUFFERS_Resources_DataSource = new ObservableCollection<AwarenessDataObject>();
            RxLARGE_BUFFERS_Resources_DataSource = new ObservableCollection<AwarenessDataObject>();
            TxLARGE_BUFFERS_Resources_DataSource = new ObservableCollection<AwarenessDataObject>();
            TxSMALL_BUFFERS_Resources_DataSource = new ObservableCollection<AwarenessDataObject>();
            BUFFERS_Errs_DataSource = new ObservableCollection<AwarenessDataObject>();

            // The collections are filled before any notification is raised, so bindings that
            // re-read them see complete tables.
            InitDataSources();

            OnPropertyChanged("Resources_Chart");
            OnPropertyChanged("RxLarge_Chart");
            OnPropertyChanged("TxLargeChart");
            OnPropertyChanged("TxSmallChart");

            OnPropertyChanged("BUFFERS_Resources_DataSource");
            OnPropertyChanged("RxLARGE_BUFFERS_Resources_DataSource");
            OnPropertyChanged("TxLARGE_BUFFERS_Resources_DataSource");
            OnPropertyChanged("TxSMALL_BUFFERS_Resources_DataSource");
            OnPropertyChanged("BUFFERS_Errs_DataSource");
        }

        /// <summary>
        /// Fills the four pool tables and then the error table. The row order inside each table is
        /// fixed by the Init methods, because rows are added in sequence.
        /// </summary>
        private void InitDataSources()
        {
            InitDataSource_BufferResources();
            InitDataSource_RxLargeBufferResources();
            InitDataSource_TxLargeBufferResources();
            InitDataSource_TxSmallBufferResources();
            InitDataSource_Errors();            
        }

        #region NetBuf_PoolStat

        #region Constants

        /// <summary>
        /// Header texts shown in the first column of each pool table. Each is paired with a
        /// structure member name below.
        /// </summary>
        private const string NetBuf_PoolStat_EntriesInit_RowHeader = "Initial Number of Buffers";
        private const string NetBuf_PoolStat_EntriesUsed_RowHeader = "Current Number of Buffers Used";
        private const string NetBuf_PoolStat_EntriesTot_RowHeader = "Total Number of Buffers ";
        private const string NetBuf_PoolStat_EntriesUsedMax_RowHeader = "Maximum Number of Buffers Used";
        private const string NetBuf_PoolStat_EntriesAllocCtr_RowHeader = "Allocated Buffers Count";
        private const string NetBuf_PoolStat_EntriesAvail_RowHeader = "Current Number of Buffers Available";
        private const string NetBuf_PoolStat_EntriesLostCur_RowHeader = "Current Number of Buffers Lost";
        private const string NetBuf_PoolStat_EntriesLostTot_RowHeader = "Total Number of Buffers Lost";
        private const string NetBuf_PoolStat_EntriesDeallocCtr_RowHeader = "Deallocated Buffers Count";

        private const string Net_ErrCtrs_Buf_NoneAvailCtr_RowHeader = "Unavailable Net Buffer Accesses";
        private const string Net_ErrCtrs_Buf_InvTypeCtr_RowHeader = "Invalid Net Buffer Accesses";
        private const string Net_ErrCtrs_Buf_SizeCtr_RowHeader = "Net Buffer with Invalid Size";
        private const string Net_ErrCtrs_Buf_LenCtr_RowHeader = "Net Buffer with Invalid Length";



        /// <summary>
        /// Structure member names. Update_NetBuf_StructureMember matches them against the incoming
        /// member names and also uses them as switch labels, so they must equal the names carried
        /// in Buffers_Symbols_Offsets exactly.
        /// </summary>
        private const string NetBuf_PoolStat_EntriesInit_Name = "EntriesInit";
        private const string NetBuf_PoolStat_EntriesUsed_Name = "EntriesUsed";
        private const string NetBuf_PoolStat_EntriesAvail_Name = "EntriesAvail";
        private const string NetBuf_PoolStat_EntriesUsedMax_Name = "EntriesUsedMax";
        private const string NetBuf_PoolStat_EntriesTot_Name = "EntriesTot";
        private const string NetBuf_PoolStat_EntriesAllocCtr_Name = "EntriesAllocCtr";
        private const string NetBuf_PoolStat_EntriesLostCur_Name = "EntriesLostCur";
        private const string NetBuf_PoolStat_EntriesLostTot_Name = "EntriesLostTot";
        private const string NetBuf_PoolStat_EntriesDeallocCtr_Name = "EntriesDeallocCtr";

        #endregion Constants

        #region Content

        public List<InterfaceStatistics_ViewModel.Buffers_Symbols_Offsets> StructureOffsets { get; set; }

        #region BufferResources_DataSource

        /// <summary>
        /// Pool table for the general buffer statistics, routed by the "NetBufStatPool" structure
        /// name. The three collections below hold the same nine rows for the other pools.
        /// </summary>
        public ObservableCollection<AwarenessDataObject> BUFFERS_Resources_DataSource { get; set; }

        public ObservableCollection<AwarenessDataObject> RxLARGE_BUFFERS_Resources_DataSource
        { get; set; }

        public ObservableCollection<AwarenessDataObject> TxLARGE_BUFFERS_Resources_DataSource
        { get; set; }

        public ObservableCollection<AwarenessDataObject> TxSMALL_BUFFERS_Resources_DataSource
        { get; set; }

        /// <summary>
        /// Error table whose rows are found by symbol path in FindDataObject rather than by member
        /// name.
        /// </summary>
        public ObservableCollection<AwarenessDataObject> BUFFERS_Errs_DataSource { get; set; }

        /// <summary>
        /// One symbol shared by all four pool tables. Rows from different pools carry the same name
        /// and path and differ only by the collection that holds them.
        /// </summary>
        public ProbeSymbol NetBuf_PoolsTbl_Symbol { get; set; }
        /// <summary>
        /// Copied into each row's IsSymbolOnDataSource at initialisation time only.
        /// </summary>
        public bool NetBuf_PoolsTbl_SymbolAdded { get; set; }

        #endregion BufferResources_DataSource

        #region Charts

        public TCP_Entries_Chart Resources_Chart { get; set; }
        public TCP_Entries_Chart RxLarge_Chart { get; set; }
        public TCP_Entries_Chart TxLargeChart { get; set; }
        public TCP_Entries_Chart TxSmallChart { get; set; }

        #endregion Charts

        #region Symbols

        /// <summary>
        /// Each error symbol feeds exactly one row in BUFFERS_Errs_DataSource. Its *_SymbolAdded
        /// flag is copied into that row's IsSymbolOnDataSource.
        /// </summary>
        public ProbeSymbol Net_ErrCtrs_Buf_NoneAvailCtr_Symbol { get; set; }
        public bool Net_ErrCtrs_Buf_NoneAvailCtr_SymbolAdded { get; set; }

        public ProbeSymbol Net_ErrCtrs_Buf_InvTypeCtr_Symbol { get; set; }
        public bool Net_ErrCtrs_Buf_InvTypeCtr_SymbolAdded { get; set; }

        public ProbeSymbol Net_ErrCtrs_Buf_SizeCtr_Symbol { get; set; }
        public bool Net_ErrCtrs_Buf_SizeCtr_SymbolAdded { get; set; }

        public ProbeSymbol Net_ErrCtrs_Buf_LenCtr_Symbol { get; set; }
        public bool Net_ErrCtrs_Buf_LenCtr_SymbolAdded { get; set; }

        #endregion Symbols

        #endregion Content

        #region Methods

        #region Init Methods

        /// <summary>
        /// Adds nine rows in a fixed order: initial, used, available, maximum used, total, lost
        /// current, lost total, allocated and deallocated. Each row is tied to its structure member
        /// name so structure updates can find it.
        /// </summary>
        private void InitDataSource_BufferResources()
        {
            // The first four rows are built with a constructor value from
            // TCP_IP_Awareness_ViewModel. These are also the four members that
            // Update_NetBuf_StructureMember forwards to the entries chart.
            AwarenessDataObject dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesInit_Color)
            {
                Header = NetBuf_PoolStat_EntriesInit_RowHeader
            };

            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesInit_Name);
            BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsed_Value)
            {
                Header = NetBuf_PoolStat_EntriesUsed_RowHeader
            };
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesUsed_Name);
            BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesAvail_Value)
            {
                Header = NetBuf_PoolStat_EntriesAvail_RowHeader
            };
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesAvail_Name);
            BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsedMax_Value)
            {
                Header = NetBuf_PoolStat_EntriesUsedMax_RowHeader
            };
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesUsedMax_Name);
            BUFFERS_Resources_DataSource.Add(dataObject);

            // The remaining five rows use the parameterless constructor and appear only in the
            // table, never on the chart.
            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesTot_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesTot_Name);
            BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesLostCur_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesLostCur_Name);
            BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesLostTot_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesLostTot_Name);
            BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesAllocCtr_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesAllocCtr_Name);
            BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesDeallocCtr_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesDeallocCtr_Name);
            BUFFERS_Resources_DataSource.Add(dataObject);
        }

        /// <summary>
        /// The same nine-row layout as the general pool, placed in the Rx large collection. Which
        /// pool a structure update reaches is decided only by that collection.
        /// </summary>
        private void InitDataSource_RxLargeBufferResources()
        {
            AwarenessDataObject dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesInit_Color)
            {
                Header = NetBuf_PoolStat_EntriesInit_RowHeader
            };

            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesInit_Name);
            RxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsed_Value)
            {
                Header = NetBuf_PoolStat_EntriesUsed_RowHeader
            };
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesUsed_Name);
            RxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesAvail_Value)
            {
                Header = NetBuf_PoolStat_EntriesAvail_RowHeader
            };
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesAvail_Name);
            RxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsedMax_Value)
            {
                Header = NetBuf_PoolStat_EntriesUsedMax_RowHeader
            };
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesUsedMax_Name);
            RxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesTot_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesTot_Name);
            RxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesLostCur_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesLostCur_Name);
            RxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesLostTot_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesLostTot_Name);
            RxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesAllocCtr_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesAllocCtr_Name);
            RxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesDeallocCtr_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesDeallocCtr_Name);
            RxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);
        }

        /// <summary>
        /// The same nine-row layout for the Tx large buffer pool.
        /// </summary>
        private void InitDataSource_TxLargeBufferResources()
        {
            AwarenessDataObject dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesInit_Color)
            {
                Header = NetBuf_PoolStat_EntriesInit_RowHeader
            };

            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesInit_Name);
            TxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsed_Value)
            {
                Header = NetBuf_PoolStat_EntriesUsed_RowHeader
            };
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesUsed_Name);
            TxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesAvail_Value)
            {
                Header = NetBuf_PoolStat_EntriesAvail_RowHeader
            };
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesAvail_Name);
            TxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsedMax_Value)
            {
                Header = NetBuf_PoolStat_EntriesUsedMax_RowHeader
            };
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesUsedMax_Name);
            TxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesTot_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesTot_Name);
            TxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesLostCur_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesLostCur_Name);
            TxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesLostTot_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesLostTot_Name);
            TxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesAllocCtr_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesAllocCtr_Name);
            TxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesDeallocCtr_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesDeallocCtr_Name);
            TxLARGE_BUFFERS_Resources_DataSource.Add(dataObject);
        }

        /// <summary>
        /// The same nine-row layout for the Tx small buffer pool.
        /// </summary>
        private void InitDataSource_TxSmallBufferResources()
        {
            AwarenessDataObject dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesInit_Color)
            {
                Header = NetBuf_PoolStat_EntriesInit_RowHeader
            };

            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesInit_Name);
            TxSMALL_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsed_Value)
            {
                Header = NetBuf_PoolStat_EntriesUsed_RowHeader
            };
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesUsed_Name);
            TxSMALL_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesAvail_Value)
            {
                Header = NetBuf_PoolStat_EntriesAvail_RowHeader
            };
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesAvail_Name);
            TxSMALL_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsedMax_Value)
            {
                Header = NetBuf_PoolStat_EntriesUsedMax_RowHeader
            };
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesUsedMax_Name);
            TxSMALL_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesTot_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesTot_Name);
            TxSMALL_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesLostCur_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesLostCur_Name);
            TxSMALL_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesLostTot_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesLostTot_Name);
            TxSMALL_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesAllocCtr_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesAllocCtr_Name);
            TxSMALL_BUFFERS_Resources_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject {Header = NetBuf_PoolStat_EntriesDeallocCtr_RowHeader};
            SetSymbolInformation(NetBuf_PoolsTbl_Symbol, ref dataObject, false, NetBuf_PoolsTbl_SymbolAdded,
                                 NetBuf_PoolStat_EntriesDeallocCtr_Name);
            TxSMALL_BUFFERS_Resources_DataSource.Add(dataObject);
        }       

        /// <summary>
        /// Four error rows, each with its own symbol. No structure member is passed, because these
        /// rows are matched by symbol path in FindDataObject.
        /// </summary>
        private void InitDataSource_Errors()
        {
            AwarenessDataObject dataObject = new AwarenessDataObject { Header = Net_ErrCtrs_Buf_NoneAvailCtr_RowHeader };

            SetSymbolInformation(Net_ErrCtrs_Buf_NoneAvailCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Buf_NoneAvailCtr_SymbolAdded,
                                 null);
            BUFFERS_Errs_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject { Header = Net_ErrCtrs_Buf_InvTypeCtr_RowHeader };

            SetSymbolInformation(Net_ErrCtrs_Buf_InvTypeCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Buf_InvTypeCtr_SymbolAdded,
                                 null);
            BUFFERS_Errs_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject { Header = Net_ErrCtrs_Buf_SizeCtr_RowHeader };

            SetSymbolInformation(Net_ErrCtrs_Buf_SizeCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Buf_SizeCtr_SymbolAdded,
                                 null);
            BUFFERS_Errs_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject { Header = Net_ErrCtrs_Buf_LenCtr_RowHeader };

            SetSymbolInformation(Net_ErrCtrs_Buf_LenCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Buf_LenCtr_SymbolAdded,
                                 null);
            BUFFERS_Errs_DataSource.Add(dataObject);
        }

        /// <summary>
        /// Copies the symbol's identity and the given flags onto a row. The parameter is a
        /// reference to a class, so the assignments change the same object the caller then adds to
        /// its collection.
        /// </summary>
        private void SetSymbolInformation(ProbeSymbol symbol, ref AwarenessDataObject dataObject,
           bool styleEnabled, bool isSymbolAdded, string referencedStructureMember = null)
        {
            // When the symbol is null, the row keeps only its header and its other fields stay at
            // their defaults. Every call in this class passes false for styleEnabled.
            if (symbol != null)
            {
                dataObject.SymbolName = symbol.Name;
                dataObject.SymbolPath = symbol.Path;
                dataObject.IsStyleEnabled = styleEnabled;
                dataObject.IsSymbolOnDataSource = isSymbolAdded;
                dataObject.ReferencedStructureMember = referencedStructureMember;
            }
        }

        #endregion Init Methods

        #region OnUpdate_NetBuf_Errs
        /// <summary>
        /// Refreshes one error counter from a symbol update. It decodes the value, finds the row
        /// with the same symbol path, and replaces that row only when the displayed text would
        /// change.
        /// </summary>
        public void OnUpdate_NetBuf_Errs(ControlUpdate update)
        {
            // The decoded value is written back onto the update object itself, so the caller also
            // sees FormattedValue after this call.
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType,
                                                                  update.Symbol.SizeInBytes,
                                                                  update.Value, false);

            ObservableCollection<AwarenessDataObject> dataSource;
            AwarenessDataObject dataObject = FindDataObject(update.Symbol.Path, out dataSource);
            // A new object is built instead of editing the found one, because assigning through
            // the ObservableCollection indexer raises a Replace notification that makes the view
            // redraw the row.
            AwarenessDataObject newDataObject = new AwarenessDataObject();

            if (dataObject != null)
            {
                newDataObject.IsSymbolOnDataSource = dataObject.IsSymbolOnDataSource;
                newDataObject.DataObjectValue = update.FormattedValue;
                newDataObject.DataObjectAuxValue = dataObject.DataObjectAuxValue;
                newDataObject.Header = dataObject.Header;
                newDataObject.SymbolId = dataObject.SymbolId;
                newDataObject.SymbolName = dataObject.SymbolName;
                newDataObject.SymbolPath = dataObject.SymbolPath;
                newDataObject.IsStyleEnabled = dataObject.IsStyleEnabled;
                // The table text is produced with the UInt format from the decoded value, while
                // DataObjectValue keeps the decoded value as it was.
                newDataObject.FormattedValue = Definitions.GetFormattedValue(Definitions.Format.UInt, update.FormattedValue);

                newDataObject.ForeGroundColor = dataObject.ForeGroundColor;

                // The index is taken only after a row was found, so dataSource is never null here.
                // FindDataObject sets it whenever it returns a row.
                int index = dataSource.IndexOf(dataObject);

                // The new and old values are compared as text. An unchanged counter replaces
                // nothing and causes no redraw; a change from 5 to 6 replaces the row.
                if (!(update.FormattedValue).ToString().Equals(dataObject.DataObjectValue.ToString()))
                {
                    dataSource[index] = newDataObject;
                }
            }
        }

        /// <summary>
        /// Searches only the error table. When no row has the path, it returns null and leaves
        /// dataSource null, which OnUpdate_NetBuf_Errs guards against by checking the row first.
        /// </summary>
        private AwarenessDataObject FindDataObject(string path, out ObservableCollection<AwarenessDataObject> dataSource)
        {
            dataSource = null;

            AwarenessDataObject dataObject = BUFFERS_Errs_DataSource.FirstOrDefault(dataObjectSearched => dataObjectSearched.SymbolPath.Equals(path));

            if (dataObject != null)
            {
                dataSource = BUFFERS_Errs_DataSource;
            }

            return dataObject;
        }
        #endregion OnUpdate_NetBuf_Errs

        #region OnUpdate_NetBufPools_Structure

        /// <summary>
        /// Routes one pool's structure snapshot to its table and chart by structure name. Any name
        /// other than the four listed is ignored without error.
        /// </summary>
        public void Update_NetBufPools_Structure(InterfaceStatistics_ViewModel.Buffers_Symbols_Offsets offsets)
        {
            switch (offsets.StructureName)
            {
                case "NetBufStatPool":
                    Update_NetBuf_StructureMember(offsets, BUFFERS_Resources_DataSource, Resources_Chart);
                    break;
                case "RxBufLargeStatPool":
                    Update_NetBuf_StructureMember(offsets, RxLARGE_BUFFERS_Resources_DataSource, RxLarge_Chart);
                    break;
                case "TxBufLargeStatPool":
                    Update_NetBuf_StructureMember(offsets, TxLARGE_BUFFERS_Resources_DataSource, TxLargeChart);
                    break;
                case "TxBufSmallStatPool":
                    Update_NetBuf_StructureMember(offsets, TxSMALL_BUFFERS_Resources_DataSource, TxSmallChart);
                    break;
            }            
        }

        /// <summary>
        /// Static because the target collection and chart are passed in, which lets one body serve
        /// all four pools.
        /// </summary>
        private static void Update_NetBuf_StructureMember(InterfaceStatistics_ViewModel.Buffers_Symbols_Offsets values, ObservableCollection<AwarenessDataObject> dataSource, TCP_Entries_Chart chart)
        {
            foreach (InterfaceStatistics_ViewModel.StructuredMemberProperties properties in values.StructureMembersOffsets)
            {
                // Finds the first row whose member name matches. Incoming members not among the
                // nine names have no row and are skipped.
                AwarenessDataObject dataObject = dataSource.FirstOrDefault(obj => obj.ReferencedStructureMember.Equals(properties.Name));

                if (dataObject != null)
                {
                    AwarenessDataObject newDataObject = new AwarenessDataObject()
                    {
                        IsSymbolOnDataSource = dataObject.IsSymbolOnDataSource,
                        DataObjectValue = properties.Value,
                        DataObjectAuxValue = dataObject.DataObjectAuxValue,
                        Header = dataObject.Header,
                        SymbolId = dataObject.SymbolId,
                        SymbolName = dataObject.SymbolName,
                        SymbolPath = dataObject.SymbolPath,
                        IsStyleEnabled = dataObject.IsStyleEnabled,
                        FormattedValue = Definitions.GetFormattedValue(Definitions.Format.UInt, properties.Value),
                        ForeGroundColor = dataObject.ForeGroundColor,
                        ReferencedStructureMember = dataObject.ReferencedStructureMember
                    };

                    int index = dataSource.IndexOf(dataObject);

                    // Always replaced, unlike error rows: there is no comparison with the old
                    // value, so every snapshot redraws every matched row.
                    dataSource[index] = newDataObject;

                    uint convertedValue;

                    // Parsed with the current culture and integer style. A value that fails, such
                    // as "-1" or text with separators, still updates the table but is not sent to
                    // the chart.
                    if (uint.TryParse(properties.Value.ToString(), out convertedValue))
                    {
                        // Only initial, used, available and maximum-used counts drive the chart.
                        // For example, member "EntriesUsed" with value 12 updates the "Current
                        // Number of Buffers Used" row and calls On_EntriesUsed_Value_Changed(12).
                        switch (properties.Name)
                        {
                            case NetBuf_PoolStat_EntriesInit_Name:
                                chart.On_EntriesInit_Value_Changed(convertedValue);
                                break;
                            case NetBuf_PoolStat_EntriesUsed_Name:
                                chart.On_EntriesUsed_Value_Changed(convertedValue);
                                break;
                            case NetBuf_PoolStat_EntriesAvail_Name:
                                chart.On_EntriesAvail_Value_Changed(convertedValue);
                                break;
                            case NetBuf_PoolStat_EntriesUsedMax_Name:
                                chart.On_EntriesUsedMax_Value_Changed(convertedValue);
                                break;
                        }
                    }
                }
            }
        }
        #endregion OnUpdate_NetBufPools_Structure

        #endregion Methods

        #endregion NetBuf_PoolStat

        #endregion Buffer Resources
    }
}
