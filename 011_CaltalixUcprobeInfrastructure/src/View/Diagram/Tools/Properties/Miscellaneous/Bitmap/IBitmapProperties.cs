/*
 * Contract for an image-sequence control: a bound image collection with a selected entry, a
 * transition toggle, and add and remove operations.
 */
using System.Collections.ObjectModel;

namespace Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.Bitmap
{
    public interface IBitmapProperties
    {
     BitmapDataObject SelectedImage { get; set; }
     ObservableCollection<BitmapDataObject> Images { get; set; }
     bool IsTransitionEffectEnabled { get; set; } 

     void AddImage();
     void RemoveImage();
    }
}
