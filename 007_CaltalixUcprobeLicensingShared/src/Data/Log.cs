/*
 * Serializable log entry with a date, description and source, an IdIp string, and an optional user
 * id and numeric code.
 */
using System;

namespace Caltalix.Ucprobe.Licensing.Shared.Data
{
    [Serializable]
    public class Log
    {
        public int Id { get; set; }
        public string IdIp { get; set; }
        public Nullable<int> IdUser { get; set; }
        public System.DateTime Date { get; set; }
        public string Description { get; set; }
        public string Source { get; set; }
        public Nullable<int> Code { get; set; }
    }
}
