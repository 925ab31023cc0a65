namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging
{
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging.Common;

    /// <summary>
    /// The properties a data logger shows in its properties panel.
    /// </summary>
    public interface IDataLoggingProperties
    {
        DataLoggingManager DataLogging { get; set; }
    }
}
