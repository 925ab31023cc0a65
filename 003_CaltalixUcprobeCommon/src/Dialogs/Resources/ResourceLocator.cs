/*
 * Supplies XAML property values from the Language.Dialogs resources, looked up by ResourceName in
 * that resource set's culture. ProvideValue records the target property, and ConvertValue uses its
 * type. Icons and bitmaps become frozen WPF bitmaps, wrapped in an Image control when the target
 * is typed object. Strings are converted to the target type with its type converter, and other
 * resource values pass through unchanged.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.IO;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Caltalix.Ucprobe.Common.Dialogs.Resources {
    [MarkupExtensionReturnTypeAttribute(typeof(object))]
    public class ResourceLocator : MarkupExtension {
        #region Fields
        private string resourceName;
        private ResourceManager resourceManager;
        /// <summary>
        /// Last TargetProperty seen by ProvideValue, either a DependencyProperty or a CLR
        /// PropertyInfo; WpfControlPropertyType reads its type.
        /// </summary>
        private object wpfControlProperty;
        #endregion

        #region Constructor
        public ResourceLocator() {
        }
        #endregion

        #region Properties
        public string ResourceName {
            get {
                return resourceName;
            }
            set {
                resourceName = value;
            }
        }

        /// <summary>
        /// Null when no target has been recorded or when the target is neither kind of property.
        /// </summary>
        public Type WpfControlPropertyType {
            get {
                Type retVal = null;

                if (wpfControlProperty is DependencyProperty) {
                    retVal = (wpfControlProperty as DependencyProperty).PropertyType;
                } else if (wpfControlProperty is PropertyInfo) {
                    retVal = (wpfControlProperty as PropertyInfo).PropertyType;
                }

                return retVal;
            }
        }
        #endregion

        #region Methods
        #region Public
        /// <summary>
        /// The HBITMAP from GetHbitmap is released once the copy is made. Freeze lets the result be used from
        /// other threads.
        /// </summary>
        public static BitmapSource GetBitmapSource(Bitmap bitmap) {
            IntPtr bitmapHandle = bitmap.GetHbitmap();

            BitmapSizeOptions sizeOptions = BitmapSizeOptions.FromEmptyOptions();

            BitmapSource retval;
            try {
                // IntPtr.Zero means no palette, Int32Rect.Empty takes the whole bitmap, and the
                // empty size options keep its pixel size.
                retval = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bitmapHandle, IntPtr.Zero, Int32Rect.Empty, sizeOptions);
            } finally {
                // Runs in a finally block so the GDI handle is freed even when the conversion
                // throws.
                DeleteObject(bitmapHandle);
            }

            retval.Freeze();

            return retval;
        }

        public override object ProvideValue(IServiceProvider serviceProvider) {
            IProvideValueTarget provider = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            // A null TargetObject causes null to be returned. A DependencyProperty on a target
            // that is not a DependencyObject, such as a shared template setup, gets the extension
            // itself so that it is evaluated again when the template is applied.
            if (provider.TargetObject != null) {
                // Stored before GetValue runs, since ConvertValue needs the target's type.
                wpfControlProperty = provider.TargetProperty;

                if ((provider.TargetObject is DependencyObject || !(wpfControlProperty is DependencyProperty))) {
                    return GetValue();
                }

                return this;
            }

            return null;
        }
        #endregion

        #region Private

        /// <summary>
        /// Frees the GDI object that Bitmap.GetHbitmap creates on each call.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        private ResourceManager GetResourceManager() {
            return Language.Dialogs.ResourceManager;
        }

        private object ConvertValue(object value) {
            object retVal = null;

            System.Windows.Media.Imaging.BitmapSource bitmap = null;

            if (value is System.Drawing.Icon) {
                System.Drawing.Icon icon = value as System.Drawing.Icon;

                using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
                    // Writes the icon in ICO format. The stream is rewound because Save leaves the
                    // position at its end, and the decoder must read the icon from its first byte.
                    icon.Save(stream);
                    stream.Seek(0, System.IO.SeekOrigin.Begin);

                    bitmap = System.Windows.Media.Imaging.BitmapFrame.Create(stream);
                }
            } else if (value is System.Drawing.Bitmap) {
                bitmap = GetBitmapSource(value as System.Drawing.Bitmap);

                bitmap.Freeze();
            }

            if(bitmap != null) {
                // Object-typed targets such as Content get an Image element sized to the bitmap;
                // typed targets such as an ImageSource receive the bitmap itself.
                if(WpfControlPropertyType == typeof(object)) { 
                    retVal = new System.Windows.Controls.Image() { Source = bitmap, Width = bitmap.Width, Height = bitmap.Height };
                } else  {
                    retVal = bitmap;
                }
            }
            
            else {
                Type wpfPropertyType = WpfControlPropertyType;

                retVal = value;

                // Converts string property values to proper type

                if (value is String && wpfPropertyType != typeof(String) && wpfPropertyType != typeof(object)) {
                    // Uses the invariant culture, so "1.5" becomes 1.5 for a double property
                    // whatever the UI culture, and "True" becomes true for a bool property.
                    retVal = TypeDescriptor.GetConverter(wpfPropertyType).ConvertFromInvariantString(value as String);
                }
            }
            return retVal;
        }

        private object GetValue() {
            resourceManager = GetResourceManager();
            // A name missing from the resources gives null, which ConvertValue returns unchanged.
            object resourceValue = resourceManager.GetObject(ResourceName, Language.Dialogs.Culture);
            return ConvertValue(resourceValue);
        }
        #endregion
        #endregion
    }
}
