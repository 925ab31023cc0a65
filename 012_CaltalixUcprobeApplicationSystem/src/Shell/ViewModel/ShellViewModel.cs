/*
 * Builds the shell window and runs its docking layout through the view's DockingManager: it places
 * the menu, status bar, tool views and screens, and saves and restores the dock state as XML
 * through a temporary file. It also drives the shell's busy indicator and keeps the framework's
 * set of active screens in line with what is visible. Docking events and a newly active window's
 * Loaded event lead to a visible-screen scan. The scan sends a SetActiveScreenCommand through the
 * EventAggregator, calls On_Activate or On_Deactivate on each screen, and hands the active screen
 * id sections to the SymbolsDispatcher. Init must run first, because it creates ShellView, and
 * DockingManagerObject stays null until then; ShellModel must be set before Init.
 */
#region Imports

using Caltalix.Ucprobe.ApplicationSystem.Shell.View;
using Caltalix.Ucprobe.Common.PathManager;
using Caltalix.Ucprobe.Common.Settings;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.View;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.DataScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.Lib_Awareness;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.MemoryDumpScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.OS2.KA;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.Oscilloscope;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.USB_Awareness;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.DataScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.Lib_Awareness;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.MemoryDumpScreen;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.Oscilloscope;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.USB_Awareness;
using Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.View;
using Caltalix.Ucprobe.Modules.Docking.Toolbox.View;
using Caltalix.Ucprobe.Modules.Docking.WE.View;
using Syncfusion.Windows.Shared;
using Syncfusion.Windows.Tools.Controls;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;

#endregion

namespace Caltalix.Ucprobe.ApplicationSystem.Shell.ViewModel
{
    #region Class ShellViewModel

    /// <summary> This is the viewmodel of the Shell module </summary>
    public class ShellViewModel : ViewModelBase
    {
        /// <summary>
        /// Requester id given to every SetActiveScreenCommand, so receivers of the message can tell
        /// that the shell sent it.
        /// </summary>
        private const String EventAggregatorRequesterId = "Shell";
        private String applicationHeader;

        #region Properties
        /// <summary>
        /// Gets or sets the application header.
        /// </summary>
        /// <value>The application header.</value>
        public String ApplicationHeader
        {
            get { return applicationHeader; }
            set
            {
                // PropertyChanged is raised only on a real change, so setting the same header text
                // again does not refresh bindings; the string comparison is ordinal.
                if (applicationHeader != value)
                {
                    applicationHeader = value;
                    OnPropertyChanged("ApplicationHeader");
                }
            }
        }

        /// <summary>
        /// Docking Manager Object
        /// </summary>
        private DockingManager DockingManagerObject
        {
            // Null until InitViews creates ShellView; most methods below dereference this without
            // a check, so they depend on Init having run.
            get { return ShellView != null ? ShellView.DockingManager : null; }
        }

        /// <summary>
        /// Specifies the ShellView
        /// </summary>
        public Shell.View.Shell ShellView { get; set; }

        /// <summary>
        /// Application System
        /// </summary>
        public Application.AppSystem ApplicationSystem { get; set; }

        /// <summary>
        /// Gets or sets the shell model.
        /// </summary>
        internal Application.AppSystem ShellModel { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Get docking xml structure.
        /// </summary>
        /// <returns></returns>
        public XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // The saved state is wrapped in a "docking" element; SetXMLStructure looks for this
            // element as a child of the node it is given, so a caller has to pass the parent that
            // holds the returned element.
            XElement xmlElement = new XElement("docking");
            // The formatter is only handed to SaveDockState; with StorageFormat.Xml the dock state
            // is written as XML to the given path.
            BinaryFormatter formatter = new BinaryFormatter();

            // The temporary file lives under the user's application data folder in a "Caltalix"
            // subfolder, which is not the ResourceFiles folder that SetXMLStructure writes to.
            string fullpath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Caltalix"), "temp.xml");

            DockingManagerObject.SaveDockState(formatter, StorageFormat.Xml, fullpath);

            // The root of the saved file is copied into the result before the file is deleted;
            // SetXMLStructure only restores it if that root is named ArrayOfDockingParams.
            XElement tempXmlStructure = XDocument.Load(fullpath).Root;

            xmlElement.Add(tempXmlStructure);

            // After deletion the dock state exists only in the returned element, so the caller is
            // the one that must keep it.
            File.Delete(fullpath);

            return xmlElement;
        }

        /// <summary>
        /// Set docking xml structure.
        /// </summary>
        /// <param name="node">The XElement node.</param>
        public void SetXMLStructure(XElement node, Dictionary<string, string> screensMapping)
        {
            // The outer catch swallows every exception, such as bad XML or a failed parse, so a
            // failed restore leaves the current layout as it was and the caller is not told.
            try
            {
                XElement dockingParams = node.Element("docking");

                if (dockingParams != null)
                {
                    // The temporary path is built from the ResourceFiles folder, a separator and
                    // "temp.xml".
                    string fullpath = ApplicationPathManager.Instance.GetPath(AppSettings.PathType.ResourceFiles).Path + Path.DirectorySeparatorChar + "temp.xml";

                    // Invoke runs the restore synchronously on the docking manager's dispatcher,
                    // so the caller waits until the layout has been loaded or has failed.
                    DockingManagerObject.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        XDocument finalXdocument = new XDocument();
                        // Only the ArrayOfDockingParams child is used; if it is missing the method
                        // does nothing.
                        XElement arrayNode = dockingParams.Element("ArrayOfDockingParams");

                        if (arrayNode != null)
                        {
                            // The mapping is applied as plain text replacement over the whole
                            // serialized XML, in dictionary order, so a key also matches inside
                            // longer names: mapping "Screen1" to "Screen7" turns "Screen10" into
                            // "Screen70", and a later pair can rewrite what an earlier pair
                            // produced.
                            string replacedValue = arrayNode.ToString();

                            foreach (KeyValuePair<string, string> keyValues in screensMapping)
                            {
                                string toReplace = keyValues.Key;
                                string replaceWith = keyValues.Value;

                                replacedValue = replacedValue.Replace(toReplace, replaceWith);
                            }

                            // Every window saved as hidden comes back docked, so no window stays
                            // hidden after a restore; the match is exact text, so it relies on the
                            // formatting that XElement.ToString produces.
                            replacedValue = replacedValue.Replace("<State>Hidden</State>", "<State>Dock</State>");

                            // The edited text is parsed again; if the replacements made it invalid
                            // XML, the parse throws and the outer catch ends the restore.
                            XElement tempXmlStructure = XElement.Parse(replacedValue);

                            finalXdocument.Add(tempXmlStructure);

                            finalXdocument.Save(fullpath);

                            // Only the read-only bit is cleared; the mask leaves all other file
                            // attributes as they are.
                            System.IO.File.SetAttributes(fullpath, System.IO.File.GetAttributes(fullpath) & ~FileAttributes.ReadOnly);

                            if (File.Exists(fullpath))
                            {
                                try
                                {
                                    // The file is deleted only after a successful load; if
                                    // LoadDockState throws ArgumentException the file stays on
                                    // disk and the next restore overwrites it.
                                    DockingManagerObject.LoadDockState(fullpath);
                                    System.IO.File.Delete(fullpath);
                                }
                                catch (ArgumentException) 
                                {
                                    // Already exception presented to the user previously
                                }    
                            }
                        }
                    }));
                }
            }
            catch
            {
                // Dont throw exception if loading of the dock state didnt happened
                // because of exception, state will not be loaded
            }
        }

        /// <summary>
        /// Sets the window placement.
        /// </summary>
        internal void SetWindowPlacement()
        {
            // Window placement is handled by the view itself; this throws if Init has not created
            // ShellView.
            this.ShellView.SetWindowPlacement();
        }

        /// <summary>
        /// Sets the docking layout to default state.
        /// </summary>
        internal void ResetDockingLayout()
        {
            // BeginInvoke queues the reset, so this returns before the layout has changed; without
            // a docking manager nothing happens.
            if (DockingManagerObject != null)
            {
                DockingManagerObject.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => 
                {
                    DockingManagerObject.ResetState();
                }));
            }
        }

        /// <summary>
        /// Init function
        /// </summary>
        internal void Init()
        {
            // Add the view
            AddViewsToTheModule();
        }

        /// <summary>
        /// ShellView Application state property changed
        /// </summary>
        internal void UpdateLayout(ApplicationState state)
        {
            // Presenting unpins every auto-hidden window; any other state auto-hides all dock
            // windows. In both cases the three tool views are then restored or closed to match.
            bool isPresenting = (state == ApplicationState.Presenting);

            if (isPresenting)
            {
                DockingManagerObject.UnPinAllAutoHide();
            }
            else 
            {
                DockingManagerObject.AutoHideAllDockWindow();
            }

            SetVisibilityOnNestedElements(isPresenting);
        }

        /// <summary>
        /// With status true, SymbolBrowser, WorkspaceExplorer and Toolbox are restored and locked
        /// against closing; with false they are made closable and then closed. Other flip items are
        /// left alone.
        /// </summary>
        private void SetVisibilityOnNestedElements(bool status)
        {
            foreach (object flipItem in DockingManagerObject.FlipItems)
            {
                // Flip items that are not UserControls are skipped, since RestoreElement and
                // SetCanClose are given the control.
                UserControl control = flipItem as UserControl;

                if (control != null)
                {
                    if (flipItem is SymbolBrowser ||
                        flipItem is WorkspaceExplorer ||
                        flipItem is Toolbox)
                    {
                        if (status)
                        {
                            DockingManagerObject.RestoreElement(control);
                            DockingManager.SetCanClose(control, false); //Make sure that we cannot close the window again!
                        }
                        else
                        {
                            //Otherwise cannot close window from docking manager!
                            DockingManager.SetCanClose(control, true);

                            DockingManagerObject.ExecuteClose(control);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the busy indicator.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="isBusy">if set to <c>true</c> [is busy].</param>
        /// <param name="progressValue">The progress value.</param>
        internal void SetBusyIndicator(String text, Boolean isBusy, Double progressValue)
        {
            // Invoke runs the update synchronously on MainWindow's dispatcher, so a caller on a
            // worker thread blocks until the indicator has changed.
            MainWindow.Dispatcher.Invoke(new Action(() => 
            {
                // ShellView is read once into a local, so the null check and the updates below use
                // the same instance.
                Shell.View.Shell theShell = ShellView;

                if (theShell != null)
                {
                    // The text gets a fixed suffix: "Loading symbols" is shown as "Loading
                    // symbols. Please wait...".
                    theShell.busyIndicator.LoadingDescription = text + ". Please wait...";
                    theShell.busyIndicator.IsBusy = isBusy;
                    theShell.busyIndicator.Cursor = isBusy ? Cursors.Wait : Cursors.Arrow;
                    theShell.busyIndicator.ProgressValue = progressValue;
                }
            }));
        }

        /// <summary>
        /// Sets the busy indicator.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="isBusy">if set to <c>true</c> [is busy].</param>
        /// <param name="progressValue">The progress value.</param>
        internal void SetBusyIndicator_SymbolBrowser(String text, Boolean isBusy, Double progressValue, Boolean isInitCall = false)
        {
            // Unlike SetBusyIndicator, this variant does not check ShellView for null inside the
            // dispatched action.
            MainWindow.Dispatcher.Invoke(new Action(() =>
                {
                    ShellView.busyIndicator.IsBusy = isBusy;
                    ShellView.busyIndicator.Cursor = isBusy ? Cursors.Wait : Cursors.Arrow;

                    // On not busy, the indicator returns to indeterminate mode with the
                    // application title as header. Unless this is an init call, execution
                    // continues, so the description ends up as text: isBusy false with text "Done"
                    // and progress 100 leaves "Done" shown and ProgressValue 100.
                    if (!isBusy)
                    {
                        ShellView.busyIndicator.IsIndeterminate = true;
                        ShellView.busyIndicator.Header = Infrastructure.Resources.Language.Infrastructure.ApplicationTitle;
                        ShellView.busyIndicator.LoadingDescription = String.Empty;
                    }

                    // An init call switches to determinate mode, puts text in the header and
                    // clears the description; the early return leaves ProgressValue unchanged.
                    if (isInitCall)
                    {
                        ShellView.busyIndicator.IsIndeterminate = false;
                        ShellView.busyIndicator.Header = text;
                        ShellView.busyIndicator.LoadingDescription = String.Empty;

                        return;
                    }

                    ShellView.busyIndicator.LoadingDescription = text;
                    ShellView.busyIndicator.ProgressValue = progressValue;
                }));
        }

        /// <summary>
        /// Disables the application.
        /// </summary>
        internal void DisableApplication()
        {
            // Disabling the window blocks all input to the shell until EnableApplication is
            // called; before Init both calls do nothing.
            if (ShellView != null)
            {
                ShellView.IsEnabled = false;
            }
        }

        /// <summary>
        /// Enables the application.
        /// </summary>
        internal void EnableApplication()
        {
            if (ShellView != null)
            {
                ShellView.IsEnabled = true;
            }
        }

        /// <summary>
        /// Closes the application.
        /// </summary>
        internal void Close()
        {
            // Closing the view raises its Closing event, which RegisterEvents wired to
            // ShellModel.MainWindowClosing.
            if (ShellView != null)
            {
                ShellView.Close();
            }
        }

        /// <summary>
        /// Adds the view to main window.
        /// </summary>
        /// <param name="view">The view.</param>
        internal void AddViewToMainDockingElement(FrameworkElement view)
        {
            // Only the SymbolBrowser accepts file drops. Each handler is removed before it is
            // added, so adding the same view twice does not double the handlers.
            if (view is SymbolBrowser)
            {
                view.AllowDrop = true;

                view.Drop -= SymbolBrowser_Drop;
                view.Drop += SymbolBrowser_Drop;

                view.DragEnter -= SymbolBrowser_DragEnter;
                view.DragEnter += SymbolBrowser_DragEnter;

                view.DragOver -= SymbolBrowser_DragOver;
                view.DragOver += SymbolBrowser_DragOver;

                view.DragLeave -= SymbolBrowser_DragLeave;
                view.DragLeave += SymbolBrowser_DragLeave;
            }

            // Invoke adds the view synchronously, unlike the screen actions below, which queue
            // their work with BeginInvoke.
            DockingManagerObject.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                DockingManagerObject.Children.Add(view);
            }));
        }

        /// <summary>
        /// Adds the menu view to main window.
        /// </summary>
        /// <param name="view">The view.</param>
        internal void AddMenuViewToMainWindow(FrameworkElement view)
        {
            // Assigning Content replaces any menu view set before.
            ShellView.ctnMenu.Content = view;
        }

        /// <summary>
        /// Adds the StatusBar view to main window.
        /// </summary>
        /// <param name="view">The view.</param>
        internal void AddStatusBarViewToMainWindow(FrameworkElement view)
        {
            // As with the menu, a new status bar view replaces the previous one.
            ShellView.ctnStatusBar.Content = view;
        }

        /// <summary>
        /// Adds/Deletes/Activates a screen in the docking layout.
        /// </summary>
        /// <param name="screen">The screen.</param>
        /// <param name="action">The action.</param>
        internal void Set_ScreenAction(UserControl screen, ScreenAction action)
        {
            // Any action other than Add, Delete or Activate is ignored. All three helpers queue
            // their work on the dispatcher, so the layout has not changed yet when this returns.
            switch (action)
            {
                case ScreenAction.Add:
                    AddScreen(screen);
                    return;

                case ScreenAction.Delete:
                    DeleteScreen(screen);
                    return;

                case ScreenAction.Activate:
                    ActivateScreen(screen);
                    return;
            }
        }

        /// <summary>
        /// Activates a screen.
        /// </summary>
        /// <param name="screen">The screen.</param>
        private void ActivateScreen(FrameworkElement screen)
        {
            // When called from AddScreen's queued action, this queues another action, so
            // activation runs after the screen has been added.
            DockingManagerObject.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                SetActiveScreenOnDockingManagerObject(screen);
            }));
        }

        /// <summary>
        /// Sets the screen as a active screen.
        /// </summary>
        /// <param name="screen">The screen.</param>
        private void SetActiveScreenOnDockingManagerObject(FrameworkElement screen)
        {
            try
            {
                // Setting ActiveWindow raises ActiveWindowChanged, which hooks
                // VisibleScreen_Loaded on the screen. A failure is reported in a message box
                // prefixed with the method name and is not rethrown.
                DockingManagerObject.ActiveWindow = screen;
            }
            catch (Exception e)
            {
                MessageBox.Show("SetActiveScreenOnDockingManagerObject "+e.Message);
            }

        }

        /// <summary>
        /// Adds a screen.
        /// </summary>
        /// <param name="screen">The screen.</param>
        private void AddScreen(FrameworkElement screen)
        {
            DockingManagerObject.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                // Screens are documents of the document container, so auto-hiding the dock
                // windows at Run leaves them shown. They cannot be closed or hidden from their
                // menus, which keeps every screen in the layout until DeleteScreen removes it.
                DockingManager.SetState(screen, DockState.Document);
                DockingManager.SetCanClose(screen, false);
                DockingManager.SetShowCloseAllButThisMenuItem(screen, false);
                DockingManager.SetShowCloseAllMenuItem(screen, false);
                DockingManager.SetShowCloseMenuItem(screen, false);
                DockingManager.SetDockAbility(screen, DockAbility.All);
                DockingManager.SetDockFillMode(screen, DockFillModes.Absolute);
                DockingManager.SetShowAutoHiddenMenuItem(screen, false);
                DockingManager.SetShowDockableMenuItem(screen, false);
                DockingManager.SetShowDocumentMenuItem(screen, true);
                DockingManager.SetShowFloatingMenuItem(screen, true);
                DockingManager.SetShowHiddenMenuItem(screen, false);
                DockingManager.SetShowHorizontalTabGroupMenuItem(screen, true);
                DockingManager.SetShowVerticalTabGroupMenuItem(screen, true);
                DockingManager.SetShowMoveMenuItem(screen, true);
                DockingManager.SetShowMovetoNextTabGroupMenuItem(screen, true);
                DockingManager.SetShowMovetoPreviousTabGroupMenuItem(screen, true);
                DockingManager.SetShowMaximizedMenuItem(screen, true);
                DockingManager.SetShowMinimizeMenuItem(screen, true);
                DockingManager.SetShowResizeMenuItem(screen, false);
                DockingManager.SetShowRestoreMenuItem(screen, true);
                DockingManager.SetShowTabbedMenuItem(screen, true);

                // The screen is added only after its attached properties are set, so the docking
                // manager places it as a document with these menu options from the start.
                DockingManagerObject.Children.Add(screen);
                
                // Activation is queued again rather than run inline, so it happens after the add
                // has been processed.
                ActivateScreen(screen);
            }));
        }

        /// <summary>
        /// Deletes a screen.
        /// </summary>
        /// <param name="screen">The screen.</param>
        private void DeleteScreen(UserControl screen)
        {
            DockingManagerObject.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                // Removal is queued; removing a screen that is not a child is a no-op.
                DockingManagerObject.Children.Remove(screen);
            }));
        }

        /// <summary>
        /// Adds all views to the module
        /// </summary>
        private void AddViewsToTheModule()
        {
            // The view must exist before RegisterEvents, which hooks the view's Closing event.
            InitViews();
            RegisterEvents();
        }

        /// <summary>
        /// Init the views
        /// </summary>
        private void InitViews()
        {
            // ViewModelReference lets the view reach this view model; docking events are enabled
            // right after, because they need the view's DockingManager.
            ShellView = new Shell.View.Shell() { ViewModelReference = this };
            EnableDockingRelatedEvents();
        }

        /// <summary>
        /// Enables the docking events
        /// </summary>
        internal void EnableDockingRelatedEvents()
        {
            // Each handler is removed before it is added, so Enable can be called again, for
            // example after DisableDockingRelatedEvents, without a handler running twice per
            // event.
            DockingManagerObject.TabGroupCreated -= DockingManagerObject_TabGroupCreated;
            DockingManagerObject.TabGroupCreated += DockingManagerObject_TabGroupCreated;

            DockingManagerObject.MoveToOtherTabGroup -= DockingManagerObject_MoveToOtherTabGroup;
            DockingManagerObject.MoveToOtherTabGroup += DockingManagerObject_MoveToOtherTabGroup;

            DockingManagerObject.DockStateChanged -= DockingManagerObject_DockStateChanged;
            DockingManagerObject.DockStateChanged += DockingManagerObject_DockStateChanged;

            DockingManagerObject.ActiveWindowChanged -= DockingManagerObjectActiveWindowChanged;
            DockingManagerObject.ActiveWindowChanged += DockingManagerObjectActiveWindowChanged;
        }

        /// <summary>
        /// Removes the four docking handlers; removing one that is not attached is a no-op. While
        /// they are off, tab, dock and active-window changes do not recompute the active screens.
        /// </summary>
        internal void DisableDockingRelatedEvents()
        {
            DockingManagerObject.TabGroupCreated -= DockingManagerObject_TabGroupCreated;
            DockingManagerObject.MoveToOtherTabGroup -= DockingManagerObject_MoveToOtherTabGroup;
            DockingManagerObject.DockStateChanged -= DockingManagerObject_DockStateChanged;
            DockingManagerObject.ActiveWindowChanged -= DockingManagerObjectActiveWindowChanged;
        }

        private void DockingManagerObject_DockStateChanged(FrameworkElement sender, DockStateEventArgs e)
        {
            // A window that starts floating is not yet in a loaded visual tree, so the recompute
            // waits for its Loaded event; any other new state recomputes at once.
            if (e.NewState == DockState.Float)
            {
                sender.Loaded -= Sender_Loaded;
                sender.Loaded += Sender_Loaded;
            }
            else 
            {
                SetActiveScreens();
            }
        }

        private void Sender_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself after one run, so each float change triggers a single
            // recompute.
            SetActiveScreens();

            FrameworkElement senderObj = sender as FrameworkElement;

            if (senderObj != null)
            {
                senderObj.Loaded -= Sender_Loaded;
            }
        }

        private void DockingManagerObject_MoveToOtherTabGroup(object sender, TabGroupEventArgs e)
        {
            SetActiveScreens();
        }

        private void DockingManagerObject_TabGroupCreated(object sender, TabGroupEventArgs e)
        {
            SetActiveScreens();
        }

        /// <summary>
        /// WPF raises Loaded when an element enters a loaded tree, so a newly active window that is
        /// already loaded does not run VisibleScreen_Loaded until it is loaded again.
        /// </summary>
        private void DockingManagerObjectActiveWindowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement activeWindow = e.NewValue as FrameworkElement;

            if (activeWindow != null)
            {
                activeWindow.Loaded -= VisibleScreen_Loaded;
                activeWindow.Loaded += VisibleScreen_Loaded;
            }
        }

        /// <summary>
        /// Incremental form of SetActiveScreens: only visible screens whose id section was not in
        /// the SymbolsDispatcher's previous list get activated. Example: previous [A, B] and
        /// visible [B, C] activate only C, set the active symbols to [B, C], then deactivate every
        /// current user screen that is not visible.
        /// </summary>
        private void VisibleScreen_Loaded(object sender, RoutedEventArgs e)
        {
            List<UserScreen> visibleScreens = GetVisibleScreens();

            if (visibleScreens != null && visibleScreens.Any())
            {
                // Except compares UserScreen objects with their default equality and drops
                // repeats, so each hidden screen is deactivated once.
                List<UserScreen> screensToDeActivate = ApplicationSystem.ScreensSystem.CurrentUserScreens.Except(visibleScreens).ToList();

                List<string> currentScreens = visibleScreens.Select(s => s.CurrentActiveScreenIdSection).ToList();

                List<string> previousScreens = ApplicationSystem.SymbolsDispatcher.CurrentActiveScreens;

                // Id sections are compared as strings; screens already active before are not
                // activated again.
                IEnumerable<string> screensToActivate = currentScreens.Except(previousScreens);

                if (screensToActivate.Any())
                {
                    foreach (String screenId in screensToActivate)
                    {
                        // The screen for each id is looked up in a fresh scan of the visible
                        // screens.
                        UserScreen visibleScreen = GetVisibleScreens().First(screen => screen.CurrentActiveScreenIdSection.Equals(screenId));

                        if (visibleScreen != null)
                        {
                            SetActiveScreen(visibleScreen.GetScreenView());
                            visibleScreen.On_Activate();
                        }
                    }

                }

                // The active symbol list is replaced after activation and before deactivation.
                ApplicationSystem.SymbolsDispatcher.SetActiveSymbols(currentScreens);

                if (screensToDeActivate != null && screensToDeActivate.Any())
                {
                    foreach (UserScreen screenDeActivate in screensToDeActivate)
                    {
                        screenDeActivate.On_Deactivate();
                    }
                }
            }

            FrameworkElement senderObj = sender as FrameworkElement;

            if (senderObj != null)
            {
                senderObj.Loaded -= Sender_Loaded;
            }
        }

        /// <summary>
        /// Visible screens are gathered in two passes. The first takes, for each document tab
        /// control in the visual tree, the selected tab's screen when its registered name matches a
        /// screen item in the document container. The second takes docked and document children
        /// that are alone in their host or selected in its tab control. A screen can be added by
        /// both passes.
        /// </summary>
        private List<UserScreen> GetVisibleScreens()
        {
            List<UserScreen> userScreenList = new List<UserScreen>();

            // This code exists for Tabbed Screens
            foreach (DocumentTabControl tabControl in FindVisualChildrenOfType<DocumentTabControl>(DockingManagerObject))
            {
                // The inner loop compares the selected tab against every screen item in the
                // container; a null or empty registered name never matches.
                foreach (ContentControl content in DockingManagerObject.DocContainer.Items)
                {
                    if (IsScreen(content))
                    {
                        TabItemExt visibleItem;

                        if ((visibleItem = tabControl.SelectedItem as TabItemExt) != null)
                        {
                            object dataContext = visibleItem.DataContext;

                            if (dataContext != null)
                            {
                                UserScreen visibleScreen = GetUserScreen(dataContext);
                                UserScreen tabScreen = GetUserScreen(content.DataContext);

                                if (visibleScreen != null && tabScreen != null)
                                {
                                    String visibleScreenName = visibleScreen.RegisteredName;
                                    String tabScreenName = tabScreen.RegisteredName;

                                    if (!String.IsNullOrEmpty(visibleScreenName) && visibleScreenName.Equals(tabScreenName))
                                    {
                                        userScreenList.Add(visibleScreen);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Gets the remain screens (not Tabbed)
            foreach (ContentControl contentControl in DockingManagerObject.Children)
            {
                // Floating screens and screens in any state other than Document or Dock are not
                // added by this pass.
                if (IsScreen(contentControl))
                {
                    UserScreen visibleScreen = GetUserScreen(contentControl.DataContext);

                    if (visibleScreen != null)
                    {
                        if (DockingManager.GetState(contentControl) == DockState.Document) 
                        {
                            DockedElementTabbedHost panel = DockingManager.GetHost(contentControl, DockState.Document);

                            // When the host's tab control has more than one item, only the
                            // selected one counts as visible; a single item, or a host without a
                            // tab control, is visible as is.
                            if (panel.InternalTabControl != null && panel.InternalTabControl.Items.Count > 1)
                            {
                                if (panel.InternalTabControl.SelectedContent == contentControl)
                                {
                                    userScreenList.Add(visibleScreen);
                                }
                            }
                            else 
                            {
                                userScreenList.Add(visibleScreen);
                            }
                        }
                        else if (DockingManager.GetState(contentControl) == DockState.Dock)
                        {
                            // Docked screens follow the same rule as documents, using the host for
                            // the Dock state.
                            DockedElementTabbedHost panel = DockingManager.GetHost(contentControl, DockState.Dock);

                            if (panel.InternalTabControl != null && panel.InternalTabControl.Items.Count > 1)
                            {
                                if (panel.InternalTabControl.SelectedContent == contentControl)
                                {
                                    userScreenList.Add(visibleScreen);
                                }
                            }
                            else
                            {
                                userScreenList.Add(visibleScreen);
                            }
                        }
                    }
                }
            }

            return userScreenList;
        }

        /// <summary>
        /// Maps each known screen view model type to its screen model; any other data context gives
        /// null, which callers skip. A new screen type needs an entry here as well as in IsScreen.
        /// </summary>
        private UserScreen GetUserScreen(object dataContext)
        {
            if (dataContext is DataScreenViewModel)
            {
                return (dataContext as DataScreenViewModel).DataScreenModel;
            }
            else if (dataContext is KernelAwarenessScreenViewModel)
            {
                return (dataContext as KernelAwarenessScreenViewModel).KernelAwarenessScreenModel;
            }
            else if (dataContext is MemoryDumpScreenViewModel)
            {
                return (dataContext as MemoryDumpScreenViewModel).MemoryDumpScreenModel;
            }
            else if (dataContext is OS2_KA_ViewModel)
            {
                return (dataContext as OS2_KA_ViewModel).KernelAwarenessScreenModel;
            }
            else if (dataContext is TCP_IP_Awareness_ViewModel)
            {
                return (dataContext as TCP_IP_Awareness_ViewModel).TCP_IP_Awareness_Screen_Model;
            }
            else if (dataContext is USB_Awareness_ViewModel)
            {
                return (dataContext as USB_Awareness_ViewModel).USB_Awareness_Screen_Model;
            }
            else if (dataContext is Lib_Awareness_ViewModel)
            {
                return (dataContext as Lib_Awareness_ViewModel).Lib_Awareness_Screen_Model;
            }
            else if (dataContext is Oscilloscope_Screen_ViewModel) 
            {
                return (dataContext as Oscilloscope_Screen_ViewModel).OscilloscopeScreen_Model;
            }

            return null;
        }

        /// <summary>
        /// Depth-first search that stops descending at a match, so a T nested inside another T is
        /// not returned; results are yielded lazily as the tree is walked.
        /// </summary>
        public static IEnumerable<T> FindVisualChildrenOfType<T>(DependencyObject parent) where T : DependencyObject
        {
            var count = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child as T == null)
                {
                    foreach (T grandChild in FindVisualChildrenOfType<T>(child))
                    {
                        yield return grandChild;
                    }
                }
                else
                {
                    yield return child as T;
                }
            }
        }

        /// <summary>
        /// Full recompute: every visible screen is made active and gets On_Activate, every other
        /// current user screen gets On_Deactivate, and the SymbolsDispatcher gets the visible id
        /// sections. If nothing is visible, nothing changes and the previous active set stays.
        /// </summary>
        private void SetActiveScreens()
        {
            List<UserScreen> visibleScreens = GetVisibleScreens();

            if (visibleScreens != null && visibleScreens.Any())
            {
                List<UserScreen> screensToDeActivate = ApplicationSystem.ScreensSystem.CurrentUserScreens.Except(visibleScreens).ToList();

                List<string> activeScreensList = new List<string>();

                foreach (UserScreen activeWindow in visibleScreens)
                {
                    SetActiveScreen(activeWindow.GetScreenView());
                    // Id sections are collected in the order of the visible-screen list and passed
                    // on in that order.
                    activeScreensList.Add(activeWindow.CurrentActiveScreenIdSection);
                    activeWindow.On_Activate();
                }

                if (screensToDeActivate != null && screensToDeActivate.Any())
                {
                    foreach (UserScreen screenDeActivate in screensToDeActivate)
                    {
                        screenDeActivate.On_Deactivate();
                    }
                }
                // Here the symbol list is set after deactivation, whereas VisibleScreen_Loaded
                // sets it before.
                ApplicationSystem.SymbolsDispatcher.SetActiveSymbols(activeScreensList);
            }
        }

        /// <summary>
        /// Sets the active screen.
        /// </summary>
        /// <param name="activeWindow">The active window.</param>
        private void SetActiveScreen(UserControl activeWindow)
        {
            // When bringing the screen to view active, set it as a active screen to the framework
            SetActiveScreenCommand cmd = new SetActiveScreenCommand(EventAggregatorRequesterId)
            {
                ScreenView = activeWindow
            };

            // The command carries the screen view and the shell's requester id to whatever handles
            // SetActiveScreenCommand through the EventAggregator.
            EventAggregator.SendMessage(cmd);
        }

        private bool IsScreen(object obj)
        {
            // Screens are recognized by view type, while GetUserScreen matches on view model type;
            // both lists must name the same screen kinds for a screen to count as visible.
            return obj is KernelAwarenessScreenView ||
                obj is DataScreenView ||
                obj is MemoryDumpScreenView ||
                obj is OS2_KernelAwareness_ScreenView ||
                obj is TCP_IP_Awareness_View ||
                obj is USB_Awareness_View ||
                obj is Lib_Awareness_View ||
                obj is Oscilloscope_Screen_View;
        }

        /// <summary>
        /// Registers the events.
        /// </summary>
        private void RegisterEvents()
        {
            // If some event is required associate to the view
            Shell.View.Shell theShell = ShellView;

            if (theShell != null)
            {
                // ShellModel must already be set here, because the Closing handler is taken from
                // it.
                theShell.Closing += ShellModel.MainWindowClosing;
            }
        }


        void SymbolBrowser_DragLeave(object sender, DragEventArgs e)
        {
            // Marking the event handled stops it from routing further.
            e.Handled = true;
        }

        void SymbolBrowser_DragOver(object sender, DragEventArgs e)
        {
            // The effect defaults to None and becomes Link only for a file drop whose first file
            // the symbol browser accepts; any other files in a multi-file drag are not checked.
            e.Effects = DragDropEffects.None;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);
                e.Effects = Check_ValidFile_SymbolBrowser(filenames[0]) ? DragDropEffects.Link : DragDropEffects.None;
            }
            e.Handled = true;
        }

        void SymbolBrowser_DragEnter(object sender, DragEventArgs e)
        {
            // Handled here too, so enter events are not routed on.
            e.Handled = true;
        }

        void SymbolBrowser_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Only the first dropped file is opened; the other files are ignored.
                HandleFileOpen(filenames[0]);
            }
        }

        private void HandleFileOpen(String filePath)
        {
            if (ApplicationSystem != null)
            {
                // Without an ApplicationSystem the drop is ignored.
                ApplicationSystem.SymbolBrowserSystem.Add_Dropped_File(filePath);
            }
        }

        private Boolean Check_ValidFile_SymbolBrowser(String filePath)
        {
            // The validity check used for the drag cursor belongs to the symbol browser system;
            // this method only forwards the path.
            return ApplicationSystem.SymbolBrowserSystem.Check_ValidFile_SymbolBrowser(filePath);
        }

        #endregion
    }

    #endregion
}
