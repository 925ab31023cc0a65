/*
 * Names the device-information items two ways: as the DeviceInfo enum and as integer constants.
 * Both map the same six items to the codes 0x01 to 0x06.
 */
namespace Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP.API
{
    /// <summary>
    /// CMSIS-DAP Information
    /// </summary>
    internal sealed class RDDI_DAP_CMSIS_Header_Definitions
    {
        #region Public enumerations

        /// <summary>
        /// Each member has the same number as its RDDI_CMSIS_DAP_ID_ constant. DeviceVendor is 5
        /// and DeviceName is 6 in both lists, so casting between them keeps the meaning.
        /// </summary>
        public enum DeviceInfo
        {
            Vendor = 0x01,
            Product = 0x02,
            SerialNumber = 0x03,
            FirmwareVersion = 0x04,
            DeviceVendor = 0x05,
            DeviceName = 0x06,
        }

        #endregion

        #region RDDI vendor-defined identifiers

        internal const int RDDI_CMSIS_DAP_ID_VENDOR = 0x01;
        internal const int RDDI_CMSIS_DAP_ID_PRODUCT = 0x02;
        internal const int RDDI_CMSIS_DAP_ID_SER_NUM = 0x03;
        internal const int RDDI_CMSIS_DAP_ID_FW_VER = 0x04;
        internal const int RDDI_CMSIS_DAP_ID_DEVICE_VENDOR = 0x05;
        internal const int RDDI_CMSIS_DAP_ID_DEVICE_NAME = 0x06;

        #endregion
    }
}
