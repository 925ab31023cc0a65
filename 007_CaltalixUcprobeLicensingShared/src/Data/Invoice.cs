/*
 * Serializable invoice record keyed by a string Id that links a payment, a customer and an
 * optional user, with order date, free flag, optional discount, content, referrer and decimal
 * subtotal and total.
 */
using System;

namespace Caltalix.Ucprobe.Licensing.Shared.Data
{
    [Serializable]
    public class Invoice
    {

        public string Id { get; set; }
        public string IdPayment { get; set; }
        public int IdCustomer { get; set; }
        public Nullable<int> IdUser { get; set; }
        public string IdIp { get; set; }
        public string CreatedBy { get; set; }
        public System.DateTime OrderDate { get; set; }
        public bool IsFree { get; set; }
        public Nullable<decimal> DiscountAmount { get; set; }
        public string Content { get; set; }
        public string Referrer { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Total { get; set; }
    }
}
