namespace Caltalix.Ucprobe.Infrastructure.Model
{
    using System.Collections.Generic;
    using System.Windows.Media;

    /// <summary>
    /// The font families the font pickers and controls offer.
    /// </summary>
    public class RegisteredFonts : List<FontFamily>
    {
    }
}
