/*
 * Shows a live overview of a network stack's statistics and error counters by reading named target
 * symbols and publishing each value as a bindable integer property. Init must run first: it builds
 * the view, with full or limited content depending on the licence flag, and creates the symbol
 * lists. Start then resolves each symbol path through AwarenessModel, keeps the ones that have a
 * memory address, and registers them for reading under a group named after the screen. Each
 * incoming reading arrives through Update, which parses it to an int and routes it by symbol path
 * to the matching property. For the four Ethernet and WiFi interface totals, the displayed value
 * is the packet counter plus its matching discard counter, added together in the discard setters.
 */
namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.Overview
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Controls;
    using Infrastructure.License;
    using Infrastructure.Model.Common;
    using Caltalix.Ucprobe.Infrastructure.Model;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Infrastructure.Model.SymbolBrowser;
    using Infrastructure.View.Diagram;
    using Infrastructure.View.Diagram.Tools.Interfaces;
    using Infrastructure.View.Screen;
    using Modules.Docking.Screens.View.TCP_IP_Awareness.Overview;
    using Common.Definitions;
    using Common.Settings.Application;
    using Symbols.Common.Definition;

    #endregion

    public class Overview_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        /// <summary>
        /// Licence feature tied to this screen part; Init checks the same flag directly to pick the
        /// view mode.
        /// </summary>
        private const LicenseDefinitions.TCP_AW_Features ProductAwareness = LicenseDefinitions.TCP_AW_Features.uC_TCP_Overview;
        /// <summary>
        /// Returned by TcpIpAwarenessPart so callers can tell which part of the awareness screen
        /// this object fills.
        /// </summary>
        private const TCP_IP_Awareness_Part CurrentAwarenessPart = TCP_IP_Awareness_Part.Tcp_Ip_Overview;
        /// <summary>
        /// MemoryAddressInHex holds this text when a symbol has no address on the target.
        /// InitSymbols compares against it to split found symbols from missing ones.
        /// </summary>
        private const string MemoryAddressZero = "N/A";

        /// <summary>
        /// Appended to AwarenessModel.ScreenId to form the SymbolsGroup name under which every read
        /// request is registered.
        /// </summary>
        private const string AwarenessPart_PostFix = "_Overview";
        /// <summary>
        /// Returned by GetObjectPrefix.
        /// </summary>
        private const string AwarenessPart_PreFix = "TCP_AWARENESS_Overview";

        #region Symbols

        /// <summary>
        /// These paths are both the lookup keys in InitSymbols and the case labels in Update, so
        /// they must stay compile-time constants. Editing one string changes both the lookup and
        /// the routing of its readings.
        /// </summary>
        private const string Net_StatCtrs_TCP_RxPktCtr_Symbol_Name = "Net_StatCtrs.TCP.RxPktCtr";
        private const string Net_StatCtrs_TCP_TxSegCtr_Symbol_Name = "Net_StatCtrs.TCP.TxSegCtr";
        private const string Net_StatCtrs_UDP_RxPktCtr_Symbol_Name = "Net_StatCtrs.UDP.RxPktCtr";
        private const string Net_StatCtrs_UDP_TxDgramCtr_Symbol_Name = "Net_StatCtrs.UDP.TxDgramCtr";
        private const string Net_StatCtrs_ARP_RxPktCtr_Symbol_Name = "Net_StatCtrs.ARP.RxPktCtr";
        private const string Net_StatCtrs_ARP_TxMsgCtr_Symbol_Name = "Net_StatCtrs.ARP.TxMsgCtr";
        private const string Net_StatCtrs_IPv4_RxPktCtr_Symbol_Name = "Net_StatCtrs.IPv4.RxPktCtr";
        private const string Net_StatCtrs_IPv4_TxDgramCtr_Symbol_Name = "Net_StatCtrs.IPv4.TxDgramCtr";
        private const string Net_StatCtrs_ICMPv4_RxMsgCtr_Symbol_Name = "Net_StatCtrs.ICMPv4.RxMsgCtr";
        private const string Net_StatCtrs_ICMPv4_TxMsgCtr_Symbol_Name = "Net_StatCtrs.ICMPv4.TxMsgCtr";
        private const string Net_StatCtrs_IGMP_RxMsgCtr_Symbol_Name = "Net_StatCtrs.IGMP.RxMsgCtr";
        private const string Net_StatCtrs_IGMP_TxMsgCtr_Symbol_Name = "Net_StatCtrs.IGMP.TxMsgCtr";
        private const string Net_StatCtrs_IFs_RxPktCtr_Symbol_Name = "Net_StatCtrs.IFs.RxPktCtr";
        private const string Net_StatCtrs_IFs_TxPktCtr_Symbol_Name = "Net_StatCtrs.IFs.TxPktCtr";
        private const string Net_StatCtrs_IFs_Ether_RxPktCtr_Symbol_Name = "Net_StatCtrs.IFs.Ether.RxPktCtr";
        private const string Net_StatCtrs_IFs_Ether_TxPktCtr_Symbol_Name = "Net_StatCtrs.IFs.Ether.TxPktCtr";
        private const string Net_StatCtrs_IFs_WiFi_RxPktCtr_Symbol_Name = "Net_StatCtrs.IFs.WiFi.RxPktCtr";
        private const string Net_StatCtrs_IFs_WiFi_TxPktCtr_Symbol_Name = "Net_StatCtrs.IFs.WiFi.TxPktCtr";
        /// <summary>
        /// Discard counters for each interface kind. Their readings are added onto the matching
        /// interface packet counter instead of being shown on their own.
        /// </summary>
        private const string Net_ErrCtrs_IFs_Ether_RxPktDisCtr_Name = "Net_ErrCtrs.IFs.Ether.RxPktDisCtr";
        private const string Net_ErrCtrs_IFs_Ether_TxPktDisCtr_Name = "Net_ErrCtrs.IFs.Ether.TxPktDisCtr";
        private const string Net_ErrCtrs_IFs_WiFi_RxPktDisCtr_Name = "Net_ErrCtrs.IFs.WiFi.RxPktDisCtr";
        private const string Net_ErrCtrs_IFs_WiFi_TxPktDisCtr_Name = "Net_ErrCtrs.IFs.WiFi.TxPktDisCtr";

        /// <summary>
        /// Filled by InitSymbols on every Start. Each holds whatever GetSymbolInformation returned
        /// for its path, including symbols with no address.
        /// </summary>
        private ProbeSymbol net_StatCtrs_TCP_RxPktCtr_Symbol;
        private ProbeSymbol net_StatCtrs_TCP_TxSegCtr_Symbol;
        private ProbeSymbol net_StatCtrs_UDP_RxPktCtr_Symbol;
        private ProbeSymbol net_StatCtrs_UDP_TxDgramCtr_Symbol;
        private ProbeSymbol net_StatCtrs_ARP_RxPktCtr_Symbol;
        private ProbeSymbol net_StatCtrs_ARP_TxMsgCtr_Symbol;
        private ProbeSymbol net_StatCtrs_IPv4_RxPktCtr_Symbol;
        private ProbeSymbol net_StatCtrs_IPv4_TxDgramCtr_Symbol;
        private ProbeSymbol net_StatCtrs_ICMPv4_RxMsgCtr_Symbol;
        private ProbeSymbol net_StatCtrs_ICMPv4_TxMsgCtr_Symbol;
        private ProbeSymbol net_StatCtrs_IGMP_RxMsgCtr_Symbol;
        private ProbeSymbol net_StatCtrs_IGMP_TxMsgCtr_Symbol;
        private ProbeSymbol net_StatCtrs_IFs_RxPktCtr_Symbol;
        private ProbeSymbol net_StatCtrs_IFs_TxPktCtr_Symbol;
        private ProbeSymbol net_StatCtrs_IFs_Ether_RxPktCtr_Symbol;
        private ProbeSymbol net_StatCtrs_IFs_Ether_TxPktCtr_Symbol;
        private ProbeSymbol net_StatCtrs_IFs_WiFi_RxPktCtr_Symbol;
        private ProbeSymbol net_StatCtrs_IFs_WiFi_TxPktCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IFs_Ether_RxPktDisCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IFs_Ether_TxPktDisCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IFs_WiFi_RxPktDisCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_IFs_WiFi_TxPktDisCtr_Symbol;

        #endregion

        /// <summary>
        /// Backing fields for the notifying counter properties; each is written only through its
        /// property setter.
        /// </summary>
        private int _netStatCtrsTcpRxPktCtrValue;
        private int _netStatCtrsTcpTxSegCtrValue;
        private int _netStatCtrsUdpRxPktCtrValue;
        private int _netStatCtrsUdpTxDgramCtrValue;
        private int _netStatCtrsArpRxPktCtrValue;
        private int _netStatCtrsArpTxMsgCtrValue;
        private int _netStatCtrsIPv4RxPktCtrValue;
        private int _netStatCtrsIPv4TxDgramCtrValue;
        private int _netStatCtrsIcmPv4RxMsgCtrValue;
        private int _netStatCtrsIcmPv4TxMsgCtrValue;
        private int _netStatCtrsIgmpRxMsgCtrValue;
        private int _netStatCtrsIgmpTxMsgCtrValue;
        private int _netStatCtrsIFsRxPktCtrValue;
        private int _netStatCtrsIFsTxPktCtrValue;

        /// <summary>
        /// Symbols with a resolved address, in the order InitSymbols checks them.
        /// AddSymbolsToDataSupervisor sends exactly this list. It stays null until InitProperties
        /// runs.
        /// </summary>
        private List<ProbeSymbol> _addedSymbols;
        /// <summary>
        /// Paths of statistics symbols that had no address. The four discard symbols are never
        /// recorded here when absent.
        /// </summary>
        private List<string> _missingSymbols;

        /// <summary>
        /// Backing fields for the discard counters. Their setters also change the interface totals,
        /// so these fields hold only the last discard reading.
        /// </summary>
        private int _netErrCtrsIFsEtherRxPktDisCtrValue;
        private int _netErrCtrsIFsEtherTxPktDisCtrValue;
        private int _netErrCtrsIFsWiFiRxPktDisCtrValue;
        private int _netErrCtrsIFsWiFiTxPktDisCtrValue;

        /// <summary>
        /// Registration gives the instance a unique RegisteredName, which AwarenessPartId then
        /// exposes as this part's identity.
        /// </summary>
        public Overview_ViewModel()
            : base()
        {
            RegisteredName = NamingService.Register(this);
            // Set on the base control so that this part receives updates while it is visible.
            UpdateWhenVisible = true;
        }

        /// <summary>
        /// Raised through OnPropertyChanged. The view binds to the counter properties by the names
        /// passed there, so each string must match a property name exactly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties
        /// <summary>
        /// Each counter property below follows the same pattern. The setter stores the value and
        /// raises PropertyChanged only when the value differs, so repeated identical readings cause
        /// no rebinding.
        /// </summary>
        public int Net_StatCtrs_TCP_RxPktCtr_Value
        {
            get
            {
                return _netStatCtrsTcpRxPktCtrValue;
            }
            set
            {
                // Skipping equal values keeps a steady counter from firing a change event on every
                // read cycle.
                if (_netStatCtrsTcpRxPktCtrValue != value)
                {
                    _netStatCtrsTcpRxPktCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_TCP_RxPktCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_TCP_TxSegCtr_Value
        {
            get
            {
                return _netStatCtrsTcpTxSegCtrValue;
            }
            set
            {
                if (_netStatCtrsTcpTxSegCtrValue != value)
                {
                    _netStatCtrsTcpTxSegCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_TCP_TxSegCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_UDP_RxPktCtr_Value
        {
            get
            {
                return _netStatCtrsUdpRxPktCtrValue;
            }
            set
            {
                if (_netStatCtrsUdpRxPktCtrValue != value)
                {
                    _netStatCtrsUdpRxPktCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_UDP_RxPktCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_UDP_TxDgramCtr_Value
        {
            get
            {
                return _netStatCtrsUdpTxDgramCtrValue;
            }
            set
            {
                if (_netStatCtrsUdpTxDgramCtrValue != value)
                {
                    _netStatCtrsUdpTxDgramCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_UDP_TxDgramCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_ARP_RxPktCtr_Value
        {
            get
            {
                return _netStatCtrsArpRxPktCtrValue;
            }
            set
            {
                if (_netStatCtrsArpRxPktCtrValue != value)
                {
                    _netStatCtrsArpRxPktCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_ARP_RxPktCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_ARP_TxMsgCtr_Value
        {
            get
            {
                return _netStatCtrsArpTxMsgCtrValue;
            }
            set
            {
                if (_netStatCtrsArpTxMsgCtrValue != value)
                {
                    _netStatCtrsArpTxMsgCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_ARP_TxMsgCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_IPv4_RxPktCtr_Value
        {
            get
            {
                return _netStatCtrsIPv4RxPktCtrValue;
            }
            set
            {
                if (_netStatCtrsIPv4RxPktCtrValue != value)
                {
                    _netStatCtrsIPv4RxPktCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_IPv4_RxPktCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_IPv4_TxDgramCtr_Value
        {
            get
            {
                return _netStatCtrsIPv4TxDgramCtrValue;
            }
            set
            {
                if (_netStatCtrsIPv4TxDgramCtrValue != value)
                {
                    _netStatCtrsIPv4TxDgramCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_IPv4_TxDgramCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_ICMPv4_RxMsgCtr_Value
        {
            get
            {
                return _netStatCtrsIcmPv4RxMsgCtrValue;
            }
            set
            {
                if (_netStatCtrsIcmPv4RxMsgCtrValue != value)
                {
                    _netStatCtrsIcmPv4RxMsgCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_ICMPv4_RxMsgCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_ICMPv4_TxMsgCtr_Value
        {
            get
            {
                return _netStatCtrsIcmPv4TxMsgCtrValue;
            }
            set
            {
                if (_netStatCtrsIcmPv4TxMsgCtrValue != value)
                {
                    _netStatCtrsIcmPv4TxMsgCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_ICMPv4_TxMsgCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_IGMP_RxMsgCtr_Value
        {
            get
            {
                return _netStatCtrsIgmpRxMsgCtrValue;
            }
            set
            {
                if (_netStatCtrsIgmpRxMsgCtrValue != value)
                {
                    _netStatCtrsIgmpRxMsgCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_IGMP_RxMsgCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_IGMP_TxMsgCtr_Value
        {
            get
            {
                return _netStatCtrsIgmpTxMsgCtrValue;
            }
            set
            {
                if (_netStatCtrsIgmpTxMsgCtrValue != value)
                {
                    _netStatCtrsIgmpTxMsgCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_IGMP_TxMsgCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_IFs_RxPktCtr_Value
        {
            get
            {
                return _netStatCtrsIFsRxPktCtrValue;
            }
            set
            {
                if (_netStatCtrsIFsRxPktCtrValue != value)
                {
                    _netStatCtrsIFsRxPktCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_IFs_RxPktCtr_Value");
                }
            }
        }

        public int Net_StatCtrs_IFs_TxPktCtr_Value
        {
            get
            {
                return _netStatCtrsIFsTxPktCtrValue;
            }
            set
            {
                if (_netStatCtrsIFsTxPktCtrValue != value)
                {
                    _netStatCtrsIFsTxPktCtrValue = value;
                    OnPropertyChanged("Net_StatCtrs_IFs_TxPktCtr_Value");
                }
            }
        }

        /// <summary>
        /// This has no notification of its own. Update raises the change event for it, and so
        /// does the Ethernet receive discard setter.
        /// </summary>
        public int Net_StatCtrs_IFs_Ether_RxPktCtr_Value { get; set; }

        /// <summary>
        /// Like the Ethernet receive total, this has no notifying setter. Update and the Ethernet
        /// transmit discard setter raise its change event.
        /// </summary>
        public int Net_StatCtrs_IFs_Ether_TxPktCtr_Value { get; set; }

        /// <summary>
        /// WiFi receive total. It is written by Update and then increased by the WiFi receive
        /// discard setter.
        /// </summary>
        public int Net_StatCtrs_IFs_WiFi_RxPktCtr_Value { get; set; }

        /// <summary>
        /// WiFi transmit total. It is written by Update and then increased by the WiFi transmit
        /// discard setter.
        /// </summary>
        public int Net_StatCtrs_IFs_WiFi_TxPktCtr_Value { get; set; }

        /// <summary>
        /// The setter has no equality check, so every discard reading adds to the Ethernet receive
        /// total and raises its change event. For example, a packet reading of 100 sets the total
        /// to 100, and a following discard reading of 5 makes it 105.
        /// </summary>
        public int Net_ErrCtrs_IFs_Ether_RxPktDisCtr_Value
        {
            get { return _netErrCtrsIFsEtherRxPktDisCtrValue; }
            set
            {
                _netErrCtrsIFsEtherRxPktDisCtrValue = value;
                // The sum holds only if this runs after the packet counter was set. A packet
                // reading handled later overwrites the total with the plain counter value.
                Net_StatCtrs_IFs_Ether_RxPktCtr_Value += _netErrCtrsIFsEtherRxPktDisCtrValue;
                OnPropertyChanged("Net_StatCtrs_IFs_Ether_RxPktCtr_Value");
            }
        }

        /// <summary>
        /// Same rule as the receive side: each assignment adds the discard value onto the Ethernet
        /// transmit total and notifies for that total, not for this property.
        /// </summary>
        public int Net_ErrCtrs_IFs_Ether_TxPktDisCtr_Value
        {
            get
            {
                return _netErrCtrsIFsEtherTxPktDisCtrValue;
            }
            set
            {
                _netErrCtrsIFsEtherTxPktDisCtrValue = value;
                Net_StatCtrs_IFs_Ether_TxPktCtr_Value += _netErrCtrsIFsEtherTxPktDisCtrValue;
                OnPropertyChanged("Net_StatCtrs_IFs_Ether_TxPktCtr_Value");
            }
        }

        /// <summary>
        /// Adds each WiFi receive discard reading onto the WiFi receive total and raises the change
        /// event for the total.
        /// </summary>
        public int Net_ErrCtrs_IFs_WiFi_RxPktDisCtr_Value
        {
            get
            {
                return _netErrCtrsIFsWiFiRxPktDisCtrValue;
            }
            set
            {
                _netErrCtrsIFsWiFiRxPktDisCtrValue = value;
                Net_StatCtrs_IFs_WiFi_RxPktCtr_Value += _netErrCtrsIFsWiFiRxPktDisCtrValue;
                OnPropertyChanged("Net_StatCtrs_IFs_WiFi_RxPktCtr_Value");
            }
        }

        /// <summary>
        /// Adds each WiFi transmit discard reading onto the WiFi transmit total and raises the
        /// change event for the total.
        /// </summary>
        public int Net_ErrCtrs_IFs_WiFi_TxPktDisCtr_Value
        {
            get
            {
                return _netErrCtrsIFsWiFiTxPktDisCtrValue;
            }
            set
            {
                _netErrCtrsIFsWiFiTxPktDisCtrValue = value;
                Net_StatCtrs_IFs_WiFi_TxPktCtr_Value += _netErrCtrsIFsWiFiTxPktDisCtrValue;
                OnPropertyChanged("Net_StatCtrs_IFs_WiFi_TxPktCtr_Value");
            }
        }

        #region ForSymbol

        /// <summary>
        /// Read-only symbol paths exposed for binding, so the view can show which symbol each
        /// figure comes from.
        /// </summary>
        public string Net_StatCtrs_TCP_RxPktCtr_SName { get { return Net_StatCtrs_TCP_RxPktCtr_Symbol_Name; } }

        public string Net_StatCtrs_TCP_TxSegCtr_SName { get { return Net_StatCtrs_TCP_TxSegCtr_Symbol_Name; } }

        public string Net_StatCtrs_UDP_RxPktCtr_SName { get { return Net_StatCtrs_UDP_RxPktCtr_Symbol_Name; } }

        public string Net_StatCtrs_UDP_TxDgramCtr_SName { get { return Net_StatCtrs_UDP_TxDgramCtr_Symbol_Name; } }

        public string Net_StatCtrs_ARP_RxPktCtr_SName { get { return Net_StatCtrs_ARP_RxPktCtr_Symbol_Name; } }

        public string Net_StatCtrs_ARP_TxMsgCtr_SName { get { return Net_StatCtrs_ARP_TxMsgCtr_Symbol_Name; } }

        public string Net_StatCtrs_IPv4_RxPktCtr_SName { get { return Net_StatCtrs_IPv4_RxPktCtr_Symbol_Name; } }

        public string Net_StatCtrs_IPv4_TxDgramCtr_SName { get { return Net_StatCtrs_IPv4_TxDgramCtr_Symbol_Name; } }

        public string Net_StatCtrs_ICMPv4_RxMsgCtr_SName { get { return Net_StatCtrs_ICMPv4_RxMsgCtr_Symbol_Name; } }

        public string Net_StatCtrs_ICMPv4_TxMsgCtr_SName { get { return Net_StatCtrs_ICMPv4_TxMsgCtr_Symbol_Name; } }

        public string Net_StatCtrs_IGMP_RxMsgCtr_SName { get { return Net_StatCtrs_IGMP_RxMsgCtr_Symbol_Name; } }

        public string Net_StatCtrs_IGMP_TxMsgCtr_SName { get { return Net_StatCtrs_IGMP_TxMsgCtr_Symbol_Name; } }

        public string Net_StatCtrs_IFs_RxPktCtr_SName { get { return Net_StatCtrs_IFs_RxPktCtr_Symbol_Name; } }

        public string Net_StatCtrs_IFs_TxPktCtr_SName { get { return Net_StatCtrs_IFs_TxPktCtr_Symbol_Name; } }

        /// <summary>
        /// For the four interface totals, the name joins the packet counter path and the discard
        /// counter path with "+". This matches how the displayed value is built from both symbols.
        /// </summary>
        public string Net_StatCtrs_IFs_Ether_RxPktCtr_SName { get { return Net_StatCtrs_IFs_Ether_RxPktCtr_Symbol_Name + "+" + Net_ErrCtrs_IFs_Ether_RxPktDisCtr_Name; } }

        public string Net_StatCtrs_IFs_Ether_TxPktCtr_SName { get { return Net_StatCtrs_IFs_Ether_TxPktCtr_Symbol_Name + "+" + Net_ErrCtrs_IFs_Ether_TxPktDisCtr_Name; } }

        public string Net_StatCtrs_IFs_WiFi_RxPktCtr_SName { get { return Net_StatCtrs_IFs_WiFi_RxPktCtr_Symbol_Name + "+" + Net_ErrCtrs_IFs_WiFi_RxPktDisCtr_Name; } }

        public string Net_StatCtrs_IFs_WiFi_TxPktCtr_SName { get { return Net_StatCtrs_IFs_WiFi_TxPktCtr_Symbol_Name + "+" + Net_ErrCtrs_IFs_WiFi_TxPktDisCtr_Name; } }

        #endregion

        /// <summary>
        ///     Sets and gets the AwarenessView property.
        /// </summary>
        public UserControl AwarenessView { get; set; }

        /// <summary>
        ///     Sets and gets the AwarenessModel property.
        /// </summary>
        public IAwarenessScreen AwarenessModel { get; set; }

        /// <summary>
        ///     Sets and gets the AwarenessPartId property.
        /// </summary>
        public string AwarenessPartId { get { return RegisteredName; } }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Constant for every instance, so one Overview_ViewModel always fills the same awareness
        /// part.
        /// </summary>
        public TCP_IP_Awareness_Part TcpIpAwarenessPart { get { return CurrentAwarenessPart; } }
        /// <summary>
        /// This part belongs to the network awareness screens, so it reports the enum's default
        /// value for the kernel part.
        /// </summary>
        public KernelAwarenessPart KernelAwarenessPart { get { return default(KernelAwarenessPart); } }

        /// <summary>
        /// Reads AwarenessModel.ScreenId, so AwarenessModel must be set before Start registers
        /// symbols.
        /// </summary>
        private string SymbolsGroup { get { return AwarenessModel.ScreenId + AwarenessPart_PostFix; } }

        /// <summary>
        /// Never assigned in this class, so it keeps its default of false.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }

        #endregion

        /// <summary>
        /// Gives the base control the fixed prefix for this part's objects, independent of the
        /// registered name.
        /// </summary>
        public override string GetObjectPrefix()
        {
            return AwarenessPart_PreFix;
        }

        /// <summary>
        /// Called for each symbol reading. It formats the raw value using the symbol's data type
        /// and size, then routes the result by symbol path to one property. Readings whose path
        /// matches no case are ignored.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            // The formatted value is written back onto the update object, so it stays available to
            // whoever holds the update after this call.
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            int convertedUpdatedValue;
            // A reading is dropped when formatting yields null or text that does not parse as an
            // Int32, and the property keeps its previous value. For example, formatted text of
            // 3000000000 exceeds Int32.MaxValue (2147483647), so TryParse fails.
            if (null != update.FormattedValue && Int32.TryParse(update.FormattedValue.ToString(), out convertedUpdatedValue))
            {
                // Path comparison is an exact, case-sensitive string match against the constants.
                // A symbol registered under a different spelling would fall through to default.
                switch (update.Symbol.Path)
                {
                    case Net_StatCtrs_TCP_RxPktCtr_Symbol_Name:
                        Net_StatCtrs_TCP_RxPktCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_TCP_TxSegCtr_Symbol_Name:
                        Net_StatCtrs_TCP_TxSegCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_UDP_RxPktCtr_Symbol_Name:
                        Net_StatCtrs_UDP_RxPktCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_UDP_TxDgramCtr_Symbol_Name:
                        Net_StatCtrs_UDP_TxDgramCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_ARP_RxPktCtr_Symbol_Name:
                        Net_StatCtrs_ARP_RxPktCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_ARP_TxMsgCtr_Symbol_Name:
                        Net_StatCtrs_ARP_TxMsgCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_IPv4_RxPktCtr_Symbol_Name:
                        Net_StatCtrs_IPv4_RxPktCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_IPv4_TxDgramCtr_Symbol_Name:
                        Net_StatCtrs_IPv4_TxDgramCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_ICMPv4_RxMsgCtr_Symbol_Name:
                        Net_StatCtrs_ICMPv4_RxMsgCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_ICMPv4_TxMsgCtr_Symbol_Name:
                        Net_StatCtrs_ICMPv4_TxMsgCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_IGMP_RxMsgCtr_Symbol_Name:
                        Net_StatCtrs_IGMP_RxMsgCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_IGMP_TxMsgCtr_Symbol_Name:
                        Net_StatCtrs_IGMP_TxMsgCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_IFs_RxPktCtr_Symbol_Name:
                        Net_StatCtrs_IFs_RxPktCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_StatCtrs_IFs_TxPktCtr_Symbol_Name:
                        Net_StatCtrs_IFs_TxPktCtr_Value = convertedUpdatedValue;
                        break;
                    // The four interface counters below are auto-properties and raise no change
                    // notification on their own. Each case raises it here, and the matching
                    // discard setter raises it again when the discard value arrives.
                    case Net_StatCtrs_IFs_Ether_RxPktCtr_Symbol_Name:
                        Net_StatCtrs_IFs_Ether_RxPktCtr_Value = convertedUpdatedValue;
                        OnPropertyChanged("Net_StatCtrs_IFs_Ether_RxPktCtr_Value");
                        break;
                    case Net_StatCtrs_IFs_Ether_TxPktCtr_Symbol_Name:
                        Net_StatCtrs_IFs_Ether_TxPktCtr_Value = convertedUpdatedValue;
                        OnPropertyChanged("Net_StatCtrs_IFs_Ether_TxPktCtr_Value");
                        break;
                    case Net_StatCtrs_IFs_WiFi_RxPktCtr_Symbol_Name:
                        Net_StatCtrs_IFs_WiFi_RxPktCtr_Value = convertedUpdatedValue;
                        OnPropertyChanged("Net_StatCtrs_IFs_WiFi_RxPktCtr_Value");
                        break;
                    case Net_StatCtrs_IFs_WiFi_TxPktCtr_Symbol_Name:
                        Net_StatCtrs_IFs_WiFi_TxPktCtr_Value = convertedUpdatedValue;
                        OnPropertyChanged("Net_StatCtrs_IFs_WiFi_TxPktCtr_Value");
                        break;
                    // Discard readings go through setters that add to the interface totals, so the
                    // totals are correct only when the packet reading was applied first.
                    case Net_ErrCtrs_IFs_Ether_RxPktDisCtr_Name:
                        Net_ErrCtrs_IFs_Ether_RxPktDisCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_ErrCtrs_IFs_Ether_TxPktDisCtr_Name:
                        Net_ErrCtrs_IFs_Ether_TxPktDisCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_ErrCtrs_IFs_WiFi_RxPktDisCtr_Name:
                        Net_ErrCtrs_IFs_WiFi_RxPktDisCtr_Value = convertedUpdatedValue;
                        break;
                    case Net_ErrCtrs_IFs_WiFi_TxPktDisCtr_Name:
                        Net_ErrCtrs_IFs_WiFi_TxPktDisCtr_Value = convertedUpdatedValue;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the symbol lists from scratch and registers every resolved symbol for reading.
        /// InitSymbols clears lists that InitProperties creates, so Init must have run before this
        /// call or the first Clear throws a NullReferenceException.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            InitSymbols();
            AddSymbolsToDataSupervisor();
        }

        public void Stop()
        {
        }

        public void ExecuteAutoFit()
        {
        }

        /// <summary>
        /// Builds the view and creates the symbol lists. This call must come before Start.
        /// </summary>
        public void Init()
        {
            Overview_View tempView;

            // The view gets false when the licence lacks the uC_TCP_Overview flag and true when it has
            // it. That boolean is what separates the limited view from the full one.
            if (!LicenseDefinitions.LicenseObjects.TCP_AW_FEATURES.HasFlag(LicenseDefinitions.TCP_AW_Features.uC_TCP_Overview))
            {
                // The view keeps a reference back to this object, which lets it bind to the
                // counter and symbol name properties.
                tempView = new Overview_View(false) { ViewModelReference = this };
            }
            else
            {
                tempView = new Overview_View(true) { ViewModelReference = this };
            }

            // GetView returns this instance, so GetView returns null until Init has run.
            AwarenessView = tempView;

            // The lists are created here rather than in the constructor, so Init is also what
            // makes Start usable.
            InitProperties();
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Returns the view built by Init; no view is created on demand.
        /// </summary>
        public UserControl GetView()
        {
            return AwarenessView;
        }

        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
        }

        /// <summary>
        ///     Processes the deletion of the viewmodel.
        /// </summary>
        public void Delete()
        {
        }

        /// <summary>
        /// The handler is copied to a local first, so a subscriber that removes itself between the
        /// null check and the call cannot cause a null invocation.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #region Private methods

        /// <summary>
        ///     Adds symbols to data supervisor.
        /// </summary>
        private void AddSymbolsToDataSupervisor()
        {
            // Only symbols that passed the address check in InitSymbols are sent; missing ones are
            // never requested from the target.
            foreach (ProbeSymbol symbol in _addedSymbols)
            {
                // Each symbol is sent with this object as the receiver, so its readings return
                // through Update. The group name and the Read task type apply to every symbol in
                // the list.
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, SymbolsGroup, TargetTaskType.TaskType.Read);
            }
        }

        /// <summary>
        ///     Handles missing symbols message shown to user.
        /// </summary>
        private void HandleMissingSymbolsMessage()
        {
        }

        /// <summary>
        ///     Initializes symbols.
        /// </summary>
        private void InitSymbols()
        {
            // Clearing first means a second Start does not register the same symbols twice.
            _addedSymbols.Clear();
            _missingSymbols.Clear();
            
            // Every lookup is done before any is checked. The checks below call MemoryAddressInHex
            // on each result, so the code relies on GetSymbolInformation returning an object even
            // for unknown paths.
            net_StatCtrs_TCP_RxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_RxPktCtr_Symbol_Name, true);
            net_StatCtrs_TCP_TxSegCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_TxSegCtr_Symbol_Name, true);
            net_StatCtrs_UDP_RxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_UDP_RxPktCtr_Symbol_Name, true);
            net_StatCtrs_UDP_TxDgramCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_UDP_TxDgramCtr_Symbol_Name, true);
            net_StatCtrs_ARP_RxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_ARP_RxPktCtr_Symbol_Name, true);
            net_StatCtrs_ARP_TxMsgCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_ARP_TxMsgCtr_Symbol_Name, true);
            net_StatCtrs_IPv4_RxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_RxPktCtr_Symbol_Name, true);
            net_StatCtrs_IPv4_TxDgramCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IPv4_TxDgramCtr_Symbol_Name, true);
            net_StatCtrs_ICMPv4_RxMsgCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_ICMPv4_RxMsgCtr_Symbol_Name, true);
            net_StatCtrs_ICMPv4_TxMsgCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_ICMPv4_TxMsgCtr_Symbol_Name, true);
            net_StatCtrs_IGMP_RxMsgCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IGMP_RxMsgCtr_Symbol_Name, true);
            net_StatCtrs_IGMP_TxMsgCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IGMP_TxMsgCtr_Symbol_Name, true);
            net_StatCtrs_IFs_RxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IFs_RxPktCtr_Symbol_Name, true);
            net_StatCtrs_IFs_TxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IFs_TxPktCtr_Symbol_Name, true);
            net_StatCtrs_IFs_Ether_RxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IFs_Ether_RxPktCtr_Symbol_Name, true);
            net_StatCtrs_IFs_Ether_TxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IFs_Ether_TxPktCtr_Symbol_Name, true);
            net_StatCtrs_IFs_WiFi_RxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IFs_WiFi_RxPktCtr_Symbol_Name, true);
            net_StatCtrs_IFs_WiFi_TxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_IFs_WiFi_TxPktCtr_Symbol_Name, true);
            Net_ErrCtrs_IFs_Ether_RxPktDisCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IFs_Ether_RxPktDisCtr_Name, true);
            Net_ErrCtrs_IFs_Ether_TxPktDisCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IFs_Ether_TxPktDisCtr_Name, true);
            Net_ErrCtrs_IFs_WiFi_RxPktDisCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IFs_WiFi_RxPktDisCtr_Name, true);
            Net_ErrCtrs_IFs_WiFi_TxPktDisCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_IFs_WiFi_TxPktDisCtr_Name, true);

            // A symbol joins _addedSymbols only when its address text is not "N/A"; otherwise its
            // path goes into _missingSymbols. The same check repeats for each statistics symbol
            // below.
            if (!net_StatCtrs_TCP_RxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_TCP_RxPktCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_TCP_RxPktCtr_Symbol_Name);
            }

            if (!net_StatCtrs_TCP_TxSegCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_TCP_TxSegCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_TCP_TxSegCtr_Symbol_Name);
            }

            if (!net_StatCtrs_UDP_RxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_UDP_RxPktCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_UDP_RxPktCtr_Symbol_Name);
            }

            if (!net_StatCtrs_UDP_TxDgramCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_UDP_TxDgramCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_UDP_TxDgramCtr_Symbol_Name);
            }

            if (!net_StatCtrs_ARP_RxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_ARP_RxPktCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_ARP_RxPktCtr_Symbol_Name);
            }

            if (!net_StatCtrs_ARP_TxMsgCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_ARP_TxMsgCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_ARP_TxMsgCtr_Symbol_Name);
            }

            if (!net_StatCtrs_IPv4_RxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_IPv4_RxPktCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_IPv4_RxPktCtr_Symbol_Name);
            }

            if (!net_StatCtrs_IPv4_TxDgramCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_IPv4_TxDgramCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_IPv4_TxDgramCtr_Symbol_Name);
            }

            if (!net_StatCtrs_ICMPv4_RxMsgCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_ICMPv4_RxMsgCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_ICMPv4_RxMsgCtr_Symbol_Name);
            }

            if (!net_StatCtrs_ICMPv4_TxMsgCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_ICMPv4_TxMsgCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_ICMPv4_TxMsgCtr_Symbol_Name);
            }

            if (!net_StatCtrs_IGMP_RxMsgCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_IGMP_RxMsgCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_IGMP_RxMsgCtr_Symbol_Name);
            }

            if (!net_StatCtrs_IGMP_TxMsgCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_IGMP_TxMsgCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_IGMP_TxMsgCtr_Symbol_Name);
            }

            if (!net_StatCtrs_IFs_RxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_IFs_RxPktCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_IFs_RxPktCtr_Symbol_Name);
            }

            if (!net_StatCtrs_IFs_TxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_IFs_TxPktCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_IFs_TxPktCtr_Symbol_Name);
            }

            if (!net_StatCtrs_IFs_Ether_RxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_IFs_Ether_RxPktCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_IFs_Ether_RxPktCtr_Symbol_Name);
            }

            if (!net_StatCtrs_IFs_Ether_TxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_IFs_Ether_TxPktCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_IFs_Ether_TxPktCtr_Symbol_Name);
            }

            if (!net_StatCtrs_IFs_WiFi_RxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_IFs_WiFi_RxPktCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_IFs_WiFi_RxPktCtr_Symbol_Name);
            }

            if (!net_StatCtrs_IFs_WiFi_TxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(net_StatCtrs_IFs_WiFi_TxPktCtr_Symbol);
            }
            else
            {
                _missingSymbols.Add(Net_StatCtrs_IFs_WiFi_TxPktCtr_Symbol_Name);
            }

            // The four discard symbols are added only when they have an address, and they are not
            // recorded as missing when absent. In that case the interface totals show the plain
            // packet counters.
            if (!Net_ErrCtrs_IFs_Ether_RxPktDisCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(Net_ErrCtrs_IFs_Ether_RxPktDisCtr_Symbol);
            }

            if (!Net_ErrCtrs_IFs_Ether_TxPktDisCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(Net_ErrCtrs_IFs_Ether_TxPktDisCtr_Symbol);
            }

            if (!Net_ErrCtrs_IFs_WiFi_RxPktDisCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(Net_ErrCtrs_IFs_WiFi_RxPktDisCtr_Symbol);
            }

            if (!Net_ErrCtrs_IFs_WiFi_TxPktDisCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                _addedSymbols.Add(Net_ErrCtrs_IFs_WiFi_TxPktDisCtr_Symbol);
            }
        }

        /// <summary>
        ///     Warns the user, if the property name does not exist in this class.
        ///     The method is only active in debug mode.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        [System.Diagnostics.Conditional("DEBUG")] // displays only in debugging mode
        [System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // The [Conditional("DEBUG")] attribute removes calls to this method from builds
            // without DEBUG defined. The lookup uses TypeDescriptor, so it finds public properties
            // by their exact name.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // there is no such property.
                string message = "Invalid property name: " + propertyName;
                // throws an exception in case if flag is true.
                if (ThrowOnInvalidPropertyName)
                {
                    // Thrown only when ThrowOnInvalidPropertyName is true. Otherwise the message
                    // is built and the method returns without effect.
                    throw new Exception(message);
                }
            }
        }

        /// <summary>
        ///     Initializes the properties.
        /// </summary>
        private void InitProperties()
        {
            // New empty lists replace any earlier ones, so calling Init again drops the symbols
            // that the previous Start collected.
            _addedSymbols = new List<ProbeSymbol>();
            _missingSymbols = new List<string>();
        }
        #endregion

     }
}
