/*
 * Carries an issue report's fields as plain properties with no JSON name mapping.
 */
namespace RalviNix.Authentication.Model
{
   public  class IssueRequest
    {
        public string LoginUserId { get; set; }
        public string Plugin { get; set; }
        public string Message { get; set; }
        public string Attachment { get; set; }
    }
}
