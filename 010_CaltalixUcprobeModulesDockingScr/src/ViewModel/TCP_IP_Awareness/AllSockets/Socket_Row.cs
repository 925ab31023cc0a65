/*
 * Turns one socket entry's raw byte arrays into display text for a row of the socket diagram. Each
 * byte property stores the new array and raises change notification for its matching
 * *_FormattedValue text. That happens on the first assignment, and afterwards only when the bytes
 * differ. The text itself is rebuilt on every read. Numeric fields go through
 * Definitions.GetFormattedValue with their _Type and _Size, are parsed as integers and mapped to
 * names through the constants. Addresses are decoded straight from six bytes as a port plus an
 * IPv4 address. Reading the connection-id text updates _currentConnId, which the type, state and
 * protocol texts consult, so those three show defaults while no connection is known.
 */
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using System;
using System.Globalization;
using System.Linq;
// <description>
//    This file represents a sigle row in the Socket diagram
// </description>
namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.AllSockets
{
    using System.Net;

    /// <summary>
    /// Sigle row in the Socket diagram.
    /// </summary>
    public sealed class Socket_Row : ViewModelBase
    {
        #region Protocol Family
        // Sock Protocol Family Values
        private const int NET_SOCK_PROTOCOL_FAMILY_NONE = 0;

        /// <summary>
        /// These family values are matched only by Get_ProtocolFamily_FormattedValue, which ignores
        /// _currentConnId. A parsed value equal to none of them, such as 4, leaves the family text
        /// empty.
        /// </summary>
        private const int NET_SOCK_FAMILY_IP_V4 = 2;

        private const int NET_SOCK_FAMILY_IP_V6 = 6;

        // NET_Sock_Conn protocol values.
        private const int NET_SOCK_PROTOCOL_NONE = 0;

        /// <summary>
        /// Matched in Get_Protocol_FormattedValue after an int parse, so the larger codes fit.
        /// While _currentConnId is -1 the protocol text is "NONE" whatever the raw value is.
        /// </summary>
        private const int NET_SOCK_PROTOCOL_TCP = 6;

        private const int NET_SOCK_PROTOCOL_UDP = 17;

        private const int NET_SOCK_PROTOCOL_IP = 2048;

        private const int NET_SOCK_PROTOCOL_SOCK = 32767;
        #endregion Protocol Family

        #region Sock Type
        // NET_Sock_Conn type values.
        private const int NET_SOCK_TYPE_NONE = 0;

        /// <summary>
        /// The only negative value in this set. Get_SockType_FormattedValue parses into a signed
        /// int, so a raw -1 can reach this case.
        /// </summary>
        private const int NET_SOCK_TYPE_FAULT = -1;

        private const int NET_SOCK_TYPE_DATAGRAM = 2;

        private const int NET_SOCK_TYPE_STREAM = 1;
        #endregion Sock Type

        #region Sock State
        /// <summary>
        /// State codes are typed uint because Get_State_FormattedValue parses the state as uint. A
        /// failed parse yields 0, which matches no code here and so shows as an empty string rather
        /// than "NONE".
        /// </summary>
        private const uint NET_SOCK_STATE_NONE = 1u;

        private const uint NET_SOCK_STATE_FREE = 2u;

        private const uint NET_SOCK_STATE_DISCARD = 3u;

        private const uint NET_SOCK_STATE_CLOSED = 10u;

        private const uint NET_SOCK_STATE_CLOSED_FAULT = 11u;

        private const uint NET_SOCK_STATE_CLOSE_IN_PROGRESS = 15u;

        private const uint NET_SOCK_STATE_CLOSING_DATA_AVAIL = 16u;

        private const uint NET_SOCK_STATE_BOUND = 20u;

        private const uint NET_SOCK_STATE_LISTEN = 30u;

        private const uint NET_SOCK_STATE_CONN = 40u;

        private const uint NET_SOCK_STATE_CONN_IN_PROGRESS = 41u;

        private const uint NET_SOCK_STATE_CONN_DONE = 42u;
        #endregion Sock State

        /// <summary>
        /// Connection id of this row as last parsed by Get_ConnID_FormattedValue, with -1 meaning
        /// no connection. It starts at -1, so until the connection-id text has been computed the
        /// type, state and protocol texts show their fallback values.
        /// </summary>
        private int _currentConnId = -1;

        #region Attributes
        /// <summary>
        /// Raw value bytes for each field. Each one is formatted with its own _Type and _Size
        /// property, except the two address arrays, which Get_Address decodes from their bytes
        /// alone.
        /// </summary>
        private byte[] _id;

        private byte[] _type;

        private byte[] _state;

        private byte[] _id_Conn;

        private byte[] _protocol;

        private byte[] _protocolFamily;

        private byte[] _netConnTblAddrLocal;

        private byte[] _netConnTblAddrRemote;
        #endregion Attributes

        #region System properties accessors

        // <summary>
        ///   <see cref = "ID">ID</see>
        ///   NET_Sock counter value.
        ///   <para>
        ///     <see cref = "ID">ID</see>
        ///    </para>
        ///   <para>
        ///     [U32 / INDEX]
        ///   </para>
        ///   <para>
        ///     symbol unit: NONE
        ///   </para>
        /// </summary>
        ///  
        public byte[] ID
        {
            get
            {
                return this._id;
            }

            set
            {
                // The first assignment always raises notification, even when the new value is
                // null. Later assignments raise it only when the bytes differ by SequenceEqual, so
                // writing an identical array leaves bindings untouched.
                if (this._id == null)
                {
                    this._id = value;
                    // Only ID_FormattedValue is announced. A binding on ID itself gets no
                    // notification from this setter.
                    OnPropertyChanged("ID_FormattedValue");
                }
                else if (!this._id.SequenceEqual(value))
                {
                    this._id = value;
                    OnPropertyChanged("ID_FormattedValue");
                }
            }
        }

        /// <summary>
        /// Type and size are plain auto-properties that raise no notification. Changing only them
        /// does not refresh ID_FormattedValue until the ID bytes next change.
        /// </summary>
        public string ID_Type
        {
            get;
            set;
        }

        public int ID_Size
        {
            get;
            set;
        }

        /// <summary>
        /// Recomputed on every read from the current ID, ID_Type and ID_Size; nothing is cached.
        /// </summary>
        public string ID_FormattedValue
        {
            get
            {
                if (this.ID == null)
                {
                    return string.Empty;
                }

                return this.Get_ID_FormattedValue();
            }
        }

        // <summary>
        ///   <see cref = "Type">Type</see>
        ///   Socket type.
        ///   <para>
        ///     <see cref = "SockType">SockType</see>
        ///    </para>
        ///    <para>
        ///     [U16 / INDEX]
        ///    </para>
        ///    <para>
        ///     symbol unit: NONE
        ///   </para>
        /// </summary>
        ///  
        public byte[] SockType
        {
            get
            {
                return this._type;
            }

            set
            {
                if (this._type == null)
                {
                    this._type = value;
                    OnPropertyChanged("SockType_FormattedValue");
                }
                else if (!this._type.SequenceEqual(value))
                {
                    this._type = value;
                    OnPropertyChanged("SockType_FormattedValue");
                }
            }
        }

        public string SockType_Type
        {
            get;
            set;
        }

        public int SockType_Size
        {
            get;
            set;
        }

        /// <summary>
        /// The result depends on _currentConnId as well as on the bytes, which is why the ConnID
        /// setter also announces this property.
        /// </summary>
        public string SockType_FormattedValue
        {
            get
            {
                if (this.SockType == null)
                {
                    return string.Empty;
                }

                return this.Get_SockType_FormattedValue();
            }
        }

        // <summary>
        ///   <see cref = "State">State</see>
        ///   NET Sock element state.
        ///   <para>
        ///     <see cref = "State">State</see>
        ///    </para>
        ///    <para>
        ///     [U32 / INDEX]
        ///    </para>
        ///    <para>
        ///     symbol unit: NONE
        ///   </para>
        /// </summary>
        ///  
        public byte[] State
        {
            get
            {
                return this._state;
            }

            set
            {
                if (this._state == null)
                {
                    this._state = value;
                    OnPropertyChanged("State_FormattedValue");
                }
                else if (!this._state.SequenceEqual(value))
                {
                    this._state = value;
                    OnPropertyChanged("State_FormattedValue");
                }
            }
        }

        public string State_Type
        {
            get;
            set;
        }

        public int State_Size
        {
            get;
            set;
        }

        /// <summary>
        /// Like the type text, this shows "FREE" while _currentConnId is -1, so it is also
        /// announced by the ConnID setter.
        /// </summary>
        public string State_FormattedValue
        {
            get
            {
                if (this.State == null)
                {
                    return string.Empty;
                }

                return this.Get_State_FormattedValue();
            }
        }
        // <summary>
        ///   <see cref = "ID_Conn">ID_Conn</see>
        ///   NET Connection Identifier.
        ///   <para>
        ///     <see cref = "ID_Conn">ID_Conn</see>
        ///    </para>
        ///    <para>
        ///     [I32 / INDEX]
        ///    </para>
        ///    <para>
        ///     symbol unit: NONE
        ///   </para>
        /// </summary>
        ///  
        public byte[] ConnID
        {
            get
            {
                return this._id_Conn;
            }

            set
            {
                if (this._id_Conn == null)
                {
                    this._id_Conn = value;
                    OnPropertyChanged("ConnID_FormattedValue");
                    // Type, state and protocol texts all read _currentConnId, so they are
                    // announced whenever the connection-id bytes change. _currentConnId itself is
                    // refreshed only when ConnID_FormattedValue is next computed.
                    OnPropertyChanged("State_FormattedValue");
                    OnPropertyChanged("SockType_FormattedValue");
                    OnPropertyChanged("Protocol_FormattedValue");
                }
                else if (!this._id_Conn.SequenceEqual(value))
                {
                    this._id_Conn = value;
                    OnPropertyChanged("ConnID_FormattedValue");
                    OnPropertyChanged("State_FormattedValue");
                    OnPropertyChanged("SockType_FormattedValue");
                    OnPropertyChanged("Protocol_FormattedValue");
                }
            }
        }

        public string ConnID_Type
        {
            get;
            set;
        }

        public int ConnID_Size
        {
            get;
            set;
        }

        public string ConnID_FormattedValue
        {
            get
            {
                // Null bytes return empty without calling Get_ConnID_FormattedValue, so
                // _currentConnId keeps whatever value it had.
                if (this.ConnID == null)
                {
                    return string.Empty;
                }

                return this.Get_ConnID_FormattedValue();
            }
        }

        // <summary>
        ///   <see cref = "Protocol">Protocol</see>
        ///   NET Protocol
        ///   <para>
        ///     <see cref = "Protocol">Protocol</see>
        ///    </para>
        ///    <para>
        ///     [U8 / INDEX]
        ///    </para>
        ///    <para>
        ///     symbol unit: NONE
        ///   </para>
        /// </summary>
        ///  
        public byte[] Protocol
        {
            get
            {
                return this._protocol;
            }

            set
            {
                if (this._protocol == null)
                {
                    this._protocol = value;
                    OnPropertyChanged("Protocol_FormattedValue");
                }
                else if (!this._protocol.SequenceEqual(value))
                {
                    this._protocol = value;
                    OnPropertyChanged("Protocol_FormattedValue");
                }
            }
        }

        public string Protocol_Type
        {
            get;
            set;
        }

        public int Protocol_Size
        {
            get;
            set;
        }

        public string Protocol_FormattedValue
        {
            get
            {
                if (this.Protocol == null)
                {
                    return string.Empty;
                }

                return this.Get_Protocol_FormattedValue();
            }
        }

        // <summary>
        ///   <see cref = "ProtocolFamily">ProtocolFamily</see>
        ///   NET Protocol
        ///   <para>
        ///     <see cref = "ProtocolFamily">ProtocolFamily</see>
        ///    </para>
        ///    <para>
        ///     [U8 / INDEX]
        ///    </para>
        ///    <para>
        ///     symbol unit: NONE
        ///   </para>
        /// </summary>
        ///  
        public byte[] ProtocolFamily
        {
            get
            {
                return this._protocolFamily;
            }

            set
            {
                if (this._protocolFamily == null)
                {
                    this._protocolFamily = value;
                    OnPropertyChanged("ProtocolFamily_FormattedValue");
                }
                else if (!this._protocolFamily.SequenceEqual(value))
                {
                    this._protocolFamily = value;
                    OnPropertyChanged("ProtocolFamily_FormattedValue");
                }
            }
        }

        public string ProtocolFamily_Type
        {
            get;
            set;
        }

        public int ProtocolFamily_Size
        {
            get;
            set;
        }

        /// <summary>
        /// Independent of _currentConnId, so a row without a connection can still show a family
        /// such as IPv4.
        /// </summary>
        public string ProtocolFamily_FormattedValue
        {
            get
            {
                if (this.ProtocolFamily == null)
                {
                    return string.Empty;
                }

                return this.Get_ProtocolFamily_FormattedValue();
            }
        }

        // <summary>
        ///   <see cref = "NetConnTblAddrLocal">NetConnTblAddrLocal</see>
        ///   NET Connection Address Table Address.
        ///   <para>
        ///     <see cref = "NetConnTblAddrLocal">NetConnTblAddrLocal</see>
        ///    </para>
        ///    <para>
        ///     [U8 / INDEX]
        ///    </para>
        ///    <para>
        ///     symbol unit: NONE
        ///   </para>
        /// </summary>
        ///  
        public byte[] NetConn_Tbl_AddrLocal
        {
            get
            {
                return this._netConnTblAddrLocal;
            }

            set
            {
                if (this._netConnTblAddrLocal == null)
                {
                    this._netConnTblAddrLocal = value;
                    OnPropertyChanged("LocalAddress_FormattedValue");
                }
                else if (!this._netConnTblAddrLocal.SequenceEqual(value))
                {
                    this._netConnTblAddrLocal = value;
                    OnPropertyChanged("LocalAddress_FormattedValue");
                }
            }
        }

        public string NetConn_Tbl_AddrLocal_Type
        {
            get;
            set;
        }

        public int NetConn_Tbl_AddrLocal_Size
        {
            get;
            set;
        }

        /// <summary>
        /// Has no null guard of its own; Get_Address returns an empty string for null bytes.
        /// </summary>
        public string LocalAddress_FormattedValue
        {
            get
            {
                return this.Get_LocalAddress_FormattedValue();
            }
        }

        // <summary>
        ///   <see cref = "NetConnTblAddrRemote">NetConnTblAddrRemote</see>
        ///   NET Connection Address Table Address for remote connections.
        ///   <para>
        ///     <see cref = "NetConnTblAddrRemote">NetConnTblAddrRemote</see>
        ///    </para>
        ///    <para>
        ///     [U8 / INDEX]
        ///    </para>
        ///    <para>
        ///     symbol unit: NONE
        ///   </para>
        /// </summary>
        ///  
        public byte[] NetConn_Tbl_AddrRemote
        {
            get
            {
                return this._netConnTblAddrRemote;
            }

            set
            {
                if (this._netConnTblAddrRemote == null)
                {
                    this._netConnTblAddrRemote = value;
                    OnPropertyChanged("ForeignAddress_FormattedValue");
                }
                else if (!this._netConnTblAddrRemote.SequenceEqual(value))
                {
                    this._netConnTblAddrRemote = value;
                    OnPropertyChanged("ForeignAddress_FormattedValue");
                }
            }
        }

        public string NetConn_Tbl_AddrRemote_Type
        {
            get;
            set;
        }

        public int NetConn_Tbl_AddrRemote_Size
        {
            get;
            set;
        }

        /// <summary>
        /// Rebuilt on every read from NetConn_Tbl_AddrRemote, with the same decoding as the local
        /// address.
        /// </summary>
        public string ForeignAddress_FormattedValue
        {
            get
            {
                return this.Get_ForeignAddress_FormattedValue();
            }
        }

        #endregion System properties accessors


        #region Getter

        // <summary>
        ///   <see cref = "Get_LocalAddress_FormattedValue">Get_LocalAddress_FormattedValue</see>
        ///   Getter of the NetConnTblAddrLocal.FormattedValue property
        /// </summary>
        /// <returns>The formatted value of NetConnTblAddrLocal</returns>
        private string Get_LocalAddress_FormattedValue()
        {
            // Size and type are passed along, but Get_Address decides the layout from the byte
            // count alone.
            return this.Get_Address(this.NetConn_Tbl_AddrLocal_Size, this.NetConn_Tbl_AddrLocal_Type, this.NetConn_Tbl_AddrLocal);
        }

        // <summary>
        ///   <see cref = "Get_ForeignAddress_FormattedValue">Get_ForeignAddress_FormattedValue</see>
        ///   Getter of the ForeignAddress_FormattedValue.FormattedValue property
        /// </summary>
        /// <returns>The formatted value of ForeignAddress_FormattedValue</returns>
        private string Get_ForeignAddress_FormattedValue()
        {
            return this.Get_Address(this.NetConn_Tbl_AddrRemote_Size, this.NetConn_Tbl_AddrRemote_Type, this.NetConn_Tbl_AddrRemote);
        }

        // <summary>
        ///   <see cref = "Get_ID_FormattedValue">Get_ID_FormattedValue</see>
        ///   Getter of the ID_FormattedValue.FormattedValue property
        /// </summary>
        /// <returns>The formatted value of ID_FormattedValue</returns>
        private string Get_ID_FormattedValue()
        {
                string type = this.ID_Type;
                byte[] data = this.ID;
                int size = this.ID_Size;

                // Formatting runs only when both the type text and the bytes are present.
                // ID_FormattedValue already filters null bytes, so the empty result below is
                // reached only for a null ID_Type.
                if (type != null && data != null)
                {
                int counter;
                // Definitions.GetFormattedValue produces a value whose text is parsed as an
                // invariant-culture int. Text that fails, including a counter above
                // Int32.MaxValue, is shown as 0 rather than left blank.
                if (!int.TryParse(Definitions.GetFormattedValue(type, size, data, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out counter))
                {
                counter = 0;
                }
                
                return counter.ToString(CultureInfo.InvariantCulture);
                }

            return string.Empty;
        }

        // <summary>
        ///   <see cref = "Get_SockType_FormattedValue">Get_SockType_FormattedValue</see>
        ///   Getter of the SockType_FormattedValue.FormattedValue property
        /// </summary>
        /// <returns>The formatted value of SockType_FormattedValue</returns>
        private string Get_SockType_FormattedValue()
        {
            string type = this.SockType_Type;
            byte[] data = this.SockType;
            int size = this.SockType_Size;

            if (type != null && data != null)
            {
                int formattedParameter;
                // A parse failure becomes 0, which the switch below renders as "NONE" once a
                // connection is known.
                if (!int.TryParse(Definitions.GetFormattedValue(type, size, data, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out formattedParameter))
                {
                    formattedParameter = 0;
                }

                string returnValue = string.Empty;

                // With no known connection the type is "NONE" regardless of the bytes. For
                // example, raw 1 still shows "NONE" while _currentConnId is -1.
                if (this._currentConnId == -1)
                {
                    returnValue = "NONE";
                }
                else
                {
                    // A parsed value matching none of the four cases leaves returnValue empty.
                    switch (formattedParameter)
                    {
                        case NET_SOCK_TYPE_NONE:
                            returnValue = "NONE";
                            break;
                        case NET_SOCK_TYPE_FAULT:
                            returnValue = "FAULT";
                            break;
                        case NET_SOCK_TYPE_DATAGRAM:
                            returnValue = "DATAGRAM";
                            break;
                        case NET_SOCK_TYPE_STREAM:
                            returnValue = "STREAM";
                            break;
                    }
                }

                return returnValue; // One of the NET_SOCK_TYPE_... value
            }

            return string.Empty;
        }

        // <summary>
        ///   <see cref = "Get_State_FormattedValue">Get_State_FormattedValue</see>
        ///   Getter of the State_FormattedValue.FormattedValue property
        /// </summary>
        /// <returns>The formatted value of State_FormattedValue</returns>
        private string Get_State_FormattedValue()
        {
            string type = this.State_Type;
            byte[] data = this.State;
            int size = this.State_Size;

            if (type != null && data != null)
            {
                uint formattedParameter;
                if (!uint.TryParse(Definitions.GetFormattedValue(type, size, data, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out formattedParameter))
                {
                    formattedParameter = 0;
                }

                string returnValue = string.Empty;

                // A connectionless row is reported as "FREE" even when the raw state is, for
                // example, 40. Get_ConnID_FormattedValue therefore sees "FREE" here whenever
                // _currentConnId is -1.
                if (this._currentConnId == -1)
                {
                    returnValue = "FREE";
                }
                else
                {
                    // A value outside the twelve listed states leaves returnValue empty.
                    switch (formattedParameter)
                    {
                        case NET_SOCK_STATE_NONE:
                            returnValue = "NONE";
                            break;
                        case NET_SOCK_STATE_FREE:
                            returnValue = "FREE";
                            break;
                        case NET_SOCK_STATE_DISCARD:
                            returnValue = "DISCARD";
                            break;
                        case NET_SOCK_STATE_CLOSED:
                            returnValue = "CLOSED";
                            break;
                        case NET_SOCK_STATE_CLOSED_FAULT:
                            returnValue = "CLOSED FAULT";
                            break;
                        case NET_SOCK_STATE_CLOSE_IN_PROGRESS:
                            returnValue = "CLOSE IN PROGRESS";
                            break;
                        case NET_SOCK_STATE_CLOSING_DATA_AVAIL:
                            returnValue = "CLOSING DATA AVAILABLE";
                            break;
                        case NET_SOCK_STATE_BOUND:
                            returnValue = "BOUND";
                            break;
                        case NET_SOCK_STATE_LISTEN:
                            returnValue = "LISTEN";
                            break;
                        case NET_SOCK_STATE_CONN:
                            returnValue = "CONN";
                            break;
                        case NET_SOCK_STATE_CONN_IN_PROGRESS:
                            returnValue = "CONN IN PROGRESS";
                            break;
                        case NET_SOCK_STATE_CONN_DONE:
                            returnValue = "CONN DONE";
                            break;
                    }
                }

                return returnValue; // One of the NET_SOCK_STATE... value
            }

            return string.Empty;
        }

        // <summary>
        ///   <see cref = "Get_ConnID_FormattedValue">Get_ConnID_FormattedValue</see>
        ///   Getter of the ConnID_FormattedValue.FormattedValue property
        /// </summary>
        /// <returns>The formatted value of ConnID_FormattedValue</returns>
        private string Get_ConnID_FormattedValue()
        {
            string type = this.ConnID_Type;
            byte[] data = this.ConnID;
            int size = this.ConnID_Size;

            if (type != null && data != null)
            {
                int formattedParameter;
                // Parsed as a signed int so that a raw -1 stays -1 and is then treated as no
                // connection. A failed parse becomes 0 and goes through the zero-id check below.
                if (!int.TryParse(Definitions.GetFormattedValue(type, size, data, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out formattedParameter))
                {
                    formattedParameter = 0;
                }

                // The parsed id is stored before State_FormattedValue is read, so the state text
                // comes from the raw state value. A zero id with a "FREE" state keeps the row
                // connectionless. A zero id while the state shows anything else counts as a real
                // connection 0.
                this._currentConnId = formattedParameter;
                // The && short-circuits, so the state text is consulted only when the id is 0. Id
                // 0 with raw state 2 reads "FREE", so the row is marked connectionless with empty
                // id text. Id 0 with raw state 40 reads "CONN", so the row keeps id 0 and shows
                // "0".
                if (formattedParameter == 0 && this.State_FormattedValue.Equals("FREE"))
                {
                    this._currentConnId = -1;
                    return string.Empty;
                }

                this._currentConnId = formattedParameter;

                // A parsed id of -1 takes the else branch. The id text is empty, and the dependent
                // texts fall back to "NONE", "FREE" and "NONE".
                if (this._currentConnId != -1)
                {
                    return formattedParameter.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    return string.Empty;
                }
            }

            // Missing type or bytes returns empty without touching _currentConnId, so the
            // dependent texts keep the connection state last decided.
            return string.Empty;
        }

        // <summary>
        ///   <see cref = "Get_Protocol_FormattedValue">Get_Protocol_FormattedValue</see>
        ///   Getter of the Protocol_FormattedValue.FormattedValue property
        /// </summary>
        /// <returns>The formatted value of Prototol_FormattedValue</returns>
        private string Get_Protocol_FormattedValue()
        {
            string type = this.Protocol_Type;
            byte[] data = this.Protocol;
            int size = this.Protocol_Size;

            if (type != null && data != null)
            {
                int formattedParameter;
                // A failed parse becomes 0, which maps to "NONE" when a connection is known.
                if (!int.TryParse(Definitions.GetFormattedValue(type, size, data, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out formattedParameter))
                {
                    formattedParameter = 0;
                }

                string returnValue = string.Empty;
                if (this._currentConnId == -1)
                {
                    returnValue = "NONE";
                }
                else
                {
                    // A parsed value matching none of the five protocol codes leaves returnValue
                    // empty.
                    switch (formattedParameter)
                    {
                        case NET_SOCK_PROTOCOL_NONE:
                            returnValue = "NONE";
                            break;
                        case NET_SOCK_PROTOCOL_TCP:
                            returnValue = "TCP";
                            break;
                        case NET_SOCK_PROTOCOL_UDP:
                            returnValue = "UDP";
                            break;
                        case NET_SOCK_PROTOCOL_IP:
                            returnValue = "IP";
                            break;
                        case NET_SOCK_PROTOCOL_SOCK:
                            returnValue = "SOCK";
                            break;
                    }
                }

                return returnValue; // One of the NET_SOCK_PROTOCOL... value
            }

            return string.Empty;
        }

        private string Get_ProtocolFamily_FormattedValue()
        {
            string type = this.ProtocolFamily_Type;
            byte[] data = this.ProtocolFamily;
            int size = this.ProtocolFamily_Size;

            if (type != null && data != null)
            {
                int formattedParameter;
                if (!int.TryParse(Definitions.GetFormattedValue(type, size, data, false).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out formattedParameter))
                {
                    formattedParameter = 0;
                }

                string returnValue = string.Empty;
                // Unlike the type, state and protocol texts, this switch runs whatever the value
                // of _currentConnId.
                switch (formattedParameter)
                {
                    case NET_SOCK_PROTOCOL_FAMILY_NONE:
                        returnValue = "NONE";
                        break;
                    case NET_SOCK_FAMILY_IP_V4:
                        returnValue = "IPv4";
                        break;
                    case NET_SOCK_FAMILY_IP_V6:
                        returnValue = "IPv6";
                        break;
                }

                return returnValue; // One of the NET_SOCK_FAMILY_IP_... value
            }

            return string.Empty;
        }

        // <summary>
        ///   <see cref = "Get_Address">Get_Address</see> 
        ///   transform the string value.
        /// </summary>
        /// <param name = "size">The size value.</param>
        /// <param name = "type">The converter type.</param>
        /// <param name = "data">The raw data.</param>
        /// <returns>The formatted value.</returns>
        private string Get_Address(int size, string type, byte[] data)
        {
            if (data != null)
            {
                // Only a six-byte value is decoded: bytes 0–1 are the port and bytes 2–5 are the
                // address. Any other length gives an empty string.
                if (data.Length == 6)
                {
                    byte[] address = new byte[4];
                    byte[] port = new byte[2];
                    // Copying into new arrays means the in-place reversal in GetPort leaves the
                    // stored row bytes unchanged.
                    Array.Copy(data, 0, port, 0, 2);
                    Array.Copy(data, 2, address, 0, 4);

                    string portString = this.GetPort(port);
                    string addressString = this.GetAddress(address);

                    if (portString.Equals("0") && addressString.Equals("0.0.0.0"))
                    {
                        return string.Empty;
                    }

                    // Example: bytes {0x1F, 0x90, a, b, c, d} give "a.b.c.d : 8080".
                    return addressString + " : " + portString;
                }
                else 
                {
                    return string.Empty;
                }
            }

            return string.Empty;
        }

        private string GetPort(byte[] dataPort)
        {
            try
            {
                // Reversing first makes BitConverter read the two bytes most-significant first on
                // a little-endian host. {0x1F, 0x90} becomes {0x90, 0x1F}, read as 0x1F90 = 8080.
                // The array is changed in place, which is why Get_Address passes a copy.
                Array.Reverse(dataPort);
                ushort entry = BitConverter.ToUInt16(dataPort, 0);
                return entry.ToString();
            }
            catch (Exception)
            {
                // Any exception, such as a null or one-byte array, yields an empty port text.
                return string.Empty;
            }
        }

        private string GetAddress(byte[] dataAddr)
        {
            // A four-byte array gives an IPv4 address whose text is the bytes in order, separated
            // by dots. The only caller here always passes exactly four bytes.
            IPAddress addr = new IPAddress(dataAddr);
            return addr.ToString();
        }
        #endregion Getter
    }
}
