namespace Caltalix.Ucprobe.Infrastructure.View.Screen
{
    using Caltalix.Ucprobe.Common.Settings.Application;

    /// <summary>
    /// A screen that starts reading from the target when the application runs and stops with it.
    /// </summary>
    public interface IRunnableScreen
    {
        void Start(CommunicationSettings settings, bool newOS_NetCode);

        void Stop();
    }
}
