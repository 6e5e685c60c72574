namespace RalviNix.Authentication.Constants
{
    /// <summary>
    /// Server messages, upper case: Login compares them with the upper-cased reply.
    /// </summary>
    public static class ResponseMessage
    {
        public const string LoginFailed = "LOGIN FAILED";
        public const string PurchaseIsRequired = "PURCHASE IS REQUIRED";
        public const string ForeignActivation = "FOREIGN ACTIVATION";
        public const string NoSubscription = "NO SUBSCRIPTION";
        public const string AccountTemporaryBanned = "ACCOUNT TEMPORARY BANNED";
        public const string InvalidInfo = "GIVEN INFORMATION IS NOT VALID.";
        public const string ModelStateErrors = "MODEL STATE ERRORS";
    }
}
