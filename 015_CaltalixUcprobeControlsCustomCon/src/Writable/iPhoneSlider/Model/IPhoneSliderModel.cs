/*
 * Defines the model for the slider control as a CustomControl subclass. It supplies the fixed
 * "IPhoneSlider" object prefix and gives typed access to the slider's view model.
 */
using System;
using System.Windows.Controls;

using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Controls;
using System.Windows;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Controls.CustomControls.Writable.iPhoneSlider.ViewModel;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.iPhoneSlider.Model
{
    public class IPhoneSliderModel : CustomControl
    {
        #region Overrides

        public override String GetObjectPrefix()
        {
            return "IPhoneSlider";
        }

        #endregion

        #region Properties/Members

        /// <summary>
        /// Returns null when ControlViewModel is not an IPhoneSliderViewModel, because the cast
        /// uses as.
        /// </summary>
        private IPhoneSliderViewModel ViewModel
        {
            get
            {
                return (this.ControlViewModel as IPhoneSliderViewModel);
            }
        }

        #endregion
    }
}
