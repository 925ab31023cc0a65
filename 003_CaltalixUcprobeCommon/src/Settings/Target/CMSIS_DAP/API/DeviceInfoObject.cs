/*
 * A plain holder of six settable strings, one per device-information item. It has no logic, so any
 * property may stay null.
 */
namespace Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP.API
{
    public class DeviceInfoObject
    {
        #region Properties

        public string Vendor { get; set; }
        public string Product { get; set; }
        public string SerialNumber { get; set; }
        public string FirmwareVersion { get; set; }
        public string DeviceName { get; set; }
        public string DeviceVendor { get; set; }

        #endregion
    }
}
