/*
 * Declares a terminal window's display switches, font sizes, history, icons and theme, with
 * separate command and trace members where a pair exists.
 */
namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The properties a terminal window shows in its properties panel.
    /// </summary>
    public interface ITerminalWindowProperties
    {
        bool DisplayCmd { get; set; }
        bool DisplayStatusBar { get; set; }
        bool DisplayTrace { get; set; }
        int FontSizeCmd { get; set; }
        int FontSizeTrace { get; set; }
        /// <summary>
        /// A mutable List, so a holder can change the history in place without a setter call.
        /// </summary>
        List<string> History { get; set; }
        IEnumerable<Object> IconsLogicCmd { get; set; }
        IEnumerable<Object> IconsLogicTrace { get; set; }
        string Theme { get; set; }
    }
}
