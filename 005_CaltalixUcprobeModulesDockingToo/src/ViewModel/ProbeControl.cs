/*
 * Describes one toolbox control entry (type, name, image, outline geometry, drawing flag) and
 * works out how it looks from whether the current license enables it. When it is not enabled, the
 * entry shows a light-gray background, 60% opacity and a tooltip naming the edition. When it is
 * enabled, the entry shows a transparent background, full opacity and just its name. The derived
 * properties read IsEnabledWithCurrentLicense on every get, and no change notification is raised
 * here.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.Modules.Docking.Toolbox.ViewModel
{
    public class ProbeControl : ILicenseableObject
    {
        /// <summary>
        /// Control type
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Control name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Control image
        /// </summary>
        public BitmapSource Image { get; set; }

        /// <summary>
        /// Control Path View
        /// </summary>
        public Geometry Shape_Path { get; set; }

        /// <summary>
        /// Indicate if the object is drawing on the canvas
        /// </summary>
        public bool IsDrawing { get; set; }

        public LicenseObjects LicenseObject
        {
            // Every instance returns the same shared LicenseDefinitions.LicenseObjects value.
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        public SolidColorBrush ControlBackground
        {
            get
            {
                if(IsEnabledWithCurrentLicense)
                    return Brushes.Transparent;
                else
                    return Brushes.LightGray;
            }
        }

        public double ControlOpacity
        {
            get
            {
                if (IsEnabledWithCurrentLicense)
                    return 1;
                else
                    return 0.6;
            }
        }

        public string ControlTooltip
        {
            get
            {
                if (IsEnabledWithCurrentLicense)
                {
                    return Name;
                }
                else
                {
                    // For example, with Name "Gauge" the tooltip is "Gauge : This feature is not
                    // available in the " followed by the GetVersion() text and " Edition of
                    // µC/Probe.".
                    return Name + " : This feature is not available in the " + LicenseDefinitions.LicenseObjects.Version.GetVersion() + " Edition of µC/Probe.";
                }
            }
        }

        /// <summary>
        /// Strings start out empty rather than null, so the tooltip still builds when no name has
        /// been set, while Image and Shape_Path stay null until a caller assigns them.
        /// </summary>
        public ProbeControl()
        {
            Type = string.Empty;
            Name = string.Empty;
            Image = null;
            Shape_Path = null;
            IsDrawing = false;
        }
    }
}
