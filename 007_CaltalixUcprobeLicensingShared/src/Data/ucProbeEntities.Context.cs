using System.Data.Entity;

namespace Caltalix.Ucprobe.Licensing.Shared.Data
{
    /// <summary>
    /// The Entity Framework 6 data context of the licensing database.
    /// </summary>
    public class ucProbeEntities : DbContext
    {
        public ucProbeEntities(string connectionString)
            : base(connectionString)
        { }

        public virtual DbSet<User> Users { get; set; }
    }
}
