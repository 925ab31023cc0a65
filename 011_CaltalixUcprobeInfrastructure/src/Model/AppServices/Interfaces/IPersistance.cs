/*
 * Save and load contract: build an XML element for a file, knowing whether the call is a save-as,
 * and restore state from an element.
 */
using System.Xml.Linq;

namespace Caltalix.Ucprobe.Infrastructure.Model.AppServices.Interfaces
{
    public interface IPersistance
    {
         XElement GetXMLStructure(string fileName, bool isSaveAsCall);
         void SetXMLStructure(XElement node);
    }
}
