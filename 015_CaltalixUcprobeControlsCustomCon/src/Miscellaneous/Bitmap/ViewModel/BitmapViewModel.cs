/*
 * Lets a diagram control show one image from a user-built list, chosen from live values. AddImage
 * fills Images through a file dialog, RemoveImage drops the selection, and Update tests each
 * incoming numeric value against every image's comparison rule and selects the first match.
 * GetXMLStructure writes the size, the transition flag and the image list to XML, with paths
 * relative to the saved file. Two Visibility properties decide whether the image area or a default
 * placeholder shows. ShowImageContainer and HideImageContainer toggle them and raise the change
 * notifications those plain properties lack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using System.IO;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Windows;

using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Bitmap;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.ViewModel.Diagram;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Common.PathManager;
using Caltalix.Ucprobe.Controls.CustomControls.Common;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.General;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.Bitmap.ViewModel
{
    public class BitmapViewModel : IControlViewModel, IBitmapProperties
    {
        #region Constants
        const string ValueIndicator = "Image";
        const string FileDialogTitle = "Select an image ...";
        #endregion

        #region Fields
        /// <summary>
        /// Backing field of SelectedImage; RemoveImage reads it directly instead of going through
        /// the property.
        /// </summary>
        private BitmapDataObject selectedImage;
        private bool isTransitionEffectEnabled = false;
        #endregion

        #region Constructor
        public BitmapViewModel()
        {
            // Starts with an empty list and the placeholder visible.
            InitProperties();
        }
        #endregion

        #region Properties

        public BitmapDataObject SelectedImage
        {
            get { return selectedImage; }
            set
            {
                // Notification fires only on an actual change, so assigning the same image again
                // raises nothing.
                if (selectedImage != value)
                {
                    selectedImage = value;
                    OnPropertyChanged("SelectedImage");
                }
            }
        }

        /// <summary>
        /// Order matters: Update tests images from index 0 upward and stops at the first match.
        /// </summary>
        public ObservableCollection<BitmapDataObject> Images { get; set; }

        public bool IsTransitionEffectEnabled
        {
            get { return isTransitionEffectEnabled; }
            set
            {
                isTransitionEffectEnabled = value;
            }
        }
        #endregion

        #region Image Visibility

        public Visibility DefaultImageVisibility { get; set; }
        public Visibility ImageContainerVisibility { get; set; }

        #endregion

        #region Methods

        public void InitProperties()
        {
            Images = new ObservableCollection<BitmapDataObject>();
            HideImageContainer();
        }

        public void AddImage()
        {
            // The shared path entry sets where the dialog opens. It is overwritten below with each
            // picked file's folder, so the next dialog opens there.
            ApplicationPath pathManager = ApplicationPathManager.Instance.GetPath(AppSettings.PathType.BitmapImagePath); 

            OpenFileDialog ofd = new OpenFileDialog()
            {
                Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png",
                InitialDirectory = pathManager.Path,
                Title = FileDialogTitle,
                Multiselect = true
            };

            if (ofd.ShowDialog() == true)
            {
                foreach (string fileName in ofd.FileNames)
                {
                    BitmapDataObject bitmapDataObject = new BitmapDataObject();
                    bitmapDataObject.Source = new BitmapImage(new Uri(fileName, UriKind.RelativeOrAbsolute));
                    bitmapDataObject.Path = fileName;
                    bitmapDataObject.FileExtension = System.IO.Path.GetExtension(fileName);
                    bitmapDataObject.ImageRepresentation = BitmapDefinitions.GetImageRepresentation(bitmapDataObject.Source, bitmapDataObject.FileExtension);
                    pathManager.Path = System.IO.Path.GetDirectoryName(fileName);
                    pathManager.IsDefaultPath = false;
                    // Count is taken before Add, so the default comparison value is the image's
                    // index: with two images already present, the new one gets 2.
                    bitmapDataObject.ComparisonValue = Images.Count();
                    Images.Add(bitmapDataObject);
                    // After a multi-file pick, the last file stays selected.
                    SelectedImage = bitmapDataObject;
                }

                if (Images.Any())
                {
                    ShowImageContainer();
                }

                // Settings are saved only when the dialog was confirmed; a cancelled dialog
                // changes nothing.
                Definitions.EventAggregator.SendMessage<SaveSettingsCommand>(new SaveSettingsCommand("BitmapProperties"));
            }
        }

        public void RemoveImage()
        {
            // A null selection or a default image is left in place, but the visibility check and
            // notification below still run.
            if (selectedImage != null && !selectedImage.IsDefaultImage)
            {
                Images.Remove(selectedImage);
                if (Images.Any())
                {
                    // After a removal, the first remaining image becomes the selection rather than
                    // a neighbour of the removed one.
                    SelectedImage = Images[0];
                }
                else
                {
                    SelectedImage = null;
                }
            }

            if (!Images.Any())
            {
                HideImageContainer();
            }

            // Raised even when the selection did not change, because the setter stays silent when
            // the value is the same.
            OnPropertyChanged("SelectedImage");
        }

        #endregion

        #region Override

        public override void Update(ControlUpdate update)
        {
            bool isImageDefined = false;

            double value;
            // The value is parsed from its string form using the current culture. A null or
            // non-numeric value skips everything, leaving selection and visibility untouched.
            if (update.FormattedValue != null && double.TryParse(update.FormattedValue.ToString(), out value))
            {
                foreach (var image in Images)
                {
                    bool isValid = false;

                    // Comparison types not listed here leave isValid false, so such images never
                    // match.
                    switch (image.Comparison)
                    {
                        case ComparisonType.IsEqualTo:
                            if (value == image.ComparisonValue) isValid = true;
                            break;

                        case ComparisonType.IsGreaterThan:
                            if (value > image.ComparisonValue) isValid = true;
                            break;

                        case ComparisonType.IsGreaterThanOrEqualTo:
                            if (value >= image.ComparisonValue) isValid = true;
                            break;

                        case ComparisonType.IsLessThan:
                            if (value < image.ComparisonValue) isValid = true;
                            break;

                        case ComparisonType.IsLessThanOrEqualTo:
                            if (value <= image.ComparisonValue) isValid = true;
                            break;

                        case ComparisonType.IsNotEqualTo:
                            if (value != image.ComparisonValue) isValid = true;
                            break;
                    }

                    if (isValid)
                    {
                        ShowImageContainer();
                        SelectedImage = image;
                        isImageDefined = true;
                        // Stops at the first match. With rules "greater than 0" then "greater than
                        // 5", the value 7 selects the first image, not the second.
                        break;
                    }
                }

                if (!isImageDefined)
                {
                    // No rule matched the numeric value, so the selection is cleared and the
                    // placeholder returns.
                    SelectedImage = null;
                    HideImageContainer();
                }
            }
        }

        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            XElement content = new XElement("content");

            XElement definitions = new XElement("definitions");

            XElement images = new XElement("images");

            content.SetAttributeValue("ControlType", ControlModel.ControlType);
            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);
            definitions.SetAttributeValue("Width", ControlView.Width);
            definitions.SetAttributeValue("Height", ControlView.Height);
            definitions.SetAttributeValue("IsTransitionEffectEnabled", IsTransitionEffectEnabled);

            foreach (var image in Images)
            {
                XElement imageContent = new XElement("image");
                imageContent.SetAttributeValue("Comparison", image.Comparison);
                imageContent.SetAttributeValue("ComparisonValue", image.ComparisonValue);
                // Paths are written relative to the target file rather than as absolute paths.
                string path = Definitions.ToRelativePath(fileName, image.Path);
                imageContent.SetAttributeValue("Path", path);
                imageContent.SetAttributeValue("Tooltip", image.Tooltip);
                imageContent.SetAttributeValue("ImageRepresentation", image.ImageRepresentation);
                imageContent.SetAttributeValue("FileExtension", image.FileExtension);
                imageContent.SetAttributeValue("Width", image.ImageWidth);
                imageContent.SetAttributeValue("Height", image.ImageHeight);
                images.Add(imageContent);
            }

            // Definitions are added before images, so the output order is content/definitions
            // followed by content/images.
            content.Add(definitions);
            content.Add(images);

            return content;
        }
        #endregion

        #region Internal
        internal void InitTransitionProperties()
        {
            // Resets the transition flag to off; this setter raises no change notification.
            IsTransitionEffectEnabled = false;
        }
        #endregion


        private void HideImageContainer()
        {
            DefaultImageVisibility = Visibility.Visible;
            ImageContainerVisibility = Visibility.Hidden;
            // The diagram node is shrunk to 130 by 130 only when a model and its node exist.
            // ShowImageContainer does not resize it back.
            if (ControlModel != null && ControlModel.GetNode.Invoke() != null)
            {
                ((NodeVM)ControlModel.GetNode.Invoke()).UnitWidth = 130;
                ((NodeVM)ControlModel.GetNode.Invoke()).UnitHeight = 130;
            }
            // Both visibility properties are plain auto-properties, so bindings see the new values
            // only through these explicit notifications.
            OnPropertyChanged("DefaultImageVisibility");
            OnPropertyChanged("ImageContainerVisibility");

        }

        public void ShowImageContainer()
        {
            DefaultImageVisibility = Visibility.Hidden;
            ImageContainerVisibility = Visibility.Visible;
            OnPropertyChanged("DefaultImageVisibility");
            OnPropertyChanged("ImageContainerVisibility");
        }
    }
}
