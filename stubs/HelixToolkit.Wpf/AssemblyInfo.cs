// Stand-in for the Helix Toolkit 3-D viewport: the XML namespace its XAML users name.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://helix-toolkit.org/wpf", "HelixToolkit.Wpf")]
