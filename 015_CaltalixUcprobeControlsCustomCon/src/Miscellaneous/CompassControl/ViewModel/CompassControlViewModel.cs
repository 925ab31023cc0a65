using System;
using System.Windows;
using System.Diagnostics;
using System.Timers;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CompassControl;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.CompassControl.ViewModel
{
    public class CompassControlViewModel : IControlViewModel, ICompassControlProperties
    {
        #region Constants
        /// <summary>
        /// ID that identifies Event Aggregator Client.
        /// </summary>
        private const String EventAggregatorRequesterId = "CompassControlViewModel";
        /// <summary>
        /// Indicator value for the properties window
        /// </summary>
        private const String ValueIndicator = "Indicator";
        #endregion

        #region Variables/Timer
        private Double actualValue = 0;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread about every 1 ms while the
        /// control is started, rather than on the UI thread.
        /// </summary>
        private Timer timer = new Timer { Interval = 1 };
        #endregion

        #region Constructor

        public CompassControlViewModel()
        {
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Starts viewmodel for specified settings.
        /// </summary>
        /// <param name="settingsType">Type of the settings.</param>
        public override void Start(SettingsType settingsType)
        {
            timer.Start();
        }

        /// <summary>
        /// Stops the view model.
        /// </summary>
        public override void Stop()
        {
            timer.Stop();
        }

        /// <summary>
        /// Gets the XML structure of the .probe file that represents this control.
        /// </summary>
        /// <param name="fileName">The filename that is associated with this control (probe file).</param>
        /// <param name="isSaveAsCall">If the file is saved using the SaveAs command.</param>
        /// <returns>XML structure.</returns>
        public override XElement GetXMLStructure(String fileName, Boolean isSaveAsCall)
        {
            var element = new XElement("content");
            var definitions = new XElement("definitions");

            element.SetAttributeValue("ControlType", ControlModel.ControlType);
            element.SetAttributeValue("Type", ControlModel.SpecifigControlType);
            definitions.SetAttributeValue("Width", ControlView.Width);
            definitions.SetAttributeValue("Height", ControlView.Height);

            element.Add(definitions);
            return element;
        }

        /// <summary>
        /// Updates control with current symbols values, running on the real Target Board.
        /// Only applies to real control values, like symbols.
        /// </summary>
        /// <param name="update"></param>
        public override void Update(ControlUpdate update)
        {
            try
            {
                Double temp = Double.Parse(update.FormattedValue.ToString());
                // C# % keeps the sign of the dividend, so negative inputs are shifted up; for
                // example -90 % 360 = -90, and adding 360 gives 270.
                temp = temp % 360;

                if (temp < 0)
                    actualValue = temp + 360;
                else
                    actualValue = temp;
            }
            catch
            {
                // A value that cannot be parsed leaves the previous target heading in place.
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }
        #endregion

        #region Handlers
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Two candidate deltas are computed and the one with the smaller magnitude is chosen;
            // for example, going from 350 to 10 gives a = -340 and b = 20, so the needle moves
            // +20.
            Double a = (actualValue - angle) % 360;
            Double b = a > 0 ? a - 360 : a + 360;

            Double angle_to_add;
            if (Math.Abs(a) < Math.Abs(b))
                angle_to_add = a;
            else
                angle_to_add = b;

            // Each tick covers 1/15 of the remaining difference, so the needle eases toward the
            // target instead of jumping to it.
            angle_to_add /= 15;
            Angle += angle_to_add; 
        }
        #endregion

        #region Properties
        private Double angle;
        public Double Angle
        {
            get 
            {
                return angle; 
            }
            set
            {
                angle = value;
                OnPropertyChanged("Angle");
            }
        }

        public Boolean IsInRadians { get; set; }
        #endregion
    }
}
