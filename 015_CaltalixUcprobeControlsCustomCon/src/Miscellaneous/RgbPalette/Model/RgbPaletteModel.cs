/*
 * Model for the RGB palette control. It supplies the name prefix and, when a saved control is
 * loaded, sets the view height from the diagram node. It then restores the saved color into the
 * view model from the definitions element that RgbPaletteViewModel.GetXMLStructure writes, found
 * under innercontent and content.
 */
using System;
using System.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.RgbPalette.View;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.RgbPalette.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using System.Xml.Linq;
using System.Windows.Media;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Infrastructure.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.RgbPalette.Model
{
    public class RgbPaletteModel : CustomControl
    {
        /// <summary>
        /// Obtains the prefix for the graph name
        /// </summary>
        public override string GetObjectPrefix()
        {
            return "RgbPaletteControl";
        }

        public override void OnControlLoaded(XElement node)
        {
            // Sets the passed view properties in the VM.
            if (node != null)
            {
                // A null node leaves the view height and color at their current values.
                this.SetNodeProperties(node, this.ControlViewModel);
            }
        }

        #region Internal Methods
        private void SetNodeProperties(XElement node, IControlViewModel viewModel)
        {
            //FIX: Can't bind from xaml so having this code here instead
            var view = viewModel.ControlView as RgbPaletteView;
            // The view height follows the node's UnitHeight; the view model's view must be an
            // RgbPaletteView and its node a NodeVM.
            view.Height = ((NodeVM)viewModel.ControlModel.GetNode()).UnitHeight;

            var innerContent = node.Element("innercontent");
            if (innerContent != null)
            {
                var content = innerContent.Element("content");

                if (content != null)
                {
                    var definitions = content.Element("definitions");
                    if (definitions != null)
                    {
                        try
                        {
                            // The Color attribute holds text such as "#FF102030", as written by
                            // Color.ToString. A missing attribute or bad text is swallowed and the
                            // color keeps its current value. When the control is stopped, setting
                            // Color only stores it and raises the change notice.
                            Color color = (Color)ColorConverter.ConvertFromString(definitions.Attribute("Color").Value);
                            var vm = ((RgbPaletteViewModel)this.ControlViewModel);
                            vm.Color = color;
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        #endregion
    }
}
