/*
 * Licensed view contract: the license state from ILicenseableObject plus a settable view-model
 * reference.
 */
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Infrastructure.View
{
    public interface IView : ILicenseableObject
    {
        ViewModelBase ViewModelReference { get; set; }
    }
}
