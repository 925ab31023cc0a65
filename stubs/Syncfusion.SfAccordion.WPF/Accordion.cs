// Stand-in for Syncfusion Essential Studio for WPF (Syncfusion.SfAccordion.WPF): the accordion as
// a plain items control, no drawing logic.
using System.Windows.Controls;

namespace Syncfusion.Windows.Controls.Layout
{
    /// <summary>Stacks headered items of which the selected ones are expanded.</summary>
    public class SfAccordion : ItemsControl
    {
    }
}
