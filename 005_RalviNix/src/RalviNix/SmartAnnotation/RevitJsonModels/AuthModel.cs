/*
 * Holds five strings: product subscription id, product name and version, serial number,
 * subscription MacID and login user id.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class AuthModel
    {
        public string ProductSubscriptionID { get; set; }
        public string ProductNameVersion { get; set; }
        public string ProductSerialNumber { get; set; }
        public string ProductSubscriptionMacID { get; set; }
        public string LoginUserId { get; set; }
    }
}
