using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Semaphores;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.AllSockets
{
    [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods")]
    public partial class AllSockets_View : IView
    {
        #region Constructors (1) 

        /// <summary>
        /// Instantiates an instance of <see cref="AllSockets_View"/>
        /// </summary>
        public AllSockets_View(bool isEnabled)
        {
            InitializeComponent();
            // Stored only; nothing in this view acts on the flag itself.
            IsEnabledWithCurrentLicense = isEnabled;
        }
        #endregion 
        #region Properties (4) 

        /// <summary>
        /// Gets or sets if the current license tolerates the assignment of this
        /// view to the diagram
        /// </summary>
        public bool IsEnabledWithCurrentLicense { get; set; }
        /// <summary>
        /// Gets the license object attached to this view
        /// </summary>
        public LicenseObjects LicenseObject { get; private set; }

        /// <summary>
        /// Gets or sets a reference to the view model corresponding to this view
        /// </summary>
        ViewModelBase IView.ViewModelReference { get; set; }

        /// <summary>
        /// Gets or sets a reference to the view model corresponding to this view
        /// </summary>
        public IAwarenessScreenPart ViewModelReference
        {
            get { return DataContext as IAwarenessScreenPart; }
            set { DataContext = value; }
        }
        #endregion Properties 
    }
}
