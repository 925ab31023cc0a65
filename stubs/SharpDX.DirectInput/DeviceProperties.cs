// Stand-in for SharpDX.DirectInput.DeviceProperties.
namespace SharpDX.DirectInput
{
    public class DeviceProperties
    {
        public int ProductId { get; set; }

        public int VendorId { get; set; }

        /// <summary>
        /// How many input events the device queues for GetBufferedData.
        /// </summary>
        public int BufferSize { get; set; }
    }
}
