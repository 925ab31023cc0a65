namespace Caltalix.Ucprobe.Infrastructure.View.Screen
{
    using System.Windows.Controls;
    using Caltalix.Ucprobe.Infrastructure.Model;
    using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;

    /// <summary>
    /// A part of an awareness screen: its kind, its view and the screen it belongs to.
    /// </summary>
    public interface IAwarenessScreenPart : IRunnableScreen, IKernelAwarenessScreenPart
    {
        Definitions.TCP_IP_Awareness_Part TcpIpAwarenessPart { get; }

        UserControl AwarenessView { get; set; }

        string AwarenessPartId { get; }

        bool IsEnabled { get; set; }

        IAwarenessScreen AwarenessModel { get; set; }

        void Init();

        UserControl GetView();

        void ExecuteAutoFit();

        void Reset();

        void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command);
    }
}
