namespace RalviNix.Authentication.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RalviNix.Authentication.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ActivateTrialButtonDefaultText {
            get {
                return ResourceManager.GetString("ActivateTrialButtonDefaultText", resourceCulture);
            }
        }
        
        public static string ActivateTrialButtonText {
            get {
                return ResourceManager.GetString("ActivateTrialButtonText", resourceCulture);
            }
        }
        
        public static string AgreementText {
            get {
                return ResourceManager.GetString("AgreementText", resourceCulture);
            }
        }
        
        public static string AndText {
            get {
                return ResourceManager.GetString("AndText", resourceCulture);
            }
        }
        
        public static string AuthenticateFailedMessage {
            get {
                return ResourceManager.GetString("AuthenticateFailedMessage", resourceCulture);
            }
        }
        
        public static string BannedAccountMessage {
            get {
                return ResourceManager.GetString("BannedAccountMessage", resourceCulture);
            }
        }
        
        public static string RalvinixLoginButtonText {
            get {
                return ResourceManager.GetString("RalvinixLoginButtonText", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap RalviNixLogo {
            get {
                object obj = ResourceManager.GetObject("RalviNixLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Icon AppIcon {
            get {
                object obj = ResourceManager.GetObject("BL", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string CompanyTitle {
            get {
                return ResourceManager.GetString("CompanyTitle", resourceCulture);
            }
        }
        
        public static string ConfirmPasswordTooltip {
            get {
                return ResourceManager.GetString("ConfirmPasswordTooltip", resourceCulture);
            }
        }
        
        public static string ContactSupportMessage {
            get {
                return ResourceManager.GetString("ContactSupportMessage", resourceCulture);
            }
        }
        
        public static string CreateNewAccountMessage {
            get {
                return ResourceManager.GetString("CreateNewAccountMessage", resourceCulture);
            }
        }
        
        public static string DontHaveAccessToOtherAccountMessage {
            get {
                return ResourceManager.GetString("DontHaveAccessToOtherAccountMessage", resourceCulture);
            }
        }
        
        public static string DontHaveAccountMessage {
            get {
                return ResourceManager.GetString("DontHaveAccountMessage", resourceCulture);
            }
        }
        
        public static string DontHaveAccountTitle {
            get {
                return ResourceManager.GetString("DontHaveAccountTitle", resourceCulture);
            }
        }
        
        public static string EmailTitle {
            get {
                return ResourceManager.GetString("EmailTitle", resourceCulture);
            }
        }
        
        public static string EmailValidationMessage {
            get {
                return ResourceManager.GetString("EmailValidationMessage", resourceCulture);
            }
        }
        
        public static string EmptyPhoneMessage {
            get {
                return ResourceManager.GetString("EmptyPhoneMessage", resourceCulture);
            }
        }
        
        public static string EnterEmailTooltip {
            get {
                return ResourceManager.GetString("EnterEmailTooltip", resourceCulture);
            }
        }
        
        public static string EnterPasswordMessage {
            get {
                return ResourceManager.GetString("EnterPasswordMessage", resourceCulture);
            }
        }
        
        public static string EnterPasswordTooltip {
            get {
                return ResourceManager.GetString("EnterPasswordTooltip", resourceCulture);
            }
        }
        
        public static string EnterUsernameMessage {
            get {
                return ResourceManager.GetString("EnterUsernameMessage", resourceCulture);
            }
        }
        
        public static string FirstNameTitle {
            get {
                return ResourceManager.GetString("FirstNameTitle", resourceCulture);
            }
        }
        
        public static string ForgotPassMessage {
            get {
                return ResourceManager.GetString("ForgotPassMessage", resourceCulture);
            }
        }
        
        public static string ForgotPasswordTitle {
            get {
                return ResourceManager.GetString("ForgotPasswordTitle", resourceCulture);
            }
        }
        
        public static string HaveAccountTitle {
            get {
                return ResourceManager.GetString("HaveAccountTitle", resourceCulture);
            }
        }
        
        public static string InvalidInfoMessage {
            get {
                return ResourceManager.GetString("InvalidInfoMessage", resourceCulture);
            }
        }
        
        public static string LastNameTitle {
            get {
                return ResourceManager.GetString("LastNameTitle", resourceCulture);
            }
        }
        
        public static string LoginFailedMessage {
            get {
                return ResourceManager.GetString("LoginFailedMessage", resourceCulture);
            }
        }
        
        public static string NoSubscriptionMessage {
            get {
                return ResourceManager.GetString("NoSubscriptionMessage", resourceCulture);
            }
        }
        
        public static string NotNullValidationMessage {
            get {
                return ResourceManager.GetString("NotNullValidationMessage", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Ok {
            get {
                object obj = ResourceManager.GetObject("Ok", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string OrMessage {
            get {
                return ResourceManager.GetString("OrMessage", resourceCulture);
            }
        }
        
        public static string PasswordConfirmTitle {
            get {
                return ResourceManager.GetString("PasswordConfirmTitle", resourceCulture);
            }
        }
        
        public static string PasswordLabelContent {
            get {
                return ResourceManager.GetString("PasswordLabelContent", resourceCulture);
            }
        }
        
        public static string PasswordMatchErrorMessage {
            get {
                return ResourceManager.GetString("PasswordMatchErrorMessage", resourceCulture);
            }
        }
        
        public static string PasswordTextBoxTooltip {
            get {
                return ResourceManager.GetString("PasswordTextBoxTooltip", resourceCulture);
            }
        }
        
        public static string PasswordTitle {
            get {
                return ResourceManager.GetString("PasswordTitle", resourceCulture);
            }
        }
        
        public static string PasswordValidationMessage {
            get {
                return ResourceManager.GetString("PasswordValidationMessage", resourceCulture);
            }
        }
        
        public static string PhoneTitle {
            get {
                return ResourceManager.GetString("PhoneTitle", resourceCulture);
            }
        }
        
        public static string PhoneValidationMessage {
            get {
                return ResourceManager.GetString("PhoneValidationMessage", resourceCulture);
            }
        }
        
        public static string PrivacyText {
            get {
                return ResourceManager.GetString("PrivacyText", resourceCulture);
            }
        }
        
        public static string PurchaseSubscriptionMessage {
            get {
                return ResourceManager.GetString("PurchaseSubscriptionMessage", resourceCulture);
            }
        }
        
        public static string ResetPasswordMessage {
            get {
                return ResourceManager.GetString("ResetPasswordMessage", resourceCulture);
            }
        }
        
        public static string SignInButtonContent {
            get {
                return ResourceManager.GetString("SignInButtonContent", resourceCulture);
            }
        }
        
        public static string SignUpButtonContent {
            get {
                return ResourceManager.GetString("SignUpButtonContent", resourceCulture);
            }
        }
        
        public static string SignUpFailedDefaultMessage {
            get {
                return ResourceManager.GetString("SignUpFailedDefaultMessage", resourceCulture);
            }
        }
        
        public static string SignUpFailedMessage {
            get {
                return ResourceManager.GetString("SignUpFailedMessage", resourceCulture);
            }
        }
        
        public static string SignUpNowMessage {
            get {
                return ResourceManager.GetString("SignUpNowMessage", resourceCulture);
            }
        }
        
        public static string SignUpSuccessMessage {
            get {
                return ResourceManager.GetString("SignUpSuccessMessage", resourceCulture);
            }
        }
        
        public static string SingUpNowButtonTitle {
            get {
                return ResourceManager.GetString("SingUpNowButtonTitle", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Spin_1s_200px {
            get {
                object obj = ResourceManager.GetObject("Spin-1s-200px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SubscriptionActivatedWithOtherAccountMessage {
            get {
                return ResourceManager.GetString("SubscriptionActivatedWithOtherAccountMessage", resourceCulture);
            }
        }
        
        public static string SubscriptionExpiredMesage {
            get {
                return ResourceManager.GetString("SubscriptionExpiredMesage", resourceCulture);
            }
        }
        
        public static string TermsText {
            get {
                return ResourceManager.GetString("TermsText", resourceCulture);
            }
        }
        
        public static string UnExpectedErrorCaption {
            get {
                return ResourceManager.GetString("UnExpectedErrorCaption", resourceCulture);
            }
        }
        
        public static string UnExpectedErrorMessage {
            get {
                return ResourceManager.GetString("UnExpectedErrorMessage", resourceCulture);
            }
        }
        
        public static string UsernameTextBoxTooltip {
            get {
                return ResourceManager.GetString("UsernameTextBoxTooltip", resourceCulture);
            }
        }
        
        public static string ColonSemiColon {
            get {
                return ResourceManager.GetString("ColonSemiColon", resourceCulture);
            }
        }
        
        public static string CommaDot {
            get {
                return ResourceManager.GetString("CommaDot", resourceCulture);
            }
        }
        
        public static string CommaSemiColon {
            get {
                return ResourceManager.GetString("CommaSemiColon", resourceCulture);
            }
        }
        
        public static string DefaultWebException {
            get {
                return ResourceManager.GetString("DefaultWebException", resourceCulture);
            }
        }
        
        public static string DotMessage {
            get {
                return ResourceManager.GetString("DotMessage", resourceCulture);
            }
        }
        
        public static string LoginFailedCaption {
            get {
                return ResourceManager.GetString("LoginFailedCaption", resourceCulture);
            }
        }
        
        public static string UnexpectedError {
            get {
                return ResourceManager.GetString("UnexpectedError", resourceCulture);
            }
        }
        
        public static string UserFeedbackWebIssuedErrorMessage {
            get {
                return ResourceManager.GetString("UserFeedbackWebIssuedErrorMessage", resourceCulture);
            }
        }
    }
}
