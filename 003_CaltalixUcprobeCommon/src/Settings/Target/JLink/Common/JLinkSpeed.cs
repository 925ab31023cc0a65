namespace Caltalix.Ucprobe.Common.Settings.Target.JLink.Common
{
    using System.Globalization;

    /// <summary>
    /// Holds the Jlink speed
    /// </summary>
    public class JLinkSpeed 
    {
        /// <summary>
        /// Gets the speed label.
        /// </summary>
        public string Label
        {
            get
            {
                // The values 0 and 65535 are checked before numeric formatting, so they never
                // appear as kHz figures.
                if (this.Value == SeggerJLinkSettings.JLINKARM_SPEED_AUTO)
                {
                    return "Auto";
                }
                else if (this.Value == SeggerJLinkSettings.JLINKARM_SPEED_ADAPTIVE)
                {
                    return "Adaptive";
                }
                else
                {
                    // With "N0" and the invariant culture, 12000 becomes "12,000 kHz" on every
                    // machine. Negative values are formatted the same way.
                    return this.Value.ToString("N0", CultureInfo.InvariantCulture) +
                        " kHz";
                }
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public int Value { get; set; }
    }
}
