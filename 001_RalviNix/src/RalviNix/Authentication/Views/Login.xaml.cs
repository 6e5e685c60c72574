/*
 * Drives a dialog window that toggles between a login form and a sign-up form, calling the
 * authentication service on a background task and marshalling results back to the UI thread
 * through the Dispatcher. Both forms share one content panel, one loading spinner and a message
 * panel chosen by which grid is visible. Failed calls are turned into error text blocks, some with
 * links, by a switch on the service's response message, and a successful login closes the dialog
 * by setting DialogResult. A successful sign-up flips the window back to login mode with the new
 * credentials prefilled. When the window loads it queries the service and may fill in the trial
 * button text, and closing the window disposes both services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Threading;
using App.Resources2;
using Authentication.Client;
using RalviNix.Authentication.Constants;
using RalviNix.Authentication.Index.Models;
using RalviNix.Authentication.Services;
using RalviNix.Authentication.Views.Controls;
using RalviNix.Authentication.Views.Validations;
using RalviNix.Authentication.Views.ViewModel;
using Newtonsoft.Json;
using Serilog;
using AppResources = RalviNix.Authentication.Properties.Resources;

namespace RalviNix.Authentication.Views
{
    internal partial class Login : Window
    {
        private readonly IAuthenticationService _authService;
        /// <summary>
        /// Created by this window in the constructor rather than passed in, and disposed in
        /// WindowClosing together with the authentication service.
        /// </summary>
        private readonly IIssueService _issueService;

        /// <summary>
        /// Resolved on every access, so the panel it returns depends on the grid that is visible at
        /// that moment: changing grid visibility before calling BuildMessage or Clear changes which
        /// panel is affected.
        /// </summary>
        private MessagePanel MessagePanel => LoginGrid.Visibility == Visibility.Visible
            ? LoginMessagePanel : SignUpMessagePanel;

        internal Login(IAuthenticationService authService)
        {
            _authService = authService;
            _issueService = new IssueService();
            
            // Control properties such as SignInButton can only be set after InitializeComponent
            // has created the controls from XAML.
            InitializeComponent();

            SignInButton.Content = AppResources.SignInButtonContent;

            // The view model is set on the window, and SignUpGrid is read later through its own
            // DataContext, which finds this object by inheritance unless the XAML overrides it.
            DataContext = new SignUpViewModel();
        }

        private void BackToLoginButton_Click(object sender, RoutedEventArgs e)
        {
            TrialPanel.Visibility = Visibility.Collapsed;

            // Passing null event args is safe because the target handler never reads them.
            LoginNowButton_Click(sender, null);
        }

        private void GetStartedButton_Click(object sender, RoutedEventArgs e)
        {
            TrialPanel.Visibility = Visibility.Collapsed;

            ApplicationRegisterLinkRequestNavigate(sender, null);
        }

        #region Login

        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            MessagePanel.Clear();

            if (!Validation())
            {
                return;
            }

            var email = UsernameTextBox.Text;
            var password = LoginPasswordBox.Password;

            Loading(LoginGrid);

            // The login call runs on a worker thread, so every UI change in the continuation has
            // to go through Dispatcher.Invoke.
            Task.Factory.StartNew(() => _authService.Login(email, password))
                .ContinueWith(task =>
                {
                    // The order of the checks matters: task.Result is only read when there is no
                    // exception, because reading Result on a faulted task would throw.
                    if (task.Exception != null || task.Result == false)
                    {
                        // The service's response message is preferred and the exception message is
                        // the fallback; the sign-up path uses the opposite order.
                        Dispatcher.Invoke(() => BuildMessageDelegate(_authService.Response?.Message ?? task.Exception?.Message, task.Exception, _authService.Response?.Errors));

                        Dispatcher.Invoke(() => StopLoading(LoginGrid));
                        return;
                    }

                    // Setting DialogResult closes a window that was opened with ShowDialog and
                    // reports success to the caller.
                    Dispatcher.Invoke(() => DialogResult = true);
                });
        }

        /// <summary>
        /// Get user trial days
        /// </summary>
        private async Task IsInquiryFreeTrialVisible()
        {
            // Inquiry runs on the thread pool; the await resumes on the UI thread, so
            // TrialButtonText can be set directly afterwards.
            bool isInquiryFreeTrialVisible = await Task.Run(Inquiry);

            if (isInquiryFreeTrialVisible)
            {
                // TrialDays is read from the response that the Inquiry call has just filled in, so
                // this line depends on Inquiry having returned true.
                var trialDays = _authService.Response.TrialDays;
                
                TrialButtonText.Text = string.Format(
                    AppResources.ActivateTrialButtonText, trialDays);
            }
        }

        #endregion

        #region Common

        /// <summary>
        /// Disables the form while a request is in flight so it cannot be submitted twice;
        /// StopLoading undoes this on failure.
        /// </summary>
        private void Loading(FrameworkElement element)
        {
            ShowSpinner();
            element.IsEnabled = false;
        }

        private void StopLoading(FrameworkElement element)
        {
            HideSpinner();
            element.IsEnabled = true;
        }

        private void HideSpinner()
        {
            LoadingSpinner.Visibility = Visibility.Collapsed;
            LoadingSpinner.Pause();
            ContentPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The panel is made visible again here because ShowSpinner collapses it while a request
        /// runs.
        /// </summary>
        private void BuildMessage(FrameworkElement element, MessageType messageType)
        {
            MessagePanel.Visibility = Visibility.Visible;

            MessagePanel.ShowMessage(element, messageType);
        }

        private void BuildMessageDelegate(string errorMessage, Exception exception = null, string modelErrors = null)
        {
            FrameworkElement builtMessage;

            // The message is upper-cased before matching, so the ResponseMessage constants can
            // only match when they are upper case themselves.
            switch (errorMessage.ToUpper())
            {
                case ResponseMessage.LoginFailed:
                    builtMessage = DefaultMessageBuilder();
                    break;
                case ResponseMessage.PurchaseIsRequired:
                    builtMessage = NoSubscriptionMessageBuilder();
                    break;
                case ResponseMessage.ForeignActivation:
                    builtMessage = InvalidInfoMessageBuilder();
                    break;
                case ResponseMessage.NoSubscription:
                    builtMessage = BannedMessageBuilder(AppResources.NoSubscriptionMessage);
                    break;
                case ResponseMessage.AccountTemporaryBanned:
                    builtMessage = BannedMessageBuilder(AppResources.BannedAccountMessage);
                    break;
                case ResponseMessage.InvalidInfo:
                    builtMessage = BannedMessageBuilder(AppResources.InvalidInfoMessage);
                    break;
                case ResponseMessage.ModelStateErrors:
                    builtMessage = ModelStateErrorsMessageBuilder(modelErrors);
                    break;
                default:
                    // Unrecognised messages are logged here and shown inside a formatted generic
                    // text, so the user still sees the raw server message.
                    Log.Error(AppResources.DefaultWebException, errorMessage);
                    builtMessage = BannedMessageBuilder(string.Format(AppResources.AuthenticateFailedMessage, errorMessage));
                    break;
            }

            BuildMessage(builtMessage, MessageType.Error);

            // Every failure path is logged under the login caption, including sign-up failures and
            // the default case that has already been logged above.
            Log.Error(AppResources.LoginFailedCaption, errorMessage);

            if (exception != null)
            {
                // Only failures that carry an exception offer to send an issue report; failures
                // reported only through the response do not.
                ShowUnExpectedError(errorMessage, exception);
            }
        }

        private FrameworkElement ModelStateErrorsMessageBuilder(string modelErrors)
        {
            Dictionary<string, List<string>> errors;
            // The model errors are expected to be JSON mapping a field name to its messages; if
            // parsing fails or yields null, a generic sign-up failure text is shown instead.
            if (TryConvertObject(modelErrors, out errors) && errors != null)
            {
                TextBlock errorsMessageText = new TextBlock()
                {
                    TextWrapping = TextWrapping.WrapWithOverflow
                };

                errorsMessageText.Inlines.Add(AppResources.SignUpFailedMessage);

                foreach (var errorKvp in errors)
                {
                    // Each field becomes one inline made of the resource prefix, the field name, a
                    // separator and its messages joined; for example
                    // {"Email":["Required","Invalid"]} adds one inline with Email followed by
                    // Required and Invalid.
                    errorsMessageText.Inlines.Add(StringResources.GetString101() + errorKvp.Key + AppResources.ColonSemiColon +
                                                    string.Join(AppResources.CommaSemiColon, errorKvp.Value));
                }

                return errorsMessageText;
            }

            return BannedMessageBuilder(AppResources.SignUpFailedDefaultMessage);
        }

        /// <summary>
        /// Any deserialization exception is swallowed and reported through the false return, with
        /// result set to the type's default value.
        /// </summary>
        private bool TryConvertObject<T>(string json, out T result) where T : new()
        {
            try
            {
                result = JsonConvert.DeserializeObject<T>(json);
                return true;
            }
            catch (Exception)
            {
                result = default(T);
                return false;
            }
        }

        /// <summary>
        /// Return default "Something went wrong" text block.
        /// </summary>
        /// <param name="message"></param>
        private TextBlock BannedMessageBuilder(string message)
        {
            // Used for plain messages of every kind, including warnings and success text, and
            // falls back to the unexpected error text when message is null.
            return new TextBlock
            {
                Text = message ?? AppResources.UnexpectedError,
                TextWrapping = TextWrapping.WrapWithOverflow,
                TextAlignment = TextAlignment.Left
            };
        }

        /// <summary>
        /// Return expired message text block.
        /// </summary>
        private FrameworkElement NoSubscriptionMessageBuilder()
        {
            TextBlock expiredMessageTextBlock = new TextBlock
            {
                TextWrapping = TextWrapping.WrapWithOverflow,
                Inlines = { AppResources.SubscriptionExpiredMesage }
            };

            Hyperlink purchaseLinkHyperLink = new Hyperlink
            {
                NavigateUri = Url.Website.Purchase,
                Inlines = { AppResources.PurchaseSubscriptionMessage }
            };

            // RequestNavigate has to be handled in code because a Hyperlink in a window does not
            // open its NavigateUri on its own.
            purchaseLinkHyperLink.RequestNavigate += ApplicationLinkRequestNavigate;

            expiredMessageTextBlock.Inlines.Add(purchaseLinkHyperLink);

            return expiredMessageTextBlock;
        }

        private void ShowUnExpectedError(string message, Exception exception)
        {
            // Showing the dialog and sending the issue are both inside the try, so a failure to
            // report is only logged and never interrupts the error display that has already been
            // built.
            try
            {
                if (MessageBox.Show(AppResources.UnExpectedErrorMessage, 
                    AppResources.UnExpectedErrorCaption, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    return;
                }
                // The issue is sent only when the user answers OK; Cancel or closing the box
                // returns without sending.
                _issueService.SendIssue(Issue.Web, _authService.LoginUserId, message, exception);
            }
            catch (Exception ex)
            {
                Log.Error(AppResources.UserFeedbackWebIssuedErrorMessage, ex);
            }
        }

        /// <summary>
        /// Return foreign plugin activation text block.
        /// </summary>
        private FrameworkElement InvalidInfoMessageBuilder()
        {
            TextBlock errorMessageTextBlock = new TextBlock
            {
                TextWrapping = TextWrapping.WrapWithOverflow,
                Inlines = { AppResources.SubscriptionActivatedWithOtherAccountMessage }
            };

            Hyperlink changeAccountHyperLink = new Hyperlink
            {
                NavigateUri = Url.Website.ContactUs,
                Inlines = { AppResources.ContactSupportMessage }
            };

            changeAccountHyperLink.RequestNavigate += ApplicationLinkRequestNavigate;

            errorMessageTextBlock.Inlines.Add(changeAccountHyperLink);

            errorMessageTextBlock.Inlines.Add(AppResources.DontHaveAccessToOtherAccountMessage);
            
            return errorMessageTextBlock;
        }

        /// <summary>
        /// Return default "login failed" text block.
        /// </summary>
        private FrameworkElement DefaultMessageBuilder()
        {
            TextBlock errorMessageTextBlock = new TextBlock
            {                
                TextWrapping = TextWrapping.WrapWithOverflow,
                Inlines = { AppResources.LoginFailedMessage }
            };

            Hyperlink resetPasswordHyperLink = new Hyperlink
            {
                NavigateUri = Url.Website.RecoverPassword,
                Inlines = { AppResources.ResetPasswordMessage }
            };

            resetPasswordHyperLink.RequestNavigate += ApplicationLinkRequestNavigate;

            errorMessageTextBlock.Inlines.Add(resetPasswordHyperLink);

            errorMessageTextBlock.Inlines.Add(AppResources.OrMessage);

            Hyperlink createNewAccountHyperLink = new Hyperlink
            {
                NavigateUri = Url.Website.Register,
                Inlines = { AppResources.CreateNewAccountMessage }
            };

            // This link does not open a browser; its handler switches the window to the sign-up
            // form instead.
            createNewAccountHyperLink.RequestNavigate += ApplicationRegisterLinkRequestNavigate;

            errorMessageTextBlock.Inlines.Add(createNewAccountHyperLink);

            errorMessageTextBlock.Inlines.Add(AppResources.DotMessage);

            return errorMessageTextBlock;
        }

        private bool Validation()
        {
            // Only the first empty field is reported and focused: with both fields empty, only the
            // username warning appears.
            if (string.IsNullOrEmpty(UsernameTextBox.Text))
            {
                BuildMessage(BannedMessageBuilder(AppResources.EnterUsernameMessage), MessageType.Warning);
                UsernameTextBox.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(LoginPasswordBox.Password))
            {
                BuildMessage(BannedMessageBuilder(AppResources.EnterPasswordMessage), MessageType.Warning);
                LoginPasswordBox.Focus();
                return false;
            }

            return true;
        }

        #endregion

        #region SignUp

        private void ShowSpinner()
        {
            // Hides the active message panel along with the content, which is why BuildMessage
            // makes the panel visible again.
            MessagePanel.Visibility = Visibility.Collapsed;
            ContentPanel.Visibility = Visibility.Collapsed;
            LoadingSpinner.Visibility = Visibility.Visible;
            LoadingSpinner.Play();
        }

        private bool Inquiry()
        {
            return _authService.Inquiry();
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UsernameTextBox.Focus();

            await IsInquiryFreeTrialVisible();
        }

        /// <summary>
        /// Both services are released when the window closes, whether or not the dialog succeeded.
        /// </summary>
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            _authService?.Dispose();
            _issueService?.Dispose();
        }

        private void InputKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
            {
                return;
            }

            // Enter is turned into a synthetic Tab key press pushed through the input manager, so
            // pressing Enter moves focus to the next control instead of submitting.
            KeyEventArgs eventArgs = new KeyEventArgs(Keyboard.PrimaryDevice, 
                Keyboard.PrimaryDevice.ActiveSource, 0, Key.Tab)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };

            InputManager.Current.ProcessInput(eventArgs);
        }

        private void PasswordInput_LostFocus(object sender, RoutedEventArgs e)
        {
            // NotNullValidation is applied directly, outside any binding, and only drives the red
            // border; it does not block sign-up by itself.
            bool result = new NotNullValidation().Validate(SignUpPasswordBox.Password, null).IsValid;

            if (result == false)
            {                
                SignUpPasswordBox.BorderBrush = Brushes.Red;
            }
            else
            {
                // ClearValue removes the local red brush so the border returns to its style or
                // default value instead of being set to another fixed colour.
                SignUpPasswordBox.ClearValue(BorderBrushProperty);
            }

            VerifyPasswordMatching();
        }

        private void VerifyPasswordMatching()
        {
            var signUpViewModel = SignUpGrid.DataContext as SignUpViewModel;

            if (signUpViewModel == null)
            {
                return;
            }

            // The view model only receives the password while both boxes agree; on a mismatch it
            // gets an empty string, so SignUpValidator sees no password.
            signUpViewModel.Password = ConfirmPasswordBox.Password == SignUpPasswordBox.Password ? SignUpPasswordBox.Password : string.Empty;
        }

        private void ConfirmPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            bool notNullResult = new NotNullValidation().Validate(ConfirmPasswordBox.Password, null).IsValid;

            if (notNullResult == false || ConfirmPasswordBox.Password != SignUpPasswordBox.Password)
            {
                ConfirmPasswordBox.BorderBrush = Brushes.Red;
            }
            else
            {
                ConfirmPasswordBox.ClearValue(BorderBrushProperty);
            }

            VerifyPasswordMatching();
        }

        private bool IsPasswordsMatched()
        {
            // The mismatch is checked first and shown on its own, so validator messages appear
            // only once both boxes match.
            if (ConfirmPasswordBox.Password != SignUpPasswordBox.Password)
            {
                BuildMessage(BannedMessageBuilder(AppResources.PasswordMatchErrorMessage), MessageType.Error);
                return false;
            }

            var signUpViewModel = SignUpGrid.DataContext as SignUpViewModel;

            // Only the failed results are kept; an empty list means the model passed every rule.
            var results = new SignUpValidator().Validate(signUpViewModel).Where(result => !result.IsValid).ToList();

            if (!results.Any())
            {
                return true;
            }

            SingUpMessageDelegate(results);

            return false;
        }

        private void SignUpButton_Click(object sender, RoutedEventArgs e)
        {
            MessagePanel.Clear();

            if (!IsPasswordsMatched())
            {
                return;
            }

            var signUpViewModel = SignUpGrid.DataContext as SignUpViewModel;

            Loading(SignUpGrid);

            // The view model is captured by the closure, so the same object is later used to
            // prefill the login form after success.
            Task.Factory.StartNew(() => _authService.SignUp(signUpViewModel))
                .ContinueWith(task =>
                {
                    if (task.Exception != null || task.Result == false)
                    {
                        // Here the exception message takes precedence over the service response,
                        // unlike the login path.
                        Dispatcher.Invoke(() => BuildMessageDelegate(task.Exception?.Message ?? _authService.Response?.Message, task.Exception, _authService.Response?.Errors));

                        Dispatcher.Invoke(() => StopLoading(SignUpGrid));
                        return;
                    }

                    Dispatcher.Invoke(() => SwitchToLoginMode(signUpViewModel));
                });
        }

        /// <summary>
        /// HideSpinner restores the content, but SignUpGrid stays disabled from Loading;
        /// ApplicationRegisterLinkRequestNavigate enables it again when the form is reopened.
        /// </summary>
        private void SwitchToLoginMode(SignUpViewModel signUpViewModel)
        {
            HideSpinner();

            LoginGrid.Visibility = Visibility.Visible;
            SignUpGrid.Visibility = Visibility.Collapsed;

            // The success message is built after LoginGrid is made visible, so it goes to the
            // login message panel.
            BuildMessage(BannedMessageBuilder(AppResources.SignUpSuccessMessage), MessageType.Info);

            UsernameTextBox.Text = signUpViewModel.Email;

            // The password comes from the view model, which VerifyPasswordMatching filled only
            // when both password boxes matched.
            LoginPasswordBox.Password = signUpViewModel.Password;
        }

        /// <summary>
        /// Adding required & validation messages text to panel
        /// </summary>
        /// <param name="results"></param>
        private void SingUpMessageDelegate(List<ValidationResult> results)
        {
            // A result without error content adds an empty entry between separators instead of
            // being skipped.
            var messageText = string.Join(AppResources.CommaDot, results.Select(result => result.ErrorContent?.ToString()));

            BuildMessage(BannedMessageBuilder(messageText), MessageType.Error);
        }

        private IEnumerable<ValidationError> GetValidationErrors(DependencyObject obj)
        {
            // Walks the logical tree recursively, collecting validation errors from obj and every
            // descendant; Union drops duplicate error objects.
            return System.Windows.Controls.Validation.GetErrors(obj)
                .Union(LogicalTreeHelper.GetChildren(obj)
                    .OfType<DependencyObject>()
                    .SelectMany(child => GetValidationErrors(child)));
        }

        #endregion

        #region navigation

        private void ApplicationLinkRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The link's absolute URI is handed to Process.Start to open it outside the
            // application.
            Process.Start(e.Uri.AbsoluteUri);
        }

        private void ApplicationRegisterLinkRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Re-enables the sign-up form, which stays disabled after a successful sign-up because
            // that path never calls StopLoading.
            SignUpGrid.IsEnabled = true;

            SignUpGrid.Visibility = Visibility.Visible;
            LoginGrid.Visibility = Visibility.Collapsed;

            EmailTextBox.Focus();

            // The grids have already been swapped, so this clears the sign-up message panel rather
            // than the login one.
            MessagePanel.Clear();
        }

        private void LoginNowButton_Click(object sender, RequestNavigateEventArgs e)
        {
            LoginGrid.IsEnabled = true;

            SignUpGrid.Visibility = Visibility.Collapsed;
            LoginGrid.Visibility = Visibility.Visible;

            UsernameTextBox.Focus();

            // The login panel is named directly here rather than through MessagePanel, although
            // the grid switch above would select it anyway.
            LoginMessagePanel.Clear();
        }

        #endregion
    }
}
