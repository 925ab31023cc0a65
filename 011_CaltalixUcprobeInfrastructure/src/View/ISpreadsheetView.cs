/*
 * Links a spreadsheet view to its view model through a settable reference.
 */
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Infrastructure.View
{
   public interface ISpreadsheetView
    {
       ViewModelBase ViewModelReference { get; set; }
    }
}
