// Stand-in for Syncfusion Essential Studio for WPF, assembly Syncfusion.Tools.Wpf: maps its
// namespaces to the Syncfusion XAML namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Tools")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Tools.Controls")]
