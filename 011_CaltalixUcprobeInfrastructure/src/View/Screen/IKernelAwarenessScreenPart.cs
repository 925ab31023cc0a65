namespace Caltalix.Ucprobe.Infrastructure.View.Screen
{
    using Caltalix.Ucprobe.Infrastructure.Model;

    /// <summary>
    /// A part (tasks, queues, semaphores...) of a kernel awareness screen.
    /// </summary>
    public interface IKernelAwarenessScreenPart
    {
        Definitions.KernelAwarenessPart KernelAwarenessPart { get; }

        void Delete();
    }
}
