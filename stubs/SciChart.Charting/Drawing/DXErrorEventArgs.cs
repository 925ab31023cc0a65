// Stand-in for SciChart.Drawing.DirectX.Context.D3D10.DXErrorEventArgs.
using System;

namespace SciChart.Drawing.DirectX.Context.D3D10
{
    public class DXErrorEventArgs : EventArgs
    {
        public DXErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
