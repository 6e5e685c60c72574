using System.Windows;

namespace RalviNix.Authentication
{
    public partial class App : Application
    {
    }
}
