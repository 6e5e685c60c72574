/*
 * Groups the subscription, name-version, serial number, MacID and user id strings in one object,
 * with no checks or defaults, so each starts null.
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
