using Caltalix.Ucprobe.Licensing.Shared.Util;
using System;

namespace Caltalix.Ucprobe.Licensing.Shared.Data {
    using System;
#if !MONO

    [System.Serializable]
#else
    [Serializable]
#endif
    public class ActivationNotificationRule
    {
        public int Id { get; set; }
        public string IdInvoice { get; set; }
        public Nullable<int> IdUser { get; set; }
        public bool NotifyOnActivate { get; set; }
        public bool NotifyOnDeactivate { get; set; }
        public string Email { get; set; }
        public System.DateTime DateCreated { get; set; }
    }
}
