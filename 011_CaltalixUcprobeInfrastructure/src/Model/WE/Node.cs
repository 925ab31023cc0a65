/*
 * Tree node for the workspace explorer, holding a name, an id, node and screen types, child nodes
 * and a parent link. It derives its icon, object prefix and serialization identity from those
 * values. Renaming is the only change it reports outward, through the ChangeScreenHeader delegate;
 * other property changes raise nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Infrastructure.Model.WE.Interfaces;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules.WorkspaceExplorerServices;
using ResourceFile = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;

namespace Caltalix.Ucprobe.Infrastructure.Model.WE
{
    public class Node : INode, IRegistrable
    {
        #region Fields
        private string name;
        private bool isEnabled;      
        #endregion

        #region Constructor
        /// <summary>
        /// Starts with no children, an empty name so that the rename comparison has a value to
        /// compare against, and ScreenType None; NodeType keeps its enum default.
        /// </summary>
        public Node()
        {
            SubNodes = new ObservableCollection<INode>();
            name = string.Empty;
            ScreenType = Definitions.ScreenType.None;
        } 
        #endregion

        #region Properties
        public string UniqueID { get; set; }

        public string Name
        {
            get { return name; }
            set
            {
                // The comparison is ordinal and case-sensitive, so assigning the same text does
                // nothing, while a change in letter case alone, such as "Data" to "data", still
                // notifies. The delegate receives UniqueID, which is null until it is set.
                if (!name.Equals(value))
                {
                    name = value;
                    if (ChangeScreenHeader != null)
                        ChangeScreenHeader(this.UniqueID, this.Name);
                }
            }
        }

        public bool IsEnable
        {
            get { return isEnabled; }
            set
            {
                // Only stores the value; no notification is raised here.
                if (isEnabled != value)
                {
                    isEnabled = value;
                }
            }
        }        

        /// <summary>
        /// Built anew on each read rather than cached. Node types other than DataNode, Project and
        /// Screen give null, and screens defer to GetScreenImage.
        /// </summary>
        public BitmapSource Image
        {
            get
            {   BitmapSource img = null;
                switch (NodeType)
                {
                    case Definitions.NodeType.DataNode:
                        img = Infrastructure.Resources.ResourceLocator.GetBitmapSource(ResourceFile.WE_imgDataNode);
                        break;                
                    case Definitions.NodeType.Project:
                        img = Infrastructure.Resources.ResourceLocator.GetBitmapSource(ResourceFile.WE_imgProject);
                        break;   
                    case Definitions.NodeType.Screen:
                        img = GetScreenImage();
                        break;
                }
                return img;
            }
        }        
        public Definitions.NodeType NodeType { get; set; }        
        public Definitions.ScreenType ScreenType { get; set; }
        public ObservableCollection<INode> SubNodes { get; set; }
        /// <summary>
        /// Optional; when it is null, renames go ahead without notifying anyone.
        /// </summary>
        public Model.AppServices.Modules.WorkspaceExplorerServices.ChangeScreenHeaderDelegate ChangeScreenHeader { get; set; }
        #endregion

        #region INode Implementation
        /// <summary>
        /// Parent is not kept in step with SubNodes: adding a child to SubNodes does not set that
        /// child's Parent.
        /// </summary>
        public INode Parent { get; set; }

        /// <summary>
        /// This is the name used to uniquely identify the node when using serialization/desearilzation
        /// </summary>
        internal string RegisteredName { get; set; }

        /// <summary>
        /// Returns the enum member's name, for example "Screen" for a screen node, and an empty
        /// string for any other node type.
        /// </summary>
        public string GetObjectPrefix()
        {
            string objectPrefix = string.Empty;
            switch (NodeType)
            {
                case Definitions.NodeType.DataNode:
                    objectPrefix = Definitions.NodeType.DataNode.ToString();
                    break;           
                case Definitions.NodeType.Project:
                    objectPrefix = Definitions.NodeType.Project.ToString();
                    break;
                case Definitions.NodeType.Screen:
                    objectPrefix = Definitions.NodeType.Screen.ToString();
                    break;
            }
            return objectPrefix;
        }

        #region IRegistrable implementation
        /// <summary>
        /// Uses the runtime type's full name, so a subclass reports its own type rather than Node.
        /// </summary>
        public string GetRegistrableType()
        {
            return this.GetType().ToString();
        }

        /// <summary>
        /// Returns RegisteredName as stored, which is null if it was never assigned.
        /// </summary>
        public string GetRegisteredName()
        {
            return RegisteredName;
        }
        #endregion
        #endregion

        #region Private Methods
        private BitmapSource GetScreenImage()
        {
            BitmapSource img;

            // Several screen types share an icon. Both TCP/IP types use the TCP icon, USB and Lib
            // awareness reuse the kernel icon, and None or any unlisted type falls back to the
            // data screen icon.
            switch (ScreenType)
            {
                case Definitions.ScreenType.DataScreen:
                    img = ResourceLocator.GetBitmapSource(ResourceFile.WE_imgDataScreen2);
                    break;
                case Definitions.ScreenType.KernelAwarenssScreen:
                    img = ResourceLocator.GetBitmapSource(ResourceFile.WE_imgKernelScreen);
                    break;
                case Definitions.ScreenType.OS_V_KernelScreen:
                    img = ResourceLocator.GetBitmapSource(ResourceFile.WE_img_OSVKernelScreen);
                    break;
                case Definitions.ScreenType.OS2_KernelAwareness:
                    img = ResourceLocator.GetBitmapSource(ResourceFile.WE_imgOS2KernelScreen);
                    break;
                case Definitions.ScreenType.MemoryDumpScreen:
                    img = ResourceLocator.GetBitmapSource(ResourceFile.WE_imgMemoryScreen);
                    break;
                case Definitions.ScreenType.TCP_IP_Awareness:
                case Definitions.ScreenType.OS_V_TCP_IP_Awareness:
                    img = ResourceLocator.GetBitmapSource(ResourceFile.WE_imgTCPScreen);
                    break;
                case Definitions.ScreenType.USB_Awareness:
                    img = ResourceLocator.GetBitmapSource(ResourceFile.WE_imgKernelScreen);
                    break;
                case Definitions.ScreenType.Lib_Awareness:
                    img = ResourceLocator.GetBitmapSource(ResourceFile.WE_imgKernelScreen);
                    break;
                case Definitions.ScreenType.Oscilloscope_Screen:
                    img = ResourceLocator.GetBitmapSource(ResourceFile.Oscilloscope_Icon);
                    break;
                default:
                    img = ResourceLocator.GetBitmapSource(ResourceFile.WE_imgDataScreen2);
                    break;
            } 

            return img;
        }
        #endregion
    }

}
