/*
 * Contract for a workspace explorer tree node: identity, name, enabled flag, icon, node and screen
 * type, and a header-change delegate. Parent and SubNodes link the tree in both directions, and
 * SubNodes is an ObservableCollection, so bound views follow additions and removals.
 */
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules.WorkspaceExplorerServices;

namespace Caltalix.Ucprobe.Infrastructure.Model.WE.Interfaces
{
    public interface INode :  IRegistrable
    {
        string UniqueID { get; set; }
        string Name { get; set; }
        bool IsEnable { get; set; }
        BitmapSource Image { get; }
        Definitions.NodeType NodeType { get; set; }
        Definitions.ScreenType ScreenType { get; set; }
        INode Parent { get; set; }
        ObservableCollection<INode> SubNodes { get; set; }
        ChangeScreenHeaderDelegate ChangeScreenHeader { get; set; }
    }
}
