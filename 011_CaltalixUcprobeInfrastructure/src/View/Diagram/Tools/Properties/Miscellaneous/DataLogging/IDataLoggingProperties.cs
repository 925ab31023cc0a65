namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.DataLogging.Common;

    /// <summary>
    /// The properties a data logger shows in its properties panel.
    /// </summary>
    public interface IDataLoggingProperties
    {
        DataLoggingManager DataLogging { get; set; }
    }
}
