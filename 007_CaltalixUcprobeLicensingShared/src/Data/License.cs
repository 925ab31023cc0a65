/*
 * Serializable license record that ties a product, an invoice line and a computer (by string id)
 * to a key. It carries active, auto-recurring and expired flags, an activation count, an Index,
 * nullable IdNext and IdPrev, and nullable recurrence, expiration and activation dates.
 */
using System;

namespace Caltalix.Ucprobe.Licensing.Shared.Data
{
    [Serializable]
    public class License
    {

        public int Id { get; set; }
        public Nullable<int> IdNext { get; set; }
        public Nullable<int> IdPrev { get; set; }
        public int IdProduct { get; set; }
        public int IdInvoiceLine { get; set; }
        public string IdComputer { get; set; }
        public int Index { get; set; }
        public bool IsActive { get; set; }
        public bool IsAutoRecuring { get; set; }
        public Nullable<short> Recurrence { get; set; }
        public Nullable<System.DateTime> ExpirationDate { get; set; }
        public Nullable<System.DateTime> DateFirstActivated { get; set; }
        public Nullable<System.DateTime> DateActivated { get; set; }
        public string Key { get; set; }
        public bool IsExpired { get; set; }
        public int ActivationCount { get; set; }
    }
}
