/*
 * Reads and writes target memory by exchanging fixed-layout command blocks with a debugger over a
 * local named pipe. OpenTarget connects the pipe and creates the reader and writer that
 * Perform_Operation shares, and the volatile _communicationAllowed flag gates every read and write
 * until CloseTarget clears it. A read sends one read command and expects one text line of
 * whitespace-separated hex bytes whose count must match the request. Symbols larger than
 * PIPE_TX_SIZE are fetched in 128-byte chunks plus a remainder, then joined. Writes put each byte
 * as text into the command's data area and ignore the reply, and failures surface as
 * ProbeCommunicationException through ThrowErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target.AnalogDevices;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;

namespace Caltalix.Ucprobe.Communication.PhysicalTarget.AnalogDevices
{
    internal sealed class AnalogDevices_Target : Target
    {        
        /// <summary>
        /// Memed cmd struct
        /// </summary>
        #region MemedCmdStructure

        public enum MemedCmdType
        {
            CMD_WRITE = 0,
            CMD_READ,
            CMD_STATUS
        }

        public enum MemedFormat
        {
            M_INT = 0,
            M_HEX,
            M_UNSIGNED,
            M_OCTAL,
            M_FLOAT
        }

        /// <summary>
        /// Command block sent over the pipe; the constructor sizes PExpression to 32 bytes and
        /// DataArray to 1280 bytes, and ToBytes writes the fields back to back in declaration
        /// order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class MemedCmd
        {
            public MemedCmd()
            {
                PExpression = new byte[MEMED_EXPRESSION_BUF_SIZE];
                DataArray = new byte[SYMBOL_VALUE_BUF_SIZE];
            }

            public uint Etype { get; set; }
            public uint WProcId { get; set; }
            public uint DwAddress { get; set; }
            public byte[] PExpression { get; set; }
            public byte[] DataArray { get; set; }
            public uint EFmt { get; set; }
            public int DwCount { get; set; }

            /// <summary>
            /// BinaryWriter writes each uint and int as 4 little-endian bytes and each byte array
            /// raw with no length prefix, so with default-sized arrays the block is
            /// 4+4+4+32+1280+4+4 = 1332 bytes.
            /// </summary>
            public byte[] ToBytes()
            {
                byte[] data;
                using (var ms = new MemoryStream())
                {
                    using (var writer = new BinaryWriter(ms))
                    {
                        writer.Write(Etype);
                        writer.Write(WProcId);
                        writer.Write(DwAddress);
                        writer.Write(PExpression);
                        writer.Write(DataArray);
                        writer.Write(EFmt);
                        writer.Write(DwCount);
                    }
                    data = ms.ToArray();
                }
                return data;
            }
        }


        #endregion

        #region Constants

        private const string ERROR_TITLE = "Error";
        private const string ERROR_MESSAGE = "uC/Probe was unable to connect to CrossCore Embedded Studio.\n" +
                                             "Please make sure of the following and try again:\n" +
                                             "1. The version of CrossCore Embedded Studio is 2.3.x or newer.\n" +
                                             "2. CrossCore Embedded Studio is running a debug session.\n" +
                                             "3. There is only one instance of uC/Probe running.";
        /// <summary>
        /// Milliseconds passed to NamedPipeClientStream.Connect before the connection attempt gives
        /// up.
        /// </summary>
        private const int CONNECTION_TIMEOUT = 1000;
        private const string PIPE_NAME = "CCESMemedPipe";
        private const int MEMED_EXPRESSION_BUF_SIZE = 32;
        private const int MEMED_VALUE_BUF_SIZE = 256;
        private const int MEMED_DATA_ITEM_SIZE = 5;
        private const int SYMBOL_VALUE_BUF_SIZE = 1280;
        /// <summary>
        /// Largest byte count requested in one read command; larger symbols go through
        /// ReadSymbolWhenIsTooLargeForTXBuffer.
        /// </summary>
        private const int PIPE_TX_SIZE = 128;
        #endregion

        #region Settings

        /// <summary>
        /// AnalogDevices's Settings for Init the Communication
        /// </summary>
        private AnalogDevices_Settings Settings
        { get; set; }

        private bool Is_CCES_Installed
        { get; set; }

        #endregion

        #region Public Methods

        public override void InitTarget()
        {
            //Initializes Target parameters
            base.InitTarget();
        }

        /// <summary>
        /// Settings of any other type are ignored and leave the previous state untouched; a
        /// matching type also resets the counters and blocks communication until OpenTarget
        /// succeeds.
        /// </summary>
        public override void SetSettings(ISettings connectionSettings, EndiannessMode endianMode, StatisticsMode statsMode)
        {
            if (connectionSettings is AnalogDevices_Settings ccesSettings)
            {
                Settings = ccesSettings;

                //Set Endiannes
                EndianMode = endianMode;

                //Set the statistics
                StatisticsMode = statsMode;

                //Initializes internal parameters
                RX_Count = 0;
                TX_Count = 0;
                _communicationAllowed = false;
                Is_CCES_Installed = ccesSettings.Is_CCES_Installed;
            }
        }

        /// <summary>
        /// Returns false with a null update when communication is not allowed; otherwise it tries
        /// one direct read and falls back to the split read.
        /// </summary>
        public override bool Read(ProbeSymbol symbol, out SymbolUpdate symbolUpdate)
        {            
            
            if (_communicationAllowed)
            {
                try
                {
                    // Symbols of up to 128 bytes are read in one command; if that command yields
                    // no usable data without throwing, control drops to the split read below. For
                    // such a symbol the split read runs zero full chunks and fetches the whole
                    // symbol again as the remainder.
                    if (PIPE_TX_SIZE >= symbol.SizeInBytes2)
                    {
                       try
                       {
                            //1.Get memed command
                            MemedCmd command = GetCommand_Read(symbol.Get_Core_Id(), symbol.MemoryAddress, symbol.SizeInBytes2);
                            if (!ReferenceEquals(command, null))
                            {
                                //2.Performs the operation
                                string response = Perform_Operation(command);
                                if (!string.IsNullOrEmpty(response))
                                {
                                    //3.Receives and Translate Response
                                    byte[] data = Process_ReceivedValue(response, symbol.SizeInBytes2);
                                    if (!ReferenceEquals(data, null))
                                    {
                                        symbolUpdate = Common.Common.CreateSymbolUpdate(symbol, data);
                                        return true;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // ThrowErrorMessage always throws, so the false return below is
                            // reached only when CloseTarget has already cleared the flag.
                            if (_communicationAllowed)
                            {
                                ThrowErrorMessage(ERROR_TITLE, ERROR_MESSAGE);
                            }
                            symbolUpdate = null;
                            return false;
                        }
                    }
                    // Also the fallback for small symbols whose direct read produced no data.
                    return ReadSymbolWhenIsTooLargeForTXBuffer(symbol, PIPE_TX_SIZE, symbol.SizeInBytes2, out symbolUpdate, symbol.Get_Core_Id());
                }
                catch (ProbeCommunicationException ex)
                {
                    throw ex;
                }
            }
            else
            {
                symbolUpdate = null;
                return false;
            }
        }

        /// <summary>
        /// Reads the symbol in spaceAvailable-sized chunks, appends the remainder, and succeeds
        /// only when the joined bytes equal the requested size. For example, 300 bytes with 128
        /// available gives chunks at offsets 0 and 128 and a 44-byte remainder at offset 256.
        /// </summary>
        private bool ReadSymbolWhenIsTooLargeForTXBuffer(ProbeSymbol originalSymbol, int spaceAvailable, double spaceRequested, out SymbolUpdate symbolUpdate, ushort processorId)
        {
            if (_communicationAllowed)
            {
                try
                {
                    List<byte> originalSymbolPacketResult = new List<byte>();

                    // Only the address of this scratch symbol is used, to hold each chunk's
                    // address.
                    ProbeSymbol tempSymbol = new ProbeSymbol(SymbolsDefinitions.SymbolType.Int32U)
                    {
                        MemoryAddressInHex = originalSymbol.MemoryAddressInHex
                    };

                    // Number of full chunks, floor(300 / 128) = 2 in the 300-byte case; the
                    // remainder is left to CheckForPendingBytesInSplittedSymbols.
                    double count = Math.Floor(spaceRequested / spaceAvailable);
                    int numSymbolsPulled = 0;
                    NumSymbolsSent++;
                    for (int i = 0; i < count; i++)
                    {
                        //Move to next offset
                        if ((i * spaceAvailable) <= spaceRequested)
                        {
                            // Chunk i starts i * spaceAvailable bytes past the symbol's own
                            // address.
                            tempSymbol.TempMemoryAddressAsInt = originalSymbol.MemoryAddress + (uint)(i * spaceAvailable);

                            try
                            {
                                //1.Get memed command
                                MemedCmd command = GetCommand_Read(processorId, tempSymbol.TempMemoryAddressAsInt, spaceAvailable);
                                if (!ReferenceEquals(command, null))
                                {
                                    //2.Performs the operation
                                    string response = Perform_Operation(command);
                                    if (!string.IsNullOrEmpty(response))
                                    {
                                        //3.Recives and Translate Response
                                        byte[] data = Process_ReceivedValue(response, spaceAvailable);
                                        if (!ReferenceEquals(data, null))
                                        {
                                            originalSymbolPacketResult.AddRange(data);
                                            numSymbolsPulled++;                                            
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                if (_communicationAllowed)
                                {
                                    ThrowErrorMessage(ERROR_TITLE, ERROR_MESSAGE);
                                }
                                symbolUpdate = null;
                                return false;
                            }
                        }
                    }

                    CheckForPendingBytesInSplittedSymbols(originalSymbol, spaceAvailable, spaceRequested, originalSymbolPacketResult, numSymbolsPulled, processorId);

                    // A chunk that returned nothing fails the read, so the byte array always
                    // matches the symbol size.
                    if (originalSymbolPacketResult.Count != (int)spaceRequested)
                    {
                        symbolUpdate = null;
                        return false;
                    }
                    SymbolUpdate output = Common.Common.CreateSymbolUpdate(originalSymbol, originalSymbolPacketResult.ToArray());

                    symbolUpdate = output;

                    // Clears the inherited timeout tally after a complete read.
                    _timeOutOcurred = 0;

                    return true;
                }
                catch (ProbeCommunicationException ex)
                {
                    // Exceptions are passed on only while communication is still allowed; after
                    // CloseTarget the read just returns false.
                    if (_communicationAllowed)
                        throw ex;
                }
            }
            symbolUpdate = null;
            return false;
        }

        /// <summary>
        /// Reads the bytes left after the full chunks and appends them to the shared list; a failed
        /// or mismatched reply adds nothing, which then makes the caller's size check fail.
        /// </summary>
        private void CheckForPendingBytesInSplittedSymbols(ProbeSymbol originalSymbol, double spaceAvailable, double spaceRequested, List<byte> originalSymbolPacketResult, int splitsCount, ushort processorId)
        {
            if (_communicationAllowed)
            {
                // For 300 requested and 128 available the remainder is 300 % 128 = 44; zero means
                // the chunks already covered the symbol.
                int pendingBytes = (int)(spaceRequested % spaceAvailable);

                if (!pendingBytes.Equals(0))
                {
                    // The remainder starts after the planned count of full chunks.
                    uint memoryAddress = originalSymbol.MemoryAddress + (uint)(spaceAvailable * Math.Floor(spaceRequested / spaceAvailable));
                    int sizeToRead = pendingBytes;
                    NumBytesSent += sizeToRead;
                    TX_Count++;

                    //1.Get memed command
                    try
                    {
                        MemedCmd command = GetCommand_Read(processorId, memoryAddress, sizeToRead);
                        if (!ReferenceEquals(command, null))
                        {
                            //2.Performs the operation
                            string response = Perform_Operation(command);
                            if (!string.IsNullOrEmpty(response))
                            {
                                //3.Recives and Translate Response
                                byte[] data = Process_ReceivedValue(response, sizeToRead);
                                if (!ReferenceEquals(data, null))
                                {
                                    originalSymbolPacketResult.AddRange(data);
                                }
                            }
                        }
                    }
                    catch
                    {
                        if (_communicationAllowed)
                        {
                            ThrowErrorMessage(ERROR_TITLE, ERROR_MESSAGE);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Performs the memed operation, write or read
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private string Perform_Operation(MemedCmd command)
        {
            // Sends the command and reads one reply line. If the pipe is disconnected nothing is
            // written or read and an empty string is returned, which callers treat as no data.
            byte[] rawData = command.ToBytes();
            string responseData = string.Empty;

            if (!ReferenceEquals(rawData, null))
            {
                if (pipeClient.IsConnected)
                {
                    pipe_Writer.Flush();
                    pipe_Writer.Write(rawData);

                    NumBytesSent += command.DwCount;
                    NumSymbolsSent++;
                    TX_Count++;
                }

                if (pipeClient.IsConnected)
                {
                    // Drops anything still buffered from an earlier exchange, so the line read
                    // belongs to this command.
                    pipe_Reader.DiscardBufferedData();
                    responseData = pipe_Reader.ReadLine();

                    // Statistics count the requested byte count rather than the length of the
                    // reply text.
                    NumBytesReceived += command.DwCount;
                    RX_Count++;
                }
            }
            return responseData;
        }

        /// <summary>
        /// Builds a read request in hex format; PExpression becomes 32 zero bytes and DataArray
        /// keeps the constructor's 1280 zero bytes.
        /// </summary>
        private MemedCmd GetCommand_Read(ushort processor_Id, uint memoryAddress, int size)
        {
            MemedCmd command = new MemedCmd
            {
                Etype = (uint)MemedCmdType.CMD_READ,
                WProcId = processor_Id,
                EFmt = (uint)MemedFormat.M_HEX,
                DwAddress = memoryAddress,
                DwCount = size,
                PExpression = Encoding.ASCII.GetBytes(string.Empty)
            };
            // Pads the expression to the fixed 32-byte field so the block layout stays constant.
            command.PExpression = command.PExpression.Concat(Enumerable.Repeat<byte>(0x00, MEMED_EXPRESSION_BUF_SIZE - command.PExpression.Length)).ToArray();

            return command;
        }

        /// <summary>
        /// Builds a write request for the symbol's address and size. When WritableValue has bytes,
        /// DataArray is rebuilt from text items; otherwise it stays all zeros.
        /// </summary>
        private MemedCmd GetCommand_Write(ProbeSymbol symbol)
        {
            MemedCmd command = new MemedCmd
            {
                Etype = (uint)MemedCmdType.CMD_WRITE,
                WProcId = symbol.Get_Core_Id(),
                EFmt = (uint)MemedFormat.M_HEX,
                DwAddress = symbol.MemoryAddress,
                DwCount = symbol.SizeInBytes2,
                PExpression = Encoding.ASCII.GetBytes(string.Empty)
            };
            command.PExpression = command.PExpression.Concat(Enumerable.Repeat<byte>(0x00, MEMED_EXPRESSION_BUF_SIZE - command.PExpression.Length)).ToArray();

            /* DATA  */
            if (!ReferenceEquals(symbol.WritableValue, null) && symbol.WritableValue.Any())
            {
                // DataArray starts empty and grows by one 5-byte item per string. The byte 0x1F
                // becomes "0x1F" plus one zero byte, and the trailing empty string from Split adds
                // five zero bytes.
                command.DataArray = Encoding.ASCII.GetBytes(string.Empty);
                string[]  formattedBytes = Get_StringValue_FromBytes(symbol.WritableValue);
                if (formattedBytes.Any())
                {
                    byte[] formatedByte = new byte[MEMED_DATA_ITEM_SIZE];
                    foreach (string formattedByte_String in formattedBytes)
                    {
                        formatedByte = Encoding.ASCII.GetBytes(formattedByte_String);
                        formatedByte = formatedByte.Concat(Enumerable.Repeat<byte>(0x00, MEMED_DATA_ITEM_SIZE - formatedByte.Length)).ToArray();
                        command.DataArray = command.DataArray.Concat(formatedByte).ToArray();
                    }
                    // Pads the items out to the fixed 1280-byte data field.
                    command.DataArray = command.DataArray.Concat(Enumerable.Repeat<byte>(0x00, SYMBOL_VALUE_BUF_SIZE - command.DataArray.Length)).ToArray();
                }
            }
            return command;
        }

        /// <summary>
        /// Turns bytes into "0xHH " strings and splits on whitespace. {0x01, 0xAB} gives "0x01 0xAB
        /// ", which splits into "0x01", "0xAB" and a trailing empty entry.
        /// </summary>
        private string[] Get_StringValue_FromBytes(byte[] writableValue)
        {
            string bytes2Strings = String.Concat(writableValue.Select(b => $"0x{b:X2} "));
            if (!String.IsNullOrEmpty(bytes2Strings))
            {
                return bytes2Strings.Split();
            }                
            return null;
        }

        /// <summary>
        /// Trims the line, splits it on whitespace and parses each token as base-16 into a byte;
        /// "0A 1B" with count 2 yields {0x0A, 0x1B}. Any parse failure or a different token count
        /// returns null.
        /// </summary>
        private byte[] Process_ReceivedValue(string receivedValue, int count)
        {
            try
            {
                receivedValue = receivedValue.Trim();
                byte[] data = receivedValue.Split().Select(s => Convert.ToByte(s, 16)).ToArray();
                if (data.Length == count)
                {
                    return data;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Batch reads always report failure with no updates.
        /// </summary>
        public override bool Read(IList<ProbeSymbol> symbols, out List<SymbolUpdate> symbolUpdates)
        {
            symbolUpdates = null;
            return false;
        }

        /// <summary>
        /// Returns true once the command has been sent, whatever the reply says; a failure while
        /// communication is allowed is raised as an exception.
        /// </summary>
        public override bool Write(ProbeSymbol symbol)
        {
            if (_communicationAllowed)
            {
                try
                {
                    // 1. Construct Command
                    MemedCmd command = GetCommand_Write(symbol);
                    if (!ReferenceEquals(command, null))
                    {
                        // 2. Perform Command                        
                        Perform_Operation(command);
                        return true;
                    }
                }
                catch
                {
                    if (_communicationAllowed)
                    {
                        ThrowErrorMessage(ERROR_TITLE, ERROR_MESSAGE);
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Connects only when the settings report the debugger environment is installed; otherwise,
        /// or when the connection fails, it raises the connection error through ThrowErrorMessage.
        /// </summary>
        public override bool OpenTarget(out CommCapabilities capabilities)
        {
            //Init the capabilities
            capabilities = new CommCapabilities(Settings.GetSettingsType());

            if (Is_CCES_Installed)
            {
                try
                {
                    //Create pipe for communication
                    pipeClient = new NamedPipeClientStream(".",
                                                            PIPE_NAME,
                                                            PipeDirection.InOut,
                                                            PipeOptions.None,
                                                            TokenImpersonationLevel.Impersonation);

                    pipeClient.Connect(CONNECTION_TIMEOUT);

                    pipe_Reader = new StreamReader(pipeClient);
                    pipe_Writer = new BinaryWriter(pipeClient);
                    // Set last, so reads and writes start only after the pipe and both streams
                    // exist.
                    _communicationAllowed = true;
                    return true;
                }
                catch
                {
                    ThrowErrorMessage(ERROR_TITLE, ERROR_MESSAGE);
                    return false;
                }
            }
            else
            {
                ThrowErrorMessage(ERROR_TITLE, ERROR_MESSAGE);
                return false;
            }
        }

        /// <summary>
        /// Reports the pipe's live connection state rather than the communication flag.
        /// </summary>
        public override bool IsTargetOpened()
        {
            return pipeClient.IsConnected;
        }

        public override bool CloseTarget()
        {
            try
            {
                // Cleared first, so reads failing during shutdown return false instead of
                // throwing.
                _communicationAllowed = false;
                if (Is_CCES_Installed && pipeClient.IsConnected)
                {
                    pipeClient.Flush();
                    pipeClient.Close();

                    pipeClient.Dispose();
                    if (!ReferenceEquals(pipe_Reader, null))
                    {
                        pipe_Reader.Close();
                        pipe_Reader.Dispose();
                    }

                    if (!ReferenceEquals(pipe_Writer, null))
                    {
                        pipe_Writer.Close();
                        pipe_Writer.Dispose();
                    }
                }
                return true;
            }
            catch { return false; }          
        }

        public override void ResetTarget()
        { /* Nothing Implemented, Just Override */ }

        #region Helpers

        /// <summary>
        /// Always throws; callers never get control back from it.
        /// </summary>
        private void ThrowErrorMessage(string title, string message)
        {
            throw new ProbeCommunicationException()
            {
                InterfaceType = InterfaceType.CCES,
                ExceptionErrorHint = title,
                ExceptionMessage = message
            };
        }
        #endregion

        /// <summary>
        /// Volatile because CloseTarget may clear it while a read is in progress, and the read's
        /// catch blocks check it again.
        /// </summary>
        private volatile bool _communicationAllowed;
        private NamedPipeClientStream pipeClient;
        private StreamReader pipe_Reader;
        private BinaryWriter pipe_Writer;
        #endregion
    }
}
