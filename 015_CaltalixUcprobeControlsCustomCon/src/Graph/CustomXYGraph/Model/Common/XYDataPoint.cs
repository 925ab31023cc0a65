using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.Model.Common
{
    /// <summary>
    /// Definicion de un punto dentro del stream de datos
    /// </summary>
    public sealed class XYDataPoint : ViewModelBase
    {
        #region VM Properties

        /// <summary>
        /// Each setter raises PropertyChanged, so bound chart points redraw whenever a coordinate
        /// changes.
        /// </summary>
        double x;
        public double X
        {
            get { return x; }
            set { x = value; OnPropertyChanged("X"); }
        }

        double y;
        public double Y
        {
            get { return y; }
            set { y = value; OnPropertyChanged("Y"); }
        }        

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor de la clase 
        /// </summary>
        public XYDataPoint() { }
        #endregion
    }
}
