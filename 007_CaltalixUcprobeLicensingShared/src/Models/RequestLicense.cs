using System;
using Caltalix.Ucprobe.Licensing.Shared.Data;

namespace Caltalix.Ucprobe.Licensing.Shared.Models {
#if !MONO
    [System.Serializable]
#else
    [Serializable]
#endif
    public class RequestLicense {
        public string PublicKey { get; set; }
        public string LicenseKey { get; set; }
    }
}
