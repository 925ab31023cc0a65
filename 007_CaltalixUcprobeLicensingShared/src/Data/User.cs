using System;

namespace Caltalix.Ucprobe.Licensing.Shared.Data
{
    [Serializable]
    public class User
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public int UserType { get; set; }
        public bool IsAuthenticated { get; set; }
        public int LogInAttempts { get; set; }
        public System.DateTime DateCreated { get; set; }
        public Nullable<System.DateTime> DateAuthenticated { get; set; }
    }
}
