/*
 * Connects to a PSoC 5LP target through a shared Cypress programmer COM wrapper and reads and
 * writes single symbols in target memory. SetSettings must run first: it copies the
 * CypressSettings and turns the connector, voltage and frequency choices into the values
 * OpenTarget passes to OpenPSoC5_LP_Target. OpenTarget opens the port, runs the fixed setup
 * sequence and sets _allowCommunication. Read and Write then go through ReadFromTarget and
 * WriteIntoTarget, which split each access into aligned 4-byte word transfers. Most driver
 * failures that come with an error text are raised as ProbeCommunicationException by
 * ManagerCypressError.
 */
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Communication.Common.ErrorHandling;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PP_ComLib_Wrapper;
using CommunicationCommon = Caltalix.Ucprobe.Communication.Common.Common;

namespace Caltalix.Ucprobe.Communication.PhysicalTarget.Cypress
{
  [CLSCompliant(false)]
  internal sealed class CypressTarget : Target
  {
    #region CONSTANTS

    /// <summary>
    /// Bytes per swdior/swdiow call; addresses are aligned down to a multiple of this before
    /// transfers.
    /// </summary>
    private const int TRANSFER_SIZE = 4;
    /// <summary>
    /// Index values passed to SetProtocolConnector; SetSettings picks one from SelectedConnector.
    /// </summary>
    private const int FIVE_PIN_CONNECTOR_Ix = 0;
    private const int TEN_PIN_CONNECTOR_Ix = 1;
    /// <summary>
    /// Voltage strings that SetSettings selects from SelectedVoltage and OpenTarget passes on to
    /// OpenPSoC5_LP_Target.
    /// </summary>
    private const string Voltage_5_Value = "5.0";
    private const string Voltage_3_3_Value = "3.3";
    private const string Voltage_2_5_Value = "2.5";
    private const string Voltage_1_8_Value = "1.8";
    #endregion

    #region PROPERTIES

    /// <summary>
    /// Holds the last CypressSettings given to SetSettings; OpenTarget dereferences it, so it must
    /// be set before OpenTarget is called.
    /// </summary>
    private CypressSettings Settings { get; set; }
    public PSoCFamily TargetFamily { get; set; }
    public string SelectedPort { get; set; }

    private MiniProg_Frequency SelectedFrequency { get; set; }
    private enumInterfaces SelectedInterface { get; set; }
    public MiniProg_Connector SelectedConnector { get; set; }
    private MiniProg_Voltage SelectedVoltage { get; set; }

    private bool IsMiniProg { get; set; }
    /// <summary>
    /// Read from CommonInterfacesObjects on every access rather than stored here, so each call sees
    /// whatever instance that holder currently has.
    /// </summary>
    private PP_ComLib_WrapperClass Cypress_Interface 
    { 
      get
      {
        return CommonInterfacesObjects.Cypress_Interface;
      } 
    }

    /// <summary>
    /// Derived in SetSettings from the Selected* enums and consumed only when the target is opened.
    /// </summary>
    private int SelectedConnectorIX { get; set; }
    private string SelectedVoltage_Value { get; set; }
    private enumFrequencies SelectedFrequencyValue { get; set; }

    #endregion

    #region TARGET IMPLEMENTATION

    /// <summary>
    /// Blocks all transfers until OpenTarget succeeds and restarts the traffic counters.
    /// </summary>
    public override void InitTarget()
    {
      base.InitTarget();
      _allowCommunication = false;
      RX_Count = 0;
      TX_Count = 0;
    }

    /// <summary>
    /// Settings of any other type are ignored, leaving the previous state in place; TargetFamily is
    /// always forced to PSoC5_LP.
    /// </summary>
    public override void SetSettings(ISettings connectionSettings, EndiannessMode endianMode, StatisticsMode statsMode)
    {
      // accepts connectionSettings only 
      CypressSettings settings = connectionSettings as CypressSettings;

      if (settings != null)
      {
        this.Settings = settings;
        TargetFamily = PSoCFamily.PSoC5_LP;
        SelectedPort = settings.SelectedPort;
        SelectedFrequency = settings.SelectedFrequency;
        SelectedInterface = settings.SelectedInterface;
        SelectedConnector = settings.SelectedConnector;
        SelectedVoltage = settings.SelectedVoltage;
        IsMiniProg = settings.IsMiniProg;
        EndianMode = endianMode;
        this.StatisticsMode = statsMode;
        RX_Count = 0;
        TX_Count = 0;


        // An enum value with no case here leaves the earlier index, voltage or frequency value
        // unchanged.
        switch (SelectedConnector)
        {
          case MiniProg_Connector.Pin_5:
            SelectedConnectorIX = FIVE_PIN_CONNECTOR_Ix;
            break;
          case MiniProg_Connector.Pin_10:
            SelectedConnectorIX = TEN_PIN_CONNECTOR_Ix;
            break;
        }

        switch (SelectedVoltage)
        {
          case MiniProg_Voltage.Voltage_5:
            SelectedVoltage_Value = Voltage_5_Value;
            break;
          case MiniProg_Voltage.Voltage_3_3:
            SelectedVoltage_Value = Voltage_3_3_Value;
            break;
          case MiniProg_Voltage.Voltage_2_5:
            SelectedVoltage_Value = Voltage_2_5_Value;
            break;
          case MiniProg_Voltage.Voltage_1_8:
            SelectedVoltage_Value = Voltage_1_8_Value;
            break;
        }

        // Maps the settings frequency to the wrapper's enumFrequencies value, which
        // OpenPSoC5_LP_Target passes to SetProtocolClock.
        switch (SelectedFrequency)
        {
          case MiniProg_Frequency.Mhz_1_5:
            SelectedFrequencyValue = enumFrequencies.kHz_FREQUENCY_1M;
            break;
          case MiniProg_Frequency.Mhz_3_0:
            SelectedFrequencyValue = enumFrequencies.kHz_FREQUENCY_3M;
            break;
          case MiniProg_Frequency.Mhz_6:
            SelectedFrequencyValue = enumFrequencies.kHz_FREQUENCY_6M;
            break;
          case MiniProg_Frequency.Mhz_12:
            SelectedFrequencyValue = enumFrequencies.kHz_FREQUENCY_12M;
            break;
          case MiniProg_Frequency.Mhz_24:
            SelectedFrequencyValue = enumFrequencies.kHz_FREQUENCY_24M;
            break;
          case MiniProg_Frequency.Mhz_8:
            SelectedFrequencyValue = enumFrequencies.kHz_FREQUENCY_8M;
            break;
        }
      }
    }

    /// <summary>
    /// Returns false without touching the counters when no interface exists or the target is not
    /// open; the TX counter is bumped before the transfer and the RX counter only after it
    /// succeeds.
    /// </summary>
    public override bool Read(ProbeSymbol symbol, out SymbolUpdate symbolUpdate)
    {
      if (Cypress_Interface != null && _allowCommunication)
      {
        uint memoryAddress = symbol.MemoryAddress;
        int symbolNumBytes = symbol.SizeInBytes2;

        //Analytics
        NumBytesSent += symbolNumBytes;
        NumSymbolsSent++;
        //=========
        TX_Count++;

        List<byte> lastResponse;
        string strError;
        // lastResponse holds exactly symbolNumBytes bytes once trimmed by ReadFromTarget, and it
        // becomes the update's raw value with a zero timestamp.
        int status = ReadFromTarget(memoryAddress, symbolNumBytes, out lastResponse, out strError);

        if (SUCCEEDED(status))
        {
          // analytics
          NumBytesReceived += symbolNumBytes;
          RX_Count++;
          symbolUpdate = CommunicationCommon.CreateSymbolUpdate(symbol, lastResponse.ToArray(), 0);
          return true;
        }
        else
        {
          // ManagerCypressError always throws, so a driver failure with a message surfaces as an
          // exception; an empty message, which ReadFromTarget gives when communication was stopped
          // mid-read, just yields false.
          if (!string.IsNullOrEmpty(strError))
          {
            ManagerCypressError(strError);
          }
          symbolUpdate = null;
          return false;
        }
      }
      symbolUpdate = null;
      return false;
    }

    public override bool Read(IList<ProbeSymbol> symbols, out List<SymbolUpdate> symbolUpdates)
    {
      symbolUpdates = null;
      return false;
    }

    /// <summary>
    /// This method has no _allowCommunication check of its own; WriteIntoTarget checks it before
    /// each word read and returns -1 when it is cleared.
    /// </summary>
    public override bool Write(ProbeSymbol symbol)
    {
      if (Cypress_Interface != null)
      {
        // get the symbol's whole value
        byte[] contents = symbol.WritableValue;
        uint memoryAddress = symbol.MemoryAddress;
        int symbolSize = symbol.SizeInBytes2;

        // the value comes least significant byte first; a big-endian target stores it in the inverse order
        if (EndianMode == EndiannessMode.BigEndian)
        {
          Array.Reverse(contents, 0, contents.Length);
        }

        //Analytics
        TX_Count++;

        string strError;
        // Any negative status gives false with no exception, and the error text is dropped.
        int status = WriteIntoTarget(memoryAddress, contents, symbolSize, out strError);
        if (SUCCEEDED(status))
        {
          //analytics
          RX_Count++;
          return true;
        }
      }
      return false;
    }


    /// <summary>
    /// Capabilities are built before any check, so the caller gets them even when opening fails.
    /// </summary>
    public override bool OpenTarget(out CommCapabilities capabilities)
    {
      capabilities = new CommCapabilities(Settings.GetSettingsType());
      if (Cypress_Interface != null)
      {
        string strError;
        int status = Cypress_Interface.OpenPort(SelectedPort, out strError);
        if (SUCCEEDED(status))
        {
          if (OpenPSoC5_LP_Target(out strError, SelectedFrequencyValue, SelectedConnectorIX, SelectedInterface, IsMiniProg, SelectedVoltage_Value))
          {
            SetStatusBarMessage(AppSettings.MessagePosition.RIGHT_SIDE, "Connected to : " + SelectedPort, false);
            _allowCommunication = true;
            return true;
          }
        }
        else
        {
          // An open error whose text contains "expecting" (any case) shows a blocking dialog, then
          // the setup sequence is still tried on the port.
          if (strError.ToLower().Contains("expecting"))
          {
            //Out of date version mismatch
            Show_OutofDate_Msg(strError);
            if (OpenPSoC5_LP_Target(out strError, SelectedFrequencyValue, SelectedConnectorIX, SelectedInterface, IsMiniProg, SelectedVoltage_Value))
            {
              SetStatusBarMessage(AppSettings.MessagePosition.RIGHT_SIDE, "Connected to : " + SelectedPort, false);
              _allowCommunication = true;
              return true;
            }
          }
        }
        // Reached after any failed open or setup step; it throws with the most recent strError.
        ManagerCypressError(strError);
        _allowCommunication = false;
        return false;
      }
      _allowCommunication = false;
      return false;
    }

    /// <summary>
    /// A non-negative call status means the wrapper answered, and the status out value then tells
    /// whether the port is open (nonzero) or not.
    /// </summary>
    public override bool IsTargetOpened()
    {
      int status;
      string strError;
      int checkPortState = Cypress_Interface.IsPortOpen(out status, out strError);
      if (SUCCEEDED(checkPortState))
      {
        return status != 0;
      }
      ManagerCypressError(strError);
      return false;
    }

    public override bool CloseTarget()
    {
      if (Cypress_Interface != null)
      {
        // Cleared before the port is closed, so a ReadFromTarget or WriteIntoTarget loop that is
        // still running stops at its next word.
        _allowCommunication = false;
        string strError;
        int status = Cypress_Interface.ClosePort(out strError);

        if (SUCCEEDED(status))
        {
          SetStatusBarMessage(AppSettings.MessagePosition.RIGHT_SIDE, SelectedPort + " Closed.", false);
          return true;
        }
      }
      return false;
    }

    public override void ResetTarget()
    {
    }

    #endregion

    #region CYPRESS COMMUNICATION HELPERS

    /// <summary>
    /// Uses the HRESULT convention: zero and any positive code count as success, negative codes as
    /// failure.
    /// </summary>
    private bool SUCCEEDED(long hr)
    {
      return hr >= 0;
    }

    /// <summary>
    /// Runs the connection sequence in a fixed order and stops at the first negative status,
    /// returning false.
    /// </summary>
    private bool OpenPSoC5_LP_Target(out string strError, enumFrequencies frequency, int protocolConnectorIx, enumInterfaces currentInterface, bool isMiniProg, string voltage)
    {
      int status = 0;
      strError = string.Empty;

      // Clock and connector are only set for a MiniProg; otherwise status stays 0, which counts as
      // success. The SetProtocolClock result is not checked, so only the connector call can fail
      // this step.
      if (isMiniProg)
      {
        Cypress_Interface.SetProtocolClock(frequency, ref strError);
        status = Cypress_Interface.SetProtocolConnector(protocolConnectorIx, ref strError);
      }

      string[] devices = null;
      if (SUCCEEDED(status))
      {
        status = Cypress_Interface.SetProtocol(currentInterface, ref strError);

        if (SUCCEEDED(status))
        {
          // The list of found devices is not used further; a failure replaces the wrapper's error
          // text with KitProg_Err_Indicator so the caller reports that instead.
          status = Cypress_Interface.JTAG_EnumerateDevices(ref devices, ref strError);
          if (!SUCCEEDED(status))
          {
            strError = KitProg_Err_Indicator;
            return false;
          }

          byte[] dataArray;
          // A fixed series of raw transfers and then two word writes to one address; each must
          // succeed before the next is sent, and the result of the last write is returned.
          status = Cypress_Interface.swdiow_raw(new byte[] { 0x01, 0x00, 0x00, 0x00, 0x50 }, out dataArray);
          if (!SUCCEEDED(status))
          {
            return false;
          }
          status = Cypress_Interface.swdiow_raw(new byte[] { 0x02, 0x00, 0x00, 0x00, 0x00 }, out dataArray);
          if (!SUCCEEDED(status))
          {
            return false;
          }
          status = Cypress_Interface.swdiow_raw(new byte[] { 0x04, 0x02, 0x00, 0x00, 0x22 }, out dataArray);
          if (!SUCCEEDED(status))
          {
            return false;
          }
          status = Cypress_Interface.swdiow(unchecked((int)0xE000EDF0), unchecked((int)0xA05F0003));
          if (!SUCCEEDED(status))
          {
            return false;
          }
          status = Cypress_Interface.swdiow(unchecked((int)0xE000EDF0), unchecked((int)0xA05F0001));
          return SUCCEEDED(status);
        }
      }
      return false;
    }

    /// <summary>
    /// ShowDialog blocks the caller until the user closes the window, which is owned by the
    /// application's main window.
    /// </summary>
    private void Show_OutofDate_Msg(string message)
    {
      Cypress_OutofDate_Msg OOD_Window = new Cypress_OutofDate_Msg();
      OOD_Window.SetWarningMessage(message);
      OOD_Window.Owner = Caltalix.Ucprobe.Infrastructure.Model.Definitions.MainWindow;
      OOD_Window.ShowDialog();
    }


    /// <summary>
    /// Reads every aligned word that overlaps the requested range, then trims the result. Example:
    /// address 0x1006 and count 4 give offset 2, base 0x1004 and ceil(6/4) = 2 reads; the 8 bytes
    /// are trimmed to indices 2 to 5. With count 0 at an aligned address no read runs, so the
    /// initial -1 is returned.
    /// </summary>
    private int ReadFromTarget(uint memoryAddress, int count, out List<byte> data, out string strError)
    {
      int status = -1;
      data = new List<byte>();
      uint memoryAddressOffset = memoryAddress % TRANSFER_SIZE;
      uint alignmentMedMemoryAddress = memoryAddress - memoryAddressOffset;
      decimal maxTransfersCount = Math.Ceiling((decimal)(count + memoryAddressOffset) / TRANSFER_SIZE);
      int strData = 0;

      for (int dataWordCounter = 0; dataWordCounter < maxTransfersCount; dataWordCounter++)
      {
        // Checked before every word so CloseTarget can stop a multi-word read; this path returns
        // -1 with an empty error text.
        if (_allowCommunication)
        {
          status = Cypress_Interface.swdior((int)alignmentMedMemoryAddress, ref strData);
          if (SUCCEEDED(status))
          {
            // Each word is split into bytes in the host's byte order before being appended.
            byte[] byteArray = BitConverter.GetBytes(strData);
            data.AddRange(byteArray);
          }
          else
          {
            strError = Cypress_Interface.w_GetLastError();
            return -1;
          }
          alignmentMedMemoryAddress += TRANSFER_SIZE;
        }
        else
        {
          strError = string.Empty;
          return -1;
        }
      }
      // Drops the leading offset bytes and any bytes past count that the whole-word reads brought
      // in.
      data = PreparaResponseData(data, count, memoryAddressOffset);

      strError = string.Empty;
      return status;
    }

    /// <summary>
    /// Read-modify-write: the overlapping words are read first so bytes outside the symbol keep
    /// their values, the new bytes are overlaid, and every word is written back. Example: address
    /// 0x2003 and size 2 give offset 3, base 0x2000 and ceil(5/4) = 2 words; the bytes land at
    /// indices 3 and 4, and words are written to 0x2000 and 0x2004.
    /// </summary>
    private int WriteIntoTarget(uint memoryAddress, byte[] contents, int symbolSize, out string strError)
    {
      int status = -1;
      List<byte> data = new List<byte>();
      uint memoryAddressOffset = memoryAddress % TRANSFER_SIZE;
      uint alignmentMedMemoryAddress = memoryAddress - memoryAddressOffset;
      decimal maxTransfersCount = Math.Ceiling((decimal)(symbolSize + memoryAddressOffset) / TRANSFER_SIZE);
      int strData = 0;

      for (int dataWordCounter = 0; dataWordCounter < maxTransfersCount; dataWordCounter++)
      {
        if (_allowCommunication)
        {
          status = Cypress_Interface.swdior((int)alignmentMedMemoryAddress, ref strData);
          if (SUCCEEDED(status))
          {
            byte[] byteArray = BitConverter.GetBytes(strData);
            data.AddRange(byteArray);
          }
          else
          {
            strError = Cypress_Interface.w_GetLastError();
            return -1;
          }
          alignmentMedMemoryAddress += TRANSFER_SIZE;
        }
        else
        {
          strError = string.Empty;
          return -1;
        }
      }

      // The read loop advanced alignmentMedMemoryAddress past the range, so the aligned base is
      // computed again before writing back.
      memoryAddressOffset = memoryAddress % TRANSFER_SIZE;
      alignmentMedMemoryAddress = memoryAddress - memoryAddressOffset;
      byte[] dataReceived = data.ToArray();

      // Overlays the first symbolSize bytes of contents at the offset inside the words read from
      // the target.
      Array.Copy(contents, 0, dataReceived, memoryAddressOffset, symbolSize);
      for (int byteIndex = 0; byteIndex < dataReceived.Length; byteIndex += TRANSFER_SIZE)
      {
        int writeData = BitConverter.ToInt32(dataReceived, byteIndex);
        status = Cypress_Interface.swdiow((int)(alignmentMedMemoryAddress + (uint)byteIndex), writeData);

        if (!SUCCEEDED(status))
        {
          strError = Cypress_Interface.w_GetLastError();
          return -1;
        }
      }

      strError = string.Empty;
      return status;
    }

    /// <summary>
    /// Takes count bytes from data, starting at the alignment offset; count 0 returns an empty
    /// list.
    /// </summary>
    private static List<byte> PreparaResponseData(List<byte> data, int count, uint alignmedMemoryAddressOffset)
    {
      List<byte> dataForSend = new List<byte>();
      int index = (int)alignmedMemoryAddressOffset;

      while (dataForSend.Count != count)
      {
        dataForSend.Add(data[index]);
        index++;
      }
      return dataForSend;
    }

    private void CypressCOMObject_Disconnected(string deviceName)
    {
      SetStatusBarMessage(AppSettings.MessagePosition.RIGHT_SIDE, deviceName + @" disconnected ...", false);
    }

    private void CypressCOMObject_Connected(string deviceName)
    {
      SetStatusBarMessage(AppSettings.MessagePosition.RIGHT_SIDE, deviceName + @" connected ...", false);
    }

    private void SetTargetDetailsMessage(string message)
    {
      SetStatusBarMessage(AppSettings.MessagePosition.RIGHT_SIDE, message, false);
    }

    /// <summary>
    /// Always throws, tagged as a Cypress interface error with a fixed hint, so code that calls
    /// this does not continue normally.
    /// </summary>
    private void ManagerCypressError(string strError)
    {
      string exceptionMessage = strError;
      string exceptionErrorHint = @"Cypress Board Error";

      throw new ProbeCommunicationException { InterfaceType = Infrastructure.Model.Definitions.InterfaceType.CYPRESS, ExceptionErrorHint = exceptionErrorHint, ExceptionMessage = exceptionMessage };
    }


    #endregion
  }
}
