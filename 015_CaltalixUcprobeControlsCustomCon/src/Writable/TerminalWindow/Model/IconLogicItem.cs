/*
 * Holds one rule for the terminal window: a keyword to look for in text and the icon to show for
 * it, resolved from a path string. Assigning Path picks the icon from a fixed set of bracketed
 * tags, a local image file, or an http image URL. URL images are downloaded through DownloadFile,
 * saved under TEMP and kept in a static cache shared by every instance, so a URL that succeeded
 * once is not fetched again. Changes raise PropertyChanged so bound views refresh.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Windows.Media.Imaging;
using System.Text.RegularExpressions;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Title = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;

namespace Caltalix.Ucprobe.Controls.CustomControls.Writable.TerminalWindow.Model
{
    public class IconLogicItem : INotifyPropertyChanged, ICloneable
    {
        private string path = ""; // The pointer to the image or the tag
        private string keyword = string.Empty; // The keyword that will be used to match the text
        /// <summary>
        /// Starts as the placeholder image, so an item shows a picture before any Path is assigned.
        /// </summary>
        private BitmapSource icon = ResourceLocator.GetBitmapSource(Title.Controls_TerminalWindow_IconPlaceHolder_Image); // The image that will be displayed based on the path

        public event PropertyChangedEventHandler PropertyChanged;

        public BitmapSource Icon
        {
            get
            {
                return this.icon;
            }
            set
            {
                this.icon = value;
                this.OnPropertyChanged("Icon");
            }
        }

        public string Path
        {
            get
            {
                return this.path;
            }
            set
            {
                // A null value is ignored, leaving Path and Icon unchanged and raising no
                // notification; for any other value, each branch below assigns Icon, so the icon
                // follows the latest Path even if Icon was set just before.
                if (value == null) return;
                this.path = value;
                // Tags are matched case-insensitively but untrimmed, so "[OK]" selects the Ok
                // image while " [ok]" falls to the default branch; "[alert]" and "[warning]" share
                // one image.
                switch (this.path.ToLower())
                {
                    case "[error]":
                        this.Icon = ResourceLocator.GetBitmapSource(Title.Controls_TerminalWindow_Icon_No_Image);
                        break;
                    case "[alert]":
                        this.Icon = ResourceLocator.GetBitmapSource(Title.Controls_TerminalWindow_Icon_Alert_Image);
                        break;
                    case "[ok]":
                        this.Icon = ResourceLocator.GetBitmapSource(Title.Controls_TerminalWindow_Icon_Ok_Image);
                        break;
                    case "[info]":
                        this.Icon = ResourceLocator.GetBitmapSource(Title.Controls_TerminalWindow_Icon_Info_Image);
                        break;
                    case "[lock]":
                        this.Icon = ResourceLocator.GetBitmapSource(Title.Controls_TerminalWindow_Icon_Lock_Image);
                        break;
                    case "[warning]":
                        this.Icon = ResourceLocator.GetBitmapSource(Title.Controls_TerminalWindow_Icon_Alert_Image);
                        break;
                    case "[log]":
                        this.Icon = ResourceLocator.GetBitmapSource(Title.Controls_TerminalWindow_Icon_Log_Image);
                        break;
                    default:
                        // The trimmed path is tested as a file first; GetFullPath turns a relative
                        // path into the absolute form the Uri constructor needs.
                        if (System.IO.File.Exists(path.Trim())) //C:\icon.png
                        {
                            BitmapImage bitmap = new BitmapImage(new Uri(System.IO.Path.GetFullPath(this.path.Trim())));
                            this.Icon = bitmap;
                        }
                        else if (Regex.Match(path.Trim(), "(?im)^http.+?\\.(png|jpg|gif)$").Success) //http://urlWithIconImage.png
                        {
                            // Reached when the trimmed path starts with http, so https also
                            // matches, ignoring case, and ends in .png, .jpg or .gif. A cached
                            // bitmap is reused without touching the network.
                            if (Cache.ContainsKey(path.Trim()))
                            {
                                this.Icon = Cache[path.Trim()];
                            }
                            else
                            {
                                try
                                {
                                    // Any failure here, including a null result from DownloadFile,
                                    // which makes WriteAllBytes throw, lands in the catch below.
                                    // Failed URLs are not cached, so the next assignment of the
                                    // same Path tries again.
                                    byte[] ar = DownloadFile(path.Trim());
                                    {
                                        var dateTime = DateTime.Now;
                                        // The file name is built from the current time fields down
                                        // to the millisecond, joined without zero padding, and is
                                        // written with the .probeImage extension into the folder
                                        // named by the TEMP environment variable.
                                        var time = dateTime.Year + "-" + dateTime.Month + "-" + dateTime.Day + " " + dateTime.Hour + "-" + dateTime.Minute + "-" + dateTime.Second + "." + dateTime.Millisecond;
                                        string file = System.Environment.GetEnvironmentVariable("TEMP") + "\\" + time + ".probeImage";
                                        File.WriteAllBytes(file, ar);
                                        // The bitmap is loaded from the saved file, and this same
                                        // instance goes into the cache.
                                        BitmapImage bitmap = new BitmapImage(new Uri(file));
                                        this.Icon = bitmap;
                                        Cache.Add(path.Trim(), this.Icon);
                                    }
                                }
                                catch
                                {
                                    this.Icon = ResourceLocator.GetBitmapSource(Title.Controls_TerminalWindow_IconPlaceHolder_Image);
                                }
                            }
                        }
                        else
                        {
                            this.Icon = ResourceLocator.GetBitmapSource(Title.Controls_TerminalWindow_IconPlaceHolder_Image);
                        }
                        break;
                }
                this.OnPropertyChanged("Path");
            }
        }

        public string Keyword
        {
            get
            {
                return this.keyword;
            }
            set
            {
                this.keyword = value;
                this.OnPropertyChanged("Keyword");
            }
        }

        public void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public object Clone()
        {
            return new IconLogicItem() { Icon = this.Icon.Clone(), Keyword = this.Keyword, Path = this.Path };
        }


        /// <summary>
        /// Shared by all instances and keyed by the trimmed URL; entries are added only after a
        /// successful download, and none are removed here.
        /// </summary>
        private static Dictionary<string, BitmapSource> Cache = new Dictionary<string, BitmapSource>();

        /// <summary>
        /// _GET_ is replaced with the whole URL and _HOST_ with the host taken from it; the empty
        /// line at the end closes the request headers.
        /// </summary>
        private readonly string header = "GET _GET_ HTTP/1.1\r\nHost: _HOST_\r\nConnection: keep-alive\r\nUser-Agent: Mozilla/5.0\r\n\r\n";

        /// <summary>
        /// Sends a plain HTTP/1.1 GET on port 80 and returns the body. It returns null when no host
        /// can be found or the connection fails, and throws when the response has no
        /// Content-Length, is larger than 1 MB, or ends early. An https URL needs TLS, so WebClient
        /// fetches it instead and throws on any failure.
        /// </summary>
        public byte[] DownloadFile(string url)
        {
            if (url.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
            {
                using (var webClient = new System.Net.WebClient()) return webClient.DownloadData(url);
            }
            string host = Regex.Match(url, @"//([^/\?\\]+)").Groups[1].Value;
            if (string.IsNullOrEmpty(host)) return null;
            using (var client = new TcpClient())
            {
                try
                {
                    client.Connect(host, 80); //will throw an exception if cannot connect
                }
                catch 
                {
                    return null;
                }
                if (!client.Connected) throw new Exception("Could not connect to host");
                string req = this.header.Replace("_GET_", url).Replace("_HOST_", host);
                client.Client.Send(Encoding.UTF8.GetBytes(req));
                byte[] buffer = new byte[1024 * 1024 * 1]; //1 MB buffer to fit everything
                using (var memory = new MemoryStream())
                {
                    int received = client.Client.Receive(buffer);
                    if (received == 0) throw new Exception("Server did not respond");
                    // Headers are searched for only in the first 700 bytes of the first read, so
                    // Content-Length and the blank line ending the headers must arrive there.
                    string text = Encoding.UTF8.GetString(buffer, 0, received > 700 ? 700 : received);
                    string result = Regex.Match(text, @"Content.Length\s*:\s*(\d+)").Groups[1].Value;
                    Match match = Regex.Match(text, @"\r\n\r\n");
                    if (String.IsNullOrEmpty(result) || !match.Success)
                    {
                        throw new Exception("Unknown server response: " + text);
                    }
                    long length = long.Parse(result);
                    if (length > 1024 * 1024) throw new Exception("File is to large");
                    // Skips the four characters of \r\n\r\n. With ASCII headers, a blank line
                    // found at index 200 of a 1000-byte read puts the body start at 204, and 796
                    // body bytes are written.
                    int start = match.Index + 4;
                    memory.Write(buffer, start, received - start);
                    // Keeps reading until the stream holds at least Content-Length bytes; a
                    // connection closed before that throws.
                    while (memory.Position < length)
                    {
                        received = client.Client.Receive(buffer);
                        if (received == 0) throw new Exception("Server did not finish to send file");
                        memory.Write(buffer, 0, received);
                    }
                    return memory.ToArray();
                }
            }
        }
    }
}
