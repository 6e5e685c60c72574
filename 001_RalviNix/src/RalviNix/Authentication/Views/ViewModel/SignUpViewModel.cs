namespace RalviNix.Authentication.Views.ViewModel
{
    /// <summary>
    /// What the sign-up form sends; Login fills Password by hand (PasswordBox does not bind).
    /// </summary>
    public class SignUpViewModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
        public string Company { get; set; }
    }
}
