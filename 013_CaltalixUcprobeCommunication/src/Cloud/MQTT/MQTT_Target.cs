/*
 * Bridges the probe's symbol reads and writes to MQTT brokers. MQTT_Target keeps one
 * MQTT_Connection per host and port, created the first time a symbol for that broker is read or
 * written. Each connection owns an M2Mqtt client and a Broker that holds that broker's topics. A
 * read subscribes the symbol's topic and registers its update requests. Values then arrive
 * asynchronously: the publish-received handler finds the matching Topic, pulls each symbol's value
 * out of the text payload and pushes it to its control on the UI dispatcher. A write formats the
 * symbol's bytes as text and publishes a small JSON object; SetSettings and then OpenTarget must
 * run before the other calls.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;

using Caltalix.Ucprobe.Communication.Common;
using Caltalix.Ucprobe.Communication.Common.Requests;
using Caltalix.Ucprobe.Communication.PhysicalTarget;
using Caltalix.Ucprobe.Infrastructure.Exception.Communication;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Symbols.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using System.Windows;

namespace Caltalix.Ucprobe.Communication.Cloud.MQTT
{
    internal sealed class MQTT_Target : Target
    {
        /// <summary>
        /// Gate checked by Read and Write; volatile so that a value set by OpenTarget or
        /// CloseTarget on one thread is seen by calls running on another.
        /// </summary>
        private volatile bool _communicationAllowed;

        private CloudOnlySettings Settings { get; set; }

        /// <summary>
        /// One entry per distinct host and port pair. The list is created by OpenTarget, so
        /// OpenTarget must run before Read, Write, IsTargetOpened or CloseTarget.
        /// </summary>
        private List<MQTT_Connection> Connections { get; set; }

        public override bool CloseTarget()
        {
            // Cleared first, so Read and Write calls made while connections are being closed
            // return false instead of reopening a broker.
            _communicationAllowed = false;

            foreach (MQTT_Connection c in Connections)
            {
                // Close swallows its own exceptions, so a broker that fails to disconnect does not
                // stop the remaining ones from closing.
                c.Close();
            }
            Connections.Clear();

            SetStatusBarMessage(AppSettings.MessagePosition.CloudInterfaceOne, "Disconnected", false);

            return true;
        }

        public override bool IsTargetOpened()
        {
            // All on an empty list yields true, so a target with no broker contacted yet reports
            // itself as opened.
            return Connections.All(c => c.IsConnected);
        }

        public override bool OpenTarget(out CommCapabilities capabilities)
        {
            // Needs Settings, so SetSettings must have supplied a CloudOnlySettings before this
            // call.
            capabilities = new CommCapabilities(Settings.GetSettingsType());

            _communicationAllowed = true;
            // Replaces any earlier list without closing its connections; CloseTarget is where
            // existing clients get disconnected.
            Connections = new List<MQTT_Connection>();

            return _communicationAllowed;
        }

        public override bool Read(ReadRequest request)
        {
            if (_communicationAllowed)
            {
                ProbeSymbol symbol = request.Symbol;
                if (symbol != null)
                {
                    MQTT_Connection connection;

                    // Connections are keyed only by host and port, so the client ID, credentials
                    // and SSL flag come from whichever symbol first reached that broker.
                    connection = Connections.FirstOrDefault(c => c.Current_Broker.HostName == symbol.HostName
                                                              && c.Current_Broker.Port == symbol.Port);
                    if (connection == null)
                    {
                        connection = new MQTT_Connection(symbol);
                        Connections.Add(connection);
                    }
                    //If not connected, attempt to connect
                    if (!connection.IsConnected)
                    {
                        connection.OpenConnection();
                        // Reached only when OpenConnection did not throw, since every connection
                        // failure surfaces as a ProbeCommunicationException.
                        SetStatusBarMessage(AppSettings.MessagePosition.CloudInterfaceOne, "Connected", true);
                    }
                    if (connection.IsConnected)
                    {
                        // The connection's Read subscribes and returns false; values are delivered
                        // later through Client_MqttMsgPublishReceived and the topic's update
                        // requests.
                        return connection.Read(request);
                    }
                }
            }
            return false;
        }

        public override bool Write(ProbeSymbol symbol)
        {
            if (_communicationAllowed)
            {
                // Only NormalVar symbols are published; any other symbol type returns false
                // without contacting a broker.
                if (symbol.SymbolInternalType == SymbolsDefinitions.SymbolType.NormalVar)
                {
                    MQTT_Connection connection;

                    connection = Connections.FirstOrDefault(c => c.Current_Broker.HostName == symbol.HostName
                                                              && c.Current_Broker.Port == symbol.Port);
                    if (connection == null)
                    {
                        connection = new MQTT_Connection(symbol);
                        Connections.Add(connection);
                    }

                    if (!connection.IsConnected)
                    {
                        connection.OpenConnection();
                    }

                    if (connection.IsConnected)
                    {
                        // EndianMode was set by SetSettings and tells the connection whether to
                        // reverse the value bytes before formatting them.
                        return connection.Write(symbol, EndianMode);
                    }
                }
            }
            return false;
        }

        public override void ResetTarget()
        {
        }

        public override void SetSettings(ISettings connectionSettings, EndiannessMode endianMode, StatisticsMode statsMode)
        {
            // Settings of any other type are ignored, leaving the previous settings, counters and
            // gate untouched.
            if (connectionSettings is CloudOnlySettings)
            {
                RX_Count = 0;
                TX_Count = 0;

                Settings = ((CloudOnlySettings)connectionSettings);
                StatisticsMode = statsMode;
                EndianMode = endianMode;

                // New settings disable communication until OpenTarget is called again.
                _communicationAllowed = false;
            }
        }

        private void ThrowErrorMessage(string title, string message)
        {
            throw new ProbeCommunicationException
            {
                InterfaceType = Definitions.InterfaceType.APPLICATION_INTERFACE,
                ExceptionErrorHint = title,
                ExceptionMessage = message
            };
        }

        /// <summary>
        /// Wraps one M2Mqtt client for a single broker and tracks that broker's topics and their
        /// subscriptions.
        /// </summary>
        private class MQTT_Connection
        {
            internal MQTT_Connection(ProbeSymbol symbol)
            {
                // The broker parameters are copied from the first symbol that needs this broker
                // and are not refreshed by later symbols.
                Current_Broker = new Broker
                {
                    HostName = symbol.HostName,
                    Port = symbol.Port,
                    ClientID = symbol.ClientID,
                    UseSSL = symbol.UseSSL,
                    KeepAlive = symbol.KeepAlive,
                    Username = symbol.Username,
                    Password = symbol.Password,
                    SendPasswordWithoutHashing = symbol.SendPasswordWithoutHashing,
                };
                Current_Broker.Topic_Members = new List<Topic>();
            }

            internal Broker Current_Broker { get; set; }

            internal bool IsConnected
            {
                get
                {
                    // False until OpenConnection has created a client and the broker has accepted
                    // it.
                    return ((Client != null) && Client.IsConnected);
                }
            }

            internal MqttClient Client { get; set; }

            public ReadRequest Read_Request { get; internal set; }

            internal void Close()
            {
                if (Client != null)
                {
                    try
                    {
                        if (Client.IsConnected)
                        {
                            // Only while still connected: it sends unsubscribe requests and
                            // empties every topic's update list, so nothing is left to route
                            // incoming messages to.
                            Unsubscribe_All();

                            Client.Disconnect();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            internal void OpenConnection()
            {
                try
                {
                    // A new client is built on every connection attempt; TLS 1.2 is requested, and
                    // the certificate callbacks below are used when UseSSL is set.
                    Client = new MqttClient(Current_Broker.HostName, Current_Broker.Port, Current_Broker.UseSSL, MqttSslProtocols.TLSv1_2, Remote_Cert_Callback, Local_Cert_Callback);

                    //Events
                    Client.ConnectionClosed -= new MqttClient.ConnectionClosedEventHandler(Client_ConnectionClosed);
                    Client.MqttMsgPublished -= new MqttClient.MqttMsgPublishedEventHandler(Client_MqttMsgPublished);
                    Client.MqttMsgPublishReceived -= new MqttClient.MqttMsgPublishEventHandler(Client_MqttMsgPublishReceived);
                    Client.MqttMsgSubscribed -= new MqttClient.MqttMsgSubscribedEventHandler(Client_MqttMsgSubscribed);
                    Client.MqttMsgUnsubscribed -= new MqttClient.MqttMsgUnsubscribedEventHandler(Client_MqttMsgUnsubscribed);

                    //Username and passwod
                    String username;
                    String password = null;

                    // Empty credentials are passed as null, so the CONNECT packet carries no
                    // username or password field.
                    if (!String.IsNullOrEmpty(Current_Broker.Username))
                    {
                        username = Current_Broker.Username;
                    }
                    else
                    {
                        username = null;
                    }

                    if (!String.IsNullOrEmpty(Current_Broker.Password))
                    {
                        // Unless the broker is told to take the raw password, the password is sent
                        // as its lowercase hexadecimal MD5 digest.
                        if (Current_Broker.SendPasswordWithoutHashing)
                        {
                            password = Current_Broker.Password;
                        }
                        else
                        {
                            password = Current_Broker.Password_Hashed;
                        }
                    }

                    //Connect
                    byte returnCode = Client.Connect(Current_Broker.ClientID, username, password, false, 0, false, null, null, true, (ushort)Current_Broker.KeepAlive);
                    // Handlers are attached only after CONN_ACCEPTED, so a refused client gets
                    // none; a return code not listed here falls through without throwing and
                    // without handlers.
                    switch (returnCode)
                    {
                        case MqttMsgConnack.CONN_ACCEPTED:
                            //Events
                            Client.ConnectionClosed += new MqttClient.ConnectionClosedEventHandler(Client_ConnectionClosed);
                            Client.MqttMsgPublished += new MqttClient.MqttMsgPublishedEventHandler(Client_MqttMsgPublished);
                            Client.MqttMsgPublishReceived += new MqttClient.MqttMsgPublishEventHandler(Client_MqttMsgPublishReceived);
                            Client.MqttMsgSubscribed += new MqttClient.MqttMsgSubscribedEventHandler(Client_MqttMsgSubscribed);
                            Client.MqttMsgUnsubscribed += new MqttClient.MqttMsgUnsubscribedEventHandler(Client_MqttMsgUnsubscribed);
                            // The new client holds no subscriptions yet, so every known topic is
                            // marked unsubscribed and will be subscribed again on its next Read or
                            // Write.
                            foreach (Topic t in Current_Broker.Topic_Members)
                            {
                                t.IsSubscribed = false;
                            }
                            break;
                        case MqttMsgConnack.CONN_REFUSED_IDENT_REJECTED:
                            throw new ProbeCommunicationException
                            {
                                InterfaceType = Definitions.InterfaceType.APPLICATION_INTERFACE,
                                ExceptionErrorHint = "MQTT ERROR",
                                ExceptionMessage = "CONN_REFUSED_IDENT_REJECTED"
                            };
                        case MqttMsgConnack.CONN_REFUSED_NOT_AUTHORIZED:
                            throw new ProbeCommunicationException
                            {
                                InterfaceType = Definitions.InterfaceType.APPLICATION_INTERFACE,
                                ExceptionErrorHint = "MQTT ERROR",
                                ExceptionMessage = "CONN_REFUSED_NOT_AUTHORIZED"
                            };
                        case MqttMsgConnack.CONN_REFUSED_PROT_VERS:
                            throw new ProbeCommunicationException
                            {
                                InterfaceType = Definitions.InterfaceType.APPLICATION_INTERFACE,
                                ExceptionErrorHint = "MQTT ERROR",
                                ExceptionMessage = "CONN_REFUSED_PROT_VERS"
                            };
                        case MqttMsgConnack.CONN_REFUSED_SERVER_UNAVAILABLE:
                            throw new ProbeCommunicationException
                            {
                                InterfaceType = Definitions.InterfaceType.APPLICATION_INTERFACE,
                                ExceptionErrorHint = "MQTT ERROR",
                                ExceptionMessage = "CONN_REFUSED_SERVER_UNAVAILABLE"
                            };
                        case MqttMsgConnack.CONN_REFUSED_USERNAME_PASSWORD:
                            throw new ProbeCommunicationException
                            {
                                InterfaceType = Definitions.InterfaceType.APPLICATION_INTERFACE,
                                ExceptionErrorHint = "MQTT ERROR",
                                ExceptionMessage = "CONN_REFUSED_USERNAME_PASSWORD"
                            };
                    }
                }
                catch (Exception e)
                {
                    // Catches the refusal exceptions thrown above as well, so every failure
                    // reaches the caller as a new ProbeCommunicationException carrying the caught
                    // exception's Message.
                    throw new ProbeCommunicationException
                    {
                        InterfaceType = Definitions.InterfaceType.APPLICATION_INTERFACE,
                        ExceptionErrorHint = "MQTT ERROR",
                        ExceptionMessage = e.Message
                    };
                }
            }

            /// <summary>
            /// Ensures the symbol's topic exists, registers the request's controls on it and
            /// subscribes once per connection; a symbol with no topic name is ignored.
            /// </summary>
            internal bool Read(ReadRequest request)
            {
                ProbeSymbol symbol = request.Symbol;
                if (!String.IsNullOrEmpty(symbol.TopicName))
                {
                    Topic topic = Current_Broker.Topic_Members.FirstOrDefault(t => t.Name.Equals(symbol.TopicName));
                    List<UpdateControlRequest> _uList = request.UpdatesRequest;

                    if (topic == null)
                    {
                        topic = new Topic { Name = symbol.TopicName, IsSubscribed = false };
                        // Locked because the publish-received handler snapshots this list from the
                        // client's receive thread.
                        lock (Current_Broker.Topic_Members) Current_Broker.Topic_Members.Add(topic);
                    }

                    // Controls already registered on this topic are skipped, so repeated reads of
                    // the same symbol do not add duplicate update requests.
                    topic.AddUpdateControlRequest(_uList);

                    if (!topic.IsSubscribed)
                    {
                        string[] topics = new string[] { topic.Name };
                        byte[] qosLevels = new byte[] { MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE };
                        topic.MessageId = Client.Subscribe(topics, qosLevels);

                        topic.IsSubscribed = true;
                    }
                }

                // Always false here, because values arrive later through the subscription rather
                // than as the result of this call.
                return false;
            }

            /// <summary>
            /// Publishes the symbol's current value on its topic. It returns true once a topic name
            /// is present, whether or not formatting or publishing succeeded, and false for
            /// read-only symbols or symbols with no topic.
            /// </summary>
            internal bool Write(ProbeSymbol symbol, EndiannessMode mode)
            {
                if (!symbol.IsReadOnly)
                {
                    if (!String.IsNullOrEmpty(symbol.TopicName))
                    {
                        Topic topic = Current_Broker.Topic_Members.FirstOrDefault(t => t.Name.Equals(symbol.TopicName));

                        String value_Name = symbol.Name;
                        String value_DataType = symbol.DataType;
                        byte[] value_ToWrite = symbol.WritableValue;
                        //Endinness
                        if (mode == EndiannessMode.BigEndian)
                        {
                            // BitConverter in RetrieveMessage reads the bytes in host order, so
                            // big-endian data is reversed first: on a little-endian host, 00 00 00
                            // 2A becomes 2A 00 00 00 and reads as 42.
                            Array.Reverse(value_ToWrite, 0, value_ToWrite.Length);
                        }

                        //Topic not created?
                        if (topic == null)
                        {
                            topic = new Topic { Name = symbol.TopicName, IsSubscribed = false };
                            lock (Current_Broker.Topic_Members) Current_Broker.Topic_Members.Add(topic);
                        }

                        //Topic no subscribed?
                        if (!topic.IsSubscribed)
                        {
                            string[] topics = new string[] { topic.Name };
                            byte[] qosLevels = new byte[] { MqttMsgBase.QOS_LEVEL_AT_LEAST_ONCE };
                            topic.MessageId = Client.Subscribe(topics, qosLevels);

                            topic.IsSubscribed = true;
                        }

                        //Create message
                        String message_Content = RetrieveMessage(value_Name, value_DataType, value_ToWrite);

                        if (!String.IsNullOrEmpty(message_Content))
                        {
                            // Wraps the text as a one-field JSON object with a string value: a
                            // symbol named temp holding 21 is sent as {"temp":"21"}, the same
                            // shape Topic.Update parses on receipt.
                            message_Content = "{\"" + value_Name + "\":\"" + message_Content + "\"}";

                            try
                            {
                                byte[] msg = System.Text.Encoding.UTF8.GetBytes(message_Content);
                                // Publish failures are swallowed, and MessageId now holds the
                                // publish identifier rather than the subscribe one.
                                topic.MessageId = Client.Publish(topic.Name, msg);
                            }
                            catch
                            {
                            }
                        }
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Turns the symbol's raw bytes into decimal text, choosing the width from keywords in
            /// the type name. The type names are matched case-insensitively, but the checks for
            /// "sign" and "unsi" are case-sensitive.
            /// </summary>
            private string RetrieveMessage(string name, string dataType, byte[] valueToWrite)
            {
                String Buffer = String.Empty;
                // Checked in the order byte or char, short, int, long, float, double, so the first
                // keyword found wins: "short int" becomes a 16-bit value and "long int" a 32-bit
                // one.
                if (Regex.Match(dataType, @"(?i)(byte|char)").Success)
                {
                    // "signed char" contains "sign" but not "unsi" and is read as sbyte, so 0xFB
                    // gives "-5"; "unsigned char" and plain "char" give "251".
                    if (dataType.Contains("sign") && !dataType.Contains("unsi"))
                    {
                        Buffer = unchecked((sbyte)valueToWrite[0]).ToString();
                    }
                    else
                    {
                        Buffer = valueToWrite[0].ToString();
                    }
                }
                else if (Regex.Match(dataType, @"(?i)(short)").Success)
                {
                    if (dataType.Contains("unsi"))
                    {
                        UInt16 value = BitConverter.ToUInt16(valueToWrite, 0);
                        Buffer = value.ToString();
                    }
                    else
                    {
                        Int16 value = BitConverter.ToInt16(valueToWrite, 0);
                        Buffer = value.ToString();
                    }
                }
                else if (Regex.Match(dataType, @"(?i)(int)").Success)
                {
                    if (dataType.Contains("unsi"))
                    {
                        UInt32 value = BitConverter.ToUInt32(valueToWrite, 0);
                        Buffer = value.ToString();
                    }
                    else
                    {
                        Int32 value = BitConverter.ToInt32(valueToWrite, 0);
                        Buffer = value.ToString();
                    }
                }
                else if (Regex.Match(dataType, @"(?i)(long)").Success)
                {
                    if (dataType.Contains("unsi"))
                    {
                        UInt64 value = BitConverter.ToUInt64(valueToWrite, 0);
                        Buffer = value.ToString();
                    }
                    else
                    {
                        Int64 value = BitConverter.ToInt64(valueToWrite, 0);
                        Buffer = value.ToString();
                    }
                }
                else if (Regex.Match(dataType, @"(?i)(float)").Success)
                {
                    float value = BitConverter.ToSingle(valueToWrite, 0);
                    Buffer = value.ToString();
                }
                else if (Regex.Match(dataType, @"(?i)(double)").Success)
                {
                    double value = BitConverter.ToDouble(valueToWrite, 0);
                    Buffer = value.ToString();
                }
                else
                {
                    // A type name matching none of the keywords is published as "0".
                    Buffer = "0";
                }
                return Buffer;
            }

            private void Unsubscribe_All()
            {
                if (Current_Broker.Topic_Members != null)
                {
                    foreach (Topic topic in Current_Broker.Topic_Members)
                    {
                        if (topic.IsSubscribed)
                        {
                            String[] topics = new string[] { topic.Name };

                            // Locked because Topic.Update snapshots this list from the receive
                            // thread.
                            lock (topic.Updates_List) topic.Updates_List.Clear();
                            Client.Unsubscribe(topics);

                            // Marked unsubscribed so that a later Read or Write on a reopened
                            // client subscribes again.
                            topic.IsSubscribed = false;
                        }
                    }
                }
            }

            /// <summary>
            /// Runs on the client's receive thread: it decodes the payload with the system default
            /// encoding and hands the text to every topic whose name equals the received topic
            /// exactly. Wildcard topic names are not matched here.
            /// </summary>
            private void Client_MqttMsgPublishReceived(object sender, MqttMsgPublishEventArgs e)
            {
                if ((e != null) && !String.IsNullOrEmpty(e.Topic))
                {
                    String received = System.Text.Encoding.Default.GetString(e.Message, 0, e.Message.Length);

                    if (!String.IsNullOrEmpty(received))
                    {
                        Topic[] topicsSnapshot;
                        // A snapshot taken under the lock, so that Read or Write adding a topic on
                        // another thread cannot break this enumeration.
                        lock (Current_Broker.Topic_Members) topicsSnapshot = Current_Broker.Topic_Members.ToArray();
                        foreach (Topic topic in topicsSnapshot)
                        {
                            if (topic.Name.Equals(e.Topic))
                            {
                                topic.Update(received);
                            }
                        }
                    }
                }
            }

            private void Client_MqttMsgUnsubscribed(object sender, MqttMsgUnsubscribedEventArgs e)
            {
            }

            private void Client_MqttMsgSubscribed(object sender, MqttMsgSubscribedEventArgs e)
            {
            }

            private void Client_MqttMsgPublished(object sender, MqttMsgPublishedEventArgs e)
            {
            }

            private void Client_ConnectionClosed(object sender, EventArgs e)
            {
            }

            private X509Certificate Local_Cert_Callback(object sender, string targetHost, X509CertificateCollection localCertificates, X509Certificate remoteCertificate, string[] acceptableIssuers)
            {
                return new X509Certificate();
            }

            private bool Remote_Cert_Callback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                // The broker's certificate is accepted only when TLS validation reports no policy
                // errors.
                return sslPolicyErrors == SslPolicyErrors.None;
            }

        }

        /// <summary>
        /// Connection parameters for one broker, plus the topics that have been used on it.
        /// </summary>
        private sealed class Broker
        {
            public String HostName { get; set; }
            public int Port { get; set; }

            public String ClientID { get; set; }

            public bool UseSSL { get; set; }
            public int KeepAlive { get; set; }

            public String Username { get; set; }
            public String Password { get; set; }

            /// <summary>
            /// Lowercase hexadecimal MD5 of the UTF-8 password with the dashes removed, always 32
            /// characters; it is computed again on every read.
            /// </summary>
            public String Password_Hashed
            {
                get
                {
                    String result = String.Empty;
                    using (MD5 md5Hash = MD5.Create())
                    {
                        result = BitConverter.ToString(md5Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Password))).Replace("-", String.Empty).ToLower();
                    }
                    return result;
                }
            }
            public bool SendPasswordWithoutHashing { get; set; }

            public List<Topic> Topic_Members { get; set; }
        }

        /// <summary>
        /// One MQTT topic, its subscription state and the controls to refresh when a message
        /// arrives on it.
        /// </summary>
        private sealed class Topic
        {
            public String Name { get; set; }
            public bool IsSubscribed { get; set; }
            /// <summary>
            /// Holds whichever identifier was returned last, by Subscribe or by Publish.
            /// </summary>
            public ushort MessageId { get; internal set; }
            public List<UpdateControlRequest> Updates_List { get; set; }

            public Topic()
            {
                Updates_List = new List<UpdateControlRequest>();
            }

            /// <summary>
            /// For each registered control it finds its symbol's value in the text and converts it
            /// to bytes by data type. The converted bytes are pushed to that control; a value that
            /// is missing or cannot be parsed is skipped.
            /// </summary>
            internal void Update(String msg)
            {
                UpdateControlRequest[] requests;
                lock (Updates_List) requests = Updates_List.ToArray();
                foreach (UpdateControlRequest _uRequest in requests)
                {
                    ProbeSymbol symbol = _uRequest.Symbol;
                    if (symbol != null)
                    {
                        //Get Name and value
                        String nameToGet = symbol.Name;
                        // The lookbehind requires the name to start the text or follow whitespace,
                        // '{', ',' or '"', so "xtemp" cannot match "temp". Tracing {"temp":"21"}
                        // for the name temp captures 21, stopping at the next quote, comma or
                        // brace.
                        String valueToGet = Regex.Match(msg, "(?<![^\\s{,\"])" + Regex.Escape(nameToGet) + "\"?\\s*:\\s*\"?([^\",}]+)").Groups[1].Value;

                        //Convert value
                        if (!String.IsNullOrEmpty(valueToGet))
                        {
                            byte[] valueTemp = RetrieveValue(valueToGet, symbol.DataType);
                            if (valueTemp != null)
                            {
                                PerformUpdateControlRequest(valueTemp, _uRequest);
                            }
                        }
                    }
                }
            }

            internal void AddUpdateControlRequest(List<UpdateControlRequest> update_ToControlList)
            {
                // Iterates over a copy of the caller's list; controls are compared by reference,
                // so one control gets at most one request per topic.
                foreach (UpdateControlRequest _uRequest in update_ToControlList.ToArray())
                {
                    if (!Updates_List.Any(u => u.ObjectToUpdate == _uRequest.ObjectToUpdate))
                    {
                        lock (Updates_List) Updates_List.Add(_uRequest);
                    }
                }
            }
            private void PerformUpdateControlRequest(byte[] value, UpdateControlRequest updateRequest)
            {
                IUpdate objectToUpdate = updateRequest.ObjectToUpdate;

                ControlUpdate newControlUpdate = new ControlUpdate();
                newControlUpdate.Symbol = updateRequest.Symbol;
                // The timestamp is the current time as a Windows file time in UTC.
                newControlUpdate.Timestamp = System.DateTime.Now.ToFileTimeUtc();
                newControlUpdate.IsValidUpdate = true;

                // Copies the value so that the masking step works on its own buffer.
                byte[] valueTemp = new byte[value.Length];
                System.Array.Copy(value, 0, valueTemp, 0, value.Length);

                //Handle Masking
                if (updateRequest.Symbol != null && updateRequest.Symbol.Mask_Enabled)
                {
                    valueTemp = Definitions.Set_MaskingOperations_Result(updateRequest.Symbol, valueTemp);
                }

                newControlUpdate.Value = valueTemp;
                // Invoke is synchronous, so the receive thread waits until the UI thread has run
                // this update at ApplicationIdle priority.
                Definitions.MainWindow.Dispatcher.Invoke(
                                new Action(() => objectToUpdate.Update(newControlUpdate)),
                                System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            }
            /// <summary>
            /// The inverse of RetrieveMessage with the same keyword order; the result is in host
            /// byte order, and null means the text did not parse as that type.
            /// </summary>
            private byte[] RetrieveValue(String valueToGet, String dataType)
            {
                byte[] valueTemp = null;
                if (Regex.Match(dataType, @"(?i)(byte|char)").Success)
                {
                    if (dataType.Contains("sign") && !dataType.Contains("unsi"))
                    {
                        sbyte result;
                        if (sbyte.TryParse(valueToGet, out result))
                        {
                            // Byte and char values are widened to 16 bits, so the result is two
                            // bytes: signed "-5" gives FB FF on a little-endian host.
                            valueTemp = BitConverter.GetBytes((short)result);
                        }
                    }
                    else
                    {
                        byte result;
                        if (byte.TryParse(valueToGet, out result))
                        {
                            valueTemp = BitConverter.GetBytes((short)result);
                        }
                    }
                }
                else if (Regex.Match(dataType, @"(?i)(short)").Success)
                {
                    if (dataType.Contains("unsi"))
                    {
                        UInt16 result;
                        if (UInt16.TryParse(valueToGet, out result))
                        {
                            valueTemp = BitConverter.GetBytes(result);
                        }
                    }
                    else
                    {
                        Int16 result;
                        if (Int16.TryParse(valueToGet, out result))
                        {
                            valueTemp = BitConverter.GetBytes(result);
                        }
                    }
                }
                else if (Regex.Match(dataType, @"(?i)(int)").Success)
                {
                    if (dataType.Contains("unsi"))
                    {
                        UInt32 result;
                        if (UInt32.TryParse(valueToGet, out result))
                        {
                            valueTemp = BitConverter.GetBytes(result);
                        }
                    }
                    else
                    {
                        Int32 result;
                        if (Int32.TryParse(valueToGet, out result))
                        {
                            valueTemp = BitConverter.GetBytes(result);
                        }
                    }
                }
                else if (Regex.Match(dataType, @"(?i)(long)").Success)
                {
                    if (dataType.Contains("unsi"))
                    {
                        UInt64 result;
                        if (UInt64.TryParse(valueToGet, out result))
                        {
                            valueTemp = BitConverter.GetBytes(result);
                        }
                    }
                    else
                    {
                        Int64 result;
                        if (Int64.TryParse(valueToGet, out result))
                        {
                            valueTemp = BitConverter.GetBytes(result);
                        }
                    }
                }
                else if (Regex.Match(dataType, @"(?i)(float)").Success)
                {
                    float result;
                    if (float.TryParse(valueToGet, out result))
                    {
                        valueTemp = BitConverter.GetBytes(result);
                    }
                }
                else if (Regex.Match(dataType, @"(?i)(double)").Success)
                {
                    double result;
                    if (Double.TryParse(valueToGet, out result))
                    {
                        valueTemp = BitConverter.GetBytes(result);
                    }
                }
                return valueTemp;
            }

        }
    }
}
