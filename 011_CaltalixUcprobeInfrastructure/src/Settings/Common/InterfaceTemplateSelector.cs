/*
 * Picks the WPF data template for a settings item by switching on the settings kind it reports, so
 * one ContentPresenter can show a different editor for each connection type. The ten template
 * properties must be assigned before WPF calls SelectTemplate. Any property left unset makes its
 * settings kind get null. Any settings kind not listed in the switch also gets null.
 */
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings;

namespace Caltalix.Ucprobe.Infrastructure.Settings.Common
{
    public class InterfaceTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template property is matched to exactly one SettingsType case in SelectTemplate.
        /// </summary>
        public DataTemplate RS232Template { get; set; }
        public DataTemplate SeggerJLinkTemplate { get; set; }
        public DataTemplate TCPIPTemplate { get; set; }
        public DataTemplate USBTemplate { get; set; }
        public DataTemplate UARTTemplate { get; set; }
        public DataTemplate CypressTemplate { get; set; }
        public DataTemplate CMSIS_DAP_Template { get; set; }
        public DataTemplate CloudOnly_Template { get; set; }
        public DataTemplate uVision_Template { get; set; }
        public DataTemplate AnalogDevices_Template { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The 'as' casts give null rather than throwing when the item or container has another
            // type.
            ISettings settings = item as ISettings;
            ContentPresenter presenter = container as ContentPresenter;
            DataTemplate templateToReturn = null;
            // If the item is not an ISettings or the container is not a ContentPresenter, the
            // method returns null and no template is chosen.
            if (settings != null && presenter != null)
            {
                // No default case, so an unlisted settings kind leaves templateToReturn null.
                switch (settings.GetSettingsType())
                {
                    // JTAG UART settings use UARTTemplate, whose name differs from the enum
                    // member.
                    case SettingsType.JTAGUARTSettings:
                        templateToReturn = UARTTemplate;
                        break;
                    case SettingsType.RS232Settings:
                        templateToReturn = RS232Template;
                        break;
                    case SettingsType.SeggerJLinkSettings:
                        templateToReturn = SeggerJLinkTemplate;
                        break;
                    case SettingsType.TCPIPSettings:
                        templateToReturn = TCPIPTemplate;
                        break;
                    case SettingsType.USBSettings:
                        templateToReturn = USBTemplate;
                        break;
                    case SettingsType.CypressSettings:
                        templateToReturn = CypressTemplate;
                        break;
                    case SettingsType.CMSISDAPSettings:
                        templateToReturn = CMSIS_DAP_Template;
                        break;
                    case SettingsType.CloudOnlySettings:
                        templateToReturn = CloudOnly_Template;
                        break;
                    case SettingsType.uVisionSettings:
                        templateToReturn = uVision_Template;
                        break;
                    case SettingsType.AnalogDevices_Settings:
                        templateToReturn = AnalogDevices_Template;
                        break;
                }
            }
            return templateToReturn;
        }      
    }
}
