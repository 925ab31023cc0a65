/*
 * A user control that shows a status picture for a ParsedSymbolStatus. Setting StatusImg looks up
 * a bitmap resource named after the enum's numeric value, starts the fade storyboard if it has
 * been loaded, and swaps the image. A second path is shared by all instances: one background loop
 * started by the static constructor drains PendingAnimations. For each item it fades the control's
 * X from 1 to 0, swaps the image on the UI thread, then fades X back to 1. X raises
 * PropertyChanged on every set, so image bindings that read it follow each step.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Caltalix.Ucprobe.Common.Dialogs.Resources;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.View;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.TargetConfig.Models;
using Caltalix.Ucprobe.Infrastructure.ViewModel;


namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.TargetConfig.View
{
    /// <summary>
    /// Interaction logic for StatusImage.xaml
    /// </summary>
    public partial class StatusImage : Infrastructure.Styles.ProbeUserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Current opacity of the image
        /// </summary>
        double x = 1d;
        /// <summary>
        /// Current opacity of the image
        /// </summary>
        public double X
        {
            get { return x; }
            // The setter raises the event every time, even when the value is unchanged. The fade
            // loop calls it from its background thread.
            set { x = value; PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("X")); }
        }
        public Storyboard StFadeIn;
        /// <summary>
        /// It starts with an empty handler, so the X setter can raise it without a null check.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = (a, b) => { };
        public StatusImage()
        {
            InitializeComponent();
            // The image's bindings resolve against this control, so they see X rather than
            // whatever DataContext the control inherits from its host.
            this.img.DataContext = this;
        }

        /// <summary>
        /// Shared by every StatusImage. Items are handled one at a time, in queue order, by the
        /// single loop below.
        /// </summary>
        public static ConcurrentQueue<PendingItem> PendingAnimations = new ConcurrentQueue<PendingItem>();
        static StatusImage()
        {
            StatusImgProperty = DependencyProperty.Register("StatusImg", typeof(ParsedSymbolStatus), typeof(StatusImage), new FrameworkPropertyMetadata(ParsedSymbolStatus.None, StatusPropertyChanged));
            // The loop never ends. While the queue is empty it checks again every 100 ms.
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    PendingItem nextAnimation;
                    if (PendingAnimations.TryDequeue(out nextAnimation))
                    {
                        do
                        {
                            // Steps of 0.05 every 6 ms: starting from 1, it takes about 20 steps
                            // before X drops below zero. Then X is clamped to exactly 0.
                            nextAnimation.Control.X -= 0.05;
                            Thread.Sleep(6);
                        } while (nextAnimation.Control.X >= 0);

                        nextAnimation.Control.X = 0;

                        // The image source has to be set on the control's dispatcher thread. The
                        // semaphore makes the loop wait until that swap has run, so fading in
                        // never starts before the new image is in place.
                        Semaphore sem = new Semaphore(0, 1);
                        //Invoke changing the image
                        nextAnimation.Control.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            nextAnimation.Control.img.Source = nextAnimation.NewImage;
                            sem.Release();
                        }));

                        sem.WaitOne();

                        do
                        {
                            // Mirrors the fade-out with 7 ms steps until X goes above 1, then
                            // clamps it to exactly 1.
                            nextAnimation.Control.X += 0.05;
                            Thread.Sleep(7);
                        } while (nextAnimation.Control.X <= 1);

                        nextAnimation.Control.X = 1;
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }
                // ReSharper disable once FunctionNeverReturns
            });
        }

        /// <summary>
        /// Pairs the control to animate with the image it should end up showing.
        /// </summary>
        public class PendingItem
        {
            public StatusImage Control;
            public ImageSource NewImage;
        }
        public ParsedSymbolStatus StatusImg
        {
            get { return (ParsedSymbolStatus)GetValue(StatusImgProperty); }
            set { SetValue(StatusImgProperty, value); }
        }

        public static DependencyProperty StatusImgProperty;


        /// <summary>
        /// For example, a new status whose numeric value is 3 looks up the static property
        /// "Controls_TargetConfig_ParsedSymbolStatus_3" on the Infrastructure resource class. If no
        /// such property exists, or it is not a Bitmap, the image is left unchanged.
        /// </summary>
        public static void StatusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StatusImage theText = d as StatusImage;

            ParsedSymbolStatus oldValue = (ParsedSymbolStatus)e.OldValue;
            int newValue = (int)(ParsedSymbolStatus)e.NewValue;

            ImageSource src = null;
            var pi =
                typeof(Infrastructure.Resources.Language.Infrastructure)
                    .GetProperty("Controls_TargetConfig_ParsedSymbolStatus_" + newValue);
            if (pi != null)
            {
                System.Drawing.Bitmap bmp = pi.GetValue(null, null) as System.Drawing.Bitmap;
                if (bmp != null)
                {
                    src = ResourceLocator.GetBitmapSource(bmp);
                }
            }
            if (src is null) return;

            // StFadeIn stays null until UserControl_Loaded runs, so a status set before loading
            // swaps the image without the storyboard.
            if (theText.StFadeIn != null)
            {
                theText.StFadeIn.Begin();
            }
            theText.img.Source = src;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.StFadeIn = this.FindResource("StFadeIn") as Storyboard;
        }
    }
}
