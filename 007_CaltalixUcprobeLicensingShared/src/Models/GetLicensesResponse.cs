using System;
using Caltalix.Ucprobe.Licensing.Shared.Data;

namespace Caltalix.Ucprobe.Licensing.Shared.Models {
#if !MONO
    [System.Serializable]
#else
    [Serializable]
#endif
    public class GetLicensesResponse {
        public byte[] EncryptedAndCompressedLicenses { get; set; }
        public byte[] EncryptedSymKey { get; set; }
        public byte[] EncryptedIv { get; set; }
    }
}
