namespace RalviNix.SmartAnnotation.Views;

/// <summary>
/// Interaction logic for ErrorSymbol.xaml
/// </summary>
public partial class ErrorSymbol
{
    public ErrorSymbol()
    {
        // Loads the vector symbol from the XAML.
        InitializeComponent();
    }
}
