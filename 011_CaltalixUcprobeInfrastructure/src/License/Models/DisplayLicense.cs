/*
 * Presents a shared License record as read-only display strings for a license list, looking up the
 * product name among the products saved to disk. The status, date, name and key properties read
 * the wrapped license on each get, so they reflect its current state. Missing dates give "N/A",
 * and failures fall back to "N/A" or "Unknown" instead of throwing.
 */
using System;
using System.Linq;
using Caltalix.Ucprobe.Licensing.Shared;
using Caltalix.Ucprobe.Licensing.Shared.Data;

namespace Caltalix.Ucprobe.Infrastructure.License.Models
{
    public class DisplayLicense
    {
        private readonly Licensing.Shared.Data.License license;
        public DisplayLicense(Licensing.Shared.Data.License license)
        {
            this.license = license;
           // Products is filled at construction from the saved-to-disk definitions, but its public
           // setter lets callers replace the list that Name searches.
           Products = Licensing.Shared.Definitions.ProductsSavedToDisk;
        }

        public int Id
        {
            get { return license.Id; }
        
        }

        public string Status
        {
            get
            {
               if(license.IsExpired)
                   return "Expired";
                return "Active";
            }
        }


        public Product[] Products { get; set; } 

        public string Name
        {
            get
            {

                // Takes the first product whose Id equals license.IdProduct; when nothing matches,
                // it breaks into an attached debugger and then returns N/A.
                Product product = Products.Where(x => license.IdProduct == x.Id).FirstOrDefault();

                if (product == null)
                {
                    if (System.Diagnostics.Debugger.IsAttached) { System.Diagnostics.Debugger.Break(); }
                    return "N/A";
                }
                return product.Name;
            }
        }

        


        public string IssueDate
        {
            get
            {
                if (license.DateFirstActivated==null)
                    return "N/A";
                return license.DateFirstActivated.Value.ToLocalTime().ToShortDateString();
            }
        }


            public string ExpirationDate
        {
            get
            {
                if (license.ExpirationDate == null)
                    return "N/A";

                return license.ExpirationDate.Value.ToLocalTime().ToShortDateString();
            }
        }

        public string DaysRemeining
        {
            get
            {
                if (license.ExpirationDate == null)
                    return "N/A";

                if (license.IsExpired)
                    return "0";

                try
                {
                // Expiration is compared with the current UTC time; Duration makes the span
                // positive and the int cast truncates, so 2.9 days left shows as "2".
                TimeSpan diff = license.ExpirationDate.Value - DateTime.Now.ToUniversalTime();
                diff = diff.Duration();

                return ((int) diff.TotalDays).ToString();
                }
                catch {
                    return "Unknown";
                }
                
            }
        }


        public string Deactivate
        {
            get
            {
              return "Deactivate";
            }
        }


        public string Key
        {
            get
            {
                try
                {
                    // Shows only the last four characters, so "ABCD-1234" becomes "**** - 1234"; a
                    // null key, or one shorter than four characters, throws and yields N/A.
                    return "**** - " + license.Key.Substring(license.Key.Length - 4);
                }
                catch
                {
                    return "N/A";
                }
            }
        }
  
    }
}
