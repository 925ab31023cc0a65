using System;
using System.Runtime.InteropServices;

namespace Caltalix.Ucprobe.Common.Target.USB.Library {
    /// <summary>
    /// Finds attached devices by their device interface GUID through the Windows SetupAPI.
    /// </summary>
    public class DeviceManagement {
        private const int DIGCF_PRESENT = 0x02;
        private const int DIGCF_DEVICEINTERFACE = 0x10;

        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVICE_INTERFACE_DATA {
            internal int cbSize;
            internal Guid InterfaceClassGuid;
            internal int Flags;
            internal IntPtr Reserved;
        }

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevs(ref Guid classGuid, IntPtr enumerator, IntPtr hwndParent, int flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInterfaces(IntPtr deviceInfoSet, IntPtr deviceInfoData, ref Guid interfaceClassGuid, int memberIndex, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "SetupDiGetDeviceInterfaceDetailW")]
        private static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr deviceInfoSet, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, IntPtr deviceInterfaceDetailData, int deviceInterfaceDetailDataSize, ref int requiredSize, IntPtr deviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        /// <summary>
        /// Looks for a present device that exposes the interface GUID. On success the path name
        /// of the first such device is written to devicePathName and true is returned.
        /// </summary>
        public bool FindDeviceFromGuid(Guid myGuid, ref string devicePathName) {
            IntPtr deviceInfoSet = SetupDiGetClassDevs(ref myGuid, IntPtr.Zero, IntPtr.Zero, DIGCF_PRESENT | DIGCF_DEVICEINTERFACE);
            if (deviceInfoSet == new IntPtr(-1)) {
                return false;
            }

            try {
                SP_DEVICE_INTERFACE_DATA interfaceData = new SP_DEVICE_INTERFACE_DATA();
                interfaceData.cbSize = Marshal.SizeOf(interfaceData);

                if (!SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref myGuid, 0, ref interfaceData)) {
                    return false;
                }

                // The first call only reports the size of the detail structure.
                int bufferSize = 0;
                SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref interfaceData, IntPtr.Zero, 0, ref bufferSize, IntPtr.Zero);
                if (bufferSize == 0) {
                    return false;
                }

                IntPtr detailBuffer = Marshal.AllocHGlobal(bufferSize);
                try {
                    // cbSize of SP_DEVICE_INTERFACE_DETAIL_DATA_W: 8 on 64-bit, 6 on 32-bit.
                    Marshal.WriteInt32(detailBuffer, IntPtr.Size == 8 ? 8 : 6);
                    if (!SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref interfaceData, detailBuffer, bufferSize, ref bufferSize, IntPtr.Zero)) {
                        return false;
                    }

                    // The path name follows the 4-byte cbSize field.
                    devicePathName = Marshal.PtrToStringUni(IntPtr.Add(detailBuffer, 4));
                    return true;
                } finally {
                    Marshal.FreeHGlobal(detailBuffer);
                }
            } finally {
                SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }
        }
    }
}
