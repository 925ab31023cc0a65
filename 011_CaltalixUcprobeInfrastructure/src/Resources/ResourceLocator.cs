/*
 * Markup extension that looks up a named entry in the Language.Infrastructure resources for the
 * current culture and turns it into a value that fits the XAML property it is applied to. WPF
 * calls ProvideValue, which records the target property; GetValue then fetches the raw resource,
 * and ConvertValue shapes it. Icon and Bitmap resources become BitmapSource objects, wrapped in an
 * Image when the property is typed object, and strings are parsed with the target type's
 * TypeConverter. The static GetBitmapSource gives other code the same Bitmap conversion.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Reflection;
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;

namespace Caltalix.Ucprobe.Infrastructure.Resources
{
    /// <summary>
    /// Declares object as the return type because the result may be an Image, a BitmapSource, a
    /// string or any converted value, depending on the target property.
    /// </summary>
    [MarkupExtensionReturnType(typeof(object))]
    public class ResourceLocator : MarkupExtension
    {
        #region Constructors

        public ResourceLocator()
        {
           
        }
        #endregion

        #region Properties

        public String    ResourceName
        {
            get
            {
                return resourceName;
            }

            set
            {
                resourceName = value;
            }
        }

        /// <summary>
        /// Returns the declared type of the property recorded by ProvideValue, whether that is a
        /// WPF dependency property or a plain CLR property. It is null before ProvideValue has run,
        /// or when the target is neither kind.
        /// </summary>
        public Type WpfControlPropertyType
        {
            get
            {
                Type result = null;

                if (wpfControlProperty is DependencyProperty)
                {
                    result = (wpfControlProperty as DependencyProperty).PropertyType;
                }
                else if (wpfControlProperty is PropertyInfo)
                {
                    result = (wpfControlProperty as PropertyInfo).PropertyType;
                }

                return result;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// GetHbitmap creates a GDI handle that WPF does not own. The finally block releases it
        /// even if the conversion throws, and Freeze makes the result immutable so that any thread
        /// can read it.
        /// </summary>
        public static BitmapSource GetBitmapSource(Bitmap bitmap)
        {
            // Create source
            IntPtr hBmp = bitmap.GetHbitmap();
            BitmapSizeOptions sizeOptions = BitmapSizeOptions.FromEmptyOptions();
            BitmapSource result;
            try
            {
                result = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBmp, IntPtr.Zero, System.Windows.Int32Rect.Empty, sizeOptions);
            }
            finally
            {
                DeleteObject(hBmp);
            }
            result.Freeze();

            return result;
        }

        #endregion

        /// <summary>
        /// WPF calls this while it loads the markup. A value comes back only when there is a target
        /// object and either that object is a DependencyObject or the target property is not a
        /// dependency property; every other case returns null.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            IProvideValueTarget valueTarget = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;

            if (valueTarget.TargetObject != null)
            {
                // This must be stored before GetValue runs, because ConvertValue reads
                // WpfControlPropertyType to choose the result's shape.
                wpfControlProperty = valueTarget.TargetProperty;
                if (valueTarget.TargetObject is DependencyObject || !(wpfControlProperty is DependencyProperty))
                {
                    return GetValue();
                }
            }

            return null;
        }

        #region Private methods

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        private ResourceManager GetResourceManager()
        {
            return Language.Infrastructure.ResourceManager;
        }

        /// <summary>
        /// Convert the resource value to a standard C# object
        /// </summary>
        /// <param name="value">Resource Value</param>
        /// <returns></returns>
        private object ConvertValue(object value)
        {
            object result = null;
            BitmapSource source = null;

            // Convert into a BitmapSource
            if (value is Icon)
            {
                Icon image = value as Icon;

                using (MemoryStream stream = new MemoryStream())
                {
                    // -> Use a stream in order to preserve the transparent mask
                    image.Save(stream);
                    // Saving leaves the stream positioned at its end, so it must be rewound before
                    // the decoder reads it.
                    stream.Seek(0, SeekOrigin.Begin);

                    // OnLoad decodes all the pixels at once, so the frame stays valid after the
                    // using block disposes the stream.
                    source = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                }
            }
            else if (value is Bitmap)
            {
                IntPtr hBmp = (value as Bitmap).GetHbitmap();
                try
                {
                    source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBmp,
                                                                                            IntPtr.Zero,
                                                                                            System.Windows.Int32Rect.Empty,
                                                                                            BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    DeleteObject(hBmp);
                }
                source.Freeze();
            }
    

            if (source != null)
            {
                // Object-typed properties, such as a ContentControl's Content, would otherwise
                // show the bitmap as text, so they get an Image element sized to the bitmap.
                // Properties typed as an image source take the BitmapSource directly.
                if (WpfControlPropertyType == typeof(object))   // Convert into Image
                {
                    result = new System.Windows.Controls.Image() { Source = source, Width = source.Width, Height = source.Height };
                }
                else                                            // BitmapFrame
                {
                    result = source;
                }
            }
          
            else
            {
                // Convert using TypeConverter
                Type targetType = WpfControlPropertyType;

                result = value;

                // Strings aimed at string or object properties pass through unchanged. Any other
                // value that is not an image, including null, is also returned as is.
                if (value is string
                    && targetType != typeof(string)
                    && targetType != typeof(object))
                {
                    // For example, the resource "Collapsed" on a Visibility property becomes
                    // Visibility.Collapsed through the enum converter. Parsing is
                    // culture-invariant, so "1.5" reads the same under any UI culture.
                    result = TypeDescriptor.GetConverter(targetType).ConvertFromInvariantString(value as string);
                }
            }

            return result;
        }

        private object GetValue()
        {
            resourceManager = GetResourceManager();

            // If the name has no entry, GetObject yields null. ConvertValue then leaves source
            // null, the value is not a string, and so the extension supplies null.
            object resourceValue = resourceManager.GetObject(ResourceName, Language.Infrastructure.Culture);

            return ConvertValue(resourceValue);
        }
        #endregion

        #region Fields

        private String resourceName;
        private ResourceManager resourceManager;
        private object wpfControlProperty;

        #endregion
    }
}
