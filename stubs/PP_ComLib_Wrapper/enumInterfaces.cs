// Stand-in for PP_ComLib_Wrapper.enumInterfaces of the PSoC Programmer COM wrapper.
namespace PP_ComLib_Wrapper
{
    /// <summary>
    /// Programming and debug protocols of the PSoC programmers.
    /// </summary>
    public enum enumInterfaces
    {
        JTAG,
        ISSP,
        I2C,
        SWD,
        SPI,
        SWD_SWV
    }
}
