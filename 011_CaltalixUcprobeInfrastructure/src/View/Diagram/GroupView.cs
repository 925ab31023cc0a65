using System.Windows.Controls;
using Syncfusion.UI.Xaml.Diagram;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram
{
    /// <summary>
    /// Groups the multiple nodes, connectors and groups into a single unit.
    /// </summary>
    public class GroupView : Group
    {
        #region constructor
        /// <summary>
        /// Adds nothing to Group; it is the group type Diagram creates for every group item.
        /// </summary>
        public GroupView()
            : base()
        {
        }
        #endregion

    }
}
