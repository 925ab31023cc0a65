/*
 * Lifecycle contract with Start and Stop, plus a separate ShutDown step.
 */
namespace Caltalix.Ucprobe.Infrastructure.Model.Common.Interfaces
{
    public interface IRunnable
    {
        void Start();
        void Stop();
        void ShutDown();
    }
}
