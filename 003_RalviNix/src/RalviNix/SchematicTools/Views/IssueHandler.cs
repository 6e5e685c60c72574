using System;
using RalviNix.Authentication.Services;
using RalviNix.RevitBox.Mvvm;
using RalviNix.SchematicTools.Properties;

namespace RalviNix.SchematicTools.Views
{
    /// <summary>
    /// Errors of the schematic window's commands: logged, told to the user and reported to support.
    /// </summary>
    internal class IssueHandler : IIssueHandler
    {
        public void SendFeedbackToSupport(string commandName, Exception exp)
        {
            Application.Logger?.Error(exp, commandName);
            new MessageBox().Show(string.Format(Resources.UnexpectedErrorMessage, exp.Message), Resources.UnexpectedErrorTitle,
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            using (var issueService = new IssueService())
            {
                issueService.SendIssue(Resources.RevitProduct, Application.LoginUserId, commandName, exp);
            }
        }
    }
}
