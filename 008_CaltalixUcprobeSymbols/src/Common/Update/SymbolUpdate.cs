using System;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Symbols.Common.Update
{
    /// <summary>
    /// Read/Write value of a Symbol.
    /// </summary>
    public class SymbolUpdate
    {
        byte[] output;

        /// <summary>
        /// Initializes a new instance of the SymbolUpdate class.
        /// </summary>
        public SymbolUpdate()
        {
            // Starting with an empty array means GetOutput never returns null before SetOutput has
            // been called.
            this.output = new byte[0]; 
        }

        /// <summary>
        /// Gets or sets a value that indicates the symbol to update.
        /// </summary>
        public ProbeSymbol Symbol { get; set; }

        /// <summary>
        /// Gets or sets a value that specifies the timestamp.
        /// </summary>
        public int TimeStamp { get; set; }

        /// <summary>
        /// Gets a value that indicates the new value for the symbol.
        /// </summary>
        /// <returns>Byte collection.</returns>
        public byte[] GetOutput()
        {
            // The internal array itself is returned, so a caller that changes its bytes changes
            // this update's stored value.
            return this.output;
        }

        /// <summary>
        /// Receives the return value from the server for a read operation.
        /// </summary>
        /// <param name="outputValue">Value to receive.</param>
        public void SetOutput(byte[] outputValue)
        {
            // The input is copied, so later changes to the caller's buffer do not reach this
            // record; a null input throws at the Length access and leaves the old output in place.
            this.output = new byte[outputValue.Length];
            Array.Copy(outputValue, 0, this.output, 0, outputValue.Length);
        }
    }
}
