using System;

namespace RalviNix.SmartAnnotation.Constant
{
    public class Url
    {
        /// <summary>
        /// Every getter returns a new Uri on each read rather than a cached one. Uri parses the
        /// literal at that moment, so a malformed address would throw UriFormatException when read.
        /// </summary>
        public static class Website
        {
            /// <summary>
            /// Get the PrivacyPolicy URL
            /// </summary>
            public static Uri PrivacyPolicy
            {
                get { return new Uri("https://www.annotation-tools.example/privacy-policy"); }
            }

            /// <summary>
            /// Get the Terms URL
            /// </summary>
            public static Uri Terms
            {
                get { return new Uri("https://www.annotation-tools.example/terms-and-conditions"); }
            }

            /// <summary>
            /// Get the HelpPage URL
            /// </summary>
            public static Uri HelpPage
            {
                get { return new Uri("https://www.annotation-tools.example/product/smart-annotation"); }
            }

            /// <summary>
            /// Get the ContactUs URL
            /// </summary>
            public static Uri ContactUs
            {
                get { return new Uri("https://www.annotation-tools.example/contact"); }
            }
        }
    }
}
