// Stand-in for ModernWpf's XAML namespace mapping: http://schemas.modernwpf.com/2019 names ModernWpf.Controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.modernwpf.com/2019", "ModernWpf.Controls")]
[assembly: XmlnsPrefix("http://schemas.modernwpf.com/2019", "ui")]
