// Stand-in for Telerik UI for WPF, assembly Telerik.Windows.Controls.Docking: maps its namespace
// to the Telerik XAML namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
