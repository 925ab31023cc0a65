/*
 * Hosts the TCP/IP awareness screen as a tabbed container, where each tab holds one sub-view, and
 * tells the screen's view model which tab is selected. The constructor loads the XAML and picks a
 * logo from the screen type. AddAwarenessPart places a caller-built view into the host for its
 * part. The selection handler reverses that mapping: it tests the type of the view inside the
 * selected tab and passes the matching part to SetEnabledFeature. The view model is read from
 * DataContext, so it must be assigned before tab changes reach it.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Microsoft.Practices.Prism.Events;
using Caltalix.Ucprobe.Infrastructure.License;
using System.Windows.Controls.Primitives;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness
{
    #region TCP_IP_Awareness_View.xaml SubClass

    public partial class TCP_IP_Awareness_View : UserControl, IView, ILicenseableObject
    {


        #region Construction
        /// <summary>
        /// Constructor
        /// </summary>
        public TCP_IP_Awareness_View(ScreenType type)
            : base()
        {
            //Execution of the InitializeComponent call that is defined in generated code.
            InitializeComponent();

            // Only ScreenType.TCP_IP_V5 gets the V5 logo; every other screen type falls back to
            // the standard TCP/IP logo.
            this.img_Logo.Source = type == ScreenType.TCP_IP_V5 ?
                                            ResourceLocator.GetBitmapSource(Infrastructure.Resources.Language.Infrastructure.uC_TCPIP_V5_Logo)
                                            : ResourceLocator.GetBitmapSource(Infrastructure.Resources.Language.Infrastructure.uC_TCPIP_Logo);


        }
        #endregion

        #region Properties

        /// <summary>
        /// Reference to the programmed license object reference
        /// </summary>
        public LicenseObjects LicenseObject
        {
            get;
            private set;
        }


        /// <summary>
        /// Value indicating whether this screen is enabled for the current license
        /// </summary>
        public Boolean IsEnabledWithCurrentLicense
        {
            get;
            set;
        }

        /// <summary>
        /// ViewModelReference related to this Screen
        /// </summary>
        public ViewModelBase ViewModelReference
        {
            get
            {
                // Backed by DataContext rather than a field, so XAML bindings and this property
                // see the same object; yields null when the context is unset or is not a
                // ViewModelBase.
                return this.DataContext as ViewModelBase;
            }

            set
            {
                DataContext = value;
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Add the view in the right place
        /// </summary>
        /// <param name="part">Where to add the view</param>
        internal void AddAwarenessPart(TCP_IP_Awareness_Part part, UIElement view)
        {
            // Each call replaces whatever view that part's host held before; a part value not
            // listed here leaves every host unchanged.
            switch (part)
            {
                case TCP_IP_Awareness_Part.AllSockets: allSocketsPart.Content = view; break;
                case TCP_IP_Awareness_Part.ARP: arpPart.Content = view; break;
                case TCP_IP_Awareness_Part.Connections: connectionsPart.Content = view; break;
                case TCP_IP_Awareness_Part.Timers: timersPart.Content = view; break;
                case TCP_IP_Awareness_Part.InterfaceStatistics: interfaceStatisticsPart.Content = view; break;
                case TCP_IP_Awareness_Part.IP: ipPart.Content = view; break;
                case TCP_IP_Awareness_Part.Overview: overviewPart.Content = view; break;
                case TCP_IP_Awareness_Part.TCP: tcpPart.Content = view; break;
                case TCP_IP_Awareness_Part.UDP: udpPart.Content = view; break;
            }
        }

        /// <summary>
        /// Expects each tab to be a TabItemExt wrapping a ScrollViewer, whose content is a
        /// ContentControl holding one awareness view, the nesting AddAwarenessPart fills. A missing
        /// view model or an empty selection skips the update.
        /// </summary>
        private void RtcSettingsSelectedItemChangedEvent(object sender, Syncfusion.Windows.Tools.Controls.SelectedItemChangedEventArgs e)
        {
            var item = e.NewSelectedItem;

            var tcpIpViewModel = ViewModelReference as TCP_IP_Awareness_ViewModel;
            if (tcpIpViewModel != null && item != null)
            {
                // Overview is the fallback: a ContentControl whose content matches none of the
                // types below, an empty one included, still reports Overview.
                var selected = TCP_IP_Awareness_Part.Overview;
                var content = (item as Syncfusion.Windows.Tools.Controls.TabItemExt).Content as ScrollViewer;
                // A tab whose content is not a ScrollViewer, or whose ScrollViewer does not hold a
                // ContentControl, reports nothing to the view model.
                if (content != null)
                {
                    var innerContent = content.Content as ContentControl;
                    if (innerContent != null)
                    {
                        // Type tests run in order and the first match wins; for example, a tab
                        // holding a UDP_View fails eight tests and sets selected to UDP.
                        if (innerContent.Content is AllSockets.AllSockets_View)
                            selected = TCP_IP_Awareness_Part.AllSockets;
                        else if (innerContent.Content is ARP.ARP_View)
                            selected = TCP_IP_Awareness_Part.ARP;
                        else if (innerContent.Content is Connections.Connections_View)
                            selected = TCP_IP_Awareness_Part.Connections;
                        else if (innerContent.Content is Timers.Timers_View)
                            selected = TCP_IP_Awareness_Part.Timers;
                        else if (innerContent.Content is InterfaceStatistics.InterfaceStatistics_View)
                            selected = TCP_IP_Awareness_Part.InterfaceStatistics;
                        else if (innerContent.Content is IP.IP_View)
                            selected = TCP_IP_Awareness_Part.IP;
                        else if (innerContent.Content is Overview.Overview_View)
                            selected = TCP_IP_Awareness_Part.Overview;
                        else if (innerContent.Content is TCP.TCP_View)
                            selected = TCP_IP_Awareness_Part.TCP;
                        else if (innerContent.Content is UDP.UDP_View)
                            selected = TCP_IP_Awareness_Part.UDP;

                        // Passes exactly one part per selection change; what enabling that part
                        // does is left to the view model.
                        tcpIpViewModel.SetEnabledFeature(selected);
                    }
                        
                }


              
            }
        }

        #endregion
    }
    #endregion



}
