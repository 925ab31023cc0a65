namespace Caltalix.Ucprobe.Infrastructure.View.Extensions
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines the <see cref="POINT" />.
    /// </summary>
    [Serializable]
    public struct POINT
    {
        /// <summary>
        /// Defines the X.
        /// </summary>
        public int X;

        /// <summary>
        /// Defines the Y.
        /// </summary>
        public int Y;

        /// <summary>
        /// Initializes a new instance of the <see cref="POINT"/> struct.
        /// </summary>
        /// <param name="x">The <see cref="int"/>.</param>
        /// <param name="y">The <see cref="int"/>.</param>
        public POINT(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// Defines the <see cref="RECT" />.
    /// </summary>
    [Serializable]
    public struct RECT
    {
        /// <summary>
        /// Defines the Left.
        /// </summary>
        public int Left;

        /// <summary>
        /// Defines the Top.
        /// </summary>
        public int Top;

        /// <summary>
        /// Defines the Right.
        /// </summary>
        public int Right;

        /// <summary>
        /// Defines the Bottom.
        /// </summary>
        public int Bottom;

        /// <summary>
        /// Initializes a new instance of the <see cref="RECT"/> struct.
        /// </summary>
        /// <param name="left">The <see cref="int"/>.</param>
        /// <param name="top">The <see cref="int"/>.</param>
        /// <param name="right">The <see cref="int"/>.</param>
        /// <param name="bottom">The <see cref="int"/>.</param>
        public RECT(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    /// <summary>
    /// Defines the <see cref="WindowPlacement" />.
    /// </summary>
    public class WindowPlacement
    {
        /// <summary>
        /// Defines the SwShownormal.
        /// </summary>
        private const int SwShownormal = 1;

        /// <summary>
        /// Defines the SwShowminimized.
        /// </summary>
        private const int SwShowminimized = 2;

        /// <summary>
        /// Defines the Encoding.
        /// </summary>
        private static readonly Encoding Encoding = new ASCIIEncoding();

        /// <summary>
        /// Defines the Serializer.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(WINDOWPLACEMENT));

        /// <summary>
        /// The SetWindowPlacement.
        /// </summary>
        /// <param name="hWnd">The <see cref="nint"/>.</param>
        /// <param name="lpwndpl">The <see cref="WINDOWPLACEMENT"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        [DllImport("user32.dll", EntryPoint = "SetWindowPlacement")]
        private static extern bool SetWindowPlacement(nint hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

        /// <summary>
        /// The GetWindowPlacement.
        /// </summary>
        /// <param name="hWnd">The <see cref="nint"/>.</param>
        /// <param name="lpwndpl">The <see cref="WINDOWPLACEMENT"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        [DllImport("user32.dll", EntryPoint = "GetWindowPlacement")]
        private static extern bool GetWindowPlacement(nint hWnd, out WINDOWPLACEMENT lpwndpl);

        /// <summary>
        /// The SetPlacement.
        /// </summary>
        /// <param name="window">The <see cref="nint"/>.</param>
        /// <param name="placementXml">The <see cref="string"/>.</param>
        public static void SetPlacement(nint window, string placementXml)
        {
            try
            {
                // A null or empty string leaves the window where it is. This is also what
                // GetPlacement returns after a failure.
                if (string.IsNullOrEmpty(placementXml))
                {
                    return;
                }

                WINDOWPLACEMENT placement;
                // ASCII matches the encoding GetPlacement writes with, and any non-ASCII
                // characters would turn into '?'.
                using (var memoryStream = new MemoryStream(Encoding.GetBytes(placementXml)))
                {
                    placement = (WINDOWPLACEMENT)Serializer.Deserialize(memoryStream);
                }

                // SetWindowPlacement requires length to equal the structure size, so it is always
                // reset instead of taken from the stored XML.
                placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                placement.flags = 0;
                // A window saved while minimized is restored in its normal state rather than
                // reopening minimized.
                placement.showCmd = (placement.showCmd == SwShowminimized ? SwShownormal : placement.showCmd);
                // The API result is ignored, and any exception above is swallowed, so a bad stored
                // value only leaves the current placement unchanged.
                SetWindowPlacement(window, ref placement);
            }
            catch (InvalidOperationException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The GetPlacement.
        /// </summary>
        /// <param name="windowHandle">The <see cref="nint"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public static string GetPlacement(nint windowHandle)
        {
            try
            {
                WINDOWPLACEMENT placement;
                // The API result is not checked, so a failed call serializes whatever the out
                // structure holds.
                GetWindowPlacement(windowHandle, out placement);

                using (var memoryStream = new MemoryStream())
                {
                    using (var xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.ASCII))
                    {
                        Serializer.Serialize(xmlTextWriter, placement);
                        // Reads the bytes inside the writer's scope and decodes them as ASCII, the
                        // same encoding SetPlacement uses to parse them back.
                        var xmlString = Encoding.GetString(memoryStream.ToArray());
                        return xmlString;
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (System.Exception)
            {
            }

            // Any failure yields an empty string, which SetPlacement treats as nothing to restore.
            return string.Empty;
        }
    }
}
