/*
 * Serializable report of an exception: message and stack trace, the same for the inner exception,
 * communication type, several symbol-file strings, OS platform and version, culture, .NET version,
 * probe version and edition, computer name, MAC address and date. Every field except Id and Date
 * is a string.
 */
using System;

namespace Caltalix.Ucprobe.Licensing.Shared.Data
{
    [Serializable]
    public class UnhandledException
    {
        public int Id { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public string InnerExceptionMsg { get; set; }
        public string InnerExceptionStackTrace { get; set; }
        public string CommunicationType { get; set; }
        public string SymbolFile { get; set; }
        public string OsPlataform { get; set; }
        public string OsMajorVersion { get; set; }
        public string OsMinorVersion { get; set; }
        public string Culture { get; set; }
        public string DotNetVersion { get; set; }
        public string SymbolFileElf { get; set; }
        public string SymbolFileCdf { get; set; }
        public string SymbolFileCust { get; set; }
        public string SymbolFileOther { get; set; }
        public string ProbeVersion { get; set; }
        public string ProbeEdition { get; set; }
        public string ComputerName { get; set; }
        public string MacAddress { get; set; }
        public System.DateTime Date { get; set; }
    }
}
