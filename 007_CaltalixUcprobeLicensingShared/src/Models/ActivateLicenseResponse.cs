using System;
using Caltalix.Ucprobe.Licensing.Shared.Data;

namespace Caltalix.Ucprobe.Licensing.Shared.Models {
#if !MONO
    [System.Serializable]
#else
    [Serializable]
#endif
    public class ActivateLicenseResponse2 {
        public License License { get; set; }
        public string ErrorMsg { get; set; }
        public int[] Features { get; set; }
    }

#if !MONO
    [System.Serializable]
#else
    [Serializable]
#endif
    public class ActivateLicenseResponse {
        public License License { get; set; }
        public ActivateLicenseResult Result { get; set; }
        public int? ExtensionCount { get; set; }
    }
}
