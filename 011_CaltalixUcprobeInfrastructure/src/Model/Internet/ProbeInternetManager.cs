/*
 * WebClient subclass that picks its proxy from the application's proxy settings once, at
 * construction. It applies a request timeout to every request it creates, and turns a proxy
 * authentication failure into an alert on the main window.
 */
using System;
using System.Threading;
using System.Net;
using Caltalix.Ucprobe.Common.Settings.Application.Proxy;
using System.Windows.Threading;
using System.Diagnostics;

namespace Caltalix.Ucprobe.Infrastructure.Model.Internet
{
    public class ProbeInternetManager :WebClient
    {
        public ProbeInternetManager(ProxySettings settings)
        {
            // Auto uses the system default proxy with the logged-on user's credentials, Manual
            // builds an explicit proxy, and every other mode falls back to the default proxy.
            switch (settings.Mode)
            {
                case ProxyMode.Auto:
                    SetAuto_Settings();
                    break;
                case ProxyMode.Manual:
                    SetManual_Settings(settings);
                    break;
                default:
                    SetNoneOrDefault_Settings();
                    break;
            }
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest req = base.GetWebRequest(address);
            // The local-test flag is checked before the debugger, so when both are true the 5
            // second timeout applies.
            if (Licensing.Shared.Definitions.TestLocaly)
            {
                req.Timeout = 5000; // 5 seconds.
            }
            else if(Debugger.IsAttached)
            {
                req.Timeout = 1;
            }
            else
            {
                req.Timeout = 10000; // 10 seconds.
            }
            return req;
        }

        /// <summary>
        /// Only a WebException with a protocol error whose HTTP response is 407 produces any
        /// output; every other error returns without effect.
        /// </summary>
        public void HandleConnectionException(System.Exception error)
        {
            if (error is WebException)
            {
                WebException we = (WebException)error;
                if (we.Status == WebExceptionStatus.ProtocolError)
                {
                    HttpWebResponse httpResponse = we.Response as HttpWebResponse;
                    if (httpResponse != null)
                    {
                        if (httpResponse.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                        {
                            Action message = new Action(delegate()
                                                            {
                                                                var win = new Caltalix.Ucprobe.Common.AlertWindow()
                                                                              {
                                                                                  Owner = Definitions.MainWindow,
                                                                                  Message =
                                                                                      @"Proxy server credentials are required. Please check/configure your proxy server settings. 'Settings->Internet Settings' into µC/Probe's configuration window."
                                                                              };
                                                                win.ShowDialog();
                                                            });
                            // The alert is queued at Background priority on the main window's
                            // dispatcher, so this can be called from any thread and returns before
                            // the dialog is shown.
                            Definitions.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Background, message);
                            
                        }
                    }
                }
            }
        }

        private void SetNoneOrDefault_Settings()
        {
            this.Proxy = WebRequest.DefaultWebProxy;
        }

        private void SetManual_Settings(ProxySettings settings)
        {
            IWebProxy proxy;

            String serverName = settings.Server;
            String serverPort = settings.Port;

            // If either server or port is empty, nothing is set and the client keeps its existing
            // Proxy and credential settings. Example: server "proxy.local" and port "8080" give
            // the address "proxy.local:8080".
            if (!String.IsNullOrEmpty(serverName) && !String.IsNullOrEmpty(serverPort))
            {
                String destination = serverName + ":" + serverPort;

                if (settings.PasswordRequired)
                {
                    String userName = settings.Username;
                    String password = settings.Password;
                    ICredentials credentials = new NetworkCredential(userName, password);
                    proxy = new WebProxy(destination) { Credentials = credentials };
                }
                else
                {
                    proxy = new WebProxy(destination);
                }
                // When credentials are needed they travel on the proxy object, not on the client.
                this.UseDefaultCredentials = false;
                this.Proxy = proxy;
            }
        }

        private void SetAuto_Settings()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // The default proxy is the process-wide instance, so assigning its Credentials here
            // also affects other requests that use it.
            proxy.Credentials = CredentialCache.DefaultCredentials;
            this.Proxy = proxy;
        }
    }
}
