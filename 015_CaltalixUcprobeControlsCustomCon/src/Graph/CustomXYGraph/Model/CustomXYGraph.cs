using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.Model
{
    /// <remarks>
    /// <para>
    /// Representa el modelo para la vista de un grafo 
    /// </para>
    /// </remarks>
    public sealed partial class CustomXYGraph : CustomControl
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomXYGraph()
        {
        }

        #endregion
    }
}
