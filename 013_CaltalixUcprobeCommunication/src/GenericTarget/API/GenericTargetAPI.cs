/*
 * Routes every connection call from the rest of the program to one Target object, chosen by the
 * interface type in the communication settings. ConfigureTargetFromSettings must run first: it
 * creates the target, initializes it and hands it the settings, after which OpenTarget, Read,
 * Write and the thread control methods forward to it. Most methods guard against a missing target
 * by doing nothing or returning false with null outputs, but EndianMode and InitTarget do not.
 * Reading a single pointer symbol takes two target reads, one for the stored address and one for
 * the data it points to.
 */
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Communication.Common.Requests;
using Caltalix.Ucprobe.Communication.Interfaces;
using Caltalix.Ucprobe.Communication.PhysicalTarget;
using Caltalix.Ucprobe.Communication.PhysicalTarget.AnalogDevices;
using Caltalix.Ucprobe.Communication.PhysicalTarget.CMSIS;
using Caltalix.Ucprobe.Communication.PhysicalTarget.Cypress;
using Caltalix.Ucprobe.Communication.PhysicalTarget.JLink;
using Caltalix.Ucprobe.Communication.PhysicalTarget.ProbeProtocol.RS232;
using Caltalix.Ucprobe.Communication.PhysicalTarget.ProbeProtocol.TCP_IP;
using Caltalix.Ucprobe.Communication.PhysicalTarget.uVision;
using Caltalix.Ucprobe.Communication.Cloud.MQTT;
using Caltalix.Ucprobe.Infrastructure.Model.Common.Interfaces;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Linq;
using Caltalix.Ucprobe.Symbols.Common.Update;
using Caltalix.Ucprobe.Communication.PhysicalTarget.ProbeProtocol.USB;
using System;
using System.Collections.Generic;

namespace Caltalix.Ucprobe.Communication.GenericTarget.API
{

    [CLSCompliant(false)]
    public sealed class GenericTargetAPI : ITargetConnection, IRunnable
    {
        /// <summary>
        /// Set only by ConfigureTargetFromSettings and null until a settings type there is matched;
        /// the forwarding members below either check it or rely on it.
        /// </summary>
        private Target _target;

        /// <summary>
        /// Start the underlaying threadhelper for the target.
        /// </summary>
        public void Start()
        {
            if (_target != null)
            {
                _target.Start();
            }
        }


        /// <summary>
        /// Stops the underlaying theadhelpers for the target.
        /// </summary>
        public void Stop()
        {
            if (_target != null)
            {
                _target.Stop();
            }
        }

        /// <summary>
        /// Shuts down the target.
        /// </summary>
        public void ShutDown()
        {
            if (_target != null)
            {
                _target.ShutDown();
            }
        }

        /// <summary>
        /// Forwards to the current target with no null check, so it throws if no target has been
        /// configured; Read_Pointer uses it to decide the byte order of a pointer value.
        /// </summary>
        public EndiannessMode EndianMode
        {
            get { return _target.EndianMode; }
            set { _target.EndianMode = value; }
        }

        /// <summary>
        /// Also unguarded; ConfigureTargetFromSettings calls it right after creating a target and
        /// before SetSettings.
        /// </summary>
        public void InitTarget()
        {
            _target.InitTarget();
        }

        /// <summary>
        /// A null settings object is ignored. A settings type with no case below leaves _target as
        /// it was, so an earlier target is kept and initialized again with the new settings, and
        /// with no earlier target nothing happens.
        /// </summary>
        public void ConfigureTargetFromSettings(CommunicationSettings settings)
        {
            if (settings != null)
            {
                
                switch (settings.SelectedInterface.GetSettingsType())
                {
                    case SettingsType.TCPIPSettings:
                        _target = new TCP_IPTarget();
                        break;
                    case SettingsType.SeggerJLinkSettings:
                        _target = new JLinkTarget();
                        break;
                    case SettingsType.RS232Settings:
                        _target = new RS232Target();
                        break;
                    case SettingsType.USBSettings:
                        _target = new USBTarget();
                        break;
                    case SettingsType.CMSISDAPSettings:
                        _target = new CMSIS_DAPTarget();
                        break;
                    case SettingsType.CypressSettings:
                        _target = new CypressTarget();
                        break;
                    case SettingsType.uVisionSettings:
                        _target = new uVision_Target();
                        break;
                    case SettingsType.AnalogDevices_Settings:
                        _target = new AnalogDevices_Target();
                        break;
                    case SettingsType.CloudOnlySettings:
                        _target = new MQTT_Target();
                        break;
                }           

                // Initialization runs before SetSettings, so the new target receives its
                // interface, endianness and statistics settings after InitTarget.
                if (_target != null)
                {
                    InitTarget();
                    SetSettings(settings.SelectedInterface, settings.EndianMode, settings.StatisticsMode);
                }
            }
        }
        /// <summary>
        /// Sets the communication settings.
        /// </summary>
        /// <param name="connectionSettings">The settings of the current connection handled as ISettings</param>
        /// <param name="endianMode">Indicates the endianness of the target uP. Little on Big endian</param>
        public void SetSettings(ISettings connectionSettings, EndiannessMode endianMode, StatisticsMode statsMode)
        {

            if (_target != null)
            {
                _target.SetSettings(connectionSettings, endianMode, statsMode);
            }
        }

        /// <summary>
        /// Pointer symbols not flagged IsPointer_From_OldScreen are dereferenced through
        /// Read_Pointer; all other symbols, including a null symbol, go straight to the target.
        /// </summary>
        public bool Read(ProbeSymbol symbol, out SymbolUpdate symbolUpdate)
        {
            if (_target != null)
            {
                
                if (symbol != null && symbol.IsPointer && !symbol.IsPointer_From_OldScreen)
                {
                    SymbolUpdate symbolFromPointer = null;
                    var status = Read_Pointer(symbol, out symbolFromPointer);
                    // The update came from a clone whose address points at the data, so its Symbol
                    // is replaced with the caller's pointer symbol before the status of the data
                    // read is returned.
                    if (symbolFromPointer != null)
                    {
                        symbolFromPointer.Symbol = symbol;
                        symbolUpdate = symbolFromPointer;
                        return status;
                        
                    }
                    else
                    {
                        symbolUpdate = null;
                        return false;
                    }
                }
                else
                    return _target.Read(symbol, out symbolUpdate);
            }
            else
            {
                symbolUpdate = null;
                return false;
            }
        }

        public bool Read(ReadRequest request)
        {
            return _target != null && _target.Read(request);
        }

        /// <summary>
        /// First read: a clone sized to PointerSize fetches the raw address bytes. Success here is
        /// decided only by whether an update came back; the bool returned by this read is not used.
        /// </summary>
        private bool Read_Pointer(ProbeSymbol symbol, out SymbolUpdate symbolUpdate)
        {
            var symbolPointer = symbol.Clone() as ProbeSymbol;
            if (symbolPointer != null)
            {
                symbolPointer.SizeInBytes = symbol.PointerSize;
                SymbolUpdate symbolUpdateFromPointer = null;

                _target.Read(symbolPointer, out symbolUpdateFromPointer);
                if (symbolUpdateFromPointer != null)
                {
                    var adressFromHC = symbolUpdateFromPointer.GetOutput();
                    var size = symbol.PointerSize;
                    // Big-endian bytes are reversed before BitConverter decodes them in host byte
                    // order. Example on a little-endian host: big-endian bytes 20 00 10 00 become
                    // 00 10 00 20 and decode as 0x20001000.
                    if (EndianMode == EndiannessMode.BigEndian)
                        Array.Reverse(adressFromHC);
                    // Only 2- and 4-byte pointers are handled; a 16-bit address is widened to
                    // uint, and any other PointerSize falls through to a false result with a null
                    // update.
                    if (size == 2)
                    {
                        ushort adress = BitConverter.ToUInt16(adressFromHC, 0);
                        return Read_PointedData(adress, symbol, out symbolUpdate);
                    }
                    if (size == 4)
                    {

                        uint adress = BitConverter.ToUInt32(adressFromHC, 0);
                        return Read_PointedData(adress, symbol, out symbolUpdate);
                    }
                }
            }

            symbolUpdate = null;
            return false;
        }

        /// <summary>
        /// Second read: a fresh clone of the original symbol keeps its own SizeInBytes rather than
        /// PointerSize, is moved to the decoded address and marked as non-pointer so the target
        /// reads the data directly.
        /// </summary>
        private bool Read_PointedData(uint memoryAddressFromPointer, ProbeSymbol symbol, out SymbolUpdate symbolUpdate)
        {
            var symbolPointer = symbol.Clone() as ProbeSymbol;
            if(symbolPointer != null)
            {
                symbolPointer.MemoryAddress = memoryAddressFromPointer;
                symbolPointer.IsPointer = false;

                return _target.Read(symbolPointer, out symbolUpdate);
            }
            else
            {
                symbolUpdate = null;
                return false;
            }
        }

        /// <summary>
        /// Batch reads go straight to the target with no pointer dereferencing.
        /// </summary>
        public bool Read(IList<ProbeSymbol> symbols, out List<SymbolUpdate> symbolUpdates)
        {
            if (_target != null)
            {
                return _target.Read(symbols, out symbolUpdates);
            }
            symbolUpdates = null;
            return false;
        }

        public bool Write(ProbeSymbol symbol)
        {
            return _target != null && _target.Write(symbol);
        }

        public bool OpenTarget(out CommCapabilities capabilities)
        {
            if (_target != null)
            {
                return _target.OpenTarget(out capabilities);
            }
            else
            {
                capabilities = null;
                return false;
            }
        }

        public bool IsTargetOpened()
        {
            return _target != null && _target.IsTargetOpened();
        }

        /// <summary>
        /// With no target there is nothing to close, so this reports success.
        /// </summary>
        public bool CloseTarget()
        {
            return _target == null || _target.CloseTarget();
        }

        public void ResetTarget()
        {
            if (_target != null)
            {
                _target.ResetTarget();
            }
        }
    }
}
