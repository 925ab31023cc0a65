namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Interfaces
{
    /// <summary>
    /// Marks a dispatcher that carries requests for its part of the program; no caller reaches a
    /// dispatcher through this type, so it declares no members.
    /// </summary>
    public interface IDispatcher
    {
    }
}
