/*
 * Holds a user's account details. IsValid stays false until code sets it, and ValidUntil may be
 * null.
 */
using System;

namespace RalviNix.Authentication.Model
{
    public  class AccountInfo
    {
        public string UserName { get; set; }
        public string LoginUserId { get; set; }
        public string PluginName { get; set; }
        public DateTime? ValidUntil { get; set; }
        public bool IsValid { get; set; } = false;

        public string Email { get; set; }
    }
}
