/*
 * Drives a SEGGER J-Link probe through the Jlink_API wrapper to read and write single symbols in
 * target memory. SetSettings stores the DLL folder, speed, probe interface type and device name,
 * and InitTarget creates the wrapper. OpenTarget loads the DLL, opens the probe with log and error
 * callbacks, selects device, interface, speed and endianness, and then sets _communicationAllowed.
 * The error callback only stores the driver message; the next Read or Write throws it through
 * ThrowPendingDriverError. CloseTarget clears the flag, closes the probe and disposes the wrapper.
 */
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target.JLink;
using Caltalix.Ucprobe.Common.Settings.Target.JLink.API;
using Caltalix.Ucprobe.Common.Settings.Target.JLink.Common;
using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Symbols.Common.Update;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CommunicationCommon = Caltalix.Ucprobe.Communication.Common.Common;

namespace Caltalix.Ucprobe.Communication.PhysicalTarget.JLink
{
  [CLSCompliant(false)]
  internal sealed class JLinkTarget : Target
  {
    #region CONSTANTS

    private const uint SamplingPeriodInUsForAdvanceModels = 1000;

    private const int HSS_TOO_MANY_VARIABLES = -3;
    private const int HSS_TARGET_UNSUPPORTED = -4;

    private const int DefaultVariablesCount = 1;
    private const int DefaultMemAddress = 0;
    private const int DefaultDummy = 0x00000000;
    private const int DefaultFlags = 0;
    private const int DEfaultNumBytes = 4;
    private const int DefaultPeriod = 2000;

    private const int MaxVariables_100 = 100;
    private const int MaxVariables_10 = 10;
    private const int MaxVariables_5 = 5;

    private const int Default_HSS_Flags_Value = 0;
    private const int Default_HSS_Dummy_Value = 0;

    private const int Sampled_HSS_1 = 1;
    private const int Sampled_HSS_2 = 2;
    private const int Sampled_HSS_3 = 3;
    private const int Sampled_HSS_4 = 4;
    private const int Sampled_HSS_5 = 5;

    #endregion

    /// <summary>
    /// Gate for Read and Write, set by OpenTarget and IsTargetOpened and cleared by SetSettings,
    /// CloseTarget and IsTargetOpened; volatile so each read sees the latest written value.
    /// </summary>
    private volatile bool _communicationAllowed;

    private volatile string _driverError;

    #region PROPERTIES

    private Jlink_API JlinkAPI { get; set; }
    private JLinkType JLinkType { get; set; }
    private string DllFilePath { get; set; }
    private int JLinkSpeed { get; set; }
    private SeggerJLinkSettings Settings { get; set; }
    private string SelectedDevice { get; set; }

    #endregion

    #region TARGET IMPLEMENTATION

    /// <summary>
    /// A new Jlink_API is created here; CloseTarget disposes it, so the target must be initialised
    /// again before it is reopened.
    /// </summary>
    public override void InitTarget()
    {
      base.InitTarget();

      JlinkAPI = new Jlink_API();
    }

    /// <summary>
    /// Settings of any other type are ignored; a null SelectedDevice leaves the previous device
    /// name in place.
    /// </summary>
    public override void SetSettings(ISettings connectionSettings, EndiannessMode endianMode, StatisticsMode statsMode)
    {
      // accepts connectionSettings only 
      SeggerJLinkSettings settings = connectionSettings as SeggerJLinkSettings;

      if (settings != null)
      {
        this.Settings = settings;
        JLinkSpeed = settings.SpeedValue;
        DllFilePath = settings.DllFolder;
        JLinkType = settings.JLinkType;
        EndianMode = endianMode;
        this.StatisticsMode = statsMode;
        RX_Count = 0;
        TX_Count = 0;
        _communicationAllowed = false;
        if (settings.SelectedDevice != null)
        {
          SelectedDevice = settings.SelectedDevice.Name;
        }
      }
    }

    /// <summary>
    /// The buffer is pinned by fixed so the native read can fill it through ptr; the pointer is
    /// only valid inside that block.
    /// </summary>
    public override bool Read(ProbeSymbol symbol, out SymbolUpdate symbolUpdate)
    {
      if (_communicationAllowed)
      {
        uint memoryAddress = symbol.MemoryAddress;
        int numOfBytes = symbol.SizeInBytes2;
        byte[] buffer = new byte[numOfBytes];
        unsafe
        {
          fixed (byte* source = buffer)
          {
            IntPtr ptr = (IntPtr) source;
            // A stored driver error is thrown before anything else, so an error from an earlier
            // call is reported at this point.
            ThrowPendingDriverError();
            // A nonzero error state from the wrapper makes the read fail quietly, with no counters
            // touched.
            if (JlinkAPI.HasErrorCommand() != 0)
            {
              symbolUpdate = null;
              return false;
            }
            // A null command means the DLL function is not available; the read then returns false.
            if (JlinkAPI.ReadMemCommand != null)
            {
              //Analytics
              NumBytesSent += numOfBytes;
              NumSymbolsSent++;
              //=========
              TX_Count++;
              int lastError = JlinkAPI.ReadMemCommand(memoryAddress, numOfBytes, ptr);
              // Only a zero result counts as success here, whereas Write accepts any non-negative
              // result.
              if (lastError == 0)
              {
                //analytics
                NumBytesReceived += numOfBytes;
                RX_Count++;
                //=========

                symbolUpdate =
                  CommunicationCommon.CreateSymbolUpdate(symbol,
                    buffer, 0); //0 zero timestamp, because is real time update

                return true;
              }
            }
          }

         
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
    /// The byte count sent is the length of WritableValue, not SizeInBytes2.
    /// </summary>
    public override unsafe bool Write(ProbeSymbol symbol)
    {
      if (_communicationAllowed)
      {
        // get the symbol's whole value
        byte[] buffer = symbol.WritableValue;

        // get the memory address
        uint address = symbol.MemoryAddress;

        // the value comes least significant byte first; a big-endian target stores it in the inverse order
        if (EndianMode == EndiannessMode.BigEndian)
        {
          Array.Reverse(buffer, 0, buffer.Length);
        }

        fixed (byte* source = buffer)
        {
          IntPtr ptr = (IntPtr) source;
          ThrowPendingDriverError();
          if (JlinkAPI.HasErrorCommand() != 0)
          {
            return false;
          }
          if (JlinkAPI.WriteMemCommand != null)
          {
            TX_Count++;
            int lastError = JlinkAPI.WriteMemCommand(address, buffer.Length, ptr);
            if (lastError >= 0)
            {
              //analytics
              RX_Count++;
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Loads the DLL from DllFilePath; a load failure throws with the title and message that
    /// SetDllPath returned.
    /// </summary>
    public override bool OpenTarget(out CommCapabilities capabilities)
    {
      bool result = false;// True means that the function was found and we can call it.
      capabilities = new CommCapabilities(Settings.GetSettingsType());
      string errMsg;
      string errTitle;

      if (JlinkAPI.SetDllPath(DllFilePath, out errMsg, out errTitle))
      {
        // Clears the wrapper error state and any stored driver error so nothing from a previous
        // session is thrown after reopening.
        JlinkAPI.ClrErrorCommand();
        _driverError = null;
        // The callback delegates are stored on JlinkAPI and passed to the open call from those
        // properties.
        JlinkAPI.OpenExJLinkErrFnctCommand = JLinkErrHandler;
        JlinkAPI.OpenExJLinkLogFncCommand = JLinkLogHandler;

        //register log handlers
        IntPtr lastErr = JlinkAPI.OpenExJLinkCommand(JlinkAPI.OpenExJLinkLogFncCommand, JlinkAPI.OpenExJLinkErrFnctCommand);
        // A zero pointer means the open succeeded; any other value returns false without throwing
        // and leaves communication disabled.
        if (lastErr == IntPtr.Zero)
        {
          // With a null SelectedDevice the command becomes "Device=" with no name.
          JlinkAPI.ExecCommand("Device=" + SelectedDevice, IntPtr.Zero, 0);

          // Sends the numeric interface code for each JLinkType; a type with no case here sends no
          // selection at all.
          switch (JLinkType)
          {
            case JLinkType.JTAG:
              JlinkAPI.SelectJLinkCommand(0);
              break;
            case JLinkType.SWD:
              JlinkAPI.SelectJLinkCommand(1);
              break;
            case JLinkType.FINE:
              JlinkAPI.SelectJLinkCommand(3);
              break;
            case JLinkType.ICSP:
              JlinkAPI.SelectJLinkCommand(4);
              break;
            case JLinkType.SPI:
              JlinkAPI.SelectJLinkCommand(5);
              break;
            case JLinkType.C2:
              JlinkAPI.SelectJLinkCommand(6);
              break;
          }
          JlinkAPI.SetSpeedCommand(JLinkSpeed);
          JlinkAPI.SetEndianMode(EndianMode);
          _communicationAllowed = true;
          result = true;
        }
      }
      else
      {
        ThrowErrorMessage(errTitle, errMsg);
        result = false;
      }


      return result;
    }

    /// <summary>
    /// Only responses 0 and 1 change the gate; any other response, or a missing command, returns
    /// false and leaves _communicationAllowed as it was.
    /// </summary>
    public override bool IsTargetOpened()
    {
      if (JlinkAPI.IsJLinkOpenedCommand != null)
      {
        char response = JlinkAPI.IsJLinkOpenedCommand();
        if (response == 0)
        {
          _communicationAllowed = false;
          return false;
        }
        if (response == 1)
        {
          _communicationAllowed = true;
          return true;
        }
      }
      return false;
    }

    public override bool CloseTarget()
    {
      _communicationAllowed = false;
      if (JlinkAPI.CloseJLinkCommand != null)
      {
        //workaround to prevent delays
        JlinkAPI.IsJLinkOpenedCommand = null;
        JlinkAPI.CloseJLinkCommand();
        //make some delay to allow error or log message to be catch.
        Thread.Sleep(50);

        // Detach and then Dispose end the wrapper's life; InitTarget must create a new one before
        // the next open.
        JlinkAPI.Detach();
        JlinkAPI.Dispose();

        return true;
      }
      return false;
    }

    public override void ResetTarget()
    {
    }

    #endregion

    #region VALIDATE THE RESPONSE

    /// <summary>
    /// Only log lines containing "found" (any case) reach the status bar; Replace removes only the
    /// capitalised "Found", so "Found X" is shown as " X".
    /// </summary>
    private void JLinkLogHandler(IntPtr log_msg)
    {
      var message = Jlink_API.ExtensionMethods.ToStr(log_msg);
      if (message.ToLower().Contains("found"))
      {
        var item_msg = message.Replace("Found", string.Empty);
        SetStatusBarMessage(AppSettings.MessagePosition.RIGHT_SIDE, item_msg, false);
      }
    }

    /// <summary>
    /// A driver error is kept here and thrown as a ProbeCommunicationException by the next Read or
    /// Write, since an exception must not cross the driver's native frames.
    /// </summary>
    private void JLinkErrHandler(IntPtr err_msg)
    {
      _driverError = Jlink_API.ExtensionMethods.ToStr(err_msg);
    }

    /// <summary>
    /// The field is copied to a local once, so the check, the clearing and the throw all use the
    /// same message; clearing it first means each error is thrown only once.
    /// </summary>
    private void ThrowPendingDriverError()
    {
      var err_value = _driverError;
      if (err_value != null)
      {
        _driverError = null;
        ThrowErrorMessage("JLink Driver Error", err_value);
      }
    }

    /// <summary>
    /// Always throws, tagged as a J-Link interface error, so code that calls this does not continue
    /// normally.
    /// </summary>
    private void ThrowErrorMessage(string title, string message)
    {
      throw new ProbeCommunicationException
      {
        InterfaceType = Infrastructure.Model.Definitions.InterfaceType.JLINK,
        ExceptionErrorHint = title,
        ExceptionMessage = message
      };
    }

    #endregion

    #region HELPERS

    // extract 4 bytes from buffer and make a timestamp
    private static int ExtractTimeStampFromBuffer(byte[] buffer, int index)
    {
      // Copies the four bytes starting at index and reads them as an int in the host's byte order;
      // an index closer than four bytes to the end of the buffer makes BlockCopy throw.
      byte[] timeStamp = new byte[4];
      Buffer.BlockCopy(buffer, index, timeStamp, 0, 4);
      return BitConverter.ToInt32(timeStamp, 0);
    }
    #endregion
  }
}
