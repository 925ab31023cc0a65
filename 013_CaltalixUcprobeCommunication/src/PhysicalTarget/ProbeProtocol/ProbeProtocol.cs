/*
 * Builds the byte packets sent to an instrumented target for queries, memory reads and memory
 * writes, and pulls data, checksum bytes and query values back out of the target's responses.
 * Every outgoing packet uses one frame: four start delimiter bytes, a two-byte data section length
 * at offset 4, two header bytes left zero, a two-byte format code at offset 8, the request body,
 * then a checksum slot and an end delimiter. The read and write builders fill that frame in a
 * fixed order (delimiters, body, footer, length, then the optional checksum), because the footer
 * step computes the length and the checksum covers the length bytes. The body writers pass the
 * running write offset to one another through the positionInPacket field. Each builder records in
 * ResponseDataSectionNumBytes how large the matching response's data section should be. Multi-byte
 * fields are encoded with BitConverter, so they follow the host's byte order.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Caltalix.Ucprobe.Communication.PhysicalTarget.ProbeProtocol
{
    /// <summary>
    /// Keeps per-build state (write cursor, data length, expected response size) in fields, so one
    /// instance builds one packet at a time, and ResponseDataSectionNumBytes describes only the
    /// packet built most recently.
    /// </summary>
    public class ProbeProtocol
    {
        internal const int COMM_VERSION_CHKSUM_ENABLED = 410;

        private const ushort PROBE_COM_FMT_TX_ERROR       = 0x8000;    /* all request responses will hav the MS bit set */

        private const ushort PROBE_COM_FMT_RX_QUERY       = 0x0001;    /* RX QUERY request format      */
        private const ushort PROBE_COM_FMT_TX_QUERY       = 0x8001;    /* TX QUERY response format     */

        private const ushort PROBE_COM_FMT_RX_RD          = 0x0002;    /* RX read request format       */
        private const ushort PROBE_COM_FMT_TX_RD          = 0x8002;    /* TX read response format      */

        private const ushort PROBE_COM_FMT_RX_WR          = 0x0003;    /* RX write request format      */
        private const ushort PROBE_COM_FMT_TX_WR          = 0x8003;    /* TX write response format     */

        private const ushort PROBE_COM_FMT_RX_RD_MULTI    = 0x0007;    /* RX multi-read   request format     */
        private const ushort PROBE_COM_FMT_TX_RD_MULTI    = 0x8007;    /* TX multi-read   response format    */
        private const ushort PROBE_COM_FMT_RX_WR_MULTI    = 0x0008;    /* RX multi-write  request format     */
        private const ushort PROBE_COM_FMT_TX_WR_MULTI    = 0x8008;    /* TX multi-write  response format    */

        private const ushort PROBE_COM_FMT_RX_STR_OUT     = 0x0009;    /* RX string out notification (Probe -> Target Tools) */
        private const ushort PROBE_COM_FMT_TX_STR_OUT     = 0x8009;    /* TX string out response format    */

        private const ushort PROBE_COM_FMT_RX_STR_IN      = 0x000A;    /* RX string in  response format */
        private const ushort PROBE_COM_FMT_TX_STR_IN      = 0x800A;    /* TX string in  notification (Target Tools -> Probe) */

        private const ushort PROBE_COM_FMT_RX_TERMINAL_EXEC   = 0x000B;    /* RX terminal exec (run)               */
        private const ushort PROBE_COM_FMT_TX_TERMINAL_EXEC   = 0x800B;    /* TX terminal exec (run)               */

        private const ushort PROBE_COM_FMT_RX_TERMINAL_OUT    = 0x000C;    /* RX terminal output data request      */
        private const ushort PROBE_COM_FMT_TX_TERMINAL_OUT    = 0x800C;    /* TX terminal output data response     */

        private const ushort PROBE_COM_FMT_RX_TERMINAL_IN     = 0x000D;    /* RX terminal input data request       */
        private const ushort PROBE_COM_FMT_TX_TERMINAL_IN     = 0x800D;    /* TX terminal input data notification  */

        private const ushort PROBE_COM_MODIFIER_NONE                      = 0x0000;    /* No modifier */
        private const ushort PROBE_COM_MODIFIER_STR_OUT_AVAIL             = 0x0001;    /* Str_Out available modifier */
        private const ushort PROBE_COM_MODIFIER_TERMINAL_EXEC_DONE        = 0x0002;    /* Terminal execution complete modifier */
        private const ushort PROBE_COM_MODIFIER_TERMINAL_OUT_AVAIL        = 0x0004;

        private const ushort PROBE_COM_STATUS_OK                      = 0x0001;    /* Successful completion of operation */
        private const ushort PROBE_COM_STATUS_TERMINAL_EXEC_NOT_RDY   = 0x00F4;    /* #244 - Terminal executable not ready */
        private const ushort PROBE_COM_STATUS_TERMINAL_IN_OVF         = 0x00F5;    /* #245 - Terminal buffer overflow      */
        private const ushort PROBE_COM_STATUS_TERMINAL_OUT_NONE       = 0x00F6;    /* #246 - No terminal output data       */
        private const ushort PROBE_COM_STATUS_STR_IN_OVF              = 0x00F7;    /* #247 - String in buffer overflow     */
        private const ushort PROBE_COM_STATUS_STR_OUT_NONE            = 0x00F8;    /* #248 - No string out data            */
        private const ushort PROBE_COM_STATUS_UNKNOWN_REQUEST         = 0x00F9;    /* #249 - Unknown request format        */
        private const ushort PROBE_COM_STATUS_QUERY_NOT_SUPPORTED     = 0x00FC;    /* #252 - Target query is not supported */
        private const ushort PROBE_COM_STATUS_TX_PKT_TOO_LARGE        = 0x00FD;    /* #253 - Tx packet size too large      */
        private const ushort PROBE_COM_STATUS_RX_PKT_WRONG_SIZE       = 0x00FE;    /* #254 - Rx packet size incorrecxt     */
        private const ushort PROBE_COM_STATUS_FAIL                    = 0x00FF;    /* #255 - General failure               */

        private const ushort PROBE_COM_QUERY_MAX_RX_SIZE     = 0x0101;            /* Query Max. Rx packet size (Tx -> Rx)                         */
        private const ushort PROBE_COM_QUERY_MAX_TX_SIZE     = 0x0102;            /* Query Max. Tx packet size (Rx -> Tx)                         */
        private const ushort PROBE_COM_QUERY_ENDIANNESS_TEST = 0x0201;            /* Query endianness                                             */
        private const ushort PROBE_COM_QUERY_STATUS          = 0x0202;            /* Query to check if transmission packet size is fixed  ... */
        /* ... or if transmission packet size can be tailored to the packet        */
        /* size of the items to transmit.                                          */
        private const ushort PROBE_COM_QUERY_FMT_SUPPORT     = 0x1001;            /* Query which specific packet format are supported.           */
        private const ushort PROBE_COM_QUERY_VERSION         = 0x1002;             /*  Query which comm. protocol version number the instrumentation module is using */

        /// <summary>
        /// The two values are byte-reversed images of each other, so an Int32 read back from an
        /// endianness query answer matches one or the other depending on the byte order the target
        /// used; Target.ProcessEndianness turns that match into an EndiannessMode.
        /// </summary>
        internal const int BIG_ENDIAN = 0x78563412;
        internal const int LITTLE_ENDIAN = 0x12345678;

        /// <summary>
        /// CreateQuery maps only the six PROBE_COM_QUERY_* members to wire codes; SIMPLE_READ,
        /// SIMPLE_WRITE and NONE have no case there, so their query type array stays empty and
        /// indexing it throws IndexOutOfRangeException.
        /// </summary>
        public enum QueryType
        {
            PROBE_COM_QUERY_MAX_RX_SIZE,            /* Query Max. Rx packet size (Tx -> Rx)                         */
            PROBE_COM_QUERY_MAX_TX_SIZE,            /* Query Max. Tx packet size (Rx -> Tx)                         */
            PROBE_COM_QUERY_ENDIANNESS_TEST,            /* Query endianness                                             */
            PROBE_COM_QUERY_STATUS,            /* Query to check if transmission packet size is fixed  ... */
            /* ... or if transmission packet size can be tailored to the packet        */
            /* size of the items to transmit.                                          */
            PROBE_COM_QUERY_FMT_SUPPORT,            /* Query which specific packet format are supported.           */
            PROBE_COM_QUERY_VERSION,           /*  Query which comm. protocol version number the instrumentation module is using */
            SIMPLE_READ,
            SIMPLE_WRITE,
            NONE
        };


        private const byte ProbeProtocolSd0 = 0x75;    // SD0 (u)
        private const byte ProbeProtocolSd1 = 0x43;    // SD1 (C)
        private const byte ProbeProtocolSd2 = 0x50;    // SD2 (P)
        private const byte ProbeProtocolSd3 = 0x72;    // SD3 (r)
        private const byte ProbeProtocolED = 0x2f;    // ED  (/)

        /// <summary>
        /// Matches the four bytes that ExtractDataFromQueryResponse reads as the query answer.
        /// </summary>
        public const int QueryResponseSize = 4;
        public const int PacketHeaderSizeInBytes = 8;
        /// <summary>
        /// Every builder reserves this two-byte footer (checksum slot plus end delimiter), whether
        /// or not a checksum is requested.
        /// </summary>
        public const int PacketFooterSizeInBytes_WithChecksum = 2;
        public const int PacketFooterSizeInBytes_NoChecksum = 1;
        /// <summary>
        /// Response payloads begin this many bytes after the 8-byte header, at offset 12; the read
        /// and write builders add it to the expected response size.
        /// </summary>
        public const int PacketResponseFormatSpecifierSizeInBytes = 4;
        private const int StatusSizeInBytes = 1;
        private const int ModifierSizeInBytes = 1;
        private const int QueryRequestSize = 2;
        private const int PacketFormatSpecifierSizeInBytes = 2;
        private const int NumBytesFieldSizeInBytes = 2;
        private const int AddressFieldSizeInBytes = 4;
        /// <summary>
        /// Offset of the two-byte data section length; the checksum sum also starts here, so the
        /// start delimiters are left out of it.
        /// </summary>
        private const int HeaderDataSectionLengthStartByte = 4;

        /// <summary>
        /// Write cursor shared by the body helpers; each helper writes at it and advances it by
        /// what it wrote, so the helpers must be called in packet order within one build.
        /// </summary>
        private int positionInPacket;
        /// <summary>
        /// Set by SetPacketFooter as the footer offset minus the 8-byte header and then written to
        /// bytes 4-5 by SetPacketDataSectionLength; it holds the previous packet's value until the
        /// current packet's footer is written.
        /// </summary>
        private int dataSectionLengthInBytes;

        /// <summary>
        /// Expected response data section size for the last packet built: count plus 4 for reads
        /// and writes, and 8 for queries.
        /// </summary>
        private int responseDataSectionNumBytes;
        public int ResponseDataSectionNumBytes
        {
            get { return responseDataSectionNumBytes; }
        }
        /// <summary>
        /// 8 header bytes + 2 format bytes + 2 footer bytes = 12; adding the body size gives the
        /// full packet length.
        /// </summary>
        internal int CalcPacketOverheadInBytes()
        {
            return PacketHeaderSizeInBytes + PacketFormatSpecifierSizeInBytes + PacketFooterSizeInBytes_WithChecksum;
        }

        /// <summary>
        /// Status and modifier bytes, 2 in all, that come before the data in a read response.
        /// </summary>
        internal int CalcPacketOverheadInBytesInReadResponse()
        {
            return StatusSizeInBytes + ModifierSizeInBytes;
        }

        /// <summary>
        /// Builds a fixed 14-byte query: delimiters at 0-3, length 4 at 4-5, zeros at 6-7, the RX
        /// query format at 8-9, the query code at 10-11, the checksum slot at 12 and the end
        /// delimiter at 13. It writes the length field itself instead of calling
        /// SetPacketDataSectionLength.
        /// </summary>
        internal byte[] CreateQuery(QueryType type, bool isCheckSumEnabled = false)
        {
            byte[] querFormat = BitConverter.GetBytes(PROBE_COM_FMT_RX_QUERY);
            byte[] querType = new byte[0];
            byte[] query = new byte[QueryRequestSize + CalcPacketOverheadInBytes()]; // array with room for two QueryRequestSize bytes
            switch (type)
            {
                case QueryType.PROBE_COM_QUERY_MAX_RX_SIZE:
                    querType = BitConverter.GetBytes(PROBE_COM_QUERY_MAX_RX_SIZE);
                    break;
                case QueryType.PROBE_COM_QUERY_MAX_TX_SIZE:
                    querType = BitConverter.GetBytes(PROBE_COM_QUERY_MAX_TX_SIZE);
                    break;
                case QueryType.PROBE_COM_QUERY_ENDIANNESS_TEST:
                    querType = BitConverter.GetBytes(PROBE_COM_QUERY_ENDIANNESS_TEST);
                    break;
                case QueryType.PROBE_COM_QUERY_STATUS:
                    querType = BitConverter.GetBytes(PROBE_COM_QUERY_STATUS);
                    break;
                case QueryType.PROBE_COM_QUERY_FMT_SUPPORT:
                    querType = BitConverter.GetBytes(PROBE_COM_QUERY_FMT_SUPPORT);
                    break;
                case QueryType.PROBE_COM_QUERY_VERSION:
                    querType = BitConverter.GetBytes(PROBE_COM_QUERY_VERSION);
                    break;
                default:
                    break;
            }
            SetPacketStartDelimiters(query);
            // Format plus query code, 2 + 2 = 4; this is the value written as the data section
            // length.
            int querySize = querFormat.Length + querType.Length;
            byte[] querySizeArray = BitConverter.GetBytes((Int16)querySize);
            query[HeaderDataSectionLengthStartByte] = querySizeArray[0];
            query[HeaderDataSectionLengthStartByte + 1] = querySizeArray[1];
            query[8] = querFormat[0];
            query[9] = querFormat[1];
            query[10] = querType[0];
            query[11] = querType[1];
            SetPacketFooter(query);
            // The checksum goes last so it sums the final length and body bytes; the footer has
            // already put 0x00 in the slot.
            if (isCheckSumEnabled)
            {
                SetPacketCheckSum(query);
            }
            // Expected response data section: 4 + 1 status + 1 modifier + 2 footer = 8 bytes.
            responseDataSectionNumBytes = querySize + StatusSizeInBytes + ModifierSizeInBytes + PacketFooterSizeInBytes_WithChecksum;
            return query;
        }

        /// <summary>
        /// Builds an 18-byte read request: format at 8-9, the count at 10-11, the address at 12-15,
        /// then the footer. For example, reading 4 bytes gives a data section length of 8 and sets
        /// ResponseDataSectionNumBytes to 4 + 4 = 8.
        /// </summary>
        internal byte[] CreateReadPacket(uint address, int count, bool isCheckSumEnabled = false)
        {
            // 6 body bytes (count and address) + 12 overhead bytes = 18.
            byte[] readPacket = new byte[CalcReadDataSizeInBytes() + CalcPacketOverheadInBytes()];
            SetPacketStartDelimiters(readPacket);
            SetPacketReadDataSection(readPacket, address, count);
            // SetPacketFooter must run before SetPacketDataSectionLength because it computes the
            // length that call writes, and the checksum has to follow both.
            SetPacketFooter(readPacket);
            SetPacketDataSectionLength(readPacket);
            if (isCheckSumEnabled)
            {
                SetPacketCheckSum(readPacket);
            }
            return readPacket;
        }

        /// <summary>
        /// Builds a request of 18 + writeContents.Length bytes. With 4 content bytes: format at
        /// 8-9, count at 10-11, address at 12-15, contents at 16-19, checksum slot at 20, end
        /// delimiter at 21, and data length 20 - 8 = 12. The count argument is written as given and
        /// is not compared with writeContents.Length.
        /// </summary>
        internal byte[] CreateWritePacket(uint address, int count, byte[] writeContents, bool isCheckSumEnabled = false)
        {
            byte[] writePacket = new byte[CalcWriteDataSizeInBytes(writeContents) + CalcPacketOverheadInBytes()];
            SetPacketStartDelimiters(writePacket);
            SetPacketWriteDataSection(writePacket, address, count, writeContents);
            SetPacketFooter(writePacket);
            SetPacketDataSectionLength(writePacket);
            if (isCheckSumEnabled)
            {
                SetPacketCheckSum(writePacket);
            }
            return writePacket;
        }

        /// <summary>
        /// Copies the payload between the 12-byte response prefix and the 2-byte footer into a new
        /// array of count bytes. The copied length comes from the response size, not from count: an
        /// 18-byte response gives 4 bytes copied from offset 12. If fewer bytes arrive, the rest of
        /// the array stays zero; if more than count arrive, Array.Copy throws ArgumentException.
        /// </summary>
        internal byte[] ExtractDataFromResponse(int count, byte[] response)
        {
            int calculatedSize = response.Length - PacketFooterSizeInBytes_WithChecksum - (PacketHeaderSizeInBytes + PacketResponseFormatSpecifierSizeInBytes); //requestedSize = packet - other reads stuff (packetOverhead)
            var contents = new byte[count];
            Array.Copy(response, PacketHeaderSizeInBytes + PacketResponseFormatSpecifierSizeInBytes, contents, 0, calculatedSize);
            return contents;
        }

        /// <summary>
        /// The checksum byte sits just before the end delimiter, at length minus 2.
        /// </summary>
        internal byte ExtractCheckSumFromResponse(byte[] response)
        {
            return response[response.Length - PacketFooterSizeInBytes_WithChecksum];
        }

        /// <summary>
        /// Reads bytes 12-15 (after the 8-byte header and the 4-byte response prefix) as an Int32
        /// in host byte order, the same way for every queryType, so the response must be at least
        /// 16 bytes long.
        /// </summary>
        internal int ExtractDataFromQueryResponse(QueryType queryType, byte[] response)
        {
            int extractedResponse = BitConverter.ToInt32(new byte[] { response[12], response[13], response[14], response[15] }, 0);
            return extractedResponse;
        }

        private int CalcReadDataSizeInBytes()
        {
            return NumBytesFieldSizeInBytes + AddressFieldSizeInBytes;
        }

        /// <summary>
        /// Count() enumerates the sequence; for a 4-byte array this gives 2 + 4 + 4 = 10.
        /// </summary>
        private int CalcWriteDataSizeInBytes(IEnumerable<byte> dataToWrite)
        {
            int sizeInBytes = dataToWrite.Count();
            return NumBytesFieldSizeInBytes +
                   AddressFieldSizeInBytes + sizeInBytes;
        }

        private void SetPacketStartDelimiters(byte[] packet)
        {
            packet[0] = ProbeProtocolSd0;
            packet[1] = ProbeProtocolSd1;
            packet[2] = ProbeProtocolSd2;
            packet[3] = ProbeProtocolSd3;
        }

        private void SetPacketReadDataSection(byte[] packet, uint address, int count)
        {
            SetPacketReadFormatSpecifier(packet);
            SetPacketReadAddressesAndSize(packet, address, count);
        }

        private void SetPacketWriteDataSection(byte[] packet, uint address, int count, byte[] writeContents)
        {
            SetPacketWriteFormatSpecifier(packet);
            SetPacketWriteAddressesAndSizeAndContents(packet, address, count, writeContents);
        }

        private static void SetPacketReadFormatSpecifier(byte[] packet)
        {
            byte[] format = BitConverter.GetBytes(PROBE_COM_FMT_RX_RD);
            packet[8] = format[0];
            packet[9] = format[1];
        }

        private void SetPacketWriteFormatSpecifier(byte[] packet)
        {
            byte[] format = BitConverter.GetBytes(PROBE_COM_FMT_RX_WR);
            packet[8] = format[0];
            packet[9] = format[1];
        }

        /// <summary>
        /// Starts the cursor at offset 10 (8 header + 2 format), writes the count and then the
        /// address, and leaves the cursor at 16. The expected response size is count plus the
        /// 4-byte response prefix.
        /// </summary>
        private void SetPacketReadAddressesAndSize(IList<byte> packet, uint address, int count)
        {
            positionInPacket = PacketFormatSpecifierSizeInBytes + PacketHeaderSizeInBytes;

            responseDataSectionNumBytes = count;

            SetPacketReadAddressNumBytes(packet, count);
            SetPacketReadAddress(packet, address);

            responseDataSectionNumBytes += PacketResponseFormatSpecifierSizeInBytes;
        }

        /// <summary>
        /// Same layout as the read body, with the contents appended from offset 16; the cursor ends
        /// just past the contents, which is where the footer slot falls because the array was sized
        /// for exactly these bytes.
        /// </summary>
        private void SetPacketWriteAddressesAndSizeAndContents(byte[] packet, uint address, int count, byte[] writeContents)
        {
            positionInPacket = PacketFormatSpecifierSizeInBytes + PacketHeaderSizeInBytes;

            responseDataSectionNumBytes = count;

            SetPacketWriteAddressNumBytes(packet, count);
            SetPacketWriteAddress(packet, address);

            SetPacketWriteContents(packet, writeContents);

            responseDataSectionNumBytes += PacketResponseFormatSpecifierSizeInBytes;
        }

        private void SetPacketWriteContents(byte[] packet, byte[] writeContents)
        {
            Array.Copy(writeContents, 0, packet, positionInPacket, writeContents.Length);
            positionInPacket += writeContents.Length;
        }

        /// <summary>
        /// BitConverter.GetBytes(int) returns four host-order bytes and only the first two are
        /// written. On a little-endian host that is the low 16 bits, so 300 goes out as 0x2C 0x01,
        /// and counts above 65535 lose their high bits.
        /// </summary>
        private void SetPacketReadAddressNumBytes(IList<byte> packet, int numBytes)
        {
            byte[] numBytesToRead = BitConverter.GetBytes(numBytes);
            packet[positionInPacket] = numBytesToRead[0];
            packet[positionInPacket + 1] = numBytesToRead[1];
            positionInPacket += NumBytesFieldSizeInBytes;
        }

        /// <summary>
        /// Uses the same two-byte encoding as SetPacketReadAddressNumBytes.
        /// </summary>
        private void SetPacketWriteAddressNumBytes(byte[] packet, int count)
        {
            byte[] numBytesToRead = BitConverter.GetBytes(count);
            packet[positionInPacket] = numBytesToRead[0];
            packet[positionInPacket + 1] = numBytesToRead[1];
            positionInPacket += NumBytesFieldSizeInBytes;
        }

        /// <summary>
        /// Writes the 32-bit address in host byte order; on a little-endian host 0x20000100 is
        /// written as 00 01 00 20.
        /// </summary>
        private void SetPacketReadAddress(IList<byte> packet, uint address)
        {
            byte[] addressIntAsBytes = BitConverter.GetBytes(address);
            packet[positionInPacket] = addressIntAsBytes[0];
            packet[positionInPacket + 1] = addressIntAsBytes[1];
            packet[positionInPacket + 2] = addressIntAsBytes[2];
            packet[positionInPacket + 3] = addressIntAsBytes[3];
            positionInPacket += addressIntAsBytes.Length;
        }

        private void SetPacketWriteAddress(byte[] packet, uint address)
        {
            byte[] addressIntAsBytes = BitConverter.GetBytes(address);
            packet[positionInPacket] = addressIntAsBytes[0];
            packet[positionInPacket + 1] = addressIntAsBytes[1];
            packet[positionInPacket + 2] = addressIntAsBytes[2];
            packet[positionInPacket + 3] = addressIntAsBytes[3];
            positionInPacket += addressIntAsBytes.Length;
        }

        /// <summary>
        /// Puts a zero checksum slot and the end delimiter in the last two bytes, derives the data
        /// length from the slot offset (for an 18-byte read packet, 16 - 8 = 8), and leaves the
        /// cursor at the end of the packet.
        /// </summary>
        private void SetPacketFooter(IList<byte> packet)
        {
            positionInPacket = packet.Count - PacketFooterSizeInBytes_WithChecksum;
            
            packet[positionInPacket] = 0x00;
            packet[positionInPacket + 1] = ProbeProtocolED;

            dataSectionLengthInBytes = positionInPacket - PacketHeaderSizeInBytes;

            positionInPacket += PacketFooterSizeInBytes_WithChecksum;
        }

        /// <summary>
        /// Replaces the zero that SetPacketFooter put in the slot with the computed sum.
        /// </summary>
        private void SetPacketCheckSum(IList<byte> packet)
        {
            positionInPacket = packet.Count - PacketFooterSizeInBytes_WithChecksum;
            byte value = CalcCheckSum(packet);
            packet[positionInPacket] = value;
        }

        /// <summary>
        /// Adds the bytes from offset 4 up to, but not including, the checksum slot and keeps the
        /// low 8 bits. For a 14-byte query the sum covers bytes 4-11, so a total of 0x10B gives
        /// 0x0B.
        /// </summary>
        private byte CalcCheckSum(IList<byte> packet)
        {
            int value = 0;
            for (int index = HeaderDataSectionLengthStartByte; index < packet.Count - PacketFooterSizeInBytes_WithChecksum; index++)
            {
                value += packet[index];
            }

            return (byte)value;
        }

        /// <summary>
        /// Writes the length from the last SetPacketFooter call as a 16-bit value in host order at
        /// bytes 4-5; if called before this packet's footer, it writes the previous packet's
        /// length.
        /// </summary>
        private void SetPacketDataSectionLength(byte[] packet)
        {
            byte[] dataSectionSize = BitConverter.GetBytes((Int16)dataSectionLengthInBytes);
            packet[HeaderDataSectionLengthStartByte] = dataSectionSize[0];
            packet[HeaderDataSectionLengthStartByte + 1] = dataSectionSize[1];
        }
    }
}
