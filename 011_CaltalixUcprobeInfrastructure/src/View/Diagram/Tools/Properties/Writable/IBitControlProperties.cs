namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Writable
{

    /// <summary>
    /// The properties a bit control shows in its properties panel.
    /// </summary>
    public interface IBitControlProperties
    {
        void ApplyChanges(bool clone = true, bool updateSize = true);
        int DecimalValue { get; set; }
        bool[] DisabledBits { get; set; }
        string HexValue { get; set; }
        bool IsSigned { get; set; }
        long MaxValue { get; set; }
        long MinValue { get; set; }
        bool ShowDecDisplay { get; set; }
        bool ShowHexDisplay { get; set; }
        int SizeInBytes { get; set; }
    }
}
