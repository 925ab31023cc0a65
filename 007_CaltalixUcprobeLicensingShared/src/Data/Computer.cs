/*
 * Serializable record of one machine: a string Id, IdIp and IpLan, Windows version, time zone,
 * name and culture, an internet flag, two DateTime stamps, and a support contact's name and email.
 */
using System;

namespace Caltalix.Ucprobe.Licensing.Shared.Data
{
    [Serializable]
    public class Computer
    {

        public string Id { get; set; }
        public string IdIp { get; set; }
        public string IpLan { get; set; }
        public string WindowsVersion { get; set; }
        public string TimeZone { get; set; }
        public string ComputerName { get; set; }
        public string Culture { get; set; }
        public bool HasInternet { get; set; }
        public System.DateTime DateComputer { get; set; }
        public System.DateTime DateCreated { get; set; }
        public string SupportEmail { get; set; }
        public string SupportName { get; set; }
    }
}
