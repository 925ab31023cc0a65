namespace Caltalix.Ucprobe.Common.Settings.Target.JLink
{
    using System;
    using Caltalix.Ucprobe.Common.Settings.Target.JLink.API;

    /// <summary>Stores a supported device sent by the Jlink</summary>
    [System.Diagnostics.DebuggerDisplay("Name={Name}, Manufacturer={Manu}")]
    [CLSCompliant(false)]
    public class JLinkSupportedDevice
    {
        /// <summary>Manufacturer value holder</summary>
        private string _manu;
        /// <summary>Initializes a new instance of the <see cref="JLinkSupportedDevice" /> class</summary>
        public JLinkSupportedDevice()
        {
            this.FormattedCore = "TEST";
        }

        /// <summary> Initializes a new instance of the <see cref="JLinkSupportedDevice"/> class. </summary>
        /// <param name="deviceInfo">The device information structure.</param>
        public JLinkSupportedDevice(Jlink_API.JLINKARM_DEVICE_INFO deviceInfo)
        {
            // Every field is copied so the instance no longer depends on the device information
            // structure after construction.
            this.SizeOfStruct = deviceInfo.SizeOfStruct;
            this.Name = deviceInfo.sName;
            this.CoreId = deviceInfo.CoreId;
            this.FlashAddr = deviceInfo.FlashAddr;
            this.RAMAddr = deviceInfo.RAMAddr;
            this.EndianMode = deviceInfo.EndianMode;
            this.FlashSize = deviceInfo.FlashSize;
            this.RAMSize = deviceInfo.RAMSize;
            this.Manu = deviceInfo.sManu;
            // Arrays are reference types, so this instance shares the structure's flash area array
            // rather than holding its own copy. Entries whose SizeOfSector is 0 are unused banks.
            this.FlashArea = deviceInfo.aFlashArea;
            // The RAM area array is shared the same way. Unused banks have SizeOfSector 0.
            this.RAMArea = deviceInfo.aRAMArea;
            this.Core = deviceInfo.Core;
            // Must stay after the Core assignment above, since the label is derived from Core.
            // Later changes to Core do not refresh FormattedCore.
            this.FormattedCore = Jlink_API.GetCoreString(this.Core);
        }

        /// <summary>Size of this structure in bytes</summary>
        public uint SizeOfStruct { get; set; }
        /// <summary>Name of device</summary>
        public string Name { get; set; }
        /// <summary>Core Id hex of the device.</summary>
        public uint CoreId { get; set; }
        /// <summary> Start address if the main flash bank </summary>
        public uint FlashAddr { get; set; }
        /// <summary>Start address of the main RAM</summary>
        public uint RAMAddr { get; set; }
        /// <summary>Endian mode of the device</summary>
        public byte EndianMode { get; set; }
        /// <summary>Main flash size</summary>
        public uint FlashSize { get; set; }
        /// <summary>Main RAM size</summary>
        public uint RAMSize { get; set; }
        /// <summary>Set/Get the manufacturer of the device</summary>
        public string Manu 
        {
            get
            {
                // Jlink sends an "Unspecified" keyword instead of a generic manufacturer
                if("Unspecified".Equals(_manu))
                {
                    // The match is exact and case-sensitive, so other spellings pass through
                    // unchanged. A null value is not matched and is returned as null.
                    return "Generic";
                }
                return _manu;
            }
            set
            {
                // The raw value is stored as given. "Unspecified" is therefore kept internally and
                // mapped to "Generic" on every read.
                _manu = value;
            }
        }

        /// <summary>Additional Flash banks present on device. Unused memory banks have SizeOfSector = 0</summary>
        public Jlink_API.FLASH_AREA_INFO[] FlashArea { get; set; }
        /// <summary>Additional RAM banks present on device. Unused memory banks have SizeOfSector = 0</summary>
        public Jlink_API.RAM_AREA_INFO[] RAMArea { get; set; }
        /// <summary>Core Id int of the device</summary>
        public uint Core { get; set; }
        /// <summary>Core Id string of the device as given by the Jlink</summary>
        public string FormattedCore { get; set; }
    }
}
