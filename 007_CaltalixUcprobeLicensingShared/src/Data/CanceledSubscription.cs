namespace Caltalix.Ucprobe.Licensing.Shared.Data
{
    using System;
    
#if !MONO
    [System.Serializable]
#else
    [Serializable]
#endif
    public  class CanceledSubscription
    {
        public string Id { get; set; }
        public int CanceledBy { get; set; }
        public System.DateTime DateCanceled { get; set; }
    }
}
