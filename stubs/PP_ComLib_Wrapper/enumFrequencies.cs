// Stand-in for PP_ComLib_Wrapper.enumFrequencies of the PSoC Programmer COM wrapper.
namespace PP_ComLib_Wrapper
{
    /// <summary>
    /// Protocol clock rates; each value is the rate in kHz, as the names say.
    /// </summary>
    public enum enumFrequencies
    {
        kHz_FREQUENCY_100k = 100,
        kHz_FREQUENCY_400k = 400,
        kHz_FREQUENCY_1M = 1000,
        kHz_FREQUENCY_3M = 3000,
        kHz_FREQUENCY_6M = 6000,
        kHz_FREQUENCY_8M = 8000,
        kHz_FREQUENCY_12M = 12000,
        kHz_FREQUENCY_24M = 24000,
        kHz_FREQUENCY_48M = 48000
    }
}
