/*
 * Carries a success flag, an auth flag and an error message as three separate values.
 */
using System;

namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels
{
    public class AuthResult
    {
        public bool success { get; set; }
        public bool auth { get; set; }
        public String errorMessage { get; set; }
    }
}
