using System;
using Caltalix.Ucprobe.Licensing.Shared.Data;

namespace Caltalix.Ucprobe.Licensing.Shared.Models {
#if !MONO
    [System.Serializable]
#else
    [Serializable]
#endif
    public class ActivateLicenseRequest {
        /// <summary>
        /// The license key
        /// </summary>
        public string Key { get; set; }
        public string ClientPublicKey { get; set; }
        public Computer ComputerInfo { get; set; }
    }
}
