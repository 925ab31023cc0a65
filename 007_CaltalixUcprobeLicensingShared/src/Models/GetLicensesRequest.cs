using System;
using Caltalix.Ucprobe.Licensing.Shared.Data;

namespace Caltalix.Ucprobe.Licensing.Shared.Models {
#if !MONO
    [System.Serializable]
#else
    [Serializable]
#endif
    public class GetLicensesRequest {
        public string OrderId { get; set; }
        public string PublicKey { get; set; }
    }
}
