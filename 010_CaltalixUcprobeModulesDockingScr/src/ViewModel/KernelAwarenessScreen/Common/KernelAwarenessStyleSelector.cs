/*
 * Builds a fresh GridViewCell style for each cell of an awareness grid. Rows that are
 * AwarenessDataObject with IsStyleEnabled set get a centered, bold, 14-point cell with a
 * WhiteSmoke background. Every other item gets a style with no setters, so the grid always
 * receives a non-null style.
 */
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Data;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common
{
    public class KernelAwarenessStyleSelector : StyleSelector
    {
        // /////////////////////////////////////////////////////////////////////
        // Public - Methods

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // A new Style is created on every call, even for items of other types. The caller
            // therefore never gets null, only an empty style.
            Style retStyle = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell));

            AwarenessDataObject dataObject = item as AwarenessDataObject;

            if (dataObject != null)
            {
                // Only rows that opt in through IsStyleEnabled get the emphasis. An
                // AwarenessDataObject without it falls through to the empty style.
                if (dataObject.IsStyleEnabled)
                {
                    retStyle.Setters.Add(
                        new Setter(Control.HorizontalContentAlignmentProperty,
                                   HorizontalAlignment.Center));
                    retStyle.Setters.Add(
                        new Setter(Control.FontWeightProperty,
                                   FontWeights.Bold));
                    retStyle.Setters.Add(
                        new Setter(Control.FontSizeProperty,
                                   14.0));

                    retStyle.Setters.Add(
                        new Setter(Control.BackgroundProperty,
                                   Brushes.WhiteSmoke));
                }
            }

            return retStyle;
        }

    }
}
