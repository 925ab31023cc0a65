/*
 * Model for a bitmap control on a diagram. It supplies the "Bitmap" object prefix and can reset
 * the view model's color stops on initialization, while load and resize add nothing beyond the
 * base behaviour.
 */
using System.Windows.Controls;
using System.Xml.Linq;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;

using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.Bitmap.Model
{
    public sealed class BitmapModel : CustomControl
    {
        #region Init

        public override void InitControl(bool initColors)
        {
            if (initColors)
            {
                // Color stops are rebuilt only when the caller asks for fresh colors; otherwise
                // the existing ones stay.
                ControlViewModel.InitColorStopsCollection();
            }
        }

        public override void OnControlLoaded(XElement node)
        {
        }
        #endregion

        #region Definitions
        public override string GetObjectPrefix()
        {
            return "Bitmap";
        }
        #endregion
        #region Methods
        public override void OnSizeChanged(Size newSize)
        {
            base.OnSizeChanged(newSize);
        }
        #endregion
    }
}
