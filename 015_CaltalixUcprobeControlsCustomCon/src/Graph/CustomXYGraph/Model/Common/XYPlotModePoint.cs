/*
 * Holds an X and Y coordinate and records, for each axis, whether that coordinate was ever
 * assigned through its property, so an explicit 0 can be told apart from the untouched default.
 */
namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.Model.Common
{
    /// <summary>
    ///     Punto que representa el modo de graficación de un graph
    /// </summary>
    public class XYPlotModePoint
    {
        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        public XYPlotModePoint()
        {
            _x = 0;
            _y = 0;
            _xValueConfigured = false;
            _yValueConfigured = false;
        }

        #endregion

        #region Properties

        double _x;
        public bool X_ValueConfigured { get { return _xValueConfigured; } }
        bool _xValueConfigured;

        public bool Y_ValueConfigured { get { return _yValueConfigured; } }
        bool _yValueConfigured;

        double _y;
        public double X
        {
            get { return _x; }
            // Any assignment marks X as configured, even 0 or the same value. Nothing in this
            // class sets the flag back to false.
            set { _x = value; _xValueConfigured = true; }
        }

        public double Y
        {
            get { return _y; }
            set { _y = value; _yValueConfigured = true; }
        }
        #endregion
    }
}
