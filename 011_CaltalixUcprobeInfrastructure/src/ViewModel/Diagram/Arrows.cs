/*
 * Holds one diagram arrow's settings as plain settable properties with no logic; unset strings
 * stay null, and flags and Angle stay false or zero.
 */
using System;

namespace Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram
{
    public class Arrows
    {
        public String Decorator { get; set; }
        /// <summary>
        /// Nothing ties these three cap flags to each other or to IsCap, so callers must keep them
        /// consistent.
        /// </summary>
        public bool Issourcecap { get; set; }
        public bool Istargetcap { get; set; }
        public bool Isbothcap { get; set; }

        public String LineData { get; set; }

        public bool IsCap { get; set; }

        public string HorizontalAlignment { get; set; }

        public int Angle { get; set; }

    }
}
