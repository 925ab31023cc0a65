/*
 * Carries one channel's request settings: memory address, data type code, enable flag and trigger
 * level, all filled by one call.
 */
namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related
{
    public sealed class ChannelRequestData
    {
        public byte DataType { get; set; }
        public uint DataAddr { get; set; }
        public bool IsEnabled { get; set; }
        internal double TriggerLevel { get; set; }

        /// <summary>
        /// The memory address comes first here but is stored in DataAddr.
        /// </summary>
        internal void SetChannelData(uint memoryAddress, byte dataType, bool isEnabled, double triggerLevel)
        {
            DataType = dataType;
            DataAddr = memoryAddress;
            IsEnabled = isEnabled;
            TriggerLevel = triggerLevel;
        }
    }
}
