/*
 * The code-behind for a collapsible target-configuration panel whose DataContext is a
 * TargetConfigViewModel, and which also takes part in licensing and the gauge interface. Image
 * buttons are identified by their Tag. The Tag plus a state suffix names the bitmap resource shown
 * for hover or press, and on mouse-up it selects the action: collapse or expand, execute, show the
 * configuration file in Explorer, or load a new .cfg file. Resume and abort work with a running
 * program through the viewmodel's abortProgram and isInPause flags and a system-wide semaphore
 * named "SemPause". Shortly after loading, a simulated arrow click collapses the panel.
 */
using Caltalix.Ucprobe.Common.Dialogs.Resources;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig.Models;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using Caltalix.Ucprobe.Infrastructure.License;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.View
{
    public partial class TargetConfigView : Infrastructure.Styles.ProbeUserControl, IView, ILicenseableObject, IGauge
    {
        /// <summary>
        /// Starts true. UserControl_Loaded flips it once through the simulated arrow click, so the
        /// panel settles in the collapsed state.
        /// </summary>
        public bool IsExpanded = true;

        public TargetConfigView(bool isEnabled)
        {
            InitializeComponent();
            // The license state comes only from the caller; this class only stores it.
            IsEnabledWithCurrentLicense = isEnabled;

            Loaded += (s, eArgs) =>
            {
                // The license hook runs on every Loaded event, not just the first one.
                Infrastructure.License.LicenseDefinitions.ControlView_Loaded(this, this);

            };
        }


        #region ILicenseableObject Members

        public Infrastructure.License.LicenseObjects LicenseObject
        {
            get { return Infrastructure.License.LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense
        {
            get;
            set;
        }

        #endregion //ILicenseableObject Members

        #region IGauge Members

        public System.Windows.Controls.Control Gauge
        {
            get { return this; }
        }

        #endregion //IGauge Members

        #region IView Members

        public ViewModelBase ViewModelReference
        {
            get
            {
                // The handlers below cast this to TargetConfigViewModel and use it without a null
                // check, so they need the DataContext to be of that type.
                return DataContext as ViewModelBase;
            }
            set
            {
                DataContext = value;
            }
        }
        #endregion
        private void UserControl_PreviewDrop(object sender, DragEventArgs e)
        {
        }

        private void btnResetSymbols_Click(object sender, RoutedEventArgs e)
        {
            // Only symbols marked NotFound go back to Undefined. Symbols in any other status keep
            // it.
            foreach (SymbolToSendToTarget item in
                (ViewModelReference as TargetConfigViewModel).Prop_SymbolsInFiles.Where(a => a.Status == ParsedSymbolStatus.NotFound))
            {
                item.Status = ParsedSymbolStatus.Undefined;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Waits 500 ms on a worker thread, then fakes a mouse-up on the UI thread using a
            // throwaway Image tagged "RotateArrow". Image_MouseUp does not read its event args, so
            // passing null is fine.
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(500);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Image_MouseUp(new Image { Tag = "RotateArrow" }, null);
                }));
            });
        }

        private void SetImageState(Image img, ImageState state)
        {
            if (img == null) return;
            // Suffixes: hover adds "_2", press adds "_1", and the normal state adds nothing. For
            // example, a hovered image tagged "Controls_TargetConfig_But_Execute" loads the
            // resource "Controls_TargetConfig_But_Execute_2". If the resource is missing or is not
            // a bitmap, the current picture stays.
            string addition = string.Empty;
            switch (state)
            {
                case ImageState.None:
                    addition = string.Empty;
                    break;
                case ImageState.MouseOver:
                    addition = "_2";
                    break;
                case ImageState.MouseDown:
                    addition = "_1";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("state");
            }
            var pi = typeof(Infrastructure.Resources.Language.Infrastructure)
                .GetProperty(img.Tag + addition);
            if (pi != null)
            {
                System.Drawing.Bitmap bmp = pi.GetValue(null, null) as System.Drawing.Bitmap;
                if (bmp != null)
                {
                    img.Source = ResourceLocator.GetBitmapSource(bmp);
                }
            }
        }

        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            SetImageState(sender as Image, ImageState.MouseOver);
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SetImageState(sender as Image, ImageState.MouseDown);
        }

        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            SetImageState(sender as Image, ImageState.None);
        }
        enum ImageState
        {
            None,
            MouseOver,
            MouseDown
        }

        private void Image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var clickedImage = sender as Image;
            // After a release the pointer is still over the image, so the hover picture is
            // restored. For the simulated click, this just sets the throwaway image's source.
            SetImageState(sender as Image, ImageState.MouseOver);
            // Each action is a separate Contains test rather than an else-if chain, so a Tag
            // holding more than one name would trigger every branch it matches.
            if ((clickedImage.Tag ?? "").ToString().Contains("RotateArrow"))
            {
                Duration duration = new Duration(TimeSpan.FromSeconds(0.3));
                var viewmodel = ViewModelReference as TargetConfigViewModel;
                // Collapsing sets the node content's height, the node's UnitHeight and this view's
                // height to the Top part alone. Expanding first fixes the tree list at 300 and
                // then sets all three to Top plus Bottom. AngleArrow's Height animates to 180 when
                // collapsing or to 0 when expanding, over 0.3 s.
                if (IsExpanded)
                {
                    ((dynamic)((NodeVM)(viewmodel.ControlModel as TargetConfigModel).Container).Content).Height = Top.ActualHeight;
                    ((NodeVM)(viewmodel.ControlModel as TargetConfigModel).Container).UnitHeight = Top.ActualHeight;
                    (viewmodel.ControlView as TargetConfigView).Height = Top.ActualHeight;
                    AngleArrow.BeginAnimation(FrameworkElement.HeightProperty, new DoubleAnimation(180, duration));

                }
                else
                {
                    TreeListView1.Height = 300;

                    ((dynamic)((NodeVM)(viewmodel.ControlModel as TargetConfigModel).Container).Content).Height = Top.ActualHeight + Bottom.ActualHeight;
                    ((NodeVM)(viewmodel.ControlModel as TargetConfigModel).Container).UnitHeight = Top.ActualHeight + Bottom.ActualHeight;
                    (viewmodel.ControlView as TargetConfigView).Height = Top.ActualHeight + Bottom.ActualHeight;
                    AngleArrow.BeginAnimation(FrameworkElement.HeightProperty, new DoubleAnimation(0, duration));
                }
                // The flag flips only after the heights are applied, so the next click takes the
                // other branch.
                IsExpanded = !IsExpanded;
            }
            if ((clickedImage.Tag ?? "").ToString().Contains("Controls_TargetConfig_But_Execute"))
            {
                (ViewModelReference as TargetConfigViewModel).ExecuteProgram();
            }
            if ((clickedImage.Tag ?? "").ToString().Contains("Controls_TargetConfig_But_FindFile"))
            {
                var viewmodel = ViewModelReference as TargetConfigViewModel;
                try
                {
                    // Explorer's /Select switch opens the folder with the configuration file
                    // highlighted. Any failure to start Explorer is swallowed.
                    var fullPath = viewmodel.Prop_ConfigurationFIles;
                    var argument = string.Format("/Select, \"{0}\"", fullPath);

                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("Explorer.exe", argument));
                }
                catch { }
            }
            if ((clickedImage.Tag ?? "").ToString().Contains("Controls_TargetConfig_But_RefreshSymbols"))
            {
                var viewmodel = ViewModelReference as TargetConfigViewModel;
                // A running program is aborted before the file dialog opens.
                if (viewmodel.isProgramExecuting)
                {
                    Abort_Execution();
                }
                // If the dialog is cancelled, the current path and symbols stay as they are. On
                // OK, the path is stored first, then the symbols are rebuilt from that file.
                var op = new OpenFileDialog { DefaultExt = ".cfg", Filter = "Configuration Files (*.CFG)|*.cfg|All Files (*.*)|*.*" };
                if (op.ShowDialog() == true)
                {
                    viewmodel.Prop_ConfigurationFIles = op.FileName;
                    viewmodel.InitializeSymbols(op.FileName);
                }
            }
        }


        /// <summary>
        /// Releases the system-wide semaphore "SemPause", which is how a paused sequence is let go,
        /// as Abort_Execution also shows. If no semaphore has that name, or the release fails, the
        /// exception is ignored. The button is disabled either way.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var clickedButton = sender as Button;
            try
            {
                var semaphore = Semaphore.OpenExisting("SemPause");
                semaphore.Release();
            }
            catch (Exception)
            {
            }
            clickedButton.IsEnabled = false;
        }

        /// <summary>
        /// Focusing the button when it appears lets keyboard input act on it without clicking it
        /// first.
        /// </summary>
        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as Button).Focus();
        }

        private void btnStopExecution_Click(object sender, RoutedEventArgs e)
        {
            Abort_Execution();
        }
        private void Abort_Execution()
        {
            // The abort flag is set before a paused sequence is released, so it sees the flag at
            // its next step.
            (ViewModelReference as TargetConfigViewModel).abortProgram = true;
            // The semaphore is released only while the program reports it is paused. Any failure,
            // such as no semaphore named "SemPause" existing, is ignored, and the abort flag stays
            // set.
            if ((ViewModelReference as TargetConfigViewModel).isInPause)
            {
                try
                {
                    var semaphore = Semaphore.OpenExisting("SemPause");
                    semaphore.Release();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
