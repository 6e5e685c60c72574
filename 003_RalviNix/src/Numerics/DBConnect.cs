namespace Numerics
{
    using RalviNix.Authentication.Services;
    using RalviNix.SchematicTools.Properties;
    using System;

    /// <summary>
    /// Reports an exception of the add-in's database link to the support server as an issue.
    /// </summary>
    internal class DBConnect
    {
        private readonly string _loginUserId;

        /// <summary>
        /// A null user id falls back to the signed-in user.
        /// </summary>
        public DBConnect(string loginUserId)
        {
            _loginUserId = loginUserId ?? RalviNix.SchematicTools.Application.LoginUserId;
        }

        public bool UploadDBException(Exception exception)
        {
            using (var issueService = new IssueService())
            {
                return issueService.SendIssue(Resources.RevitProduct, _loginUserId, exception.Message, exception);
            }
        }
    }
}
