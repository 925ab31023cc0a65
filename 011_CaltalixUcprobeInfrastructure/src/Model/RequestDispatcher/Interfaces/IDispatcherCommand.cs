/*
 * Command contract that stores and returns an invoker identifier string.
 */
namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Interfaces
{
    public interface IDispatcherCommand
    {
        string GetInvokerId();
        void SetInvokerId(string value);
    }
}
