/*
 * Carries optional identifiers of related records, one field per kind. Strings hold the computer
 * and invoice ids, and nullable ints hold the rest.
 */
namespace Caltalix.Ucprobe.Licensing.Shared.Models {
    public class DbReference {
        public string IdComputer;
        public int? IdCustomer;
        public int? IdError;
        public int? IdFeature;
        public int? IdInvoiceLine;
        public string IdInvoice;
        public int? IdLicense;
        public int? IdNotificationRule;
        public int? IdProductFeature;

        public int? IdProduct;
        public int? IdUser;
    }
}
