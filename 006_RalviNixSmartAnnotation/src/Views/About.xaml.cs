using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using RalviNix.SmartAnnotation.Constant;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Shows the add-in's version, the signed-in Revit user and the links to the privacy policy
    /// and the terms.
    /// </summary>
    public partial class About : Window
    {
        public About(string loginUserId, string userName)
        {
            InitializeComponent();
            TextBlockVersion.Text = OtherImportantFunctionalities.Utility.RevitVersion.GetPluginVersion();
            TextBlockLoginUserId.Text = loginUserId;
            TextBlockUserName.Text = userName;
            LinkPrivacy.NavigateUri = Url.Website.PrivacyPolicy;
            LinkTerms.NavigateUri = Url.Website.Terms;
        }

        private void Link_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
    }
}
