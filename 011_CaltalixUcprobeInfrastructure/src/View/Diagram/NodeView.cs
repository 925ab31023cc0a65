using Syncfusion.UI.Xaml.Diagram;
using System.Windows.Data;
using System.Windows;
using System.Windows.Input;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram
{
    /// <summary>
    /// Represents the node in a Diagram control that displays custom content. 
    /// </summary>
    public class NodeView : Node
    {
        #region constructor

        /// <summary>
        /// Creates the node and binds its visibility to the data item.
        /// </summary>
        public NodeView()
        {
            // Binds the Visibility path of the node's DataContext both ways, so hiding the node
            // also writes back to that source.
            this.SetBinding(Node.VisibilityProperty, new Binding("Visibility") { Mode = BindingMode.TwoWay });            
        }
        #endregion

        #region functions
        /// <summary>
        /// Each call adds one more handler, and Stop removes only one, so pair every Start with one
        /// Stop.
        /// </summary>
        public void Start()
        {
            MouseMove += new MouseEventHandler(Result_MouseMove);
        }

        public void Stop()
        {
            // A new delegate on the same method and instance compares equal, so this removes a
            // handler added by Start.
            MouseMove -= new MouseEventHandler(Result_MouseMove);
        }

        /// <summary>
        /// While started, resets the cursor to Arrow on every move, overriding any cursor set
        /// elsewhere on the node.
        /// </summary>
        private void Result_MouseMove(object sender, MouseEventArgs e)
        {
            NodeView nodeViewTmp;
            if ((nodeViewTmp = sender as NodeView) != null)
            {
                nodeViewTmp.Cursor = Cursors.Arrow;
            }
        }
        #endregion
    }
}
