// Stand-in for PP_ComLib_Wrapper.PP_ComLib_WrapperClass, the .NET wrapper of the PSoC Programmer
// COM server. The COM server is not available here, so connecting throws and every call fails
// with E_FAIL and an error text, as the wrapper does when no programmer library is installed.
using System.Runtime.InteropServices;

namespace PP_ComLib_Wrapper
{
    public class PP_ComLib_WrapperClass
    {
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);
        private const string NotAvailable = "The PSoC Programmer COM library is not available.";

        private string lastError = string.Empty;

        /// <summary>
        /// Connects to the latest installed PSoC Programmer COM server.
        /// </summary>
        public void w_ConnectToLatest()
        {
            lastError = NotAvailable;
            throw new COMException(NotAvailable, REGDB_E_CLASSNOTREG);
        }

        public string w_GetLastError()
        {
            return lastError;
        }

        public int GetPorts(out string[] portNames, out string strError)
        {
            portNames = new string[0];
            return Fail(out strError);
        }

        public int OpenPort(string portName, out string strError)
        {
            return Fail(out strError);
        }

        public int ClosePort(out string strError)
        {
            return Fail(out strError);
        }

        public int IsPortOpen(out int status, out string strError)
        {
            status = 0;
            return Fail(out strError);
        }

        public int SetPowerVoltage(string voltage, ref string strError)
        {
            return Fail(out strError);
        }

        public int PowerOn(ref string strError)
        {
            return Fail(out strError);
        }

        public int PowerOff(ref string strError)
        {
            return Fail(out strError);
        }

        public int SetProtocol(enumInterfaces protocol, ref string strError)
        {
            return Fail(out strError);
        }

        public int SetProtocolClock(enumFrequencies clock, ref string strError)
        {
            return Fail(out strError);
        }

        public int SetProtocolConnector(int connector, ref string strError)
        {
            return Fail(out strError);
        }

        public int JTAG_EnumerateDevices(ref string[] devices, ref string strError)
        {
            devices = new string[0];
            return Fail(out strError);
        }

        /// <summary>
        /// Sends a raw SWD packet and returns the programmer's response bytes.
        /// </summary>
        public int swdiow_raw(byte[] data, out byte[] response)
        {
            response = new byte[0];
            return Fail(out lastError);
        }

        /// <summary>
        /// Writes one 32-bit word at a target address over SWD.
        /// </summary>
        public int swdiow(int address, int data)
        {
            return Fail(out lastError);
        }

        /// <summary>
        /// Reads one 32-bit word from a target address over SWD.
        /// </summary>
        public int swdior(int address, ref int data)
        {
            return Fail(out lastError);
        }

        private int Fail(out string strError)
        {
            lastError = NotAvailable;
            strError = NotAvailable;
            return E_FAIL;
        }
    }
}
