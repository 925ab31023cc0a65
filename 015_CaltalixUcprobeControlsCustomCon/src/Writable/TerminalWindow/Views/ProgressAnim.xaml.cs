/*
 * An Image that plays a storyboard resource when the pointer enters it, and that loads its picture
 * from a bitmap resource named by ImageName. The constructor fetches the storyboard and hooks its
 * Completed event, so Animate and SbAnimateCompleted share the isAnimating flag and a run starts
 * only when none is in progress. Setting ImageName looks the name up as a public static property
 * on the Infrastructure language resources and shows the result in the element named image.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media.Animation;
using Caltalix.Ucprobe.Infrastructure.Resources;
using System.Reflection;
using System;
using System.Diagnostics;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Views
{
    /// <summary>
    /// Interaction logic for ProgressAnim.xaml
    /// </summary>
    public partial class ProgressAnim : Image, INotifyPropertyChanged
    {
        #region FIELDS

        private Storyboard sbAnimate;
        /// <summary>
        /// True from Begin until the storyboard's Completed event; while it is set, further Animate
        /// calls are ignored, so repeated mouse entries do not restart the animation.
        /// </summary>
        private bool isAnimating = false;

        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// ProgressAnim - Constructor
        /// </summary>
        public ProgressAnim() : base()
        {
            InitializeComponent();

            // FindResource throws if the key is missing; the storyboard found here is kept and
            // reused on every Animate call.
            sbAnimate = this.FindResource("StAnimate") as Storyboard;
            sbAnimate.Completed += new System.EventHandler(this.SbAnimateCompleted);
        }


       
        private void SbAnimateCompleted(object sender, System.EventArgs e)
        {
            isAnimating = false;

        }

        public void Animate()
        {
            if (isAnimating) return;
            isAnimating = true;
            sbAnimate.Begin();
        }

        #endregion

        #region DEPENDENCY PROPERTIES

        /// <summary>
        /// Image Dependency Properties
        /// 
        /// Several Properties exposed so that styling can be mixed and matched at XAML level
        /// 
        /// 
        /// </summary>
        /// 
        public static DependencyProperty ImageNameProperty
        = DependencyProperty.Register("ImageName", typeof(string), typeof(ProgressAnim), new FrameworkPropertyMetadata(string.Empty, ImageNamePropertyChanged));


        public string ImageName
        {
            get { return (string)GetValue(ImageNameProperty); }
            set { SetValue(ImageNameProperty, value); }
        }

        public static void ImageNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as ProgressAnim;
            var imageName = (string)e.NewValue;

            // Null, empty or whitespace names are skipped, so the image keeps its current source.
            if (string.IsNullOrWhiteSpace(imageName)) return;

            try
            {
                // GetProperty returns null for an unknown name, so the GetValue call below throws
                // and control reaches the catch block, as it does for a property whose value is
                // not a Bitmap.
                var o = typeof(Infrastructure.Resources.Language.Infrastructure).GetProperty(imageName, BindingFlags.Static | BindingFlags.Public);

                System.Drawing.Bitmap b 
                    = (System.Drawing.Bitmap)(o.GetValue(null, null));

                if (b != null)
                {
                    sender.image.Source =
                       ResourceLocator.GetBitmapSource(b);
                }
                else
                {
                    // A null bitmap is sent to the same catch block as a missing property.
                    throw new Exception();
                }

            }
            catch
            {
                // Without a debugger attached, any lookup failure is swallowed and the image keeps
                // its previous source; with one attached, a message box is shown and an exception
                // is thrown out of the callback.
                if (Debugger.IsAttached)
                {
                    MessageBox.Show("Image '" + imageName + "' was not found on resources. Make sure image has not been deleted");
                    throw new Exception("Image '" + imageName + "' was not found on resources. Make sure image has not been deleted");
                }
            }
        }


        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged - 'macro', used to raised INotifyPropertyChanged
        /// </summary>
        /// <param name="name"></param>
        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        #region EVENT HANDLERS

        private void ImageMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Animate();
        }

        #endregion
    }
}
