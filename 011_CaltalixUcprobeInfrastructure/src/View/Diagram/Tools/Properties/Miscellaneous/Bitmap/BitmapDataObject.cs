using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.Model;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Bitmap
{
    /// <summary>
    /// This class contains any bitmap data object
    /// </summary>
    public sealed class BitmapDataObject : ViewModelBase
    {
        /// <summary>
        /// One image entry in a bitmap list, with the comparison rule that decides when it is
        /// shown.
        /// </summary>
        public delegate void ReloadContainerSize();

        public BitmapDataObject()
        {
            this.InitProperties();
        }

        private BitmapSource source;
        /// <summary>
        /// Gets or sets the image to be thank as based
        /// </summary>
        public BitmapSource Source
        {
            get
            {
                return source;
            }
            set
            {
                // Width and height are updated only when a different source is assigned; reading
                // them from an image that cannot report its size falls back to 0 by 0.
                if (this.source != value)
                {
                    this.source = value;

                    try
                    {
                        this.ImageWidth = value.Width;
                        this.ImageHeight = value.Height;
                    }
                    catch
                    {
                        this.ImageWidth = 0;
                        this.ImageHeight = 0;
                    }

                    this.OnPropertyChanged("Source");                    
                }
            }
        }
        private double imageWidth;
        public double ImageWidth
        {
            get
            {
                return this.imageWidth;
            }
            set
            {
                this.imageWidth = value;
                this.OnPropertyChanged("ImageWidth");                
            }
        }

        private double imageHeight;
        public double ImageHeight
        {
            get
            {
                return this.imageHeight;
            }
            set
            {
                this.imageHeight = value;
                this.OnPropertyChanged("ImageHeight");
            }
        }

        public string ImageRepresentation
        {
            get;
            set;
        }

        private string fileExtension;
        public string FileExtension
        {
            get
            {
                return this.fileExtension;
            }
            // Unlike the other setters this raises no change notification, so a bound view will
            // not refresh when only the extension changes.
            set
            {
                this.fileExtension = value;
            }
        }

        private string path;
        public string Path
        {
            get
            {
                return this.path;
            }
            set
            {
                // FileName is derived from Path, so setting Path also raises FileName's change
                // event; setting FileName alone does not update Path.
                if (this.path != value)
                {
                    // set values
                    this.path = value;
                    this.FileName = System.IO.Path.GetFileName(this.path);

                    this.OnPropertyChanged("Path");
                }
            }
        }
        private string fileName;
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
                this.OnPropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Gets the image associated that needs to be shown on the ListBox
        /// </summary>
        public BitmapSource Icon
        {
            get
            {
                return ResourceLocator.GetBitmapSource(Resources.Language.Infrastructure.Controls_DefaultImage1);
            }
        }

        /// <summary>
        /// Gets or sets the comparison used to decide when the image should be displayed
        /// </summary>
        public ComparisonType Comparison
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value when the image should be displayed
        /// </summary>
        public double ComparisonValue
        {
            get;
            set;
        }

        private string _tooltip;
        /// <summary>
        /// Gets or sets the tool tip message that will be shown on the image
        /// </summary>
        public string Tooltip
        {
            get
            {
                return _tooltip;
            }
            // IsTooltipEnabled follows the text: an empty or null tooltip disables it. Both change
            // events are raised here because the auto-property raises none itself.
            set
            {
                _tooltip = value;
                this.IsTooltipEnabled = !string.IsNullOrEmpty(value);
                this.OnPropertyChanged("IsTooltipEnabled");
                this.OnPropertyChanged("Tooltip");
            }
        }

        /// <summary>
        /// True if tooltip is enabled; otherwise False
        /// </summary>
        public bool IsTooltipEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Boolean used when the image has been set as default
        /// </summary>
        public bool IsDefaultImage
        {
            get;
            set;
        }

        #region Private

        /// <summary>
        /// Method that inits the values of the properties
        /// </summary>
        private void InitProperties()
        {
            /* Note:
             * 
             * We are initializing to blank values since 
             * we need the ListBox to replaceold items and
             * not add new ones
             * 
             * */

            this.Source = new System.Windows.Media.Imaging.BitmapImage();
            this.Path = string.Empty;
            this.ComparisonValue = 0;
            this.Comparison = ComparisonType.IsEqualTo;
            this.ImageHeight = 0;
            this.ImageWidth = 0;
            this.Tooltip = string.Empty;
            // Tooltip already set this to false for the empty string; assigning it again keeps the
            // same result.
            this.IsTooltipEnabled = false;
            this.IsDefaultImage = false;
        }
        #endregion
    }
}
