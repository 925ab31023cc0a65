/*
 * Reads an XML MQTT configuration file through SymbolsDefinitions.FromXml into the nested
 * Brokers/Broker/Topic/Payload/Variable classes below, then turns it into a ProbeSymbol tree: the
 * file, then its brokers, then their topics, then their payload variables. Parse is the entry
 * point, and any exception thrown while reading or building makes it report the file as not
 * parsed, with null outputs. Configure_Brokers copies each broker's connection settings onto every
 * topic and variable under it. It also puts every node into one flat dictionary keyed by dotted
 * path and sorts each node's children by name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.ELF.Auxiliary;
using System;
using System.IO;
using System.Xml.Serialization;

namespace Caltalix.Ucprobe.Common.SymbolFileParser.Model.File.MQTT
{
    [CLSCompliant(false)]
    public class MQTT_Parser : ISymbolFileParser
    {
        private const string MQTT_FILE_DESC = "MQTT Configuration File.";
        /// <summary>
        /// Backing field for Instance; it stays null until the first get, which creates the single
        /// parser.
        /// </summary>
        private static ISymbolFileParser _instance;

        /// <summary>
        /// Iplementation for singleton design pattern.
        /// </summary>
        public static ISymbolFileParser Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MQTT_Parser();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Returns the root file symbol and sets _symbolFileParsed to true on success; on any
        /// failure it returns null and leaves both dictionaries null.
        /// </summary>
        public override ProbeSymbol Parse(string filePath,
            out bool _symbolFileParsed,
            out Dictionary<string, ProbeSymbol> all_Symbols,
            out Dictionary<string, NodeContent> unparsedContent,
            BackgroundWorker worker = null)
        {
            try
            {
                // A file that cannot be deserialized into Brokers ends up in the catch below; a
                // null result falls through to the not-parsed outcome.
                var _Brokers = SymbolsDefinitions.FromXml<Brokers>(filePath);

                if (_Brokers != null)
                {
                    // The try also covers building the tree, so an exception there (for example a
                    // duplicate path in all_Symbols) also ends as "not parsed".
                    return Configure_Brokers(filePath, _Brokers, out _symbolFileParsed, out all_Symbols, out unparsedContent, worker);
                }
            }
            catch
            {
                // Not a MQTT file.
            }
            // Reached after a null deserialization result or any caught exception; the out
            // parameters are reset here, so callers never see half-filled dictionaries.
            all_Symbols = null;
            unparsedContent = null;
            _symbolFileParsed = false;
            return null;
        }

        private ProbeSymbol Configure_Brokers(string filePath,
            Brokers brokers,
            out bool _symbolFileParsed,
            out Dictionary<string, ProbeSymbol> all_Symbols,
            out Dictionary<string, NodeContent> unparsedContent,
            BackgroundWorker worker)
        {
            // GetFileName gives an empty string for a path ending in a directory separator, which
            // sends execution to the not-parsed return at the end.
            var _FileName = System.IO.Path.GetFileName(filePath);

            if (!string.IsNullOrEmpty(_FileName))
            {
                all_Symbols = new Dictionary<string, ProbeSymbol>();
                unparsedContent = new Dictionary<string, NodeContent>();

                // The root's Path is the bare file name, so every other path in the tree starts
                // with it; dots in the file name are kept as they are.
                var _SymbolFile = new ProbeSymbol(SymbolsDefinitions.SymbolType.Indeterminate)
                {
                    Name = _FileName,
                    Description = MQTT_FILE_DESC,
                    LastModifiedOn = System.IO.File.GetLastWriteTime(filePath),
                    IsSymbolFile = true,
                    IsCompileUnit = true,
                    DataType = string.Empty,
                    FilePath = filePath,
                };
                // Path is set after the initializer because it reads the Name assigned there;
                // OriginalPath then mirrors it.
                _SymbolFile.Path = _SymbolFile.Name;
                _SymbolFile.IsLoaded = true;
                _SymbolFile.OriginalPath = _SymbolFile.Path;
                _SymbolFile.MemoryAddressInHex = "N/A";

                // With a missing or empty broker list this method never assigns the root's
                // SubSymbols, and the file still counts as parsed.
                if (brokers.Broker_List != null && brokers.Broker_List.Any())
                {
                    _SymbolFile.SubSymbols = new List<ProbeSymbol>();

                    foreach (var _Item in brokers.Broker_List)
                    {
                        // Broker path example: file "plant.xml" and HostName "mq.local" give
                        // "plant.xml.mq%%local"; a null HostName throws inside Configure_String,
                        // which fails the whole file.
                        var _Broker = new ProbeSymbol(SymbolsDefinitions.SymbolType.Indeterminate)
                        {
                            DataType = string.Empty,
                            Parent = _SymbolFile,
                            IsCompileUnit = true,
                            FilePath = filePath,
                            IsLoaded = true,
                            MemoryAddressInHex = "N/A",
                            Name = _Item.HostName,
                            Path = _SymbolFile.Path + "." + Configure_String(_Item.HostName),
                            Description = "Broker",
                            IsSymbolFile = false,
                        };
                        // The broker's connection settings are copied from the XML element onto
                        // the symbol; the same values are repeated on each topic and variable
                        // below.
                        _Broker.OriginalPath = _Broker.Path;
                        _Broker.IsBroker = true;
                        _Broker.HostName = _Item.HostName;
                        _Broker.Port = _Item.Port;
                        _Broker.ClientID = _Item.ClientID;
                        _Broker.UseSSL = _Item.UseSSL;
                        _Broker.KeepAlive = _Item.KeepAlive;
                        _Broker.Username = _Item.Username;
                        _Broker.Password = _Item.Password;
                        _Broker.SendPasswordWithoutHashing = _Item.SendPasswordWithoutHashing;

                        // A broker with no Topic elements gets no SubSymbols list at all, so the
                        // sort at the end of the broker loop is skipped for it.
                        if (_Item.Topic_List != null)
                        {
                            _Broker.SubSymbols = new List<ProbeSymbol>();

                            foreach (var _SubItem in _Item.Topic_List)
                            {
                                var _Topic = new ProbeSymbol(SymbolsDefinitions.SymbolType.Indeterminate)
                                {
                                    IsTopic = true
                                };
                                _Topic.DataType = string.Empty;
                                _Topic.Parent = _Broker;
                                _Topic.Name = _SubItem.Name;
                                // Topic names also pass through Configure_String, so topic "a.b"
                                // under the broker above becomes "plant.xml.mq%%local.a%%b".
                                _Topic.Path = _Broker.Path + "." + Configure_String(_Topic.Name);
                                _Topic.IsCompileUnit = true;
                                _Topic.FilePath = filePath;
                                _Topic.IsLoaded = true;
                                _Topic.MemoryAddressInHex = "N/A";
                                // AccessMode Read gives "Read-Only Topic"; Read_Write gives "R/W
                                // Topic".
                                _Topic.Description = (_SubItem.AccessMode == MQTT_Parser.ACCESS_MODE.Read ? "Read-Only" : "R/W") + " Topic";
                                _Topic.IsSymbolFile = false;
                                _Topic.OriginalPath = _Topic.Path;
                                _Topic.IsReadOnly = _SubItem.AccessMode == MQTT_Parser.ACCESS_MODE.Read;
                                // Each topic carries its broker's host, port, credentials and
                                // options, plus its own TopicName and BrokerName.
                                _Topic.HostName = _Item.HostName;
                                _Topic.Port = _Item.Port;
                                _Topic.ClientID = _Item.ClientID;
                                _Topic.UseSSL = _Item.UseSSL;
                                _Topic.KeepAlive = _Item.KeepAlive;
                                _Topic.Username = _Item.Username;
                                _Topic.Password = _Item.Password;
                                _Topic.SendPasswordWithoutHashing = _Item.SendPasswordWithoutHashing;
                                _Topic.TopicName = _Topic.Name;
                                _Topic.BrokerName = _Broker.Name;

                                // A Payload element with no Variable children yields an empty
                                // SubSymbols list; a missing Payload leaves SubSymbols unassigned.
                                if (_SubItem.Payload_Member != null)
                                {
                                    _Topic.SubSymbols = new List<ProbeSymbol>();

                                    if (_SubItem.Payload_Member.Variable_List != null && _SubItem.Payload_Member.Variable_List.Any())
                                    {
                                        foreach (var _VarItem in _SubItem.Payload_Member.Variable_List)
                                        {
                                            var _Variable = new ProbeSymbol(SymbolsDefinitions.SymbolType.Indeterminate)
                                            {
                                                Base_DataType = "Variable",
                                                DataType = _VarItem.DataType,
                                                Parent = _Topic,
                                                Name = _VarItem.Name,
                                                Description = _VarItem.Description
                                            };
                                            // The variable name is appended without
                                            // Configure_String, so "temp" under the topic above
                                            // gives "plant.xml.mq%%local.a%%b.temp".
                                            _Variable.Path = _Topic.Path + "." + _Variable.Name;
                                            _Variable.IsCompileUnit = false;
                                            _Variable.FilePath = filePath;
                                            _Variable.IsLoaded = true;
                                            _Variable.MemoryAddressInHex = "N/A";
                                            _Variable.IsSymbolFile = false;
                                            _Variable.OriginalPath = _Variable.Path;
                                            // Size comes from Get_VariableSize, so an unrecognised
                                            // DataType gives 0 bytes.
                                            _Variable.SizeInBytes = Get_VariableSize(_VarItem.DataType);
                                            _Variable.HostName = _Item.HostName;
                                            _Variable.Port = _Item.Port;
                                            _Variable.ClientID = _Item.ClientID;
                                            _Variable.UseSSL = _Item.UseSSL;
                                            _Variable.KeepAlive = _Item.KeepAlive;
                                            _Variable.Username = _Item.Username;
                                            _Variable.Password = _Item.Password;
                                            _Variable.SendPasswordWithoutHashing = _Item.SendPasswordWithoutHashing;
                                            _Variable.TopicName = _Topic.Name;

                                            _Variable.BrokerName = _Topic.BrokerName;

                                            // The variable is read-only exactly when its topic's
                                            // AccessMode is Read.
                                            _Variable.IsReadOnly = _Topic.IsReadOnly;

                                            _Topic.SubSymbols.Add(_Variable);
                                            // Dictionary.Add throws on a duplicate key, so two
                                            // variables with the same name in one topic abort the
                                            // parse through the catch in Parse.
                                            all_Symbols.Add(_Variable.Path, _Variable);
                                        }
                                    }

                                    // Children are sorted by Name only after all of them are
                                    // added; OrderBy is stable, so equal names keep their file
                                    // order.
                                    if (_Topic.SubSymbols != null) { _Topic.SubSymbols = new List<ProbeSymbol>(_Topic.SubSymbols.OrderBy(s => s.Name)); }
                                }


                                // The topic is added to its broker and the flat dictionary only
                                // after its variables are built and sorted.
                                _Broker.SubSymbols.Add(_Topic);
                                all_Symbols.Add(_Topic.Path, _Topic);
                            }


                        }

                        // Topics are sorted by Name before the broker joins the root.
                        if (_Broker.SubSymbols != null) { _Broker.SubSymbols = new List<ProbeSymbol>(_Broker.SubSymbols.OrderBy(s => s.Name)); }

                        _SymbolFile.SubSymbols.Add(_Broker);
                        all_Symbols.Add(_Broker.Path, _Broker);
                    }
                }

                // Brokers are sorted by Name under the root.
                if (_SymbolFile.SubSymbols != null) { _SymbolFile.SubSymbols = new List<ProbeSymbol>(_SymbolFile.SubSymbols.OrderBy(s => s.Name)); }

                _symbolFileParsed = true;
                // The root is registered last, under the bare file name.
                all_Symbols.Add(_SymbolFile.Path, _SymbolFile);
                return _SymbolFile;
            }
            all_Symbols = null;
            unparsedContent = null;
            _symbolFileParsed = false;
            return null;
        }

        private string Configure_String(string value)
        {
            return value.Replace(".", "%%");
        }

        /// <summary>
        /// Maps a C type name to its byte size by exact, case-sensitive match, for example
        /// "unsigned short" gives 2 and "long" gives 8; "other", a null value and any unlisted name
        /// all leave the result at 0.
        /// </summary>
        private int Get_VariableSize(string dataType)
        {
            int _rtn = 0;
            switch (dataType)
            {
                case "char":
                    _rtn = 1;
                    break;
                case "signed char":
                    _rtn = 1;
                    break;
                case "unsigned char":
                    _rtn = 1;
                    break;
                case "short":
                    _rtn = 2;
                    break;
                case "unsigned short":
                    _rtn = 2;
                    break;
                case "int":
                    _rtn = 4;
                    break;
                case "unsigned int":
                    _rtn = 4;
                    break;
                case "long":
                    _rtn = 8;
                    break;
                case "unsigned long":
                    _rtn = 8;
                    break;
                case "float":
                    _rtn = 4;
                    break;
                case "double":
                    _rtn = 8;
                    break;
                case "other":
                    _rtn = 0;
                    break;
            }
            return _rtn;
        }

        /// <summary>
        /// Root of the deserialized file: a Brokers element holding Broker elements.
        /// </summary>
        [Serializable]
        [XmlRoot("Brokers")]
        public class Brokers
        {
            /// <summary>
            /// XmlElement on the list means Broker elements sit directly under Brokers with no
            /// wrapper element; the builder still checks the list for null and emptiness.
            /// </summary>
            [XmlElement("Broker")]
            public List<Broker> Broker_List { get; set; }
        }

        /// <summary>
        /// Repeats as constants the element and attribute names used in the Xml attributes of the
        /// matching class.
        /// </summary>
        public static class Brokers_Members
        {
            public const string Root = "Brokers";
        }

        [Serializable]
        [XmlRoot("Broker")]
        public class Broker
        {
            /// <summary>
            /// Connection settings are read from attributes of the Broker element.
            /// </summary>
            [XmlAttribute("HostName")]
            public string HostName { get; set; }

            /// <summary>
            /// Port and KeepAlive are ints, so a non-numeric attribute value fails deserialization
            /// and the file is reported as not parsed.
            /// </summary>
            [XmlAttribute("Port")]
            public int Port { get; set; }

            [XmlAttribute("ClientID")]
            public string ClientID { get; set; }

            /// <summary>
            /// XmlSerializer accepts only the XML boolean forms "true", "false", "1" and "0" here.
            /// </summary>
            [XmlAttribute("UseSSL")]
            public bool UseSSL { get; set; }

            [XmlAttribute("KeepAlive")]
            public int KeepAlive { get; set; }

            [XmlAttribute("Username")]
            public string Username { get; set; }

            [XmlAttribute("Password")]
            public string Password { get; set; }

            [XmlAttribute("SendPasswordWithoutHashing")]
            public bool SendPasswordWithoutHashing { get; set; }

            /// <summary>
            /// Topic elements appear directly inside Broker, with no wrapper element.
            /// </summary>
            [XmlElement("Topic")]
            public List<Topic> Topic_List { get; set; }
        }

        public static class Broker_Members
        {
            public const string Root = "Broker";

            public const string HostName = "HostName";

            public const string Port = "Port";

            public const string ClientID = "ClientID";

            public const string UseSSL = "UseSSL";

            public const string KeepAlive = "KeepAlive";

            public const string Username = "Username";

            public const string Password = "Password";

            public const string SendPasswordWithoutHashing = "SendPasswordWithoutHashing";

            public const string Topic = "Topic";
        }

        [Serializable]
        [XmlRoot("Topic")]
        public class Topic
        {
            [XmlAttribute("Name")]
            public string Name { get; set; }

            /// <summary>
            /// Read through the XmlEnum names on ACCESS_MODE; when the attribute is absent the
            /// property keeps its default, Read, so the topic becomes read-only.
            /// </summary>
            [XmlAttribute("AccessMode")]
            public ACCESS_MODE AccessMode { get; set; }

            /// <summary>
            /// The single optional Payload child element; when absent this stays null and the topic
            /// gets no variable list.
            /// </summary>
            [XmlElement("Payload")]
            public Payload Payload_Member { get; set; }
        }

        public static class Topic_Members
        {
            public const string Root = "Topic";

            public const string Name = "Name";

            public const string AccessMode = "AccessMode";

            public const string Payload = "Payload";
        }

        [Serializable]
        [XmlRoot("Payload")]
        public class Payload
        {
            /// <summary>
            /// Variable elements appear directly inside Payload, with no wrapper element.
            /// </summary>
            [XmlElement("Variable")]
            public List<Variable> Variable_List { get; set; }
        }

        public static class Payload_Members
        {
            public const string Root = "Payload";

            public const string Variable = "Variable";
        }

        [Serializable]
        [XmlRoot("Variable")]
        public class Variable
        {
            [XmlAttribute("Name")]
            public string Name { get; set; }

            /// <summary>
            /// Free text that Get_VariableSize matches against its C type names to set SizeInBytes.
            /// </summary>
            [XmlAttribute("DataType")]
            public string DataType { get; set; }

            [XmlAttribute("Description")]
            public string Description { get; set; }
        }

        public static class Variable_Members
        {
            public const string Root = "Variable";

            public const string Name = "Name";

            public const string DataType = "DataType";

            public const string Description = "Description";
        }

        /// <summary>
        /// In XML the values are written "R" and "RW"; any other text fails deserialization of the
        /// whole file.
        /// </summary>
        public enum ACCESS_MODE
        {
            [XmlEnum("R")]
            Read,
            [XmlEnum("RW")]
            Read_Write
        }
    }
}
