/*
 * Code-behind for the UART settings layout. The constructor only loads the XAML, so everything the
 * control shows or does comes from its markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Microsoft.Win32;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using System.Windows.Threading;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Infrastructure.License;
using SystemAlias = System;

namespace Caltalix.Ucprobe.Infrastructure.Settings.Tools.Templates
{
    /// <summary>
    /// Interaction logic for UART_Template.xaml
    /// </summary>
    public partial class UART_Template : UserControl
    {
        public UART_Template()
        {
            // This creates the named elements from the markup, so it must run before any code
            // touches them.
            InitializeComponent();
        }
    }
}
