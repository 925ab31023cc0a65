/*
 * Extends the diagram control so every item it displays uses this program's own node, connector
 * and group view classes. Node views are linked back to their CustomDiagramNode item, newly drawn
 * connectors and groups are created as custom model objects, and all items share one selector
 * instance.
 */
using System;
using Syncfusion.UI.Xaml.Diagram;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram
{
    public class Diagram : SfDiagram
    {
        #region members

        public bool ViewLoaded { get; set; }
        /// <summary>
        /// Every item gets this same Selector instance, so selector settings made here apply to the
        /// whole diagram.
        /// </summary>
        public Selector SFSelector = new Selector();

        #endregion


        #region methods

        /// <summary>
        /// Create custom diagram node view
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override Node GetNodeForItemOverride(object item)
        {
            var nodeView = new NodeView();
            // A CustomDiagramNode item is given a reference to its new view so the model can reach
            // its on-screen node. Other items simply get a bare NodeView.
            if (item is CustomDiagramNode)
            {
                ((CustomDiagramNode)item).NodeView = nodeView;
            }
            return nodeView;
        }

        /// <summary>
        /// Create custom diagram connector view
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override Connector GetConnectorForItemOverride(object item)
        {
            return new ConnectorView();
        }

        /// <summary>
        /// Create custom diagram group view
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override Group GetGroupForItemOverride(object item)
        {
            return new GroupView();
        }

        /// <summary>
        /// The requested type is ignored, and a CustomDiagramConnector is always created.
        /// </summary>
        protected override object GetNewConnector(Type desiredType)
        {
            return new CustomDiagramConnector();
        }

        protected override object GetNewGroup(Type desiredType)
        {
            return new CustomDiagramGroup();
        }
        protected override Selector GetSelectorForItemOverride(object item)
        {
            return this.SFSelector;
        }

        #endregion
    }
}
