/*
 * Serializable invoice line keyed by an int Id that points to its invoice by string IdInvoice; it
 * holds product, quantity, discount data and decimal amounts, plus an Index and nullable IdNext
 * and IdPrev.
 */
using System;

namespace Caltalix.Ucprobe.Licensing.Shared.Data
{
    [Serializable]
    public class InvoiceLine
    {

        public int Id { get; set; }
        public Nullable<int> IdNext { get; set; }
        public Nullable<int> IdPrev { get; set; }
        public int Index { get; set; }
        public string IdInvoice { get; set; }
        public int IdProduct { get; set; }
        public int Quantity { get; set; }
        public bool HasDiscount { get; set; }
        public decimal Discount { get; set; }
        public decimal Subtotal { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal Total { get; set; }
    }
}
