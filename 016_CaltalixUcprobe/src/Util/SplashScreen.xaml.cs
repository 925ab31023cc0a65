/*
 * Shows a splash window whose artwork, product name, logo and edition label depend on the build
 * variant in LicenseDefinitions.CustomProbeVersion, the beta flag and the licensed version. The
 * constructor picks the variant and sets the layout margins. One of the settings methods then
 * fills Images and writes the edition label and its brush back into LicenseDefinitions, and the
 * constructor starts a BackgroundWorker. The worker shows the first image and writes the version
 * text on the UI thread through the Dispatcher. It then cycles SelectedImage through the rest of
 * Images every 700 ms until the window's Closed handler clears IsRunning, and because the window
 * is its own DataContext, bindings follow each change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Lang = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;



namespace Caltalix.Ucprobe.Util
{
    public partial class SplashScreen : Window, ILicenseableObject, INotifyPropertyChanged
    {
        #region Build Options

        /// <summary>
        /// Edition labels for each variant and version, which the settings methods copy into
        /// LicenseDefinitions.ProductEditionLabel; the beta forms append BETA_Version_Identifier,
        /// so General_Version_Basic_Beta is "Basic Edition - BETA Version".
        /// </summary>
        private const string General_Version_Educational = "Educational Edition";
        private const string General_Version_Basic = "Basic Edition";
        private const string General_Version_Professional = "Professional Edition";

        private const string BETA_Version_Identifier = " - BETA Version";

        private const string General_Version_Educational_Beta = General_Version_Educational + BETA_Version_Identifier;
        private const string General_Version_Basic_Beta = General_Version_Basic + BETA_Version_Identifier;
        private const string General_Version_Professional_Beta = General_Version_Professional + BETA_Version_Identifier;

        private const string Pelrebex_Version_Educational = "Educational Edition for Pelrebex";
        private const string Pelrebex_Version_Basic = "Basic Edition For Pelrebex for Pelrebex";
        private const string Pelrebex_Version_Professional = "Professional Edition for Pelrebex";

        private const string Pelrebex_Version_Educational_Beta = Pelrebex_Version_Educational + BETA_Version_Identifier;
        private const string Pelrebex_Version_Basic_Beta = Pelrebex_Version_Basic + BETA_Version_Identifier;
        private const string Pelrebex_Version_Professional_Beta = Pelrebex_Version_Professional + BETA_Version_Identifier;

        private const string SiLabs_Version_Educational = "Educational Edition";
        private const string SiLabs_Version_Basic = "Basic Edition For Pelrebex";
        private const string SiLabs_Version_Professional = "Professional Edition";

        private const string SiLabs_Version_Educational_Beta = SiLabs_Version_Educational + BETA_Version_Identifier;
        private const string SiLabs_Version_Basic_Beta = SiLabs_Version_Basic + BETA_Version_Identifier;
        private const string SiLabs_Version_Professional_Beta = SiLabs_Version_Professional + BETA_Version_Identifier;

        /// <summary>
        /// Product names written to LicenseDefinitions.ProductName by InitSplashScreenImage, one
        /// per variant.
        /// </summary>
        private const string General_Version_ProductName = "µC/Probe";
        private const string Pelrebex_Version_ProductName = "Micriµm µC/Probe XMC";
        private const string SiLabs_Version_ProductName = "µC/Probe";

        /// <summary>
        /// Foreground brushes for the edition label, chosen by licensed version and shared by all
        /// three variants.
        /// </summary>
        private readonly SolidColorBrush Color_Educational = Brushes.DarkGreen;
        private readonly SolidColorBrush Color_Basic = Brushes.DarkCyan;
        private readonly SolidColorBrush Color_Professional = Brushes.DarkBlue;
        #endregion

        /// <summary>
        /// Backing field of SelectedImage; after the constructor returns, the worker thread writes
        /// it through the property.
        /// </summary>
        private SplashImageDataObject _selectedImage;
        /// <summary>
        /// Index into Images of the next picture ShowImages will select; after the startup sequence
        /// it stays within 1 to Images.Count - 1.
        /// </summary>
        private int imageIx;

        /// <summary>
        /// Created in InitSplashScreenImage; DoWork runs on a thread-pool thread, so it must not
        /// touch controls directly.
        /// </summary>
        private BackgroundWorker _worker;

        public SplashScreen()
        {
            // Closed is hooked first so that closing the window stops the worker loop through
            // IsRunning.
            this.Closed += SplashScreen_Closed;
            this.InitializeComponent();

            // The window is its own binding source, so properties such as SelectedImage are
            // resolved on this instance.
            this.DataContext = this;

            InitSplashScreenImage();

            // InitSplashScreenImage assigns _worker before returning. The worker starts only after
            // Images, SelectedImage and IsRunning are set, because DoWork reads all three.
            if (_worker != null)
            {
                _worker.RunWorkerAsync();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Reads the shared license state; each settings method switches on its Version.
        /// </summary>
        public LicenseObjects LicenseObject { get { return LicenseDefinitions.LicenseObjects; } }

        public bool IsEnabledWithCurrentLicense { get; set; }

        public List<SplashImageDataObject> Images { get; set; }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is the same; sets made from
        /// DoWork raise the event on the worker thread.
        /// </summary>
        public SplashImageDataObject SelectedImage
        {
            get { return this._selectedImage; }
            set
            {
                this._selectedImage = value;
                this.OnPropertyChanged("SelectedImage");
            }
        }

        /// <summary>
        /// Set true at startup and false by SplashScreen_Closed. The worker loop reads it only
        /// between sleeps, so the loop can keep running up to about 700 ms after the window closes.
        /// </summary>
        public bool IsRunning { get; set; }

        /// <summary>
        /// Defaults to false; VerifyPropertyName throws only when this is true.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }


        private void InitVersionNumber()
        {
            string ver = GetType().Assembly.GetName().Version.ToString();
            this.txtVersion.Text = LicenseDefinitions.ProductEditionLabel + " v" + ver;
        }

        private void InitSplashScreenImage()
        {
            // The settings methods append to this list, so it is created here before any variant
            // branch runs.
            Images = new List<SplashImageDataObject>();

            // Only the three listed variants fill Images; any other value leaves it empty.
            if (LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.None)
            {
                //General Version 
                LicenseDefinitions.ProductName = General_Version_ProductName;
                LicenseDefinitions.Product_Logo = ResourceLocator.GetBitmapSource(Lang.Caltalix_Logo);
                LicenseDefinitions.Product_Logo_Margin = new Thickness(0, 5, 0, 0);

                // The bottom margins differ per variant (40 here, 13 for Pelrebex), presumably to
                // match each image set, so they move with the images.
                this.txtVersion.Margin = new Thickness(0, 0, 10, 40);
                this.txtCopyright.Margin = new Thickness(10, 0, 0, 10);
                this.txtCopyright.Foreground = Brushes.White;
                this.txtCopyright.FontSize = 14;


                // The beta flag selects label text with the BETA suffix; in this variant both
                // paths show the same five images.
                if (LicenseDefinitions.IsBetaVersion)
                {
                    SetSplashSettings_General_BetaVersions();
                }
                else
                {
                    SetSplashSettings_General_FullVersions();
                }
            }
            else if (LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.Pelrebex)
            {
                //Pelrebex Version
                LicenseDefinitions.ProductName = Pelrebex_Version_ProductName;
                LicenseDefinitions.Product_Logo = ResourceLocator.GetBitmapSource(Lang.Pelrebex_Logo);
                LicenseDefinitions.Product_Logo_Margin =new Thickness(0);

                this.txtVersion.Margin = new Thickness(0, 0, 10, 13);
                this.txtCopyright.Margin = new Thickness(10, 0, 0, 10);
                this.txtCopyright.Foreground = Brushes.Black;
                this.txtCopyright.FontSize = 12;

                if (LicenseDefinitions.IsBetaVersion)
                {
                    SetLabels_Pelrebex_BetaVersions();
                }
                else
                {
                    SetLabels_Pelrebex_FullVersions();
                }
            }
            else if (LicenseDefinitions.CustomProbeVersion == LicenseDefinitions.SpecialProbeVersion.SiLabs)
            {
                //Si Labs Version
                
                LicenseDefinitions.ProductName = SiLabs_Version_ProductName;
                LicenseDefinitions.Product_Logo = ResourceLocator.GetBitmapSource(Lang.sl_logo);
                LicenseDefinitions.Product_Logo_Margin = new Thickness(0, 5, 0, 0);
                this.txtVersion.Margin = new Thickness(0, 0, 10, 40);
                this.txtVersion.Margin = new Thickness(0, 0, 10, 40);
                this.txtCopyright.Margin = new Thickness(10, 0, 0, 10);
                this.txtCopyright.Foreground = Brushes.White;
                this.txtCopyright.FontSize = 14;

                if (LicenseDefinitions.IsBetaVersion)
                {
                    SetLabels_SiLabs_BetaVersions();
                }
                else
                {
                    SetLabels_SiLabs_FullVersions();
                }
            }

            // Only DoWork is attached, with no completion or progress handler, so UI updates go
            // through the SelectedImage binding and the Dispatcher.
            _worker = new BackgroundWorker();
            _worker.DoWork += _worker_DoWork;

            // First throws InvalidOperationException on an empty list, so the branch above must
            // have added at least one image.
            SelectedImage = Images.First();
            imageIx = 0;
            IsRunning = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread. It keeps image 0 up for about a second across two 500 ms
        /// waits, then sets imageIx to 1 so the cycle never returns to image 0.
        /// </summary>
        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Thread.Sleep(500);
            SelectedImage = Images[0];
            System.Threading.Thread.Sleep(500);
            imageIx = 1;

            // Dispatcher.Invoke blocks until InitVersionNumber finishes on the UI thread, so the
            // version label is set before the cycle starts.
            if (Dispatcher != null) Dispatcher.Invoke(new Action(() => { InitVersionNumber(); }));

            // Each pass shows one image and waits 700 ms; with five images, the pictures at
            // indices 1 to 4 repeat every 2.8 seconds.
            while (IsRunning)
            {
                ShowImages();
                if (imageIx % 2 == 0)
                {
                    System.Threading.Thread.Sleep(700);
                }
                else
                {
                    System.Threading.Thread.Sleep(700);
                }
                
            }
        }

        /// <summary>
        /// Selects Images[imageIx], then advances and wraps to 1 after the last index; with five
        /// images the order is 1, 2, 3, 4, 1, 2 and so on. With a single picture imageIx stays at
        /// 1, the check fails and nothing changes.
        /// </summary>
        private void ShowImages()
        {
            
            if (imageIx < Images.Count)
            {
                SelectedImage = Images[imageIx];

                imageIx++;
                if (imageIx > Images.Count - 1)
                {
                    imageIx = 1;
                }
            }
        }

        /// <summary>
        /// Only clears IsRunning; the worker stops at its next loop check.
        /// </summary>
        void SplashScreen_Closed(object sender, EventArgs e)
        {
            this.IsRunning = false;
        }

        #region Define the Custom Images

        /// <summary>
        /// The educational and beta sets reuse the Pro set, so this variant shows the same five
        /// images in every edition.
        /// </summary>
        private void CreateCustomSplashScreenImages_Caltalix_Edu()
        {
            CreateCustomSplashScreenImages_Caltalix_Pro();
        }

        /// <summary>
        /// Appends five pictures. Probe_Splash_1 lands at index 0, so it is shown once at startup
        /// and then skipped by the cycle.
        /// </summary>
        private void CreateCustomSplashScreenImages_Caltalix_Pro()
        {
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Probe_Splash_1)});
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Probe_Splash_2) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Probe_Splash_3) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Probe_Splash_4) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Probe_Splash_5) });
        }

        private void CreateCustomSplashScreenImages_Caltalix_BETA()
        {
            CreateCustomSplashScreenImages_Caltalix_Pro();
        }

        

        #endregion

        #region Setting up the SplashScreen for General Version

        /// <summary>
        /// Images are added inside each case, so a licensed version other than the three listed
        /// adds none, and Images.First in InitSplashScreenImage then throws.
        /// </summary>
        private void SetSplashSettings_General_FullVersions()
        {


            switch (LicenseObject.Version)
            {
                case LicenseDefinitions.Version.Evaluation_Educational:
                    CreateCustomSplashScreenImages_Caltalix_Edu();

                    LicenseDefinitions.ProductEditionLabel = General_Version_Educational;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Educational;
                    break;
                case LicenseDefinitions.Version.Basic:
                    CreateCustomSplashScreenImages_Caltalix_Edu();

                    LicenseDefinitions.ProductEditionLabel = General_Version_Basic;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Basic;
                    break;
                case LicenseDefinitions.Version.Pro:
                    CreateCustomSplashScreenImages_Caltalix_Pro();

                    LicenseDefinitions.ProductEditionLabel = General_Version_Professional;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Professional;
                    break;
            }
        }

        /// <summary>
        /// Images are added before the switch, so the list is filled even for a version outside the
        /// three cases; such a version leaves ProductEditionLabel and its brush unchanged.
        /// </summary>
        private void SetSplashSettings_General_BetaVersions()
        {
            CreateCustomSplashScreenImages_Caltalix_BETA();


            switch (LicenseObject.Version)
            {
                case LicenseDefinitions.Version.Evaluation_Educational:
                    LicenseDefinitions.ProductEditionLabel = General_Version_Educational_Beta;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Educational;
                    break;
                case LicenseDefinitions.Version.Basic:
                    LicenseDefinitions.ProductEditionLabel = General_Version_Basic_Beta;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Basic;
                    break;
                case LicenseDefinitions.Version.Pro:
                    LicenseDefinitions.ProductEditionLabel = General_Version_Professional_Beta;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Professional;
                    break;
            }
        }

        #endregion

        #region Setting up the SplashScreen for Pelrebex Version

        /// <summary>
        /// Ten pictures; after the startup image at index 0 the worker cycles the other nine, so
        /// one round takes 6.3 seconds at 700 ms each.
        /// </summary>
        private void CreateCustomSplashScreenImages_Pelrebex()
        {
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Pelrebex_splash_a) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Pelrebex_splash_b) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Pelrebex_splash_c) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Pelrebex_splash_cd) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Pelrebex_splash_d) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Pelrebex_splash_de) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Pelrebex_splash_e) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Pelrebex_splash_ef) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Pelrebex_splash_f) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Pelrebex_splash_fc) });
            
        }

        private void CreateCustomSplashScreenImages_Pelrebex_BETA()
        {
            CreateCustomSplashScreenImages_Pelrebex();
        }

        /// <summary>
        /// Uses the same ten images as the full builds and differs only in the BETA label text.
        /// </summary>
        private void SetLabels_Pelrebex_BetaVersions()
        {
            CreateCustomSplashScreenImages_Pelrebex_BETA();

            switch (LicenseObject.Version)
            {


                case LicenseDefinitions.Version.Evaluation_Educational:
                    LicenseDefinitions.ProductEditionLabel = Pelrebex_Version_Educational_Beta;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Educational;
                    break;
                case LicenseDefinitions.Version.Basic:
                    LicenseDefinitions.ProductEditionLabel = Pelrebex_Version_Basic_Beta;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Basic;
                    break;
                case LicenseDefinitions.Version.Pro:
                    LicenseDefinitions.ProductEditionLabel = Pelrebex_Version_Professional_Beta;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Professional;
                    break;
            }
        }

        /// <summary>
        /// Fills the images before the switch, so an unlisted version still gets the full set but
        /// no label update.
        /// </summary>
        private void SetLabels_Pelrebex_FullVersions()
        {
            CreateCustomSplashScreenImages_Pelrebex();

            switch (LicenseObject.Version)
            {
                case LicenseDefinitions.Version.Evaluation_Educational:
                    LicenseDefinitions.ProductEditionLabel = Pelrebex_Version_Educational;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Educational;
                    break;
                case LicenseDefinitions.Version.Basic:
                    LicenseDefinitions.ProductEditionLabel = Pelrebex_Version_Basic;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Basic;
                    break;
                case LicenseDefinitions.Version.Pro:
                    LicenseDefinitions.ProductEditionLabel = Pelrebex_Version_Professional;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Professional;
                    break;
            }
        }


        #endregion

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe on another thread between the
        /// null check and the call cannot leave it null. This matters because the worker raises the
        /// event.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Conditional("DEBUG") removes every call to this method from builds without DEBUG
        /// defined. A name missing from the TypeDescriptor property list throws only when
        /// ThrowOnInvalidPropertyName is true.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        #region Silabs
        /// <summary>
        /// The SiLabs beta uses the Caltalix Pro images, not the SiLabs set used by the full
        /// version.
        /// </summary>
        private void SetLabels_SiLabs_BetaVersions()
        {
            CreateCustomSplashScreenImages_Caltalix_Pro();

            switch (LicenseObject.Version)
            {
                case LicenseDefinitions.Version.Evaluation_Educational:
                    LicenseDefinitions.ProductEditionLabel = SiLabs_Version_Educational_Beta;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Educational;
                    break;
                case LicenseDefinitions.Version.Basic:
                    LicenseDefinitions.ProductEditionLabel = SiLabs_Version_Basic_Beta;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Basic;
                    break;
                case LicenseDefinitions.Version.Pro:
                    LicenseDefinitions.ProductEditionLabel = SiLabs_Version_Professional_Beta;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Professional;
                    break;
            }
        }

        /// <summary>
        /// Full builds of this variant show Probe_Splash_1 at startup and then cycle the four
        /// pictures added after it.
        /// </summary>
        private void SetLabels_SiLabs_FullVersions()
        {
            CreateCustomSplashScreenImages_SiLabs_Pro();

            switch (LicenseObject.Version)
            {
                case LicenseDefinitions.Version.Evaluation_Educational:
                    LicenseDefinitions.ProductEditionLabel = SiLabs_Version_Educational;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Educational;
                    break;
                case LicenseDefinitions.Version.Basic:
                    LicenseDefinitions.ProductEditionLabel = SiLabs_Version_Basic;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Basic;
                    break;
                case LicenseDefinitions.Version.Pro:
                    LicenseDefinitions.ProductEditionLabel = SiLabs_Version_Professional;
                    LicenseDefinitions.ProductEditionLabel_Foreground = Color_Professional;
                    break;
            }
        }
        /// <summary>
        /// Index 0 is the shared Probe_Splash_1 picture; the cycle from index 1 reaches only the
        /// remaining four.
        /// </summary>
        private void CreateCustomSplashScreenImages_SiLabs_Pro()
        {
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Probe_Splash_1) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Probe_Splash_SiliconLabs1) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Probe_Splash_SiliconLabs2) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Probe_Splash_SiliconLabs3) });
            Images.Add(new SplashImageDataObject() { Source = ResourceLocator.GetBitmapSource(Lang.Probe_Splash_SiliconLabs4) });
        }
        #endregion
    }

    /// <summary>
    /// One entry of Images; Source is the bitmap shown while this object is SelectedImage.
    /// </summary>
    public class SplashImageDataObject
    {
        public BitmapSource Source { get; set; }
    }
}
