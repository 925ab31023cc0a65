/*
 * Shows a text block whose description follows the mouse: hovering an element looks up text by the
 * element's Name, and leaving any element brings back the default text. The constructor also shows
 * the default text, so the box is never blank before the first hover. Only the five layer names
 * have text of their own. Every other name, listed or not, falls back to the default description.
 */
using System.Windows;
using System.Windows.Input;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using UserControl = System.Windows.Controls.UserControl;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Overview
{
    public partial class Overview_View : UserControl, IView
    {
        public Overview_View(bool isEnabled)
        {
            InitializeComponent();
            IsEnabledWithCurrentLicense = isEnabled;

            // Shows the default before any mouse event, so the box starts filled.
            string defaultDesc = Overview_Descriptions.default_Description;
            txtDescription.Text = defaultDesc;
        }

        public LicenseObjects LicenseObject { get; private set; }
        public bool IsEnabledWithCurrentLicense { get; set; }

        /// <summary>
        /// Kept apart from DataContext; a value set through IView is not what the public
        /// ViewModelReference returns.
        /// </summary>
        ViewModelBase IView.ViewModelReference
        {
            get;
            set;
        }

        public IAwarenessScreenPart ViewModelReference
        {
            // Null if DataContext is unset or does not implement IAwarenessScreenPart.
            get { return DataContext as IAwarenessScreenPart; }
            set { DataContext = value; }
        }

        #region Private Const

        /// <summary>
        /// Each constant is compared, case-sensitively, with the Name of the hovered element, so it
        /// must equal that element's Name in the XAML exactly or the hover shows the default text.
        /// </summary>
        private const string appLayerObj_Name = "appLayerObj";
        private const string transportLayerObj_Name = "transportLayerObj";
        private const string networkLayerObj_Name = "networkLayerObj";
        private const string dataLinkLayerObj_Name = "dataLinkLayerObj";
        private const string physicalLayerObj_Name = "physicalLayerObj";
        private const string dhcpObj_Name = "dhcpObj";
        private const string dnsObj_Name = "dnsObj";
        private const string ftpObj_Name = "ftpObj";
        private const string tftpObj_Name = "tftpObj";
        private const string httpObj_Name = "httpObj";
        private const string httpsObj_Name = "httpsObj";
        private const string mqttObj_Name = "mqttObj";
        private const string smptObj_Name = "smptObj";
        private const string sntpObj_Name = "sntpObj";
        private const string tcpObj_Name = "tcpObj";
        private const string udpObj_Name = "udpObj";
        private const string arpObj_Name = "arpObj";
        private const string ipObj_Name = "ipObj";
        private const string icmpMsgsObj_Name = "icmpMsgsObj";
        private const string igmpMsgsObj_Name = "igmpMsgsObj";
        private const string ethFramesObj_Name = "ethFramesObj";
        private const string ethPktsObj_Name = "ethPktsObj";
        private const string wifiPktsObj_Name = "wifiPktsObj";

        private const string EMPTY = "";

        #endregion

        #region Description Boxes.

        /// <summary>
        /// Any element can use this handler; the sender's Name decides which text is shown.
        /// </summary>
        private void DescriptionObject_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // A sender that is not a DependencyObject is skipped, and the text stays as it was.
            var parent = sender as DependencyObject;

            if (parent != null)
            {
                // Elements with no Name give null or an empty string and leave the current text
                // unchanged.
                string descriptionObj = parent.GetValue(FrameworkElement.NameProperty) as string;

                if (!string.IsNullOrEmpty(descriptionObj))
                {
                    // Starting from the default means any name without its own case shows the
                    // default text.
                    string defaultDesc = Overview_Descriptions.default_Description;

                    switch (descriptionObj)
                    {
                        // For example, hovering the element named "appLayerObj" shows
                        // appLayerObj_Desc.
                        case appLayerObj_Name:
                            defaultDesc = Overview_Descriptions.appLayerObj_Desc;
                            break;
                        case transportLayerObj_Name:
                            defaultDesc = Overview_Descriptions.transportLayerObj_Desc;
                            break;
                        case networkLayerObj_Name:
                            defaultDesc = Overview_Descriptions.networkLayerObj_Desc;
                            break;
                        case dataLinkLayerObj_Name:
                            defaultDesc = Overview_Descriptions.dataLinkLayerObj_Desc;
                            break;
                        case physicalLayerObj_Name:
                            defaultDesc = Overview_Descriptions.physicalLayerObj_Desc;
                            break;
                        // These names are matched but keep the default text, the same result as a
                        // name with no case at all.
                        case dhcpObj_Name:
                            break;
                        case dnsObj_Name:
                            break;
                        case ftpObj_Name:
                            break;
                        case tftpObj_Name:
                            break;
                        case httpObj_Name:
                            break;
                        case httpsObj_Name:
                            break;
                        case mqttObj_Name:
                            break;
                        case smptObj_Name:
                            break;
                        case sntpObj_Name:
                            break;
                        case tcpObj_Name:
                            break;
                        case udpObj_Name:
                            break;
                        case arpObj_Name:
                            break;
                        case ipObj_Name:
                            break;
                        case icmpMsgsObj_Name:
                            break;
                        case igmpMsgsObj_Name:
                            break;
                        case ethFramesObj_Name:
                            break;
                        case ethPktsObj_Name:
                            break;
                        case wifiPktsObj_Name:
                            break;
                    }

                    // Written on every hover of a named element, so moving from a layer element
                    // onto a name with no text of its own resets the box to the default.
                    txtDescription.Text = defaultDesc;
                }
            }
        }

        /// <summary>
        /// Resets to the default no matter which element was left, named or not.
        /// </summary>
        private void DescriptionObject_OnMouseLeave(object sender, MouseEventArgs e)
        {
            string defaultDesc = Overview_Descriptions.default_Description;
            txtDescription.Text = defaultDesc;
        }

        #endregion

    }
}
