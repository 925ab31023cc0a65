using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Bitmap
{
    /// <summary>
    /// Interaction logic for BitmapProperties.xaml
    /// </summary>
    public partial class BitmapProperties : UserControl, IBitmapProperties, INotifyPropertyChanged
    {
        /// <summary>
        /// Properties must be set before DataContext is assigned, since every bound property reads
        /// through it and would fail while it is null.
        /// </summary>
        public BitmapProperties(IBitmapProperties properties, CustomDiagramNode node)
        {
            InitializeComponent();
            this.Properties = properties;
            this.Node = node;
            
            this.DataContext = this;
            this.Init();
        }

        /// <summary>
        /// Property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the bitmap properties instance
        /// </summary>
        public IBitmapProperties Properties
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Core diagram node
        /// </summary>
        public CustomDiagramNode Node
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the selected landmark image
        /// </summary>
        public BitmapDataObject SelectedImage
        {
            get
            {
                // A thin pass-through to the shared properties object; no change event is raised
                // here, so callers that modify it raise their own.
                return this.Properties.SelectedImage;
            }
            set
            {
                this.Properties.SelectedImage = value;
            }
        }

        /// <summary>
        /// Gets ort sets the list of the landmark images
        /// </summary>
        public ObservableCollection<BitmapDataObject> Images
        {
            get
            {
                return this.Properties.Images;
            }
            set
            {
                this.Properties.Images = value;
            }
        }

        /// <summary>
        /// Gets or sets if the transition effect is enabled of not
        /// </summary>
        public bool IsTransitionEffectEnabled
        {
            get
            {
                return this.Properties.IsTransitionEffectEnabled;
            }
            set
            {
                this.Properties.IsTransitionEffectEnabled = value;
            }
        }

        bool ThrowOnInvalidPropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Adds an image to the list
        /// </summary>
        public void AddImage()
        {
            // The add and remove actions raise both Images and SelectedImage because the
            // underlying call may replace the list and change the selection.
            this.Properties.AddImage();
            this.OnPropertyChanged("Images");
            this.OnPropertyChanged("SelectedImage");
        }

        /// <summary>
        /// Removes an image from the list
        /// </summary>
        public void RemoveImage()
        {
            this.Properties.RemoveImage();
            this.OnPropertyChanged("Images");
            this.OnPropertyChanged("SelectedImage");
        }

        private void Init()
        {
            
        }

        private void BtnAddImage_Click(object sender, RoutedEventArgs e)
        {
            this.AddImage();
        }

        private void BtnRemoveImage_Click(object sender, RoutedEventArgs e)
        {
            this.RemoveImage();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Compiled only in DEBUG builds; it throws for an unknown property name only when
        /// ThrowOnInvalidPropertyName is set.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
            }
        }
    }
}
