namespace Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Overview {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Overview_Descriptions {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Overview_Descriptions() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Overview.Ove" +
                            "rview_Descriptions", typeof(Overview_Descriptions).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description de la couche Application.&lt;br&gt;&lt;br&gt;La couche Application est la une des couches protocolaires contenue dans les Awareness TCP/IP et UC/TCP/IP. Cette couche abrite les différents protocoles de communications haut-niveau tels que Modbus etc….. Selon les licences prévues la part awareness de cette couche est une représentation graphique des différents compteurs liés à cette couche.&lt;br&gt;&lt;br&gt;La couche Application abrite les différents protocoles de communications haut-n [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string appLayerObj_Desc {
            get {
                return ResourceManager.GetString("appLayerObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole ARP.&lt;br&gt;&lt;br&gt;Le protocole ARP appartient à la partie Couche Réseau de l’Stack TCP/IP ou UC/TCP/IP.&lt;br&gt;ARP est un protocole qui permet de convertir une adresse réseau de la couche internet en une adresse physique correspondant à la couche de liaison de donnée.&lt;br&gt;Le protocole ARP est un protocole de bas niveau et n’utilise pas la couche IP ou TCP.&lt;br&gt;&lt;br&gt;ARP peut être utilisé avec tous les type de reseaux LAN tels que Ethernet, IEEE 802, FDDI, et ARCNET.
        /// </summary>
        internal static string arpObj_Desc {
            get {
                return ResourceManager.GetString("arpObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description de la couche Data-Link.&lt;br&gt;&lt;br&gt;La couche Data-Link est la seconde couche de l’Stack TCP/IP et UC/TCP/IP. Cette couche prend les packets depuis la couche réseau et les envoient sur le réseau en utilisant les protocoles réseaux appropriés.&lt;br&gt;&lt;br&gt;Dans le cas de réseaux Ethernet, les packets sont transmis utilisant les trames du protocole Ethernet.&lt;br&gt;&lt;br&gt;Les statistiques disponibles de moniteur permettent d’acquérir de [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string dataLinkLayerObj_Desc {
            get {
                return ResourceManager.GetString("dataLinkLayerObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole DHCP.&lt;br&gt;&lt;br&gt;DHCP est utilisé pour distribuer automatiquement les configurations TCP/IP aux hôtes du réseau.
        /// </summary>
        internal static string dhcpObj_Desc {
            get {
                return ResourceManager.GetString("dhcpObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole DNS.&lt;br&gt;&lt;br&gt;DNS est utilisé pour demander des traductions entre noms de domaine et adresses IP au serveur configuré.
        /// </summary>
        internal static string dnsObj_Desc {
            get {
                return ResourceManager.GetString("dnsObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Informations non disponibles pour cet élément.
        /// </summary>
        internal static string default_Description {
            get {
                return ResourceManager.GetString("default_Description", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description des trames du protocole Ethernet.&lt;br&gt;&lt;br&gt;Les trames Ethernet sont utilisées pour transmettre et recevoir des packets sur le réseau.
        /// </summary>
        internal static string ethFramesObj_Desc {
            get {
                return ResourceManager.GetString("ethFramesObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description des packets Ethernet.&lt;br&gt;&lt;br&gt;Les packets Ethernet sont utilisés par le stack UC/TCP/IP au lieu des trames Ethernet pour transmettre et recevoir des packets sur le réseau.
        /// </summary>
        internal static string ethPktsObj_Desc {
            get {
                return ResourceManager.GetString("ethPktsObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole FTP.&lt;br&gt;&lt;br&gt;FTP est un protocole utilisé pour transmettre des fichiers entre deux hôtes d’un réseau. Bien plus sécurisé que les protocoles TFTP et Trivial FTP, ce protocole verifie constament le status du transfer entre l’emetteur et le recepteur dans le but d’eviter les erreurs de communication.
        /// </summary>
        internal static string ftpObj_Desc {
            get {
                return ResourceManager.GetString("ftpObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole HTTP.&lt;br&gt;&lt;br&gt;HTTP est utilisé pour distribuer des fichiers de contenus web entre un client et un serveur.&lt;br&gt;&lt;br&gt;Comme HTTP est un protocole de couche Application, il utilise un mécanisme de sockets (par ex. TCP) dans le but d’établir et d’utiliser une connexion pour la transmission des messages.
        /// </summary>
        internal static string httpObj_Desc {
            get {
                return ResourceManager.GetString("httpObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole SecureHTTP.&lt;br&gt;&lt;br&gt;L’Hypertext Transfer Protocol sécurisé (HTTPS) est une protocole permettant de distribuer des contenus web via un client et un serveur de facon sécurisée. En Anglais, ce protocole est connu sous le nom d’Http Secure.&lt;br&gt;Comparé au protocole standard HTTP, HTTPS utilise un encryptage de la donnée SSL/TLS dans le but d’établir une connexion sécurisée en temps réel.
        /// </summary>
        internal static string httpsObj_Desc {
            get {
                return ResourceManager.GetString("httpsObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Messages ICMP.&lt;br&gt;&lt;br&gt;Le protocole internet par message de controle (Internet Control Message Protocol) est un protocole utilisé comme router pour transmettre la donnée ou encore pour controler si les correspondants sont disponibles. Ceci inclue egalement les messages d’erreurs envoyés par plusieurs serveurs.&lt;br&gt;&lt;br&gt;Informations et compteurs ICMP&lt;br&gt;&lt;br&gt;-	Message type d’Out-Bound Echo&lt;d [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string icmpMsgsObj_Desc {
            get {
                return ResourceManager.GetString("icmpMsgsObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Messages IGMP.&lt;br&gt;&lt;br&gt;Le protocole de message de groupage d’internet (Internet Group Management Protocol) est un protocole utilisé pour les rassemblements ou le protocole est configuré comme « multicast ».&lt;br&gt;&lt;br&gt;Informations et compteurs IGMP&lt;br&gt;&lt;br&gt;-	Statistiques et compteurs contenant les erreurs de type « Bad ».&lt;br&gt;&lt;br&gt;-	Information: versions supportées.
        /// </summary>
        internal static string igmpMsgsObj_Desc {
            get {
                return ResourceManager.GetString("igmpMsgsObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description de la couche IP.&lt;br&gt;&lt;br&gt;La couche IP appartient à la partie Couche Réseau de l’Stack TCP/IP et UC/TCP/IP.&lt;br&gt;IP est un protocole connectionless poovant utilisé seul ou avec un protocol hôte de niveau supérieur tel que TCP qui assure lui un protocol orienté connection.&lt;br&gt;&lt;br&gt;Le protocole IP fonctionne généralement avec le protocole ARP et implémente trois options qui sont LSRR, SSRR, et RR-Record.&lt;br&gt;&lt;br&gt;Informations et compteurs par [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string ipObj_Desc {
            get {
                return ResourceManager.GetString("ipObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole MQTT.&lt;br&gt;&lt;br&gt;Le protocole MQTT est utilisé pour envoyer des messages en mode « publish/subscribe ».&lt;br&gt;&lt;br&gt;Le design de ce protocole est très nécessaire pour la transmission de données dans des environnements tels que le M2M ou encore l’Internet des Objets.
        /// </summary>
        internal static string mqttObj_Desc {
            get {
                return ResourceManager.GetString("mqttObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description de la couche Network-Interface.&lt;br&gt;&lt;br&gt;La couche Network-Interface appartient à la couche Réseau de l’Stack TCP/IP ou UC/TCP/IP. Cette couche défini les noms des différents interfaces réseaux présentes dans le systeme.&lt;br&gt;&lt;br&gt;Selon les licences UC/TCP/IP mais aussi Uc/BSD la couche Network-Interface peut être utilisée conjointement avec la couche ARP.&lt;br&gt;&lt;br&gt;Informations  [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string networkLayerObj_Desc {
            get {
                return ResourceManager.GetString("networkLayerObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description de la couche Physical-Link.&lt;br&gt;&lt;br&gt;La couche Physical-Link est la une des couches du stack TCP/IP et UC/TCP/IP. Cette couche controle les types d’Interface physiques aussi bien que les signaux lorsque la donnée est transmise ou recue.&lt;br&gt;&lt;br&gt;Les compteurs disponibles de Moniteur vous permettent d’acquérir de multiples informations sur le système.&lt;br&gt;&lt;br&gt;Information et compteurs Physical- [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string physicalLayerObj_Desc {
            get {
                return ResourceManager.GetString("physicalLayerObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole SMTP.&lt;br&gt;&lt;br&gt;Le protocole SMTP est un système de messagerie utilisé sur plusieurs plateformes.&lt;br&gt;&lt;br&gt;SMTP permet d’envoyer des emails sur le réseau.&lt;br&gt;&lt;br&gt;Information et compteurs SMTP, &lt;br&gt;&lt;br&gt;-	Cumulé des emails envoyés ou en attente&lt;br&gt;&lt;br&gt;-	Taille du buffer de communication&lt;br&gt;&lt;br&gt;-	Nombre d’addresses destination&lt;br&gt;&lt;br&gt;-	Taille maximale des emails&lt;br&gt;&lt;br&gt;-	Liste des erreurs rencontrées.
        /// </summary>
        internal static string smptObj_Desc {
            get {
                return ResourceManager.GetString("smptObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole SNTP.&lt;br&gt;&lt;br&gt;Le protocole SNTP est utilisé pour synchroniser l’heure de l’application avec un serveur de temps ou Time-Server en anglais.
        /// </summary>
        internal static string sntpObj_Desc {
            get {
                return ResourceManager.GetString("sntpObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole TCP.&lt;br&gt;&lt;br&gt;Le protocole TCP appartient à la partie Couche Transport de l’Stack TCP/IP ou UC/TCP/IP.&lt;br&gt;TCP est un protocole connecté qui assure que les packets de données sont transmis sans erreur ni perte.&lt;br&gt;Le Protocole TCP permet d’avoir un controle sur la connexion en indiquant si le packet a été transmis avec succes.&lt;br&gt;&lt;br&gt;Informations et compteurs par TCP, &lt;br&gt;&lt;br&gt;-	Option Maximale de length ou [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string tcpObj_Desc {
            get {
                return ResourceManager.GetString("tcpObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole TFTP.&lt;br&gt;&lt;br&gt;Le protocole TFTP est utilisé pour transmettre des fichiers entre deux hôtes sur le réseau.
        /// </summary>
        internal static string tftpObj_Desc {
            get {
                return ResourceManager.GetString("tftpObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description de la couche Transport.&lt;br&gt;&lt;br&gt;La couche Transport est une des couches de la stack TCP/IP et UC/TCP/IP. Cette couche permet d’envoyer et de recevoir la donnée venant de la couche Application.&lt;br&gt;&lt;br&gt;Cette couche inclue des protocoles tels que TCP et UDP ou encore MQTT.&lt;br&gt;&lt;br&gt;Les licences proposées vous offrent plusieurs types de fonctionnalités telles que des compteurs et [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string transportLayerObj_Desc {
            get {
                return ResourceManager.GetString("transportLayerObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole UDP.&lt;br&gt;&lt;br&gt;Le protocole UDP appartient à la partie Couche Transport de l’Stack TCP/IP ou UC/TCP/IP.&lt;br&gt;UDP fonctionne en mode non connecté et offre un moyen facile d’échanger des packets entre deux hôtes du réseau.&lt;br&gt;UDP transfert le packet avec connexion, et le packet peut arriver dans un ordre différent après sa transmission. Il incombe alors à un protocole de couche supérieure, le protocole TCP, de controler le status de [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string udpObj_Desc {
            get {
                return ResourceManager.GetString("udpObj_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recherche une chaîne traduite semblable à Description du protocole WiFi.&lt;br&gt;&lt;br&gt;Le réseau Wi-Fi est un réseau sans fil utilisé pour la connexion d’équipement dans un réseau local (LAN) aussi bien qu’Internet. C’est un moyen de se connecter sur un réseau existant.
        /// </summary>
        internal static string wifiPktsObj_Desc {
            get {
                return ResourceManager.GetString("wifiPktsObj_Desc", resourceCulture);
            }
        }
    }
}
