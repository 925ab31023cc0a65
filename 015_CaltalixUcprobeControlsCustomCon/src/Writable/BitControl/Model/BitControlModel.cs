/*
 * Restores a bit control's saved settings when its diagram is loaded. OnControlLoaded passes the
 * saved XML node to SetNodeProperties. That method sizes the view from the diagram node, reads the
 * innercontent/content/definitions attributes into the BitControlViewModel, and then calls
 * ApplyChanges so the view is rebuilt from those staged values. The attribute names read here must
 * match the ones BitControlViewModel.GetXMLStructure writes.
 */
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Symbols;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System;
using System.Xml.Linq;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Model
{
    using BitControl = Caltalix.Ucprobe.Controls.CustomControls.Writable.BitControl.Views.BitControl;

    public class BitControlModel : CustomControl
    {
        public int SizeInBytes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the object prefix.
        /// </summary>
        /// <returns></returns>
        public override string GetObjectPrefix()
        {
            return "BitControl";
        }

        /// <summary>
        /// Call this method of a Control to load more settings at the correct time in the load
        /// process of the diagram.
        /// </summary>
        /// <param name="node"></param>
        public override void OnControlLoaded(XElement node)
        {
            // A null node leaves the control as it was created, and no settings are read.
            if (node != null)
            {
                //The view is now loaded and can be altered
                SetNodeProperties(node, (BitControlViewModel)ControlViewModel);
            }
        }

        #region private

        /// <summary>
        /// Sets the node properties.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="viewModel">The bit control view model.</param>
        private void SetNodeProperties(XElement node, BitControlViewModel viewModel)
        {
            // Assumes ControlView is a BitControl and ControlModel is a BitControlModel; either
            // cast throws otherwise.
            BitControl control = (BitControl)viewModel.ControlView;
            // The height comes from the diagram node before the layout call. That call sizes the
            // control from the node's units and gives the enclosing NodeView the width and height
            // passed here.
            control.Height = ((BitControlModel)viewModel.ControlModel).GetNode().UnitHeight;
            viewModel.UpdateControlLayout(ref control, control.Width, control.Height);
            // If any of innercontent, content or definitions is missing, no attribute is applied
            // and ApplyChanges is not called.
            XElement innerContent = node.Element("innercontent");
            if (innerContent != null)
            {
                XElement innerContentContents = innerContent.Element("content");

                if (innerContentContents != null)
                {
                    XElement definitions = innerContentContents.Element("definitions");

                    if (definitions != null)
                    {

                        #region try
                        // Each attribute has its own try. A missing attribute (Attribute returns
                        // null, so Value throws) or an unparsable value leaves only that property
                        // at its previous value, and the others still load.
                        try
                        {
                            string attValue = definitions.Attribute("ValueDecimal").Value;
                            viewModel.DecimalValue = int.Parse(attValue);
                        }
                        catch { }
                        try
                        {
                            string attValue = definitions.Attribute("NumberOfBytes").Value;
                            viewModel.SizeInBytes = int.Parse(attValue);
                        }
                        catch { }
                        try
                        {
                            string attValue = definitions.Attribute("IsSigned").Value;
                            viewModel.IsSigned = bool.Parse(attValue);
                        }
                        catch { }
                        try
                        {
                            string attValue = definitions.Attribute("IsHexDisplayVisible").Value;
                            viewModel.ShowHexDisplay = bool.Parse(attValue);
                        }
                        catch { }
                        try
                        {
                            string attValue = definitions.Attribute("IsDecimalDisplayVisible").Value;
                            viewModel.ShowDecDisplay = bool.Parse(attValue);
                        }
                        catch { }
                        try
                        {
                            // The value is bools joined by '-', e.g. "True-False-True" gives
                            // {true, false, true}. The array is assigned before the loop, so a bad
                            // entry keeps the earlier parsed entries and leaves the later ones
                            // false.
                            string[] values = definitions.Attribute("DisabledBits").Value.Split('-');
                            viewModel.DisabledBits = new bool[values.Length];
                            for (int i = 0; i < values.Length; i++)
                            {
                                viewModel.DisabledBits[i] = bool.Parse(values[i]);
                            }
                        }
                        catch { }

                        #endregion

                        // With clone true, the view is copied if settings differ and unstaged
                        // limits get defaults. With incrementSize false, the node width is kept
                        // and the deferred layout update is skipped.
                        viewModel.ApplyChanges(true, false);
                    }
                }
            }
        } 
        #endregion
    }
}
