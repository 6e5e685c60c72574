/*
 * Subscription and user identification strings with no defaults, so any field left unset stays
 * null.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class AuthModel
{
    public string ProductSubscriptionID { get; set; }
    public string ProductNameVersion { get; set; }
    public string ProductSerialNumber { get; set; }
    public string ProductSubscriptionMacID { get; set; }
    public string LoginUserId { get; set; }
}
