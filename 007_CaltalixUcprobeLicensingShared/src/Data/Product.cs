/*
 * Serializable product record with name, display text, URL path fragment, logo, description,
 * edition number, decimal price and an optional short PeriodLength.
 */
using System;

namespace Caltalix.Ucprobe.Licensing.Shared.Data
{
    [Serializable]
    public class Product
    {

        public int Id { get; set; }
        public Nullable<short> PeriodLength { get; set; }
        public string Name { get; set; }
        public string Display { get; set; }
        public string PartialUrlPathName { get; set; }
        public string Logo { get; set; }
        public string Description { get; set; }
        public int Edition { get; set; }
        public decimal Price { get; set; }
    }
}
