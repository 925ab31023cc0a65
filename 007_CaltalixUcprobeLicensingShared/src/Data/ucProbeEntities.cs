/*
 * Adds a public constructor that passes a connection string to the ucProbeEntities base class.
 */
namespace Caltalix.Ucprobe.Licensing.Shared.Data
{
    public class UcProbeEntities : ucProbeEntities
    {
        public UcProbeEntities(string connectionString)
            : base(connectionString)
        { }
    }
}
