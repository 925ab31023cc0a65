// Stand-in for Syncfusion Essential Studio for WPF, assembly Syncfusion.SfDiagram.Wpf: maps its
// namespaces to the Syncfusion XAML namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Diagram")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Diagram.Controls")]
