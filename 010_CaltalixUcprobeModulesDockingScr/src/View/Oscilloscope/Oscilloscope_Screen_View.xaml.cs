/*
 * Hosts the oscilloscope control that the given view model creates, placing that control in a
 * content slot on this screen. The screen also accepts drag and drop: every drop query is
 * accepted, but a completed drop only has an effect when it comes from a tree view drag cue that
 * allows the drop and carries ProbeSymbol items. Those symbols are passed to the screen's
 * Oscilloscope_Screen_ViewModel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.View;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.Oscilloscope;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Controls.TreeView;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.Oscilloscope
{
    /// <summary>
    /// Interaction logic for Oscilloscope_Screen_View.xaml
    /// </summary>
    public partial class Oscilloscope_Screen_View : IView
    {
        /// <summary>
        /// Instantiates an instance of <see cref="Oscilloscope_Screen_View"/>
        /// </summary>
        public Oscilloscope_Screen_View(OscilloscopeViewModel oscilloscopeControlViewModel)
        {
            // Must run first because it creates ctnOscilloscopeControl, which
            // AddOscilloscopeViewToScreen fills.
            InitializeComponent();
            // Because of the `as` cast, a ControlView that is not an OscilloscopeView leaves this
            // property null, and the content slot stays empty.
            OscilloscopeView = ((IControlViewModel) oscilloscopeControlViewModel).ControlView as OscilloscopeView;
            AddOscilloscopeViewToScreen();
            Init();
        }

        public LicenseObjects LicenseObject { get; private set; }

        public bool IsEnabledWithCurrentLicense { get; set; }

        public ViewModelBase ViewModelReference
        {
            get { return DataContext as ViewModelBase; }
            set { DataContext = value; }
        }

        private OscilloscopeView OscilloscopeView { get; set; }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void AddOscilloscopeViewToScreen()
        {
            ctnOscilloscopeControl.Content = OscilloscopeView;
        }


        /// <summary>
        /// Initialize the <see cref="Oscilloscope_Screen_View"/>
        /// </summary>
        private void Init()
        {
            InitDragAndDropProperties();
        }

        private void InitDragAndDropProperties()
        {
            RadDragAndDropManager.SetAllowDrop(this, true);
            // Both handlers are attached to this control, so drops anywhere on the screen reach
            // them.
            AddHandler(RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(OnDropQuery));
            AddHandler(RadDragAndDropManager.DropInfoEvent, new EventHandler<DragDropEventArgs>(OnDropInfo));
        }

        private void OnDropQuery(object sender, DragDropQueryEventArgs e)
        {
            // Every drop is accepted at query time. The real filtering happens only in OnDropInfo.
            e.QueryResult = true;
        }

        private void OnDropInfo(object sender, DragDropEventArgs e)
        {
            // DropInfo is raised at several drag stages. Only the final, completed drop is acted
            // on.
            if (e.Options.Status != DragStatus.DropComplete) {
                return;
            }
            var radTreeViewDragCue = e.Options.DragCue as TreeViewDragCue;

            if (radTreeViewDragCue != null && radTreeViewDragCue.IsDropPossible) {
                // A payload that is not an IEnumerable of ProbeSymbol is ignored without any
                // feedback.
                var symbols = e.Options.Payload as System.Collections.Generic.IEnumerable<Symbols.Common.Definition.ProbeSymbol>;
                if (symbols != null) {
                    // Symbols are only added when the DataContext is an
                    // Oscilloscope_Screen_ViewModel.
                    var screenViewModel = ViewModelReference as Oscilloscope_Screen_ViewModel;
                    if (screenViewModel != null) {
                        screenViewModel.AddSymbolsToControl(symbols);
                    }
                }
            }
        }
    }
}
