// Stand-in for Syncfusion Essential Studio for WPF, assembly Syncfusion.Shared.Wpf: maps its
// namespace to the Syncfusion XAML namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Shared")]
[assembly: XmlnsPrefix("http://schemas.syncfusion.com/wpf", "syncfusion")]
