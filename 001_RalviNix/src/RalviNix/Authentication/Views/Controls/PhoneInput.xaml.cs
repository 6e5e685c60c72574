using System.Windows.Controls;

namespace RalviNix.Authentication.Views.Controls
{
    /// <summary>
    /// Phone number of the sign-up form, bound to SignUpViewModel.Phone.
    /// </summary>
    public partial class PhoneInput : UserControl
    {
        public PhoneInput()
        {
            InitializeComponent();
        }
    }
}
