using System;

namespace Caltalix.Ucprobe.Common.Settings {
    /// <summary>
    /// Values shared by the whole application: status bar positions, remembered folder types,
    /// the serial baud rates and the hardware acceleration switch.
    /// </summary>
    public static class AppSettings {
        /// <summary>
        /// Shows a message in the given status bar position.
        /// </summary>
        public delegate void SetMessageDelegate(MessagePosition position, string message, bool isSelected);

        /// <summary>
        /// Status bar positions. The first eight are the positions the status bar shows; the
        /// others are names that callers use for the same positions.
        /// </summary>
        public enum MessagePosition {
            General_Message,
            Settings_Message,
            SpeedRate_Message,
            ConnectionStatus_Message,
            Optional_Message,
            Target_Image,
            Target_Details,
            Target_Status,

            LEFT = General_Message,
            Settings = Settings_Message,
            StatusBarRight = SpeedRate_Message,
            RIGHT_SIDE = ConnectionStatus_Message,
            SecondRight = ConnectionStatus_Message,
            Position_7 = ConnectionStatus_Message,
            CloudInterfaceOne = ConnectionStatus_Message,
            Position3 = Optional_Message,
            ThirdStatus = Target_Details,
            StatusBarDebugInterface = Target_Details,
            Left = Target_Status,
            ThirdLeft = Target_Status,
            FourthStatus = Target_Status,
            StatusBarHardware = Target_Status,
            EndPosition = Target_Status,
        }

        /// <summary>
        /// Folders remembered between dialogs. The first six are the ones saved with the general
        /// settings; the others are names that callers use for the same folders.
        /// </summary>
        public enum PathType {
            Default,
            OpenImages,
            OpenJLink,
            OpenSF,
            OpenWS,
            SaveWS,

            ResourceFiles = Default,
            LoggingDataSets = Default,
            Images = OpenImages,
            BitmapImagePath = OpenImages,
            APPLICATION_DATA_FOLDER = OpenSF,
            Workspace = OpenWS,
            SaveWorkspace = SaveWS,
        }

        /// <summary>
        /// Standard serial baud rates offered for RS-232.
        /// </summary>
        public static readonly int[] BaudRates = { 1200, 2400, 4800, 9600, 14400, 19200, 38400, 57600, 115200 };

        private static bool enableHardwareAcceleration = true;

        /// <summary>
        /// Raised with the new value when EnableHardwareAcceleration changes.
        /// </summary>
        public static event Action<bool> OnHardwareAccelerationChanged;

        public static bool EnableHardwareAcceleration {
            get {
                return enableHardwareAcceleration;
            }
            set {
                if (enableHardwareAcceleration != value) {
                    enableHardwareAcceleration = value;
                    OnHardwareAccelerationChanged?.Invoke(value);
                }
            }
        }
    }
}
